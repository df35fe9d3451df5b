/*
 * Manages daily packs from the DailyPack table, where a pack with getType 0 is free and the others
 * are bought through the charge SDK, each with a purchase limit that day refresh resets. A
 * separate pack-gather product, once bought, lets packs be claimed without payment while
 * HasBuyrPackGather holds. Setup waits for the DailyPack system to unlock, listening for main-pass
 * messages until then. The last claim's granted items are kept in AllRewards, and the item
 * matching the pack's turnTable in TurnReward, for the UI to read afterwards; counts and
 * timestamps live in m_GameData and are saved after each change.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    public class DYDailyPackMgr : DYBaseDataMgr<DYDailyPackDTO>
    {
        /// <summary>
        /// Refilled on each claim or purchase, so it only reflects the latest one.
        /// </summary>
        public List<DYItemDTO> AllRewards { get; private set; }
        /// <summary>
        /// Reset to null before each claim or purchase and set only when the pack holds its
        /// turnTable item.
        /// </summary>
        public DYItemDTO TurnReward { get; private set; }
        /// <summary>
        /// Pay id and day count of the pack-gather product, read in InitDataImp from the
        /// DAILYPACKPACKGATHER config (day count from contents[0], pay id from contents[1]).
        /// </summary>
        public int BuyrPackGatherPayID { get; private set; }
        public int BuyrPackGatherCd { get; private set; }
        /// <summary>
        /// Item id and count granted by the pack-gather purchase, read from
        /// DAILYPACKPACKGATHERITEM.
        /// </summary>
        public int BundleId;
        public int BundleNum;

        public DYFF_DailyPackItem NowBuyDailyPackItem { get; private set; }
        #region 子类重载

        public override void LoadLocalData()
        {
            LoadFileImp("dailyPack");
        }

        /// <summary>
        /// While the system is locked, SystemOpenInit is deferred to the PassedMainPass message.
        /// The config fields are read in both branches, so BuySucceed and the tip texts have their
        /// values even before unlock.
        /// </summary>
        public override void InitDataImp()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.DailyPack))
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, SystemOpenInit);
                Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, SystemOpenInit);
                Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            }
            else
            {
                SystemOpenInit();
            }
            BuyrPackGatherCd = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DAILYPACKPACKGATHER).contents[0]);
            BuyrPackGatherPayID = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DAILYPACKPACKGATHER).contents[1]);
            string[] strs = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DAILYPACKPACKGATHERITEM).contents;
            BundleId= Global.gApp.IntParse(strs[0]);
            BundleNum= Global.gApp.IntParse(strs[1]);
        }
        #endregion

        /// <summary>
        /// Re-checks the unlock because PassedMainPass arrives on every pass. OpenTime == -1 marks
        /// the first unlock: the listener is removed and the open time stamped once. InitData runs
        /// on every call, and the day-refresh registration is remove-then-add so it is never
        /// doubled.
        /// </summary>
        private void SystemOpenInit()
        {
            if (DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.DailyPack))
            {
                if (m_GameData.OpenTime == -1)
                {
                    Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, SystemOpenInit);
                    InitOnceData();             
                }
                InitData();

                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
                Global.gApp.gSystemMgr.gDayFreshMgr.Register(ResetData);
            }
        }

        private void InitOnceData()
        {
            m_GameData.OpenTime = DateTimeUtil.GetMills(DateTime.Now);
            SaveLocalData();
        }

        /// <summary>
        /// Passes every configured pack id to AddDailyPackItem, then saves once.
        /// </summary>
        private void InitData()
        {
            foreach (var item in Global.gApp.gGameData.DailyPack.items)
            {
                m_GameData.AddDailyPackItem(item.id);
            }
            SaveLocalData();
        }

        /// <summary>
        /// Runs on each day refresh. PackGatherDay is the day count minus the GetNumDayReset result
        /// for now and BuyrPackGatherTime, plus one: a day count of 7 and a result of 2 give 6.
        /// ResetData receives true when pack-gather is not active.
        /// </summary>
        private void ResetData()
        {
            m_GameData.PackGatherDay = BuyrPackGatherCd - DateTimeUtil.GetNumDayReset(DateTimeUtil.GetMills(DateTime.Now), m_GameData.BuyrPackGatherTime) + 1;
            m_GameData.ResetData(!HasBuyrPackGather());
            SaveLocalData();
        }

        /// <summary>
        /// BuyrPackGatherTime of -1 means never bought; otherwise the result depends on
        /// GetNumDayReset between now and the stored time being at least 1.
        /// </summary>
        public bool HasBuyrPackGather()
        {            
            if (m_GameData.BuyrPackGatherTime == -1)
            {
                return false;
            }
            if (DateTimeUtil.GetNumDayReset(DateTimeUtil.GetMills(DateTime.Now), m_GameData.BuyrPackGatherTime) < 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Grants the pack when its getType is 0 or pack-gather is active; the purchase limit is
        /// not checked here, callers use HasBuy for that.
        /// </summary>
        public bool GetFreeReward(DYFF_DailyPackItem dailyPackItem)
        {
            NowBuyDailyPackItem = null;
            TurnReward = null;
            if (HasFreeDailyPackItem(dailyPackItem) || HasBuyrPackGather())
            {
                AddReward(dailyPackItem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only clears the last-claim state and starts the SDK purchase; rewards are granted later
        /// when BuySucceed is called with the pay id.
        /// </summary>
        public void BuyDailyPack(int payID)
        {
            NowBuyDailyPackItem = null;
            TurnReward = null;
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(payID);
        }

        public static void OnBuyProductSucess(int payID)
        {
            Global.gApp.gSystemMgr.gDailyPackMgr.BuySucceed(payID);
        }

        /// <summary>
        /// The pack-gather pay id is tested first; any other pay id is matched against the
        /// DailyPack table and the first pack with that payID is granted. A pay id matching neither
        /// does nothing.
        /// </summary>
        public void BuySucceed(int payID)
        {
            if (payID == BuyrPackGatherPayID)
            {
                DYItemDTO Reward = DYDropMgr.DropGoldNewItemDTO(BundleId, (double)BundleNum, 33);
                GetMonthCarPrivilege(Reward);
                if (AllRewards == null)
                {
                    AllRewards = new List<DYItemDTO>();
                }
                else
                {
                    AllRewards.Clear();
                }
                Global.gApp.gGameItemFactory.AddItem(Reward, null, false);
                AllRewards.Add(Reward);
                m_GameData.PackGatherDay = 1;
                // Stores now plus the configured day count, restarts PackGatherDay at 1 and runs
                // ResetData(false) at once.
                m_GameData.BuyrPackGatherTime =DateTimeUtil.GetMills(DateTime.Now.AddDays(BuyrPackGatherCd));
                m_GameData.ResetData(false);
                SaveLocalData();
                return;
            }
            foreach (var item in Global.gApp.gGameData.DailyPack.items)
            {
                if (item.payID == payID)
                {
                    AddReward(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Two passes over the flat id/amount pairs: the first grants every item other than
        /// turnTable into AllRewards, the second grants the turnTable item, so it ends up last in
        /// AllRewards and also in TurnReward. For rewards [1, 50, 9, 1] with turnTable 9, item 1 is
        /// granted first, then item 9. Finally the pack's buy count is recorded, saved and quests
        /// are notified.
        /// </summary>
        private void AddReward(DYFF_DailyPackItem dailyPackItem)
        {
            if (AllRewards == null)
            {
                AllRewards = new List<DYItemDTO>();
            }
            else
            {
                AllRewards.Clear();
            }

            NowBuyDailyPackItem = dailyPackItem;

            List<DYItemDTO> tmprewards = new List<DYItemDTO>();
            for (int i = 0; i < dailyPackItem.rewards.Length; i += 2)
            {
                if (dailyPackItem.rewards[i] != dailyPackItem.turnTable)
                {
                    DYItemDTO Reward = DYDropMgr.DropGoldNewItemDTO(dailyPackItem.rewards[i], (double)dailyPackItem.rewards[i + 1], 33);
                    GetMonthCarPrivilege(Reward);
                    Global.gApp.gGameItemFactory.AddItem(Reward, AllRewards, false);
                }
            }
            for (int i = 0; i < dailyPackItem.rewards.Length; i += 2)
            {
                if (dailyPackItem.rewards[i] == dailyPackItem.turnTable)
                {
                    DYItemDTO Reward = DYDropMgr.DropGoldNewItemDTO(dailyPackItem.rewards[i], (double)dailyPackItem.rewards[i + 1], 33);
                    GetMonthCarPrivilege(Reward);
                    AllRewards.Add(Reward);
                    Global.gApp.gGameItemFactory.AddItem(Reward, tmprewards, false);
                    if (tmprewards.Count > 0)
                    {
                        TurnReward = tmprewards[0];
                        CommonUI commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
                        // The reward effect is queued only when the common UI panel is open.
                        if (commonUI != null)
                        {
                            Global.gApp.gUiMgr.AddRewardEffect(TurnReward.itemId, TurnReward.num);
                            Global.gApp.gUiMgr.LockRewardEffect(commonUI);
                        }
                    }
                }
            }
            m_GameData.BuyDailyPack(dailyPackItem.id);
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestStateChange);
        }

        /// <summary>
        /// Scales diamond rewards in place by month-card privilege 104 used as a percentage bonus:
        /// a value of 20 gives 20 / 100 + 1 = 1.2, so 100 diamonds become 120. Other items are left
        /// unchanged.
        /// </summary>
        private void GetMonthCarPrivilege(DYItemDTO itemDTO)
        {
            if (itemDTO.itemId == DYSpecialItemIdConstVal.Diamond)
            {
                float privilegeParam = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(104) / 100f + 1;
                double count = itemDTO.num * privilegeParam;
                itemDTO.num = count;
            }
        }

        /// <summary>
        /// True while the pack's buy count is below its limit, meaning more purchases remain.
        /// </summary>
        public bool HasBuy(DYFF_DailyPackItem dailyPackItem)
        {
            return m_GameData.GetBuyCount(dailyPackItem.id) < dailyPackItem.limit;
        }

        public string GetResidueBuyCount(DYFF_DailyPackItem dailyPackItem)
        {
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1070), dailyPackItem.limit - m_GameData.GetBuyCount(dailyPackItem.id));
        }

        private bool HasFreeDailyPackItem(DYFF_DailyPackItem dailyPackItem)
        {
            
            if (dailyPackItem.getType == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Red dot when any pack is both claimable without payment and still under its limit.
        /// </summary>
        public override bool HasRedTips()
        {
            foreach (var item in Global.gApp.gGameData.DailyPack.items)
            {
                if (HasFreeDailyPackItem(item) || HasBuyrPackGather())
                {
                    if (HasBuy(item))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool HasRedTips(DYFF_DailyPackItem dailyPackItem)
        {
            return (HasFreeDailyPackItem(dailyPackItem) || HasBuyrPackGather()) && HasBuy(dailyPackItem);
        }

        public string GetPackGatherTips()
        {
            // First argument counts through the gather period: a day count of 7 with PackGatherDay
            // 6 shows 7 − 6 + 1 = 2.
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5004), BuyrPackGatherCd - m_GameData.PackGatherDay + 1, BuyrPackGatherCd);
        }
    }
}
