/*
 * Tracks daily (title 1) and weekly (other titles) quests and their activity reward boxes, keeping
 * progress and state in the "quest" save file. InitDataImp seeds the save on first run and splits
 * the config tables into daily and weekly lists. It also unlocks quests whose open condition now
 * passes, and hooks ResetData to the day refresh and QuestChange to the QuestChange message.
 * QuestChange events move quests from Lock to NONE to CanGet. Claiming moves a quest to EndGet and
 * adds activity, which can make boxes claimable. Each day refresh first grants pending rewards
 * while system 903 is unlocked, then clears the daily data and, when due, the weekly data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace MELVILIX.DataMgr
{
    public class DYQuestsMgr : DYBaseDataMgr<DYQuestsDTO>
    {
        /// <summary>
        /// Config quests with title 1. LoadData2 rebuilds this list on every init, and
        /// WeekQuestItems holds all other titles.
        /// </summary>
        public List<DYQuestsItem> DailyQuestItems
        {
            get;
            private set;
        }

        public List<DYQuestsItem> WeekQuestItems
        {
            get;
            private set;
        }

        /// <summary>
        /// Config reward boxes of type 1. WeekQuestsRewardsItems holds every other type.
        /// </summary>
        public List<DYQuestsRewardsItem> DailyQuestsRewardsItems
        {
            get;
            private set;
        }

        public List<DYQuestsRewardsItem> WeekQuestsRewardsItems
        {
            get;
            private set;
        }


        public override void LoadLocalData()
        {
            LoadFileImp("quest");
        }

        public override void InitDataImp()
        {
            // An OpenTime of -1 marks a save that was never initialised. InitOnce sets OpenTime,
            // so seeding runs only once per save.
            if (m_GameData.OpenTime == -1)
            {
                InitOnce();
            }
            LoadData2();
            CheckQuestOnLock();
            // Removing each handler before adding it keeps a single ResetData and QuestChange
            // handler even if InitDataImp runs again.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(ResetData);
            Global.gApp.gMsgDispatcher.RemoveListener<int, int>(MsgIds.QuestChange, this.QuestChange);
            Global.gApp.gMsgDispatcher.AddListener<int, int>(MsgIds.QuestChange, this.QuestChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.QuestChange);
        }

        private void InitOnce()
        {
            m_GameData.OpenTime = DateTimeUtil.GetMills(DateTime.Now);
            ResetTime(0);
            // Each config quest gets a stored entry with zero progress. It starts in NONE if its
            // open condition already passes, otherwise in Lock.
            foreach (DYQuestsItem item in Global.gApp.gGameData.QuestsData.items)
            {
                if (CheckQuestItemOnLock(item))
                {
                    m_GameData.QuestItems.Add(
                        new DYQuestsItemDTO(item.id, QuestState.NONE, 0, item.title)
                        );
                }
                else
                {
                    m_GameData.QuestItems.Add(
                        new DYQuestsItemDTO(item.id, QuestState.Lock, 0, item.title)
                        );
                }
            }

            foreach (DYQuestsRewardsItem item in Global.gApp.gGameData.QuestsRewards.items)
            {
                // Box entries reuse the quest DTO, with the reward type in the title slot and the
                // activity target set separately.
                DYQuestsItemDTO dYQuestsItemDTO = new DYQuestsItemDTO(item.id, QuestState.NONE, 0, item.type);
                dYQuestsItemDTO.SetBoxTarget(item.target);
                m_GameData.BoxItems.Add(dYQuestsItemDTO);
            }

            //登陆添加一次事件
            QuestChange(DYFilterTypeConstVal.DAILYLOGIN, 1);
            SaveLocalData();
        }

        private void LoadData2()
        {
            DailyQuestItems = new List<DYQuestsItem> { };
            WeekQuestItems = new List<DYQuestsItem> { };
            DailyQuestsRewardsItems = new List<DYQuestsRewardsItem> { };
            WeekQuestsRewardsItems = new List<DYQuestsRewardsItem> { };

            foreach (DYQuestsItem item in Global.gApp.gGameData.QuestsData.items)
            {
                // Any title other than 1 counts as weekly, and reward types are split the same way
                // below.
                if (item.title == 1)
                {
                    DailyQuestItems.Add(item);
                }
                else
                {
                    WeekQuestItems.Add(item);
                }
            }

            foreach (DYQuestsRewardsItem item in Global.gApp.gGameData.QuestsRewards.items)
            {
                if (item.type == 1)
                {
                    DailyQuestsRewardsItems.Add(item);
                }
                else
                {
                    WeekQuestsRewardsItems.Add(item);
                }
            }

        }


        private void ResetData()
        {
            // Runs on each day refresh. While system 903 is unlocked, claimable daily quest and
            // box rewards are granted before the daily reset clears them.
            if (DYUnlockSystemUtils.IsUnlockSystem(903, false))
            {
                //重置前额外发放一次奖励
                ReissueReawrd(1);
            }
            ResetTime(1);
            ResetDailyData();

            // When system 903 is unlocked, the weekly reset runs only once HasResetWeekData
            // reports the deadline reached. When it is locked, every refresh moves the deadline to
            // seven days past today's midnight and clears the weekly data.
            if (DYUnlockSystemUtils.IsUnlockSystem(903, false))
            {
                //检查周任务重置
                if (HasResetWeekData())
                {
                    //重置前额外发放一次奖励,额外发放奖励要先于数据重置
                    ReissueReawrd(2);
                    ResetTime(2);
                    ResetWeekData();
                }
            }
            else
            {
                //保底第一次解锁周重置
                ResetTime(2);
                ResetWeekData();
            }

            SaveLocalData();
        }

        private void ReissueReawrd(int questTitle)
        {
            int resetTitle = questTitle;
            // Quest claims come first. Each one adds activity and refreshes box states for that
            // title, so the box claims that follow see the new totals. Both claim methods check
            // first and leave anything not claimable untouched.
            foreach (DYQuestsItem item in Global.gApp.gGameData.QuestsData.items)
            {
                if (item.title == resetTitle)
                {
                    GetQuestItemReward(item.id);
                }
            }
            foreach (DYQuestsRewardsItem item in Global.gApp.gGameData.QuestsRewards.items)
            {
                if (item.type == resetTitle)
                {
                    GetBoxItemReward(item);
                }
            }
        }

        private void ResetDailyData()
        {
            m_GameData.DailyActive = 0;
            m_GameData.ResetTasksItemsData(1);
            m_GameData.ResetBoxItemsData(1);
        }

        private void ResetWeekData()
        {
            m_GameData.WeeklyActive = 0;
            m_GameData.ResetTasksItemsData(2);
            m_GameData.ResetBoxItemsData(2);
        }

        
        private bool HasResetWeekData()
        {
            // WeeklyTime is the deadline set by ResetTime(2). A reset is due once GetNumDayReset,
            // given the current time and that deadline, reports fewer than one day.
            if (DateTimeUtil.GetNumDayReset(DateTimeUtil.GetMills(DateTime.Now), m_GameData.WeeklyTime, 0) < 1)
            {
                return true;
            }
            return false;
        }

        private void ResetTime(int dailyTitle)
        {
            switch (dailyTitle)
            {
                case 1:
                    m_GameData.DailyTime = DateTimeUtil.GetMills(DateTime.Now);
                    break;
                case 2:
                    // The weekly deadline is midnight seven days after today, not seven days after
                    // now: a refresh on a Wednesday afternoon sets it to the following Wednesday
                    // at 00:00. Values other than 0, 1 and 2 change nothing.
                    m_GameData.WeeklyTime = DateTimeUtil.GetMills(DateTime.Now.Date.AddDays(7));
                    break;
                case 0: //初始化时用
                    m_GameData.DailyTime = DateTimeUtil.GetMills(DateTime.Now);
                    m_GameData.WeeklyTime = DateTimeUtil.GetMills(DateTime.Now.Date.AddDays(7));
                    break;
            }
        }

        private void QuestChange(int conditionType, int value)
        {
            for (int i = 0; i < m_GameData.QuestItems.Count; i++)
            {
                DYQuestsItem item = Global.gApp.gGameData.QuestsData.Get(m_GameData.QuestItems[i].QuestID);

                if (item.condition[0] == conditionType)
                {
                    // A locked quest whose open condition now passes is unlocked before the event
                    // is counted, so the triggering event already counts toward it.
                    if (CheckQuestItemOnLock(item))
                    {
                        if (m_GameData.QuestItems[i].QuestState == QuestState.Lock)
                        {
                            m_GameData.QuestItems[i].ChangeState(QuestState.NONE);
                        }
                    }

                    // Only quests in NONE gain progress. Events that arrive while a quest stays
                    // locked are lost, and CanGet or EndGet quests ignore further progress. The
                    // filter judges completion from the condition and the new count, and on
                    // success the quest moves to CanGet and listeners are notified.
                    if (m_GameData.QuestItems[i].QuestState == QuestState.NONE)
                    {
                        m_GameData.QuestItems[i].AddCount(value);
                        if (Global.gApp.gFilterFactory.FilterQuest(item.condition, new float[] { (float)m_GameData.QuestItems[i].Cur }))
                        {
                            m_GameData.QuestItems[i].ChangeState(QuestState.CanGet);
                            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestStateChange);
                        }
                    }
                    SaveLocalData();
                }
            }
        }

        public int GetQuestItemState(int questId)
        {
            return m_GameData.GetQuestItemState(questId);
        }

        public int GetQuestBoxState(int questRewardId)
        {
            return m_GameData.GetQuestBoxState(questRewardId);
        }

        public string GetCurString(DYQuestsItem questsItem)
        {
            double cur = m_GameData.GetQuestItemCurCount(questsItem.id);
            // For ADDUPLIVE, both the current value and the target are divided by 60 before
            // EZMath.IDDoubleToInt. Other condition types show raw numbers.
            if (questsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                return EZMath.IDDoubleToInt(cur / 60f).ToString() + "/" + EZMath.IDDoubleToInt(questsItem.condition[1] / 60f).ToString();
            }
            return cur.ToString() + "/" + questsItem.condition[1].ToString();
        }

        public string GetQuestDesString(DYQuestsItem questsItem)
        {
            if (questsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(questsItem.desc), questsItem.condition[1] / 60f);
            }
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(questsItem.desc), questsItem.condition[1]);
        }

        public float GetCurProportion(DYQuestsItem questsItem)
        {
            float cur = m_GameData.GetQuestItemCurCount(questsItem.id);
            if (questsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                // For ADDUPLIVE, the current value is first floored to whole units of 60: current
                // 150 with target 600 gives floor(2.5) / 10 = 0.2. Neither branch clamps, so
                // progress past the target yields more than 1.
                return (float)(Math.Floor(cur / 60f) / (questsItem.condition[1] / 60f));
            }
            return cur / questsItem.condition[1];
        }

        private bool CheckQuestItemOnLock(DYQuestsItem questsItem)
        {
            return Global.gApp.gFilterFactory.Filter(questsItem.openCondition);
        }

        public void CheckQuestOnLock()
        {
            // Nothing unlocks while system 903 is locked. Quests only move from Lock to NONE and
            // are never locked again, and the save runs even when nothing changed.
            if (!DYUnlockSystemUtils.IsUnlockSystem(903, false))
            {
                return;
            }
            for (int i = 0; i < m_GameData.QuestItems.Count; i++)
            {
                DYQuestsItem item = Global.gApp.gGameData.QuestsData.Get(m_GameData.QuestItems[i].QuestID);
                if (CheckQuestItemOnLock(item))
                {
                    if (m_GameData.QuestItems[i].QuestState == QuestState.Lock)
                    {
                        m_GameData.QuestItems[i].ChangeState(QuestState.NONE);
                    }
                }
            }
            SaveLocalData();
        }

        public bool HasGetQuestItemReward(int taskId)
        {
            return m_GameData.HasGetQuestItemReward(taskId);
        }

        public DYItemDTO GetQuestItemReward(int questId)
        {
            if (HasGetQuestItemReward(questId))
            {
                DYQuestsItem questsItem = Global.gApp.gGameData.QuestsData.Get(questId);
                // Title 1 adds the quest's active points to the daily total and title 2 to the
                // weekly total. Other titles add nothing but are still marked EndGet.
                int type = questsItem.title;
                switch (type)
                {
                    case 1:
                        m_GameData.DailyActive += questsItem.active;
                        break;
                    case 2:
                        m_GameData.WeeklyActive += questsItem.active;
                        break;
                }
                m_GameData.ChangeQuestItemState(questId, QuestState.EndGet);
                // Refreshing box state after activity rises is what lets this title's boxes become
                // claimable. The save happens before the item is granted.
                m_GameData.RefreshBoxItemState(type);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestStateChange);
                SaveLocalData();
                return AddQuestItemReward(questsItem);
            }
            return null;
        }


        private DYItemDTO AddQuestItemReward(DYQuestsItem questsItem)
        {
            // rewards[0] and rewards[1] go to DYDropMgr.DropGoldNewItemDTO with the Quest behavior
            // type. The resulting item is passed to gGameItemFactory.AddItem and returned to the
            // caller.
            DYItemDTO dYItemDTO = DYDropMgr.DropGoldNewItemDTO(questsItem.rewards[0], questsItem.rewards[1], DYBehaviorTypeConstVal.Quest);
            Global.gApp.gGameItemFactory.AddItem(dYItemDTO, null, false);
            return dYItemDTO;
        }


        public bool HasGeBoxItemReward(int questRewardId)
        {
            return m_GameData.HasGetBoxItemReward(questRewardId);
        }

        public DYItemDTO GetBoxItemReward(DYQuestsRewardsItem questsRewardsItem)
        {
            if (HasGeBoxItemReward(questsRewardsItem.id))
            {
                // The box is marked EndGet before the item is granted, and rewards[0] is cast to
                // int, which truncates toward zero.
                m_GameData.ChangeBoxItemsState(questsRewardsItem.id, QuestState.EndGet);
                DYItemDTO dYItemDTO = DYDropMgr.DropGoldNewItemDTO((int)questsRewardsItem.rewards[0], questsRewardsItem.rewards[1], DYBehaviorTypeConstVal.Quest);
                Global.gApp.gGameItemFactory.AddItem(dYItemDTO, null, false);
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestStateChange);
                return dYItemDTO;
            }
            return null;
        }

        public int GetDailyActive()
        {
            return m_GameData.DailyActive;
        }

        public int GetWeekActive()
        {
            return m_GameData.WeeklyActive;
        }

        public bool CanGetReward()
        {
            if (CanGetDailyReward())
            {
                return true;
            }
            return CanGetWeekReward();
        }

        public int CanGetRewardQuestTitle()
        {
            // Daily takes precedence. 1 is also returned when nothing is claimable, so use
            // CanGetReward to learn whether any reward exists.
            if (CanGetDailyReward())
            {
                return 1;
            }
            if (CanGetWeekReward())
            {
                return 2;
            }
            return 1;
        }

        public bool CanGetDailyReward()
        {
            return m_GameData.CanGetReward(1);
        }

        public bool CanGetWeekReward()
        {
            return m_GameData.CanGetReward(2);
        }

        public string GetWeekDtString()
        {
            // The remaining weekly time is the stored deadline minus now, in GetMills units. It is
            // negative once the deadline passes and before the next weekly reset.
            double timeMills = DateTimeUtil.GetMills(DateTime.Now);
            return Global.gApp.gGameData.GetTimeLongInCurLanguageDay(m_GameData.WeeklyTime- timeMills, (int)TimeConstVal.ONLYONEDAY);
        }
    }
}
