using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// First-charge gifts. The rows of DYFF_FirstCharge are offered in table order; the current
    /// gift is the first one not yet bought, and a purchase moves it to PurchasedGift.
    /// </summary>
    public class DYFirstChargeGiftMgr : DYBaseDataMgr<DYFirstChargeGiftDTO>
    {
        /// <summary>
        /// The automatic pop-up is offered once a session.
        /// </summary>
        private bool m_AutoOpened;

        public override void LoadLocalData()
        {
            LoadFileImp("firstchargegift");
        }

        public override void InitDataImp()
        {
            m_AutoOpened = false;
        }

        /// <summary>
        /// True once any first-charge gift has been bought.
        /// </summary>
        public bool IsCharged()
        {
            return m_GameData.PurchasedGift.Count > 0;
        }

        /// <summary>
        /// Id of the first gift in the table that is not bought yet, or 0 when every gift is.
        /// </summary>
        public int GetCurGiftId()
        {
            var items = Global.gApp.gGameData.FirstCharge.items;
            for (int i = 0; i < items.Length; ++i)
            {
                if (!m_GameData.PurchasedGift.Contains(items[i].id))
                {
                    return items[i].id;
                }
            }
            return 0;
        }

        /// <summary>
        /// A gift is offered while the system is unlocked and a gift is left to buy.
        /// </summary>
        public bool CheckIsExistGift()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.FirstChargeGift, false))
            {
                return false;
            }
            return GetCurGiftId() != 0;
        }

        /// <summary>
        /// Opens the gift screen when a gift is offered and its row asks for the automatic pop-up,
        /// at most once a session. Returns the opened screen, or null.
        /// </summary>
        public DYBaseUI CheckOpenFirstChargeGiftUi()
        {
            if (m_AutoOpened || !CheckIsExistGift())
            {
                return null;
            }

            DYFF_FirstChargeItem item = Global.gApp.gGameData.FirstCharge.Get(GetCurGiftId());
            if (item == null || item.autoPopUp != 1)
            {
                return null;
            }

            m_AutoOpened = true;
            DYBaseUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.FirstChargeGiftUI);
            if (ui is FirstChargeGiftUI chargeGiftUI)
            {
                chargeGiftUI.ShowUi();
            }
            return ui;
        }

        public static void OnPurchasedSucceed(int payId)
        {
            DYFF_FirstChargeItem item = null;
            var items = Global.gApp.gGameData.FirstCharge.items;
            for (int i = 0; i < items.Length; ++i)
            {
                if (items[i].payId == payId)
                {
                    item = items[i];
                    break;
                }
            }
            if (item == null)
            {
                return;
            }

            // Purchase state is saved before the rewards are granted.
            var mgr = Global.gApp.gSystemMgr.gFirstChargeGiftMgr;
            if (!mgr.GetLocalData().PurchasedGift.Contains(item.id))
            {
                mgr.GetLocalData().PurchasedGift.Add(item.id);
            }
            mgr.SaveLocalData();

            var showList = new List<DYItemDTO>();
            // reward is a flat list of [itemId, count] pairs.
            for (int i = 0; i + 1 < item.reward.Length; i += 2)
            {
                var newItem = DYItemDTO.CreateItemDto(item.reward[i], DYDropMgr.DropGoldCount(item.reward[i], item.reward[i + 1]), DYBehaviorTypeConstVal.First_Charge_Gift);
                Global.gApp.gGameItemFactory.AddItem(newItem, showList);
            }

            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
            ui.ShowReward(showList, null, 2006);
            // The main panel refreshes: the bought gift leaves its left column.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
        }
    }
}
