/*
 * Drives the piggy bank feature on top of a PigBankInfo bound to the saved DTO: init converts
 * version 1 data to version 2 and applies any due tier change, finished passes add storage, and a
 * buy goes through the charge SDK and returns through a static callback that grants diamonds.
 * Every state change is saved and announced with PiggyBankStateChange.
 */
using MELVILIX.DataMgr;
using DYProto;
using Pathfinding.Util;

namespace MELVILIX.DataMgr
{
    public class DYPiggyBankMgr : DYBaseDataMgr<DYPiggyBankDTO>
    {
        private readonly PigBankInfo _bankInfo = new PigBankInfo();

        public override void LoadLocalData()
        {
            LoadFileImp("piggybank");
        }

        public override void InitDataImp()
        {
            // InitData must come first, because the version conversion and the tier checks read
            // and write the fields it loads.
            _bankInfo.InitData(m_GameData);
            DataVersionConvert(1, 2);
            TryUnlock();
        }

        protected override void DataVersionConvertImpl(int version)
        {
            if (version == 2)
            {
                _bankInfo.ChangeToV2(m_GameData);
            }
        }

        public void HandleBuy()
        {
            // Only a full bank can be bought; otherwise a tip is shown.
            if (!_bankInfo.IsFull())
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, (int)DYTipsIdType.PiggyBank);
                return;
            }
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(_bankInfo.GetPayId());
        }

        public PigBankInfo GetBankInfo()
        {
            return _bankInfo;
        }

        private void TryUnlock()
        {
            if (!IsActive())
            {
                return;
            }
            // The || chain stops at the first transition that reports a change, so each call
            // applies at most one of unlock, expiry or next stage.
            if (_bankInfo.MarkUnlock() || _bankInfo.MarkExpired() || _bankInfo.MarkNextStage())
            {
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PiggyBankStateChange);
            }
        }

        public override bool IsActive()
        {
            var ret = DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.PiggyBank);
            if (ret)
            {
                if (_bankInfo.MarkUnlock() || _bankInfo.MarkExpired() || _bankInfo.MarkNextStage())
                {
                    SaveLocalData();
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PiggyBankStateChange);
                }
            }
            // Active means the system is unlocked and the post-purchase wait from config 1036 has
            // ended; the call also applies pending tier changes.
            return ret && !_bankInfo.IsWaitNext();
        }

        public void OnPassEnd(DYPassInfo passInfo, float delayTime = 2)
        {
            if (!IsActive())
            {
                return;
            }
            var prevStorage = _bankInfo.GetStorage();
            _bankInfo.MarkPassEnd(passInfo);
            SaveLocalData();

            // Difference in diamond storage caused by this pass, sent to listeners with the change
            // message.
            var storageChange = _bankInfo.GetStorage() - prevStorage;

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PiggyBankStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PiggyBankChargeValueChange, storageChange);
        }

        // SDK 回调
        public static void OnBuyPiggyBankCSuccess(int payId)
        {
            Global.gApp.gSystemMgr.gPiggyBankMgr.OnBuyCallback(payId);
        }

        private void OnBuyCallback(int payId)
        {
            // 加钻石
            var diamondId = DYSpecialItemIdConstVal.Diamond;
            var storageMax = _bankInfo.GetStorageMax();
            // The grant is the tier's full storage limit, not the current storage.
            DYItemDTO diamond = DYItemDTO.CreateItemDto(diamondId, storageMax, DYBehaviorTypeConstVal.PiggyBank_Diamond_Pay);
            Global.gApp.gGameItemFactory.AddItem(diamond);
            // 标志购买
            _bankInfo.MarkBuy();
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PiggyBankStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PiggyBankPaySuccessCallbackForUI, _bankInfo);
        }
    }
}
