/*
 * Runs the exchange activity: it finds the exchange-type activity that is open, or expired but not
 * yet closed, lists that activity's exchange entries from the event config, and trades cost items
 * for rewards. Each exchange is recorded against NowActiveId in the saved data, and those counts
 * set how many uses of each entry remain. Listening for ActivityOpen lets the manager record the
 * current activity id once it is announced. IsRed and GetExchangeCurCountStr read the same saved
 * counts and the player's item totals for display.
 */
namespace MELVILIX.DataMgr
{
    using System.Collections.Generic;

    public class DYActivityExchangeItemMgr : DYBaseDataMgr<DYActivityExchangeItemDTO>, IActivityMgr
    {
        /// <summary>
        /// -1 means no exchange activity has been found yet; the NowActiveId getter updates it.
        /// </summary>
        private int m_NowActivityId = -1;
        public int NowActiveId
        {
            get
            {
                // Refreshed from the exchange activity open now. It stays -1 until one is open
                // or expiring; when none is, the last id found is kept.
                if (CheckOpen(out var b))
                {
                    m_NowActivityId = b.id;
                }
                return m_NowActivityId;
            }
        }

        public override void LoadLocalData()
        {
            LoadFileImp("activityExchange");
        }
        public override void InitDataImp()
        {

        }

        public void InitActivity()
        {
            // Removing before adding keeps a single listener, because DYActivityMgr calls
            // InitActivity on every registered manager each time it initialises.
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityOpen);
        }

        private void OnActivityOpen(List<int> activityIds)
        {
            // Reading NowActiveId also refreshes it. The data is saved whenever an id is known,
            // even if that id is not in activityIds.
            if (NowActiveId != -1)
            {
                for (int i = 0; i < activityIds.Count; ++i)
                {
                    if (NowActiveId == activityIds[i])
                    {
                        m_GameData.AddActivityId(NowActiveId);
                    }
                }
                SaveLocalData();
            }
        }

        public List<DYEvent_ExchangeItemItem> GetNowExcuteExchangeItems()
        {
            var ok = CheckOpen(out var a);
            if (ok)
            {
                List<DYEvent_ExchangeItemItem> exchangeItemItems = new List<DYEvent_ExchangeItemItem>();
                // paramID holds exchange entry ids. Ids missing from the Event_ExchangeItem config
                // are skipped, so the list can be empty.
                var exchangeIds = a.paramID;
                foreach (var id in exchangeIds)
                {
                    var exchangeItem = Global.gApp.gGameData.Event_ExchangeItem.Get(id);
                    if (exchangeItem != null)
                    {
                        exchangeItemItems.Add(exchangeItem);
                    }
                }
                return exchangeItemItems;
            }
            // Returns null, not an empty list, when no exchange activity is open or expiring.
            return null;
        }

        public List<DYItemDTO> ExangeItem(DYEvent_ExchangeItemItem exchangeItemItem)
        {
            var haveMaxCount = HsaExchangeMaxCount(exchangeItemItem);
            var haveCost = HasExchangeCost(exchangeItemItem);
            // Both the per-entry limit check and the cost check must pass; otherwise nothing is
            // spent and null is returned.
            if (haveMaxCount && haveCost)
            {
                // cost is read as [item id, amount], so {3001, 50} removes 50 of item 3001.
                var costItem = DYItemDTO.CreateItemDto(exchangeItemItem.cost[0], exchangeItemItem.cost[1], DYBehaviorTypeConstVal.Eevent_ExchangeItem);
                var ok = Global.gApp.gGameItemFactory.ReduceItem(costItem);
                if (ok)
                {
                    // Recorded only after the cost was removed, so a failed ReduceItem leaves the
                    // counts unchanged.
                    m_GameData.AddActivityExchangeItemData(NowActiveId, exchangeItemItem.id);
                    SaveLocalData();

                    List<DYItemDTO> itemDtos = new List<DYItemDTO>();

                    // reward is read as id/amount pairs: {5, 100, 7, 2} grants 100 of item 5 and 2
                    // of item 7, and both are collected into itemDtos.
                    for (int i = 0; i < exchangeItemItem.reward.Length; i += 2)
                    {
                        var rewardItem = DYDropMgr.DropGoldNewItemDTO(exchangeItemItem.reward[i], exchangeItemItem.reward[i + 1], DYBehaviorTypeConstVal.Eevent_ExchangeItem);
                        Global.gApp.gGameItemFactory.AddItem(rewardItem, itemDtos, false);
                    }
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityQuest);//刷新次数文本
                    return itemDtos;
                }
            }
            return null;
        }

        public bool HasExchangeCost(DYEvent_ExchangeItemItem exchangeItemItem)
        {
            var costItemCount = Global.gApp.gGameItemFactory.GetItemCount(exchangeItemItem.cost[0]);
            // Enough means at least cost[1] of item cost[0].
            return costItemCount >= exchangeItemItem.cost[1];
        }

        public bool HsaExchangeMaxCount(DYEvent_ExchangeItemItem exchangeItemItem)
        {
            return m_GameData.HsaExchangeMaxCount(NowActiveId, exchangeItemItem.id, exchangeItemItem.count);
        }

        public string GetExchangeCurCountStr(DYEvent_ExchangeItemItem exchangeItemItem)
        {
            // Shows uses left over the limit: a count of 5 with 2 exchanges recorded shows "3/5".
            var curExchangeCount = exchangeItemItem.count - m_GameData.GetExchangeCount(NowActiveId, exchangeItemItem.id);
            return curExchangeCount.ToString() + "/" + exchangeItemItem.count.ToString();
        }

        private bool CheckOpen(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            // An open activity is preferred. An expired-but-not-closed one counts only when none
            // is open, and in both cases the first listed item is used.
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(ActivityType.Exchange, out var item))
            {
                event_EventListItem = item[0];
                return true;
            }
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckInvalidButNotClosedByType(ActivityType.Exchange, out item))
            {
                event_EventListItem = item[0];
                return true;
            }
            return false;
        }

        public bool CheckOpen()
        {
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(ActivityType.Exchange, out var item))
            {
                return true;
            }
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckInvalidButNotClosedByType(ActivityType.Exchange, out item))
            {
                return true;
            }
            return false;
        }

        public string GetDt()
        {
            // Shows the time left until the close day; with no activity it shows the text of tip
            // 3145 instead.
            if (CheckOpen(out var item))
            {
                var dt = Global.gApp.gSystemMgr.gActivityMgr.GetCloseDayTimeLeft(item);
                return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(dt);
            }
            return Global.gApp.gGameData.GetTipsInCurLanguage(3145);
        }

        public bool IsRed()
        {
            if (CheckOpen())
            {
                // True as soon as any entry passes both the limit check and the cost check that
                // ExangeItem uses.
                var exangeItmes = GetNowExcuteExchangeItems();
                if (exangeItmes == null)
                {
                    return false;
                }
                foreach (var exchangeItem in exangeItmes)
                {
                    var haveMaxCount = HsaExchangeMaxCount(exchangeItem);
                    var haveCost = HasExchangeCost(exchangeItem);
                    if (haveMaxCount && haveCost)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
