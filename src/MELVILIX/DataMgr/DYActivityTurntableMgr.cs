/*
 * Runs the turntable activity for the first open event of type 12. NowActiveId tracks that event
 * and clears two caches when it changes. The caches hold the event's cycle config and its prize
 * items, and they are rebuilt lazily from game data. StartDraw does each draw as a guaranteed pick
 * or a weighted random pick, with per-item and total draw counts stored in m_GameData. It mails
 * back unused draws when a type-3 prize ends a multi-draw, and pays out all remaining quotas once
 * no prize other than type 2 has any left. It also shows a red dot that each day refresh sets
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class TurntableCount
    {
        public const int One = 1;
        public const int Ten = 10;
    }

    public class DYActivityTurntableMgr : DYBaseDataMgr<DYActivityTurntableDTO>, IActivityMgr
    {
        /// <summary>
        /// Starts at -1, meaning no open event has been seen; the getter only overwrites it while
        /// an event is open, so after the event closes it keeps the last id.
        /// </summary>
        private int m_NowActivityId = -1;
        public int NowActiveId
        {
            get
            {
                // When a different event opens, both caches are dropped so the next access
                // rebuilds them from the new event's parameters.
                if (CheckOpen(out DYEvent_EventListItem event_EventListItem) && event_EventListItem.id != m_NowActivityId)
                {
                    m_NowActivityId = event_EventListItem.id;
                    m_InvalidTurntableItemItems = null;
                    m_InvalidTurntableCycleItem = null;
                }
                return m_NowActivityId;
            }
        }
     
        private List<DYEvent_TurntableItemItem> m_InvalidTurntableItemItems = null;
        private DYEvent_TurntableCycleItem m_InvalidTurntableCycleItem = null;

        public DYEvent_TurntableCycleItem InvalidTurntableCycleItem
        {
            get
            {
                // If the event is missing or has no paramID, the field stays null and the lookup
                // is retried on every access.
                if (m_InvalidTurntableCycleItem == null)
                {
                    InitInvalidTurntableCycleItem();
                }
                return m_InvalidTurntableCycleItem;
            }
        }

        public List<DYEvent_TurntableItemItem> InvalidTurntableItemItems
        {
            get
            {
                if (m_InvalidTurntableItemItems == null)
                {
                    InitInvalidTurntableItemItems();
                }
                return m_InvalidTurntableItemItems;
            }
        }

        public override void LoadLocalData()
        {
            LoadFileImp("activityTurntable");
        }

        public override void InitDataImp()
        {
            // The day-refresh hook is only set up while an activity is open; unregistering first
            // keeps repeated init calls from registering DayFresh twice.
            if (NowActiveId != -1)
            {
                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
                Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);
            }
        }

        private void DayFresh()
        {
            SetRed(1);
        }

        public void InitActivity()
        {
            // Removing before adding keeps a repeated InitActivity from attaching OnActivityOpen
            // twice.
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityOpen);
        }

        private void InitInvalidTurntableCycleItem()
        {
            var item = Global.gApp.gGameData.EventListData.Get(NowActiveId);

            if (item != null && item.paramID.Length > 0)
            {
                // The first paramID entry is the id of the cycle config whose TurntableReward and
                // Consumeitme drive this manager.
                m_InvalidTurntableCycleItem = Global.gApp.gGameData.Event_TurntableCycle.Get(item.paramID[0]);
            }

        }

        private void InitInvalidTurntableItemItems()
        {
            m_InvalidTurntableItemItems = new List<DYEvent_TurntableItemItem>();

            foreach (int turntableItemId in InvalidTurntableCycleItem.TurntableReward)
            {
                DYEvent_TurntableItemItem turntableItemItem = Global.gApp.gGameData.Event_TurntableItem.Get(turntableItemId);
                m_InvalidTurntableItemItems.Add(turntableItemItem);
            }
        }

        /// <summary>
        /// The event is only marked opened when the current id is among the announced ids, but data
        /// is saved whenever an activity is open.
        /// </summary>
        private void OnActivityOpen(List<int> activityIDs)
        {
            if (CheckOpen())
            {
                for (int i = 0; i < activityIDs.Count; i++)
                {
                    if (NowActiveId == activityIDs[i])
                    {
                        m_GameData.ActivityOpen(NowActiveId.ToString());
                    }
                }
                SaveLocalData();
            }
        }

        /// <summary>
        /// Consumeitme holds two id/amount pairs: [0],[1] for a single draw and [2],[3] for ten
        /// draws. With {101, 1, 101, 9}, a ten-draw takes 9 of item 101. Any other count leaves id
        /// 0 and amount 0.
        /// </summary>
        public bool ReduceCost(int count)
        {
            int costId = 0;
            int costCount = 0;

            switch (count)
            {
                case TurntableCount.One:
                    {
                        costId = InvalidTurntableCycleItem.Consumeitme[0];
                        costCount = InvalidTurntableCycleItem.Consumeitme[1];
                        break;
                    }
                case TurntableCount.Ten:
                    {
                        costId = InvalidTurntableCycleItem.Consumeitme[2];
                        costCount = InvalidTurntableCycleItem.Consumeitme[3];


                        break;
                    }
            }

            DYItemDTO dYItemDTO = DYItemDTO.CreateItemDto(costId, costCount, DYBehaviorTypeConstVal.Eevent_Turntable);

            return Global.gApp.gGameItemFactory.ReduceItem(dYItemDTO);
        }

        public List<DYEvent_TurntableItemItem> StartDraw(int count, out List<DYItemDTO> itemDTOs, out List<DYItemDTO> residueRewardItemDtos)
        {
            var turntableItemItems = new List<DYEvent_TurntableItemItem>();
            itemDTOs = new List<DYItemDTO>();
            for (int i = 0; i < count; i++)
            {
                // The total is raised before the pick, so the guarantee and shield checks see the
                // draw in progress. After 4 earlier draws, the first draw here is checked as draw
                // 5.
                m_GameData.AddTurntableCount(NowActiveId);
                // A guaranteed pick wins over the weighted random pick. If neither yields an item,
                // nothing is granted for this iteration, but the total count has already been
                // raised.
                if (!TryPseudorandom(out DYEvent_TurntableItemItem turntableItemItem))
                {
                    turntableItemItem = RandomDraw();
                }

                if (turntableItemItem != null)
                {
                    turntableItemItems.Add(turntableItemItem);
                    Global.gApp.gGameItemFactory.AddItem(DYDropMgr.DropGoldNewItemDTO(turntableItemItem.Reward[0], turntableItemItem.Reward[1], DYBehaviorTypeConstVal.Eevent_Turntable), itemDTOs, false);
                    m_GameData.AddCount(NowActiveId, turntableItemItem.id);
                    CheckReissueCost(turntableItemItem, i, count);
                    // A type-3 prize ends the batch at once; CheckReissueCost has just mailed back
                    // the draws not taken.
                    if (turntableItemItem.Type == 3)
                    {
                        break;
                    }
                }
            }

            // Stays null unless every prize other than type 2 has used up its quota after this
            // batch.
            residueRewardItemDtos = null;
            if (CheckBigPrizeNumIsZero())
            {
                residueRewardItemDtos = ResidueReward();
            }

            SaveLocalData();

            return turntableItemItems;
        }

        private void CheckReissueCost(DYEvent_TurntableItemItem turntableItemItem, int index, int count)
        {
            // Only a type-3 prize before the last draw triggers a refund. For a ten-draw hit at
            // index 3, 6 units of the single-draw cost item Consumeitme[0] are mailed, with 4
            // filled into tip 3629 as the number of draws used.
            if (turntableItemItem.Type == 3 && index + 1 < count)
            {
                Dictionary<int, double> dictionary = new Dictionary<int, double>();
                int itemId = InvalidTurntableCycleItem.Consumeitme[0];
                dictionary.Add(itemId, count - (index + 1));

                if (dictionary.Count > 0)
                {
                    string content = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3629), index + 1);
                    Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(dictionary, 3628, content);
                }
            }
        }

        private List<DYItemDTO> ResidueReward()
        {
            List<DYItemDTO> itemDtos = new List<DYItemDTO>();

            foreach (DYEvent_TurntableItemItem turntableItemItem in InvalidTurntableItemItems)
            {
                // Each prize's leftover quota is granted and counted, so afterwards every count
                // equals its RewardNum.
                int residueCount = turntableItemItem.RewardNum - GetCount(turntableItemItem.id);
                if (residueCount > 0)
                {
                    for (int i = 0; i < residueCount; i++)
                    {
                        m_GameData.AddCount(NowActiveId, turntableItemItem.id);
                        Global.gApp.gGameItemFactory.AddItem(DYDropMgr.DropGoldNewItemDTO(turntableItemItem.Reward[0], turntableItemItem.Reward[1], DYBehaviorTypeConstVal.Eevent_Turntable), itemDtos, false);
                    }
                }
            }

            return itemDtos;
        }

        private DYEvent_TurntableItemItem RandomDraw()
        {
            // Only prizes that pass the quota and shield checks take part, weighted by Rate.
            List<DYEvent_TurntableItemItem> invalidTurntableItemItems = new List<DYEvent_TurntableItemItem>();
            int sumRate = 0;
            foreach (DYEvent_TurntableItemItem turntableItemItem in InvalidTurntableItemItems)
            {
                if (CheckInvalidTurntableItemItemRate(turntableItemItem))
                {
                    sumRate += turntableItemItem.Rate;
                    invalidTurntableItemItems.Add(turntableItemItem);
                }
            }

            // The int overload of Random.Range excludes its max, so the roll is 0..sumRate
            // inclusive. With rates 10 and 30, rolls 0–10 pick the first prize and 11–40 pick the
            // second. If no prize is eligible, the roll is 0, the list is empty, and the method
            // returns null.
            int randomValue = Random.Range(0, sumRate + 1);
            int tempSumRate = 0;
            foreach (DYEvent_TurntableItemItem turntableItemItem in invalidTurntableItemItems)
            {
                tempSumRate += turntableItemItem.Rate;
                if (tempSumRate >= randomValue)
                {
                    return turntableItemItem;
                }
            }
            return null;
        }

        private bool TryPseudorandom(out DYEvent_TurntableItemItem turntableItemItem)
        {
            int sumCount = GetCountSum();

            foreach (DYEvent_TurntableItemItem turntableItemItemTemp in InvalidTurntableItemItems)
            {
                int count = GetCount(turntableItemItemTemp.id);
                // A prize is forced when the total draw count equals exactly its GuaranteedNum and
                // its quota is not used up; the first match in list order wins.
                if (sumCount == turntableItemItemTemp.GuaranteedNum && count < turntableItemItemTemp.RewardNum)
                {
                    turntableItemItem = turntableItemItemTemp;
                    return true;
                }
            }
            turntableItemItem = null;
            return false;
        }

        public bool CheckBigPrizeNumIsZero()
        {
            bool bigPrizeNumIsZero = true;
            foreach (DYEvent_TurntableItemItem invalidTurntableItemItem in InvalidTurntableItemItems)
            {
                // Type-2 prizes are ignored. Any other prize whose remaining quota is not zero
                // makes the result false. An empty list gives true.
                if (invalidTurntableItemItem.Type != 2 && invalidTurntableItemItem.RewardNum - GetCount(invalidTurntableItemItem.id) != 0)
                {
                    bigPrizeNumIsZero = false;
                }
            }
            return bigPrizeNumIsZero;
        }

        public bool CheckInvalidTurntableItemItemRate(DYEvent_TurntableItemItem turntableItemItem, bool checkShieldNum = true)
        {
            int count = GetCount(turntableItemItem.id);
            int sumCount = GetCountSum();
            // A prize leaves the pool once it has been drawn RewardNum times.
            if (count >= turntableItemItem.RewardNum)
            {
                return false;
            }
            // When checkShieldNum is true, a prize is held out until the total draw count reaches
            // its ShieldNum.
            if (checkShieldNum && sumCount < turntableItemItem.ShieldNum)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same cost mapping as ReduceCost, but only checks the stock without taking it.
        /// </summary>
        public bool CanReduceCost(int count)
        {
            int costId = 0;
            int costCount = 0;

            switch (count)
            {
                case TurntableCount.One:
                    {
                        costId = InvalidTurntableCycleItem.Consumeitme[0];
                        costCount = InvalidTurntableCycleItem.Consumeitme[1];
                        break;
                    }
                case TurntableCount.Ten:
                    {
                        costId = InvalidTurntableCycleItem.Consumeitme[2];
                        costCount = InvalidTurntableCycleItem.Consumeitme[3];


                        break;
                    }
            }

            DYItemDTO dYItemDTO = DYItemDTO.CreateItemDto(costId, costCount, DYBehaviorTypeConstVal.Eevent_Turntable);

            return Global.gApp.gGameItemFactory.CanReduceItem(dYItemDTO);
        }

        public int GetCount(int turnID)
        {
            return m_GameData.GetCount(NowActiveId, turnID);
        }

        public int GetCountSum()
        {
            return m_GameData.GetCountSum(NowActiveId);
        }

        public void SetRed(int red)
        {
            // Saved at once, so a day refresh keeps the dot even if nothing else saves afterwards.
            m_GameData.SetRed(NowActiveId, red);
            SaveLocalData();
        }

        public bool IsRed()
        {
            if (CheckOpen())
            {
                // The dot is hidden once the prizes are used up, whatever the stored flag says.
                if (CheckBigPrizeNumIsZero())
                {
                    return false;
                }
                return m_GameData.IsRed(NowActiveId);
            }
            return false;
        }

        public string GetDt()
        {
            if (CheckOpen(out DYEvent_EventListItem event_EventListItem))
            {
                var timeLeft = Global.gApp.gSystemMgr.gActivityMgr.GetActiveDayTimeLeft(event_EventListItem);
                return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeLeft);
            }
            // When no activity is open, tip 3145 is returned in place of the remaining time.
            return Global.gApp.gGameData.GetTipsInCurLanguage(3145);
        }

        public bool CheckOpen(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            List<DYEvent_EventListItem> eventListItems;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(12, out eventListItems))
            {
                // Only the first open event of type 12 is used.
                event_EventListItem = eventListItems[0];

                return true;
            }

            // The out value is still null here, so this always returns false.
            return event_EventListItem != null;


        }

        public bool CheckOpen()
        {
            List<DYEvent_EventListItem> eventListItems;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(12, out eventListItems))
            {
                return true;
            }

            return false;


        }
    }
}
