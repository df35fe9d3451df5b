/*
 * Tracks per-day quests for the system behind unlock id 915 and keeps their progress and claim
 * state in m_GameData. InitDataImp either waits for the main-stage-passed message or, once the
 * system is unlocked and the draw system is not over, runs InitData. InitData registers a daily
 * reset and a filter-change listener, builds the quest map from the config table and advances the
 * day counter from zero. Each FilterDataChange goes through QuestChange, which adds progress to
 * matching quests and moves them to CanGet when their target is reached; GetRewards then grants
 * the award pairs and marks the quest EndGet. The remaining methods format progress text, ratios
 * and descriptions for display, dividing by 60 for the ADDUPLIVE condition.
 */
namespace MELVILIX.DataMgr
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 秘宝任务数据
    /// </summary>
    public class DYHeroDrawQuestMgr : DYBaseDataMgr<HeroDrawQuestDTO>
    {
        /// <summary>
        /// Unlock-system id checked by every entry point; while IsUnlockSystem returns false for
        /// it, no quest data is created or changed.
        /// </summary>
        private const int HeroDrawQuestUnlockId = 915;

        public override void LoadLocalData()
        {
            this.LoadFileImp("heroDrawQuest");
        }

        public override void InitDataImp()
        {
            // 当秘宝解锁后，那么就开始任务逻辑
            if (!DYUnlockSystemUtils.IsUnlockSystem(HeroDrawQuestUnlockId, false))
            {
                // Remove-then-add keeps a single subscription if InitDataImp runs more than once;
                // each passed main stage retries InitData, which returns early while still locked.
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, this.InitData);
                Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, this.InitData);
                Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            }
            else
            {
                // 如果已经完成秘宝不需要更新这块
                if (!Global.gApp.gSystemMgr.gHeroDrawMgr.CheckOver())
                {
                    // When the draw system reports CheckOver, InitData is skipped, so no listeners
                    // or daily reset are registered for a finished run.
                    this.InitData();
                }
            }
        }

        private void InitData()
        {
            // 当秘宝没有解锁时，不进行更新
            if (!DYUnlockSystemUtils.IsUnlockSystem(HeroDrawQuestUnlockId, false))
            {
                return;
            }

            // Unregistering first keeps repeated calls (at start and again after each passed
            // stage) from stacking daily callbacks; the same applies to the listener below.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(this.ResetData);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(this.ResetData);

            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, this.QuestChange);
            Global.gApp.gMsgDispatcher.AddListener<FilterDataChange>(MsgIds.FilterDataChange, this.QuestChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.FilterDataChange);

            // Collects whether anything changed, so the file is saved once at the end rather than
            // once per quest.
            var needRefresh = false;
            var hdQuests = Global.gApp.gGameData.HeroDrawQuests;
            var binItems = hdQuests.items;

            // 遍历物品数据组建map
            for (int i = 0; i < binItems.Length; i++)
            {
                // Quests are grouped under their day number as a string key; a true result is
                // treated as a change that needs saving.
                if (m_GameData.AddHeroDrawQuestMap(binItems[i].day.ToString(), binItems[i].id, binItems[i].day, HeroDrawQuestState.NONE))
                {
                    needRefresh = true;
                }
            }

            //更新天数并且记录到玩家总登陆计数器
            if (m_GameData.GetNowDay() == 0)
            {
                // A zero day means the counter has not started; it is advanced, and that day value
                // is passed to QuestChange as a TOTAL_LOGIN_DAYS change in Param1 so login-day
                // quests count it.
                needRefresh = true;
                m_GameData.AddNowDay();

                //记录登陆计数
                var change = FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_LOGIN_DAYS, this.m_GameData.GetNowDay(), 0, 0, 0, 0);
                this.QuestChange(change);
            }

            if (needRefresh)
            {
                this.SaveLocalData();
            }
        }

        /// <summary>
        /// Adds Param1 to every configured quest whose condition[0] equals the change type, on any
        /// day, and moves it to CanGet when the count reaches condition[1]; a quest already CanGet
        /// or EndGet keeps its state. Example: condition {TOTAL_LOGIN_DAYS, 3}, stored count 2,
        /// change Param1 1 gives count 3 ≥ 3 with state NONE, so the quest becomes CanGet.
        /// </summary>
        private void QuestChange(FilterDataChange dataChange)
        {
            // 当秘宝没有解锁时，不进行更新
            if (!DYUnlockSystemUtils.IsUnlockSystem(HeroDrawQuestUnlockId, false))
            {
                return;
            }

            var needRefresh = false;
            var hdQuests = Global.gApp.gGameData.HeroDrawQuests;
            var binItems = hdQuests.items;
            string dayKey = "";
            string questIDKey = "";

            for (int i = 0; i < binItems.Length; i++)
            {
                var hdQuestItem = binItems[i];
                if (dataChange.ChangeType != hdQuestItem.condition[0])
                {
                    continue;
                }

                dayKey = hdQuestItem.day.ToString();
                questIDKey = hdQuestItem.id.ToString();
                // The state check and the save happen only when AddQuestProgress reports that
                // progress was applied.
                if (m_GameData.AddQuestProgress(dayKey, dataChange.Param1, questIDKey))
                {
                    // 如果进度大于需要的进度，并且状态尚未确定过，那么状态设置成可领取
                    if (m_GameData.GetNowCount(dayKey, questIDKey) >= hdQuestItem.condition[1] &&
                                m_GameData.GetState(dayKey, questIDKey) == HeroDrawQuestState.NONE)
                    {
                        m_GameData.SetState(dayKey, questIDKey, HeroDrawQuestState.CanGet);
                    }

                    needRefresh = true;
                }
            }
            

            if (needRefresh)
            {
                this.SaveLocalData();
            }
        }

        /// <summary>
        /// Returns null unless the quest is CanGet. Otherwise award is read in pairs (award[i]
        /// converted with IDFloatToInt, award[i+1] as the amount), e.g. four entries give two
        /// items. The quest is then set to EndGet, saved, and HeroDrawRedState is broadcast, so a
        /// second call returns null and grants nothing.
        /// </summary>
        public List<DYItemDTO> GetRewards(int day, int questID)
        {
            List<DYItemDTO> itemDTOList = null;
            if (this.GetState(day.ToString(), questID.ToString()) == HeroDrawQuestState.CanGet)
            {
                itemDTOList = new List<DYItemDTO>();
                var binItem = Global.gApp.gGameData.HeroDrawQuests.Get(questID);
                for (int i = 0; i < binItem.award.Length; i += 2)
                {
                    var gold = DYDropMgr.DropGoldNewItemDTO(EZMath.IDFloatToInt(binItem.award[i]), binItem.award[i + 1],
                        DYBehaviorTypeConstVal.HeroDraw_Reward);
                    Global.gApp.gGameItemFactory.AddItem(gold, itemDTOList);
                }

                this.m_GameData.SetState(day.ToString(), questID.ToString(), HeroDrawQuestState.EndGet);
                this.SaveLocalData();
                

                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDrawRedState);
            }

            return itemDTOList;
        }

        public int GetState(string dayKey, string questIDKey)
        {
            return this.m_GameData.GetState(dayKey, questIDKey);
        }

        /// <summary>
        /// True when the current day has reached the given day and CompareStateEquality finds that
        /// day key's state equal to CanGet.
        /// </summary>
        public bool CanGetReawrd(int day)
        {
            return this.CompareNowDay(day) && this.m_GameData.CompareStateEquality(day.ToString(), HeroDrawQuestState.CanGet);
        }

        public bool CanGetReawrd()
        {
            // Scans day keys 0 to count-1 as integers and returns on the first day that has a
            // claimable quest.
            var mapCount = this.m_GameData.GetHeroDrawQuestMapCount();
            for (int i = 0; i < mapCount; i++)
            {
                if (this.CanGetReawrd(i))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan as CanGetReawrd(), but returns the first claimable day, or -1 when none is
        /// found.
        /// </summary>
        private int GetReawrdDay()
        {
            var mapCount = this.m_GameData.GetHeroDrawQuestMapCount();
            for (int i = 0; i < mapCount; i++)
            {
                if (this.CanGetReawrd(i))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool CompareNowDay(int day)
        {
            return this.m_GameData.GetNowDay() >= day;
        }
        
        /// <summary>
        /// Example: current day 3 with an unclaimed CanGet quest on day 1 returns 1; with nothing
        /// claimable it returns 3.
        /// </summary>
        public int GetNowDayOrCanGetRewardDay()
        {
            if (this.CanGetReawrd())
            {
                return this.GetReawrdDay();
            }

            return this.m_GameData.GetNowDay();
        }

        /// <summary>
        /// For ADDUPLIVE, both values are divided by 60 before IDDoubleToInt, e.g. count 150 and
        /// target 600 become 2.5 and 10; other types show the raw values, such as "2/3".
        /// </summary>
        public string GetQuestProgressStr(DYHeroDrawQuestsItem heroDrawQuestsItem)
        {
            var tempStr = "";
            double nowCount = m_GameData.GetNowCount(heroDrawQuestsItem.day.ToString(), heroDrawQuestsItem.id.ToString());

            if (heroDrawQuestsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                tempStr += EZMath.IDDoubleToInt(nowCount / 60d);
                tempStr += "/" + EZMath.IDDoubleToInt(heroDrawQuestsItem.condition[1] / 60f);
            }
            else
            {
                tempStr += nowCount;
                tempStr += "/" + heroDrawQuestsItem.condition[1];
            }

            return tempStr;
        }

        /// <summary>
        /// For ADDUPLIVE the count is floored to whole multiples of 60 first, so 150 of 600 gives 2
        /// / 10 = 0.2 instead of 0.25. The result is not clamped, so it passes 1 once the count
        /// exceeds the target.
        /// </summary>
        public float GetQuestProgressProportion(DYHeroDrawQuestsItem heroDrawQuestsItem)
        {
            float progress = m_GameData.GetNowCount(heroDrawQuestsItem.day.ToString(), heroDrawQuestsItem.id.ToString());
            if (heroDrawQuestsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                return (float)(Math.Floor(progress / 60f) / (heroDrawQuestsItem.condition[1] / 60f));
            }

            return progress / heroDrawQuestsItem.condition[1];
        }

        /// <summary>
        /// The localized desc template gets the target as its argument, divided by 60 as a float
        /// for ADDUPLIVE (a target of 90 shows as 1.5).
        /// </summary>
        public string GetQuestDesString(DYHeroDrawQuestsItem heroDrawQuestsItem)
        {
            if (heroDrawQuestsItem.condition[0] == DYFilterTypeConstVal.ADDUPLIVE)
            {
                return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(heroDrawQuestsItem.desc), (float) heroDrawQuestsItem.condition[1] / 60);
            }
            else
            {
                return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(heroDrawQuestsItem.desc), heroDrawQuestsItem.condition[1]);
            }
        }

        /// <summary>
        /// Daily callback. While unlocked it advances the day counter; otherwise it resets the
        /// current day key's quests to NONE. In both cases a TOTAL_LOGIN_DAYS change of 1 is then
        /// sent to QuestChange, which itself returns early while locked.
        /// </summary>
        private void ResetData()
        {
            if (DYUnlockSystemUtils.IsUnlockSystem(HeroDrawQuestUnlockId, false))
            {
                //活动期间中是一天24小时，所以直接累加就行
                m_GameData.AddNowDay();
                this.SaveLocalData();
            }
            else
            {
                m_GameData.ResetData(m_GameData.GetNowDay().ToString(), HeroDrawQuestState.NONE);
                this.SaveLocalData();
            }

            //记录登陆计数
            var change = FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_LOGIN_DAYS, 1, 0, 0, 0, 0);
            this.QuestChange(change);
        }
    }
}
