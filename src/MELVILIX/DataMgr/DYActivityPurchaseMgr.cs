/*
 * Tracks, per event, how many times each gift pack has been bought or watched as an ad, for the
 * first open activity of type 2, and saves changes locally. Purchase only passes the pack's payId
 * to the charge SDK. OnBuyProductSucess later maps the returned pay id back to a pack row and runs
 * BuySuccess. WatchADSuccess enters BuySuccess directly. BuySuccess grants the pack's rewards,
 * raises the ad or purchase count by the pack's type, and broadcasts the result. A day-refresh
 * callback registered in InitData clears counts for packs flagged daily, and IsShowRed reports
 * whether any type-1 pack still has uses left.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    public class DYActivityPurchaseMgr : DYBaseDataMgr<DYActivityPurchaseDTO>, IActivityMgr
    {
        /// <summary>
        /// Filled by BuySuccess with the items the latest pack granted. It is cleared before each
        /// grant whose pack row is found, so it holds only the most recent reward set.
        /// </summary>
        public List<DYItemDTO> m_PurchaseItems = new List<DYItemDTO>();
		public override void LoadLocalData()
        {
			LoadFileImp("activityPurchase");
		}

        public override void InitDataImp()
        {
            InitData();
        }
        private void InitData()
        {
            // Removing DayFresh before adding it means a repeated InitData call does not leave it
            // registered twice.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);
        }

        public void InitActivity()
        {
            
        }

        /// <summary>
        /// Takes the first event returned for type 2. actID stays 0 and the result is false when
        /// none is open or the list is empty.
        /// </summary>
        public bool GetCurPurchaseActID(out int actID)
        {
            actID = 0;
            List<DYEvent_EventListItem> openeds;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenByType(2, out openeds) && openeds.Count > 0)
            {
                actID = openeds[0].id;
                return true;
            }
            return false;
        }

        public int GetBuyCount(int purID, int actID)
        {
            return m_GameData.GetBuyCount(purID,actID);
        }

        public int GetSurplusCount(int purID,int actID)
        {
            int count = this.GetBuyCount(purID, actID);
            // Remaining uses are the pack's configured count minus recorded buys, floored at 0.
            // For example, count 3 with 5 recorded buys gives 0, not -2.
            return Math.Max(Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID).count - count, 0);
        }

        public void AddADCount(int purID, int actID)
        {
            // Saves only when the data object reports that it changed something.
            if (m_GameData.AddADCount(purID, actID))
            {
                SaveLocalData();
            }
        }

        public void AddPurchaseCount(int purID, int actID)
        {
            if (m_GameData.AddPurchaseCount(purID, actID))
            {
                SaveLocalData();
            }
        }

        public bool IsShowRed()
        {
            int actID;
            // Scans the open event's paramID list of pack ids and returns true at the first id
            // that is positive, of type 1 and still has uses left. Ids of 0 or below are skipped.
            if (this.GetCurPurchaseActID(out actID))
            {
                var item =Global.gApp.gSystemMgr.gActivityMgr.GetValidItemById(actID);
                int[] arr = item.paramID;
                for (int i = 0; i < arr.Length; i++)
                {
                    int purID = arr[i];
                    if (purID > 0)
                    {
                        var data = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
                        if (data.type == 1 && this.GetSurplusCount(purID, actID)> 0)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            return false;
        }

        public string GetCurPurchaseActCountDown()
        {
            int actID;
            // Returns the open event's remaining time formatted in the current language. Returns
            // an empty string when no event is open or no valid item is found.
            if (this.GetCurPurchaseActID(out actID))
            {
                var item = Global.gApp.gSystemMgr.gActivityMgr.GetValidItemById(actID);
                if (item != null)
                {
                    double timeLeft = Global.gApp.gSystemMgr.gActivityMgr.GetActiveDayTimeLeft(item);
                    return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeLeft);
                }
            }
            return "";
        }

        public void WatchADSuccess(int purID)
        {
            this.BuySuccess(purID);
        }

        public void Purchase(int purID)
        {
            // Only starts the SDK purchase. Counting and rewards happen later, when
            // OnBuyProductSucess is called with the pay id.
            var item = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(item.payId);
        }

        public static void OnBuyProductSucess(int payID)
        {
            // Static entry point that routes the pay id to the manager instance held by the system
            // manager.
            Global.gApp.gSystemMgr.gActivityPurchaseMgr.PurchasedSucceedImp(payID);
        }

        private void PurchasedSucceedImp(int payID)
        {

            // Linear scan of all pack rows. The first row whose payId matches is granted, and an
            // unmatched pay id does nothing.
            foreach (var item in Global.gApp.gGameData.EventPurchaseGiftPack.items)
            {
                if (item.payId == payID)
                {
                    this.BuySuccess(item.id);
                    return;
                }
            }
        }
        /// <summary>
        /// 购买成功
        /// </summary>
        /// <param name="purID"></param>
        private void BuySuccess(int purID)
        {
            //读表数据
            DYEvent_PurchaseGiftPackItem purItem = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
            int actID;
            if (purItem != null)
            {
                m_PurchaseItems.Clear();
                // reward is a flat array of id/amount pairs read two at a time. For example, [a,
                // 50, b, 3] grants item a ×50 and item b ×3. Each id is converted with
                // IDDoubleToInt and each amount goes through DropGoldCount.
                for (int i = 0; i < purItem.reward.Length; i += 2)
                {
                    DYItemDTO itemDto = DYItemDTO.CreateItemDto(EZMath.IDDoubleToInt(purItem.reward[i]),
                        DYDropMgr.DropGoldCount(EZMath.IDDoubleToInt(purItem.reward[i]), purItem.reward[i + 1]),
                        DYBehaviorTypeConstVal.ActivityPurchase);
                    Global.gApp.gGameItemFactory.AddItem(itemDto, m_PurchaseItems,false);
                }
            }
            // Counts are recorded only while an event is open. Type 1 packs increase the ad count,
            // type 2 packs increase the purchase count, and any other type records nothing.
            if (this.GetCurPurchaseActID(out actID))
            {
                if (purItem.type == 1)
                {
                    this.AddADCount(purID, actID);
                }
                else if (purItem.type == 2)
                {
                    this.AddPurchaseCount(purID, actID);
                }
            }
            // Sent after rewards and counts are handled, whether or not an event was open.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityPurchaseBuySuccess, purID);
        }

        private void DayFresh()
        {
            int actID;
            if (this.GetCurPurchaseActID(out actID))
            {
                var item = Global.gApp.gSystemMgr.gActivityMgr.GetValidItemById(actID);
                int[] arr = item.paramID;
                for (int i = 0; i < arr.Length; i++)
                {
                    int purID = arr[i];
                    var data = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
                    // Only rows with daily == 1 have their counts cleared at day refresh. Ids with
                    // no row are skipped.
                    if (data != null && data.daily == 1)
                    {
                        this.ResetBuyCount(purID, actID);
                    }
                }
            }
        }

        /// <summary>
        /// 重置每日购买数据
        /// </summary>
        private void ResetBuyCount(int purID, int actID)
        {
            // Saves only if ClearBuyCount reports a change.
            if (m_GameData.ClearBuyCount(purID, actID))
            {
                SaveLocalData();
            }
        }
    }
}
