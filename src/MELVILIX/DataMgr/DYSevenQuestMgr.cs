/*
 * Runs a seven-day quest activity and stores its state in a saved data object: start time, current
 * day, end flags, per-quest progress, an active-point total and claimed milestone rewards.
 * InitDataImp must run first. It stamps the start time on first use, derives both deadlines from
 * it, adds an entry for each configured quest, and subscribes to day-refresh, filter-change and
 * main-pass events. Progress arrives through QuestChange, which adds counts to matching unfinished
 * quests and marks them Finished when their condition passes. Claiming a finished quest sets it to
 * Get and adds its active points, and those points unlock milestone rewards.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYSevenQuestMgr : DYBaseDataMgr<DYSevenQuestDTO>
    {
        /// <summary>
        /// Millisecond timestamps set in InitDataImp. Quest progress stops after ActivityEndTime,
        /// while the activity stays visible until ActivityEndShowTime, two days later.
        /// </summary>
        public double ActivityEndTime;
        public double ActivityEndShowTime;
        
        public DYSevenQuestMgr()
        {
            
        }

        public override void LoadLocalData()
        {
            LoadFileImp("sevenquest");
        }

        public override void InitDataImp()
        {
            // -1 means no start has been recorded yet. The first init stamps the current time and
            // saves it, so later sessions measure from the same start.
            if (m_GameData.StartTime == -1)
            {
                m_GameData.StartTime = DateTimeUtil.GetMills(DateTime.Now);
                SaveLocalData();
            }
           
            // Both deadlines count from the day value GetDateDayOver returns for the start time.
            // If that value is D, progress ends at D plus 6 days and display ends at D plus 8
            // days.
            double startDay = DateTimeUtil.GetMills(DateTimeUtil.GetDateDayOver(m_GameData.StartTime));
            ActivityEndTime = startDay + DateTimeUtil.Day_Mills*6;
            ActivityEndShowTime = startDay + DateTimeUtil.Day_Mills*8;
            
            
            // Seeding runs before the listeners are attached and before UpdateLoginDays, so every
            // configured quest already has an entry for incoming changes to update.
            CheckQuestStateInit();
            
            // Removing each handler before adding it keeps repeated InitDataImp calls from
            // registering it twice.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(ResetData);
            
            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.AddListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.FilterDataChange);
            
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            
            UpdateLoginDays();
            CheckQuestData();
        }

        protected override void ClearLocalDataImp()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
        }

        /// <summary>
        /// Runs on each day refresh. It counts a new login day if the day number advanced, then
        /// re-tests the unfinished quests.
        /// </summary>
        private void ResetData()
        {
            UpdateLoginDays();
            CheckQuestData();
        }

        private void UpdateLoginDays()
        {
            // When the day number moves forward, one TOTAL_LOGIN_DAYS change is sent, and quests
            // matching that type add it to their count.
            int prevDay = m_GameData.CurDay;
            // GetCurDay stores the new CurDay, so comparing against prevDay, which was read before
            // the call, sees the advance only once. A second call on the same day finds the two
            // values equal.
            if (GetCurDay() > prevDay)
            {
                QuestChange(FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_LOGIN_DAYS, 1, 0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Returns the 1-based activity day, with saved side effects. It sets IsEnd once past
        /// ActivityEndTime, and once IsEndShow is set the stored day no longer changes.
        /// </summary>
        public int GetCurDay()
        {
            double curTime = DateTimeUtil.GetMills(DateTime.Now);
            if (curTime > ActivityEndTime && m_GameData.IsEnd == 0)
            {
                m_GameData.IsEnd = 1;
                SaveLocalData();
            }
            if (m_GameData.IsEndShow == 1)
            {
                return m_GameData.CurDay;
            }
            // The day is the reset count GetNumDayReset reports between the start and now, plus
            // one. A count of 2 gives day 3.
            int curday = DateTimeUtil.GetNumDayReset(m_GameData.StartTime, DateTimeUtil.GetMills(DateTime.Now), 0) + 1;
            if (m_GameData.CurDay < curday)
            {
                // CurDay only advances while inside the display window. Past it, IsEndShow is set
                // instead and CurDay keeps its last value.
                if (curTime <= ActivityEndShowTime)
                {
                    m_GameData.CurDay = curday;
                    SaveLocalData();
                }
                else
                {
                    m_GameData.IsEndShow = 1;
                    SaveLocalData();
                }
                

            }
            return m_GameData.CurDay;
        }

        /// <summary>
        /// Re-tests each unfinished quest's condition against its stored count without adding
        /// progress. It does nothing once the progress window has passed or IsEnd is set.
        /// </summary>
        public void CheckQuestData()
        {
            if (DateTimeUtil.GetMills(DateTime.Now) > ActivityEndTime || m_GameData.IsEnd == 1)
            {
                return;
            }
            for (int i = 0; i < m_GameData.QuestItems.Count; i++)
            {
                if (m_GameData.QuestItems[i].State == SevenQuestState.UnFinished)
                {
                    DYSevenDayQuestsItem quest = Global.gApp.gGameData.SevenDayQuests.Get(m_GameData.QuestItems[i].ID);
                    if (quest != null)
                    {
                        // Only slot 0 of the shared buffer is written: the quest's count is the
                        // value FilterQuest checks against the condition.
                        m_CurCondition[0] = (float) m_GameData.QuestItems[i].Cur;
                        if (Global.gApp.gFilterFactory.FilterQuest(quest.condition, m_CurCondition))
                        {
                            m_GameData.QuestItems[i].ChangeState(SevenQuestState.Finished);
                        }

                        SaveLocalData();
                    }
                }
            }
        }

        /// <summary>
        /// A quest takes the change only if it exists in config, its first condition entry equals
        /// the change type, and it is still unfinished. For example, a TOTAL_LOGIN_DAYS change with
        /// Param1 of 1 raises each such quest's count by one.
        /// </summary>
        private void QuestChange(FilterDataChange dataChange)
        {
            if (DateTimeUtil.GetMills(DateTime.Now) > ActivityEndTime || m_GameData.IsEnd == 1)
            {
                return;
            }
            for (int i = 0; i < m_GameData.QuestItems.Count; i++)
            {
                DYSevenDayQuestsItem quest = Global.gApp.gGameData.SevenDayQuests.Get(m_GameData.QuestItems[i].ID);
                if (quest != null && quest.condition[0] == dataChange.ChangeType && m_GameData.QuestItems[i].State == SevenQuestState.UnFinished)
                {
                    m_GameData.QuestItems[i].AddCount(dataChange.Param1);
                    m_CurCondition[0] = (float) m_GameData.QuestItems[i].Cur;
                    if (Global.gApp.gFilterFactory.FilterQuest(quest.condition, m_CurCondition))
                    {
                        m_GameData.QuestItems[i].ChangeState(SevenQuestState.Finished);
                        // The state-change broadcast goes out only when a quest becomes Finished,
                        // not on every count increase.
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.SevenDayQuestsStateChange);
                    }

                    SaveLocalData();
                }
            }
        }

        /// <summary>
        /// Proceeds only when HasGetQuestItemReward(id) is true. It marks the quest Get, adds its
        /// active points, saves, then grants an item built from the first two reward entries.
        /// Otherwise it returns null.
        /// </summary>
        public DYItemDTO GetQuestItemReward(int id)
        {
            if (m_GameData.HasGetQuestItemReward(id))
            {
                DYSevenDayQuestsItem quest = Global.gApp.gGameData.SevenDayQuests.Get(id);
                m_GameData.ChangeQuestItemState(id, SevenQuestState.Get);
                m_GameData.ActiveValue += quest.active;
                SaveLocalData();
                DYItemDTO item = DYDropMgr.DropGoldNewItemDTO(quest.rewards[0], quest.rewards[1], 27);
                Global.gApp.gGameItemFactory.AddItem(item, null, false);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.SevenDayQuestsStateChange);
                return item;
            }

            return null;
        }

        /// <summary>
        /// True if any configured quest is Finished but not yet claimed and its openDay has been
        /// reached. Calling it may update the stored day through GetCurDay.
        /// </summary>
        public bool CanGetReward()
        {
            int curDay = GetCurDay();
            for (int i = 0; i < Global.gApp.gGameData.SevenDayQuests.items.Length; i++)
            {
                DYSevenDayQuestsItem quest = Global.gApp.gGameData.SevenDayQuests.items[i];
                if (GetQuestItemState(quest.id) == SevenQuestState.Finished && quest.openDay <= curDay)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetQuestItemState(int questId)
        {
            return m_GameData.GetQuestItemState(questId);
        }

        public DYSevenQuestItemDTO GetQuestItemDTOById(int id)
        {
            return m_GameData.GetQuestItemDTOById(id);
        }
        
        /// <summary>
        /// A milestone can be claimed when it exists, the active total meets its target, and its id
        /// is not yet in ActiveRewards. GetActiveReward repeats these same checks before granting.
        /// </summary>
        public bool  IsCanActiveReward(int id)
        {
            DYSevenDayQuestsRewardsItem reward = Global.gApp.gGameData.SevenDayQuestsRewards.Get(id);
            if (reward == null)
            {
                return false;
            }
            if (m_GameData.ActiveValue < reward.target)
            {
                return false;
            }

            if (m_GameData.ActiveRewards.Contains(id))
            {
                return false;
            }

            return true;
        }

        public void GetActiveReward(int id)
        {
            DYSevenDayQuestsRewardsItem reward = Global.gApp.gGameData.SevenDayQuestsRewards.Get(id);
            if (reward == null)
            {
                return;
            }
            if (m_GameData.ActiveValue < reward.target)
            {
                return;
            }

            if (m_GameData.ActiveRewards.Contains(id))
            {
                return;
            }
            // The id is recorded and saved before any item is granted, so a later call fails the
            // Contains check.
            m_GameData.ActiveRewards.Add(id);
            SaveLocalData();
            List<DYItemDTO> rewardItem = new List<DYItemDTO>();
            // Rewards are read as pairs: even indexes hold an id stored as a float and converted
            // by EZMath.IDFloatToInt, odd indexes hold the amount. A four-entry array gives two
            // items.
            for (int i = 0; i < reward.rewards.Length; i += 2)
            {
                DYItemDTO item = DYItemDTO.CreateItemDto(EZMath.IDFloatToInt(reward.rewards[i]), reward.rewards[i+1], 28);
                Global.gApp.gGameItemFactory.AddItem(item, rewardItem, false);
            }
            (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI).ShowReward(rewardItem,null,2006);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.SevenDayQuestsStateChange);
        }

        /// <summary>
        /// True when any milestone's target is met but its id has not been claimed.
        /// </summary>
        public bool IsExistActiveReward()
        {
            for (int i = 0; i < Global.gApp.gGameData.SevenDayQuestsRewards.items.Length; i++)
            {
                DYSevenDayQuestsRewardsItem reward = Global.gApp.gGameData.SevenDayQuestsRewards.items[i];
                if (m_GameData.ActiveValue >= reward.target)
                {
                    if (!m_GameData.ActiveRewards.Contains(reward.id))
                    {
                        return true;
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// 活动任务解锁并且在限制领取时间内
        /// </summary>
        /// <returns></returns>
        public bool SystemIsOpen()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.SevenQuest, false))
            {
                return false;
            }

            return DateTimeUtil.GetMills(DateTime.Now) <= ActivityEndShowTime && m_GameData.IsEndShow == 0;
        }
        
        /// <summary>
        /// 活动已过领取时间
        /// </summary>
        /// <returns></returns>
        public bool SystemIsEnd()
        {
            return DateTimeUtil.GetMills(DateTime.Now) >= ActivityEndShowTime || m_GameData.IsEndShow == 1;
        }
        
        /// <summary>
        /// 任务进度是否结束
        /// </summary>
        /// <returns></returns>
        public bool SystemTaskIsEnd()
        {
            return m_GameData.IsEnd == 1;
        }

        /// <summary>
        /// The red dot shows only while the activity is open, and then only if a quest or a
        /// milestone is claimable.
        /// </summary>
        public bool IsShowRed()
        {
            if (!SystemIsOpen())
            {
                return false;
            }
            return CanGetReward() || IsExistActiveReward();
        }

        /// <summary>
        /// Adds a new UnFinished entry for each configured quest missing from saved data and leaves
        /// existing progress untouched. It saves whether or not anything was added.
        /// </summary>
        private void CheckQuestStateInit()
        {
            DYSevenDayQuests quests = Global.gApp.gGameData.SevenDayQuests;
            for (int i = 0; i < quests.items.Length; i++)
            {
                DYSevenDayQuestsItem item = quests.items[i];
                if (GetQuestItemDTOById(item.id) == null)
                {
                    m_GameData.QuestItems.Add(new DYSevenQuestItemDTO(item.id, SevenQuestState.UnFinished,0));
                }
            }
            SaveLocalData();
        }

        /// <summary>
        /// Shared scratch buffer passed to FilterQuest; only slot 0 is written in this class.
        /// </summary>
        private float[] m_CurCondition = new float[10];

        /// <summary>
        /// On passing a main pass, quests are re-tested, but only while the activity is open.
        /// </summary>
        private void OnPassedMainPass()
        {
            if (!SystemIsOpen())
            {
                return;
            }
            CheckQuestData();
        }
    }
}
