/*
 * Runs a draw pool tied to the open activity of type 22. The event's first paramID selects a cycle
 * row, and LoadGeneraData reads from it the normal and guaranteed drop ids, the guarantee
 * interval, milestone rewards keyed by draw count, and the costs for 1 or 10 draws in two
 * currencies. DrawRobot pays with the ticket item when it can and the other resource otherwise,
 * records each draw, and uses the guaranteed drop whenever the running total is a multiple of
 * GuaranteeCount. Milestones are claimed through GetRobotReward, and on close ReissueReward mails
 * unclaimed milestones from the event's second paramID config.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYActivityRobotPoolMgr : DYBaseDataMgr<DYActivityRobotPoolDTO>, IActivityMgr
    {
        /// <summary>
        /// Id of the last open type-22 event, -1 until one is found. It is kept when none is open.
        /// </summary>
        private int m_NowActivityId = -1;
        public int NowActiveId
        {
            get
            {
                DYEvent_EventListItem event_EventListItem;
                // When a different event of this type is open, its id replaces the cached one and
                // the cycle row and reward data are loaded again.
                if (CheckOpen(out event_EventListItem) && event_EventListItem.id != m_NowActivityId)
                {
                    m_NowActivityId = event_EventListItem.id;
                    m_RobotUpPoolCycleItem = null;
                    m_RewardInfoMap = null;
                    LoadGeneraData();
                }
                return m_NowActivityId;
            }
        }

        /// <summary>
        /// Both stay -1 until LoadGeneraData finds a cost array with at least four entries.
        /// HasRobotTicket and HasRobotCost treat -1 as having no cost configured.
        /// </summary>
        public int ActiveityItemCostID = -1;
        public int ActiveityTickCostID = -1;
        private DYEvent_RobotUpPoolCycleItem m_RobotUpPoolCycleItem = null;

        public DYEvent_RobotUpPoolCycleItem RobotUpPoolCycleItem
        {
            get
            {
                // Loaded lazily. It stays null when the event id has no row or the row has no
                // paramID, and loading is retried on the next access. Reading NowActiveId here can
                // itself trigger a reload.
                if (m_RobotUpPoolCycleItem == null)
                {
                    var item = Global.gApp.gGameData.EventListData.Get(NowActiveId);

                    if (item != null && item.paramID.Length > 0)
                    {
                        m_RobotUpPoolCycleItem = Global.gApp.gGameData.Event_RobotUpPoolCycle.Get(item.paramID[0]);
                    }
                }
                return m_RobotUpPoolCycleItem;
            }
        }

        /// <summary>
        /// DrawRobot takes the draw total modulo GuaranteeCount, so it needs a non-zero Guaranteed
        /// value from the cycle row.
        /// </summary>
        public int GuaranteeCount;
        public int GuaranteeDropID;
        public int DropID;
        public int[] ActiveityItemCost;
        public int[] ActiveityTickCost;
        private Dictionary<int, ActivityRobotPoolRewardInfo> m_RewardInfoMap = null;

        /// <summary>
        /// Milestone rewards keyed by draw count. The map is dropped with the cycle row when the
        /// event changes and rebuilt on the next read.
        /// </summary>
        public Dictionary<int, ActivityRobotPoolRewardInfo> RewardInfoMap
        {
            get
            {
                if (m_RewardInfoMap == null)
                {
                    LoadGeneraData();
                }
                return m_RewardInfoMap;
            }
        }

        public override void LoadLocalData()
        {
            LoadFileImp("activityRobotPool");
        }

        public override void InitDataImp()
        {
            LoadGeneraData();
            // Writes tip value 0 for the current event at start-up, and only when a type-22 event
            // is open.
            SetTip(0);
        }


        public void InitActivity()
        {
            // 活动开启关闭
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityClosed, ReissueReward);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityClosed, ReissueReward);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityClosed);

            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityOpen);
        }

        private void OnActivityOpen(List<int> activeIds)
        {
            foreach (int id in activeIds)
            {
                // Reloads costs and milestones when the opened ids include the current event.
                if (id == NowActiveId)
                {
                    LoadGeneraData();
                }
            }
        }

        private void ReissueReward(List<int> activeIds)
        {
            Dictionary<int, double> dictionary = new Dictionary<int, double>();

            foreach (int id in activeIds)
            {
                // Only events that have saved draw data are processed.
                if (m_GameData.HasActivityRobotKey(id))
                {
                    var evenT = Global.gApp.gGameData.EventListData.Get(id);

                    if (evenT != null)
                    {
                        // The config contents are string triples of count, item id and amount; for
                        // example, "10","5","1" means the milestone at 10 draws gives item 5 ×1.
                        // Only milestones in state 1 are mailed, every milestone in the config is
                        // then marked through AddActivityRobotPoolRewardData, and totals merge by
                        // item id across events.
                        if (evenT.paramID.Length > 1)
                        {
                            var configItem = Global.gApp.gGameData.GeneralConfigData.Get(evenT.paramID[1]);

                            for (int i = 0; i < configItem.contents.Length; i += 3)
                            {
                                int count = Global.gApp.IntParse(configItem.contents[i]);
                                int itemId = Global.gApp.IntParse(configItem.contents[i + 1]);
                                int itemCount = Global.gApp.IntParse(configItem.contents[i + 2]);

                                int state = m_GameData.GetRewardState(id, count);

                                if (state == 1)
                                {
                                    if (!dictionary.ContainsKey(itemId))
                                    {
                                        dictionary.Add(itemId, itemCount);
                                    }
                                    else
                                    {
                                        dictionary[itemId] += itemCount;
                                    }
                                }
                                m_GameData.AddActivityRobotPoolRewardData(id, count);
                            }
                        }
                    }
                }
            }

            if (dictionary.Count > 0)
            {
                Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(dictionary, 605, 606);
            }
            // Saves even when nothing was mailed, because milestones may have been marked.
            SaveLocalData();
        }

        private void LoadGeneraData()
        {
            if (RobotUpPoolCycleItem != null)
            {
                GuaranteeCount = RobotUpPoolCycleItem.Guaranteed;
                DropID = RobotUpPoolCycleItem.CardPool[0];
                GuaranteeDropID = RobotUpPoolCycleItem.CardPool[1];

                m_RewardInfoMap = new Dictionary<int, ActivityRobotPoolRewardInfo>();
                // NumberReward is a flat array of int triples: count, item id, amount. A repeated
                // count in the row makes Dictionary.Add throw.
                for (int i = 0; i < RobotUpPoolCycleItem.NumberReward.Length; i += 3)
                {
                    var count = RobotUpPoolCycleItem.NumberReward[i];
                    var itemId = RobotUpPoolCycleItem.NumberReward[i + 1];
                    var itemCount = RobotUpPoolCycleItem.NumberReward[i + 2];
                    m_RewardInfoMap.Add(count, new ActivityRobotPoolRewardInfo { Count = count, ItemID = itemId, ItemCount = itemCount });
                }

                // Reads entries 0, 1 and 3: the cost item id, the cost of one draw and the cost of
                // ten draws.
                if (RobotUpPoolCycleItem.ConsumeResource.Length >= 4)
                {
                    ActiveityItemCost = new int[2];
                    ActiveityItemCostID = RobotUpPoolCycleItem.ConsumeResource[0];
                    ActiveityItemCost[0] = RobotUpPoolCycleItem.ConsumeResource[1];
                    ActiveityItemCost[1] = RobotUpPoolCycleItem.ConsumeResource[3];
                }
                if (RobotUpPoolCycleItem.ConsumeItme.Length >= 4)
                {
                    ActiveityTickCost = new int[2];
                    ActiveityTickCostID = RobotUpPoolCycleItem.ConsumeItme[0];
                    ActiveityTickCost[0] = RobotUpPoolCycleItem.ConsumeItme[1];
                    ActiveityTickCost[1] = RobotUpPoolCycleItem.ConsumeItme[3];
                }
            }
        }

        public List<RobotDrawInfo> DrawRobot(int count)
        {
            // When payment fails, nothing is drawn and null is returned.
            if (ReduceCost(count))
            {
                List<DropInfo> dropInfos = new List<DropInfo>();
                for (int i = 0; i < count; i++)
                {
                    m_GameData.AddActivityRobotPoolItemData(NowActiveId, 1);
                    // The total is raised before the check. With GuaranteeCount 10, the 10th, 20th
                    // and later multiples use GuaranteeDropID, so a ten-draw starting at total 7
                    // gets the guarantee on its third draw.
                    if (m_GameData.GetActivityRobotPoolCount(NowActiveId) % GuaranteeCount == 0)
                    {
                        dropInfos.AddRange(DYDropMgr.NormalDrop(GuaranteeDropID));
                    }
                    else
                    {
                        dropInfos.AddRange(DYDropMgr.NormalDrop(DropID));
                    }
                }
                // Saves the draw totals once, before any items are granted.
                SaveLocalData();

                List<DYItemDTO> itemDtos = new List<DYItemDTO>();
                List<RobotDrawInfo> robotDrawInfos = new List<RobotDrawInfo>();
                int index = 0;
                foreach (var dropInfo in dropInfos)
                {
                    var itemDTO = DYDropMgr.DropGoldNewItemDTO(dropInfo.DropItem, dropInfo.DropCount, DYBehaviorTypeConstVal.Eevent_RobotPool);
                    var robotInfo = Global.gApp.gSystemMgr.gRobotMgr.GetRobotByItemId(itemDTO.itemId);

                    bool isFirst = false;
                    // IsFirst is read before AddItem, while the robot for that item is still
                    // locked.
                    if (robotInfo != null && robotInfo.IsLocked())
                    {
                        isFirst = true;
                    }

                    // index pairs each drop with itemDtos[index], which matches only while AddItem
                    // appends exactly one entry per call.
                    Global.gApp.gGameItemFactory.AddItem(itemDTO, itemDtos, false);
                    robotDrawInfos.Add(new RobotDrawInfo
                    {
                        IsFirst = isFirst,
                        ItemDTO = itemDtos[index]
                    });
                    index++;
                }

                // Reports the number of draws as a DRAWROBOT filter change, the message that
                // DYActivityQuestMgr's QuestChange listens for.
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.DRAWROBOT, count, 0, 0, 0, 0));

                return robotDrawInfos;
            }
            return null;
        }

        private bool ReduceCost(int count)
        {
            // Tickets are used when HasRobotTicket succeeds, and the other resource only
            // otherwise. Counts other than 1 or 10 leave the cost at 0.
            if (HasRobotTicket(count))
            {
                int costCount = 0;
                switch (count)
                {
                    case 1:
                        costCount = ActiveityTickCost[0];
                        break;

                    case 10:
                        costCount = ActiveityTickCost[1];
                        break;
                }

                DYItemDTO costInfo = DYDropMgr.DropGoldNewItemDTO(ActiveityTickCostID, costCount, DYBehaviorTypeConstVal.Eevent_RobotPool);
                MELVILIX.SDK.DYThinkingLog.LotteryEvent("Robot", costCount, 0, "activityRobot");
                return Global.gApp.gGameItemFactory.ReduceItem(costInfo);
            }
            else if (HasRobotCost(count))
            {
                int costCount = 0;
                switch (count)
                {
                    case 1:
                        costCount = ActiveityItemCost[0];
                        break;

                    case 10:
                        costCount = ActiveityItemCost[1];
                        break;
                }

                DYItemDTO costInfo = DYDropMgr.DropGoldNewItemDTO(ActiveityItemCostID, costCount, DYBehaviorTypeConstVal.Eevent_RobotPool);
                MELVILIX.SDK.DYThinkingLog.LotteryEvent("Robot", 0, costCount, "activityRobot");
                return Global.gApp.gGameItemFactory.ReduceItem(costInfo);
            }
            return false;
        }

        public bool HasRobotTicket(int count)
        {
            // Checks the ticket cost for the given count with CanReduceItem without spending
            // anything.
            if (ActiveityTickCost != null && ActiveityTickCost.Length >= 2 && ActiveityTickCostID != -1)
            {
                int costCount = 0;
                switch (count)
                {
                    case 1:
                        costCount = ActiveityTickCost[0];
                        break;

                    case 10:
                        costCount = ActiveityTickCost[1];
                        break;
                }

                DYItemDTO costInfo = DYDropMgr.DropGoldNewItemDTO(ActiveityTickCostID, costCount, DYBehaviorTypeConstVal.Eevent_RobotPool);
                return Global.gApp.gGameItemFactory.CanReduceItem(costInfo);
            }
            return false;
        }

        public bool HasRobotCost(int count)
        {
            // Checks the resource cost in the same way as HasRobotTicket, with the same rule of
            // counts 1 and 10 only.
            if (ActiveityItemCost != null && ActiveityItemCost.Length >= 2 && ActiveityItemCostID != -1)
            {
                int costCount = 0;
                switch (count)
                {
                    case 1:
                        costCount = ActiveityItemCost[0];
                        break;

                    case 10:
                        costCount = ActiveityItemCost[1];
                        break;
                }

                DYItemDTO costInfo = DYDropMgr.DropGoldNewItemDTO(ActiveityItemCostID, costCount, DYBehaviorTypeConstVal.Eevent_RobotPool);
                return Global.gApp.gGameItemFactory.CanReduceItem(costInfo);
            }
            return false;
        }

        public int GetCount()
        {
            return m_GameData.GetActivityRobotPoolCount(NowActiveId);
        }

        public float GetProgress(float maxCount)
        {
            // Truncates progress to two decimals: 37 draws of 120 gives floor(30.83) / 100 = 0.30.
            return Mathf.Floor(GetCount() / maxCount * 100) / 100;
        }

        public List<DYItemDTO> GetRobotReward(ActivityRobotPoolRewardInfo activityRobotPoolRewardInfo)
        {
            // A milestone is granted only in state 1. The claim is then recorded for the current
            // event and saved.
            if (HasGetRobotReward(activityRobotPoolRewardInfo.Count))
            {
                List<DYItemDTO> itemDtos = new List<DYItemDTO>();

                DYItemDTO rewardItemDto = DYDropMgr.DropGoldNewItemDTO(activityRobotPoolRewardInfo.ItemID, activityRobotPoolRewardInfo.ItemCount, DYBehaviorTypeConstVal.Eevent_RobotPool);
                Global.gApp.gGameItemFactory.AddItem(rewardItemDto, itemDtos, false);

                m_GameData.AddActivityRobotPoolRewardData(NowActiveId, activityRobotPoolRewardInfo.Count);

                SaveLocalData();

                return itemDtos;
            }
            return null;
        }

        public bool HasGetRobotReward(int count)
        {
            return GetRewardState(count) == 1;
        }

        public int GetRewardState(int count)
        {
            return m_GameData.GetRewardState(NowActiveId, count);
        }


        public bool ShowTip()
        {
            // True only while a type-22 event is open and the save data's ShowTip holds for its
            // id.
            return CheckOpen() && m_GameData.ShowTip(NowActiveId);
        }

        public void SetTip(int tip = 1)
        {
            if (CheckOpen())
            {
                m_GameData.SetTip(NowActiveId, tip);
            }
        }

        public string GetDt()
        {
            if (CheckOpen(out DYEvent_EventListItem event_EventListItem))
            {
                var timeLeft = Global.gApp.gSystemMgr.gActivityMgr.GetActiveDayTimeLeft(event_EventListItem);
                return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeLeft);
            }
            // With no open event, returns localized tip 3145 instead of a countdown.
            return Global.gApp.gGameData.GetTipsInCurLanguage(3145);
        }

        public bool IsRed()
        {
            if (CheckOpen(out DYEvent_EventListItem evenT))
            {
                // The red dot considers tickets only, for a 1 or 10 draw, not the other resource.
                if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.HasRobotTicket(1) ||
                    Global.gApp.gSystemMgr.gActivityRobotPoolMgr.HasRobotTicket(10))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckOpen(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            List<DYEvent_EventListItem> eventListItems;
            // No fallback check exists here, so the last line returns false whenever
            // CheckOpenedByType fails.
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(22, out eventListItems))
            {
                event_EventListItem = eventListItems[0];
                return true;
            }
            return event_EventListItem != null;
        }

        public bool CheckOpen()
        {
            List<DYEvent_EventListItem> eventListItems;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(22, out eventListItems))
            {
                return true;
            }
            return false;
        }
    }
}
