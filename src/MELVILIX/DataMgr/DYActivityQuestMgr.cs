/*
 * Runs the quest list of the open activity of type 1. Progress arrives as FilterDataChange
 * messages and is added to each quest whose condition type matches; a quest's reward can be
 * claimed once its count reaches the target. Quests form chains through postID, and
 * GetNowExcuteQuestItems shows, for each chain, the first quest not yet claimed. Opening the
 * activity records its id, counts the opening day as a login day, and starts a timer that
 * registers the daily refresh, which then adds a login day each later day. When activities close,
 * ReissueReward claims completed but unclaimed quests, grants excluded items directly and mails
 * the rest as one merged mail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYActivityQuestMgr : DYBaseDataMgr<DYActivityQuestDTO>, IActivityMgr
    {
        /// <summary>
        /// -1 means not yet resolved. NowActiveId refreshes it from the open event on each read;
        /// when none is open, the last event id found is kept.
        /// </summary>
        private int m_NowActivityId = -1;
        /// <summary>
        /// Handle of the pending timer that calls RegisterDayFresh. It is -1 before any timer
        /// exists, and the old timer is removed before a new one is added, so only one is pending.
        /// </summary>
        private int m_DelayTimerId = -1;
        public int NowActiveId
        {
            get
            {
                DYEvent_EventListItem event_EventListItem;
                if (CheckOpen(out event_EventListItem))
                {
                    m_NowActivityId = event_EventListItem.id;
                }
                return m_NowActivityId;
            }
        }

        private DYEvent_QuestListCycleItem m_QuestListCycleItem;
        /// <summary>
        /// Re-reads the cycle row from the open event's first paramID on every access. When no
        /// event is open, the previously loaded row is returned, which is null before the first
        /// successful load.
        /// </summary>
        public DYEvent_QuestListCycleItem _questListCycleItem
        {
            get
            {
                DYEvent_EventListItem event_EventListItem;
                if (NowActiveId != -1 && CheckOpen(out event_EventListItem))
                {
                    m_QuestListCycleItem = Global.gApp.gGameData.Event_QuestListCycle.Get(event_EventListItem.paramID[0]);
                }
                return m_QuestListCycleItem;
            }
        }

        /// <summary>
        /// Set when the activity opens and cleared by RegisterDayFresh.
        /// </summary>
        bool m_IsFirstOpen = false;
        public override void LoadLocalData()
        {
            LoadFileImp("activityQuest");
        }

        public override void InitDataImp()
        {
            // Removing QuestChange before adding it keeps repeated initialisation from stacking
            // listeners.
            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.AddListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.FilterDataChange);
            DYEvent_EventListItem event_EventListItem;
            // Registers the day refresh here only when a type-1 event is already open at start-up.
            // Otherwise OnActivityOpen registers it through its timer.
            if (CheckInvalid(out event_EventListItem))
            {
                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(this.DayFresh);
                Global.gApp.gSystemMgr.gDayFreshMgr.Register(this.DayFresh);
            }
        }

        public void InitActivity()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityClosed, ReissueReward);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityClosed, ReissueReward);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityClosed);

            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityOpen);
        }
        /// <summary>
        /// 补发奖励
        /// </summary>
        /// <param name="activityIds"></param>
        private void ReissueReward(List<int> activityIds)
        {
            // Rewards from all closed events are merged per item id, so a single mail carries the
            // sums.
            Dictionary<int, double> rewardMap = new Dictionary<int, double>();
            foreach (var activityId in activityIds)
            {
                // Only events whose id the save data recorded, through AddActivityId in
                // OnActivityOpen, get rewards reissued.
                if (m_GameData.HasActivity(activityId))
                {
                    var eventItem = Global.gApp.gGameData.EventListData.Get(activityId);
                    if (eventItem != null)
                    {
                        var eventCycItem = Global.gApp.gGameData.Event_QuestListCycle.Get(eventItem.paramID[0]);
                        // Every quest of the event's cycle goes to SendMail. Only quests in state
                        // 1 yield rewards there, so uncompleted and already claimed quests add
                        // nothing.
                        for (int j = 0; j < eventCycItem.QuestList.Length; j++)
                        {
                            var item = Global.gApp.gGameData.Event_QuestList.Get(eventCycItem.QuestList[j]);
                            SendMail(item, eventItem, rewardMap);
                        }
                    }
                }
            }
            if (rewardMap.Count > 0)
            {
                Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(rewardMap, 3613, 3614);
            }
        }
        /// <summary>
        /// 邮件奖励
        /// </summary>
        /// <param name="questListItem"></param>
        /// <param name="eventListItem"></param>
        /// <param name="rewardMap"></param>
        private void SendMail(DYEvent_QuestListItem questListItem, DYEvent_EventListItem eventListItem, Dictionary<int, double> rewardMap)
        {
            List<DYItemDTO> rewards;

            // TryGetQuestReward marks the quest claimed and saves before the rewards are handed
            // out below.
            if (TryGetQuestReward(questListItem, eventListItem.id, out rewards))
            {
                foreach (var itemDTO in rewards)
                {
                    // Item ids listed in the event's emailrejection are added to the inventory at
                    // once instead of mailed. All other items accumulate in rewardMap: two quests
                    // giving item 5 ×10 and ×20 leave rewardMap[5] = 30.
                    if (WhetherEliminate(eventListItem, itemDTO.itemId))
                    {
                        Global.gApp.gGameItemFactory.AddItem(itemDTO, null, false);
                    }
                    else
                    {
                        if (!rewardMap.ContainsKey(itemDTO.itemId))
                        {
                            rewardMap.Add(itemDTO.itemId, 0);
                        }
                        rewardMap[itemDTO.itemId] += itemDTO.num;
                    }
                    
                }
            }
        }

        private bool WhetherEliminate(DYEvent_EventListItem eventListItem, int itemID)
        {
            for (int i = 0; i < eventListItem.emailrejection.Length; i++) 
            {
                if (eventListItem.emailrejection[i] == itemID)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnActivityOpen(List<int> activityIds)
        {
            // Acts only when the opened ids include this manager's current event. It then sets the
            // first-open flag, records the id, credits the opening day and restarts the delayed
            // DayFresh registration.
            if (this.NowActiveId != -1)
            {
                for (int i = 0; i < activityIds.Count; i++)
                {
                    int id = activityIds[i];
                    if (NowActiveId == id)
                    {
                        // 说明刚开启活动，任务都需要有
                        m_IsFirstOpen = true;
                        m_GameData.AddActivityId(NowActiveId);
                        this.SaveLocalData();
                        // Credits one TOTAL_LOGIN_DAYS step immediately for the opening day.
                        this.QuestChange(FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_LOGIN_DAYS, 1, 0, 0, 0, 0));
                        Global.gApp.gTimerMgr.ZMWave_RemoveTimer(m_DelayTimerId);
                        m_DelayTimerId = Global.gApp.gTimerMgr.AddTimer(3, 1, this.RegisterDayFresh);
                    }
                }
            }
        }

        /// <summary>
        /// Timer callback whose parameters are not read. Clearing the flag before registering lets
        /// later day refreshes add login days.
        /// </summary>
        private void RegisterDayFresh(float a,bool b)
        {
            m_IsFirstOpen = false;
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(this.DayFresh);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(this.DayFresh);
        }

        private void DayFresh()
        {
            DYEvent_EventListItem event_EventListItem;
            if (CheckInvalid(out event_EventListItem))
            {
                if (m_GameData.HasActivity(event_EventListItem.id))
                {
                    // While m_IsFirstOpen is true, the day refresh adds no login day.
                    // RegisterDayFresh clears it once the opening day's refresh has passed.
                    if (!m_IsFirstOpen)
                    {
                        this.QuestChange(FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_LOGIN_DAYS, 1, 0, 0, 0, 0));
                    }
                }
            }
        }


        private void QuestChange(FilterDataChange dataChange)
        {
            DYEvent_EventListItem event_EventListItem;
            // Progress counts only while CheckInvalid finds an open event. Each quest whose
            // condition[0] equals the change type gets Param1 added; for example, a
            // TOTAL_LOGIN_DAYS change with Param1 1 adds 1 to every login-day quest.
            if (CheckInvalid(out event_EventListItem))
            {
                foreach (var questItemID in _questListCycleItem.QuestList)
                {
                    var questListItem = Global.gApp.gGameData.Event_QuestList.Get(questItemID);
                    if (questListItem != null)
                    {

                        if (dataChange.ChangeType == questListItem.condition[0])
                        {
                            m_GameData.AddQuestData(event_EventListItem.id, questItemID, dataChange.Param1);
                            // Broadcasts once per matching quest, so a single change can send
                            // several messages.
                            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityQuest);
                        }
                    }
                }
                // Saves after every change received while an event is open, even when no quest
                // matched.
                SaveLocalData();
            }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public List<DYEvent_QuestListItem> GetNowExcuteQuestItems()
        {
            // Works out the chain heads. Any quest named as another quest's postID is removed
            // from, or kept out of, the head list, in whichever order the quests are visited. For
            // example, with quests A→B and C, the heads are A and C. Each head is then replaced by
            // the first unclaimed quest in its chain. Returns null when no event id is known.
            if (NowActiveId != -1)
            {
                List<DYEvent_QuestListItem> firstQuestListItems = new List<DYEvent_QuestListItem>(); //起始任务
                List<DYEvent_QuestListItem> postQuestListItems = new List<DYEvent_QuestListItem>(); //被指向任务
                List<DYEvent_QuestListItem> realExcuteQuestListItems = new List<DYEvent_QuestListItem>(); //执行任务
                foreach (var questItemID in _questListCycleItem.QuestList)
                {
                    DYEvent_QuestListItem item = Global.gApp.gGameData.Event_QuestList.Get(questItemID);
                    if (item != null)
                    {
                        if (item.postID != 0)
                        {
                            DYEvent_QuestListItem postQuestItem = Global.gApp.gGameData.Event_QuestList.Get(item.postID);
                            postQuestListItems.Add(postQuestItem);
                            if (firstQuestListItems.Contains(postQuestItem))
                                firstQuestListItems.Remove(postQuestItem);
                        }
                        if (!postQuestListItems.Contains(item))
                        {
                            firstQuestListItems.Add(item);
                        }
                    }
                }
                foreach (var firstItem in firstQuestListItems)  //遍历 第一个任务   看是否当期任务过期 来任务链判断是否执行下一个任务
                {
                    realExcuteQuestListItems.Add(GetInvalidQuest(firstItem));
                }
                return realExcuteQuestListItems;
            }
            return null;
        }

        /// <summary>
        /// 判断是否执行当前选项   当前过期则往下执行任务
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private DYEvent_QuestListItem GetInvalidQuest(DYEvent_QuestListItem item)
        {
            // Follows postID while the current quest is claimed (state 2). It stops at the first
            // unclaimed quest, at a quest with no next quest, or when the next row is missing, and
            // returns that quest.
            if (GetQuestState(item) == 2)
            {
                if (item.postID != 0)
                {
                    DYEvent_QuestListItem postQuestItem = Global.gApp.gGameData.Event_QuestList.Get(item.postID);
                    if (postQuestItem != null)
                        return GetInvalidQuest(postQuestItem);
                    else
                        return item;
                }
                else return item;
            }
            return item;
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        /// <param name="questListItem"></param>
        /// <param name="postQuestItem"></param>
        /// <returns></returns>
        public List<DYItemDTO> GetQuestReward(DYEvent_QuestListItem questListItem,out DYEvent_QuestListItem postQuestItem)
        {
            // Returns null, leaving postQuestItem null, unless the quest is in state 1. On
            // success, each reward amount passes through DropGoldCount before being added, the
            // granted items are returned, and the next quest in the chain is passed out.
            postQuestItem = null; 
            List<DYItemDTO> rewards;

            if (TryGetQuestReward(questListItem,NowActiveId,out rewards))
            {
                List<DYItemDTO> results = new List<DYItemDTO>();
                for (int i = 0; i < rewards.Count; i++)
                {
                    rewards[i].num = DYDropMgr.DropGoldCount(rewards[i].itemId, rewards[i].num);
                    Global.gApp.gGameItemFactory.AddItem(rewards[i], results,false);
                }
                if (questListItem.postID != 0)
                {
                    postQuestItem = Global.gApp.gGameData.Event_QuestList.Get(questListItem.postID);
                }
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityQuest);
                return results;
            }
            return null;
        }

        private bool TryGetQuestReward(DYEvent_QuestListItem questListItem, int activityID, out List<DYItemDTO> rewards)
        {
            rewards = null;
            // A claim happens only in state 1, meaning the target is met and the quest is not yet
            // claimed. The claim is recorded with condition[1] and saved before the reward list is
            // built.
            if (HasGetQuestReward(questListItem, activityID))
            {
                m_GameData.GetQuestReward(activityID, questListItem.id, questListItem.condition[1]);
                this.SaveLocalData();
                rewards = new List<DYItemDTO>();
                // rewards is a flat array of id/amount pairs. For example, [7, 100, 9, 2] yields
                // item 7 ×100 and item 9 ×2.
                for (int i = 0; i < questListItem.rewards.Length; i += 2)
                {
                    int head = questListItem.rewards[i];
                    int num = questListItem.rewards[i + 1];
                    DYItemDTO itemDto = DYItemDTO.CreateItemDto(head, num,
                        DYBehaviorTypeConstVal.Eevent_Quest);
                    rewards.Add(itemDto);
                }
                return true;
            }
            return false;
        }

        private int GetQuestState(DYEvent_QuestListItem questsItem, int activityId)
        {
            // Claimed (state 2) takes priority over progress. Otherwise a count below condition[1]
            // gives 0, and reaching or passing it gives 1; for example, target 5 with count 5
            // gives 1.
            if (m_GameData.HasReceived(activityId, questsItem.id))
            {
                return 2;
            }
            else if (m_GameData.GetQuestItemCurCount(activityId, questsItem.id) < questsItem.condition[1])
            {
                return 0;
            }
            return 1;
        }

        private bool HasGetQuestReward(DYEvent_QuestListItem questListItem, int activityID)
        {
            return GetQuestState(questListItem, activityID) == 1;
        }

        public bool HasGetQuestReward(DYEvent_QuestListItem questListItem)
        {
            return HasGetQuestReward(questListItem, this.NowActiveId);
        }

        /// <summary>
        /// 获取当前条件计数 未秒转成分
        /// </summary>
        /// <param name="questsItem"></param>
        /// <returns></returns>
        public string GetCurString(DYEvent_QuestListItem questsItem)
        {
            double curCount = m_GameData.GetQuestItemCurCount(NowActiveId, questsItem.id);
            // For ADDUPLIVE, the stored count and target are in seconds and are shown as minutes,
            // so 120 of 600 shows "2/10". Other types show the raw count and target.
            if (questsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                return (EZMath.IDDoubleToInt((curCount/60)) + "/" + EZMath.IDDoubleToInt(questsItem.condition[1]/60f));
            }
            return (curCount+ "/" + questsItem.condition[1]);
        }

        /// <summary>
        /// 获取当前条进度比 秒转分
        /// </summary>
        /// <param name="questsItem"></param>
        /// <returns></returns>
        public float GetCurProportion(DYEvent_QuestListItem questsItem)
        {
            float curCount = m_GameData.GetQuestItemCurCount(NowActiveId, questsItem.id);
            if (questsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                // Minutes are floored before dividing, so 170 of 600 seconds gives floor(2.83) = 2
                // over 10, which is 0.2. Other types return count over target, for example 3 of 4
                // gives 0.75.
                return (float)(System.Math.Floor(curCount /60f) / (questsItem.condition[1] / 60f));
            }
            return curCount / questsItem.condition[1];
        }

        /// <summary>
        /// 获取文本提示条件
        /// </summary>
        /// <param name="questsItem"></param>
        /// <returns></returns>
        public string GetQuestDesString(DYEvent_QuestListItem questsItem)
        {
            // For ADDUPLIVE, the target is inserted into the localized description in minutes (600
            // becomes 10). Other types insert the raw target.
            if (questsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(questsItem.desc), questsItem.condition[1] / 60f);
            }
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(questsItem.desc), questsItem.condition[1]);
        }
        /// <summary>
        /// 获取当前任务进度状态
        /// 0	未完成
        /// 1	已完成但未领取
        /// 2	已领取
        /// </summary>
        /// <returns></returns>
        public int GetQuestState(DYEvent_QuestListItem questsItem)
        {
            return GetQuestState(questsItem, this.NowActiveId);
        }

        public bool IsRed()
        {
            DYEvent_EventListItem event_EventListItem;
            // The red dot shows when any quest currently shown for a chain is completed but not
            // claimed.
            if (this.CheckOpen(out event_EventListItem))
            {
                var nowExcuteList = this.GetNowExcuteQuestItems();
                if (nowExcuteList == null)
                    return false;
                foreach (var item in nowExcuteList)
                {
                    var state = this.GetQuestState(item);
                    if (state == 1)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike CheckOpen, considers only events from CheckOpenedByType and not those from
        /// CheckInvalidButNotClosedByType.
        /// </summary>
        private bool CheckInvalid(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            List<DYEvent_EventListItem> openeds;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(1, out openeds))
            {
                event_EventListItem = openeds[0];
                return true;
            }
            return false;
        }
        public bool CheckInvalid()
        {
            List<DYEvent_EventListItem> openeds;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(1, out openeds))
            {
                return true;
            }
            return false;
        }



        public bool CheckOpen(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            List<DYEvent_EventListItem> openeds;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(1, out openeds))
            {
                event_EventListItem = openeds[0];
                return true;
            }
            // Falls back to events reported by CheckInvalidButNotClosedByType, so NowActiveId and
            // claims keep resolving for events in that state. If neither check succeeds, the last
            // line returns false.
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckInvalidButNotClosedByType(1, out openeds))
            {
                event_EventListItem = openeds[0];
                return true;
            }
            return event_EventListItem != null;
        }

        public string GetDt()
        {
            DYEvent_EventListItem event_EventListItem;
            if (CheckInvalid(out event_EventListItem))
            {
                double timeLeft = Global.gApp.gSystemMgr.gActivityMgr.GetActiveDayTimeLeft(event_EventListItem);
                return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeLeft);
            }
            // With no open event, returns localized tip 3145 instead of a countdown.
            return Global.gApp.gGameData.GetTipsInCurLanguage(3145);
        }
           
    }
}
