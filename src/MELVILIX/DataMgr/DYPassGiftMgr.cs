/*
 * Tracks gift packs tied to main-line progress. Each time a main pass is cleared, every configured
 * gift whose condition equals the new main pass index is added to TriggerGift, unless it is
 * already there or already bought. A successful payment moves the gift from TriggerGift to
 * PurchasedGift, saves, grants its rewards and shows them. TriggerGiftShow separately records
 * which gift ids have been shown.
 */
using System.Collections.Generic;
using UnityEngine;


namespace MELVILIX.DataMgr {
    public class DYPassGiftMgr : DYBaseDataMgr<DYPassGiftDTO> {
        public override void LoadLocalData() {
            LoadFileImp("passgift");
        }

        public override void InitDataImp() {
            // Removing before adding keeps a repeated init from subscribing twice.
            // ClearLocalDataImp removes the listener again.
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
        }

        protected override void ClearLocalDataImp() {
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnPassedMainPass);
        }

        public void AddTriggerGiftShow(int id) {
            // Ids are stored once, and a duplicate call does not save.
            if (m_GameData.TriggerGiftShow.Contains(id)) {
                return;
            }
            m_GameData.TriggerGiftShow.Add(id);
            SaveLocalData();
        }

        public bool IsTriggerGiftShow(int id) {
            return m_GameData.TriggerGiftShow.Contains(id);
        }

        private void OnPassedMainPass() {
            var idx = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            for (int i = 0; i < Global.gApp.gGameData.PassGift.items.Length; ++i) {
                var item = Global.gApp.gGameData.PassGift.items[i];
                // condition is compared with the main pass index (pass id minus StartPass), so a
                // condition of 5 fires when pass 100005 is cleared.
                if (item.condition == idx && !m_GameData.TriggerGift.Contains(item.id) && !m_GameData.PurchasedGift.Contains(item.id)) {
                    m_GameData.TriggerGift.Add(item.id);
                    SaveLocalData();
                }
            }
        }

        /// <summary>
        /// Static, so it reaches saved state through the gPassGiftMgr instance. If several gifts
        /// share a payId, the last match in the table wins.
        /// </summary>
        public static void OnPurchasedSucceed(int payId) {            
            Global.gApp.gGameData.FF_PayData.Get(payId);
            DYFF_PassGiftItem item = null;
            for (int i = 0; i < Global.gApp.gGameData.PassGift.items.Length; ++i) {
                var tmp = Global.gApp.gGameData.PassGift.items[i];
                if (tmp.payId == payId) {
                    item = tmp;
                }
            }
            if (item == null) {
                return;
            }

            Global.gApp.gSystemMgr.gPassGiftMgr.GetLocalData().TriggerGift.Remove(item.id);
            Global.gApp.gSystemMgr.gPassGiftMgr.GetLocalData().PurchasedGift.Add(item.id);
            Global.gApp.gSystemMgr.gPassGiftMgr.SaveLocalData();

            var itemList = new List<DYItemDTO>();
            var showList = new List<DYItemDTO>();
            // reward is a flat list of id and count pairs. For example, [1, 100, 2, 5] yields two
            // items.
            for (int i = 0; i < item.reward.Length; i += 2) {
                var newItem = DYItemDTO.CreateItemDto(item.reward[i], DYDropMgr.DropGoldCount(item.reward[i], item.reward[i+1]), 11);
                Global.gApp.gGameItemFactory.AddItem(newItem, showList);
                itemList.Add(newItem);
            }

            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
            ui.ShowReward(showList, null, 2006);
        }
    }
}
