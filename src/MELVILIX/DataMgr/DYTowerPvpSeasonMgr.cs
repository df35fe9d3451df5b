/*
 * Keeps the client-side state of a ranked tower PvP season. It fetches season data from a server,
 * turns finished stages into a settlement record and reward mails, resets the daily and per-stage
 * challenge counters, and tracks daily quests. For ranks whose config has playerNum of at most
 * one, it also builds and maintains a local leaderboard of generated head and tail entries plus
 * the player. InitDataImp registers message listeners and reads config lists. After a successful
 * fetch, DisposeSeasonData runs its steps in a fixed order, so settlement still sees the old stage
 * before the server state replaces it. Every change goes to m_GameData and is persisted with
 * SaveLocalData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MainApp;
using UnityEngine;
using UnityEngine.Networking;
using MELVILIX.SDK;

namespace MELVILIX.DataMgr
{
    /// <summary> 排位赛季数据管理

    public class DYTowerPvpSeasonMgr : DYBaseDataMgr<DYTowerPvpSeasonDTO>
    {
        #region 常数

        /// <summary>
        /// 段位结算时间
        /// </summary>
        public const double SettlementTime = 30;

        #endregion
        #region 成员变量

        /// <summary>
        /// Set by FirstLogin so the first-login fetch starts at most once per manager instance; it
        /// is not saved with the season data.
        /// </summary>
        private bool m_FirstLogin; // 启动打开状态
        /// <summary>
        /// Read from the first entry of the challenger config in InitDataImp; GetMaxChallengerCount
        /// adds privilege bonuses to it.
        /// </summary>
        public int DayChallengerMaxCount;//玩法基础次数
        /// <summary>
        /// Read from the second entry of the challenger config; UseChallengerCount takes this much
        /// physical power per challenge.
        /// </summary>
        public int ChallengerPhysicalUutput;//玩法体力消耗
        /// <summary>
        /// GetRandomRoleId reads these as bucket weights, not as role ids, when it picks roles for
        /// generated head entries.
        /// </summary>
        public List<int> TowerPvpHeadRoleIds;
        /// <summary>
        /// Bucket weights for generated tail entries, used by GetRandomRoleId in the same way as
        /// the head list.
        /// </summary>
        public List<int> TowerPvpTailRoleIds;
        /// <summary>
        /// Buffer passed to FilterQuest; QuestChange writes only index 0, the quest's current
        /// count, before each check.
        /// </summary>
        private float[] m_CurCondition = new float[10];
        /// <summary>
        /// Names already given out during one GenerateRankList run. GetRandomName uses it to avoid
        /// repeats; it is cleared at the start of each run and not saved.
        /// </summary>
        private Dictionary<string, int> m_RandomNameMap = new Dictionary<string, int>();

        #endregion

        /// <summary>
        /// Tips ids for rank tag display names, indexed by rank tag minus one. It is static so
        /// GetTowerPvpRankTagName works without an instance, and InitDataImp rebuilds it on every
        /// call.
        /// </summary>
        public static List<int> TowerPvpRankTagName = new List<int>();
        #region 任务系统


        /// <summary> 领取任务/成就奖励

        public void ReceiveQuestRewards(int id)
        {
            // Only a quest in the Finished state pays out; claimed or unfinished ids pass through
            // with no effect. The reward uses rewards[0] as the item id and rewards[1] as the
            // count. It is granted at once and shown in the common get-item UI with the fixed
            // argument 2006.
            DYTowerPvpQuest towerPvpQuest = m_GameData.TowerPvpQuest;
            int state = towerPvpQuest.GetQuestItemState(id);
            if (state == TowerPvpQuestState.Finished)
            {
                DYTowerPvp_questItem towerPvpQuestItem = Global.gApp.gGameData.TowerPvpQuest.Get(id);
                if (towerPvpQuestItem != null)
                {
                    DYItemDTO item = DYItemDTO.GetItemDto(towerPvpQuestItem.rewards[0],
                        towerPvpQuestItem.rewards[1],
                        DYBehaviorTypeConstVal.ReceiveTowerPvpQuestRewards);
                    Global.gApp.gGameItemFactory.AddItem(item);
                    //打开物品获得界面
                    var uiArg = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    uiArg.ShowReward(item, 2006);
                }
                // The state moves to Get even when the config row is missing, so the quest can't
                // be claimed twice. QuestRewardsSendMail mails only Finished quests, so this
                // reward is also not mailed again.
                towerPvpQuest.ChangeQuestItemState(id, TowerPvpQuestState.Get);
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TowerPvpQuestsStateChange);
            }
        }
        /// <summary>
        /// Brings the saved quest set in line with the current season. With no season, leftover
        /// quests are mailed and cleared. If the season, stage or rank tag differs from what the
        /// quests were built for, finished rewards are mailed and a fresh set is built. Otherwise,
        /// once a day boundary has passed since LastResetTime, finished rewards are mailed and the
        /// daily reset runs. Each branch that changes data broadcasts TowerPvpQuestsStateChange.
        /// </summary>
        private void CheckAndGenerationQuestData()
        {
            DYTowerPvpQuest towerPvpQuest = m_GameData.TowerPvpQuest;
            if (!IsExistSeason())
            {
                if (towerPvpQuest.IsExistQuest())
                {
                    QuestReissueRewardsClearData();
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TowerPvpQuestsStateChange);
                }
                return;
            }
            // DisposeSeasonData calls this after CheckSeasonDataReset, so these fields are
            // compared against the season, stage and tag the server just sent.
            if (towerPvpQuest.Season != this.GetSeason() ||
                towerPvpQuest.Stage != m_GameData.Stage ||
                towerPvpQuest.CurRankTag != m_GameData.CurRankTag)
            {
                QuestReissueRewardsClearData();
                GenerateQuestData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TowerPvpQuestsStateChange);
                return;
            }
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            if (DateTimeUtil.GetNumDayReset(towerPvpQuest.LastResetTime, curTime) > 0)
            {
                // The mail is built from each quest's Finished state, so it is sent before
                // DayResetData changes the quests.
                QuestRewardsSendMail();
                towerPvpQuest.DayResetData();
                towerPvpQuest.LastResetTime = curTime;
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TowerPvpQuestsStateChange);
            }
        }
        /// <summary>
        /// 清除任务数据
        /// </summary>
        private void QuestReissueRewardsClearData()
        {
            DYTowerPvpQuest towerPvpQuest = m_GameData.TowerPvpQuest;
            // QuestRewardsSendMail looks up rewards through the season and rank tag stored with
            // the quests, so it has to run before ClearData.
            QuestRewardsSendMail();
            towerPvpQuest.ClearData();
            SaveLocalData();
        }
        /// <summary>
        /// 重置任务数据
        /// </summary>
        private void GenerateQuestData()
        {   
            // Adds one quest per id in the current rank row's dailyReward list. It then stamps the
            // set with reset time, season, stage and rank tag, which CheckAndGenerationQuestData
            // compares on later runs. When the rank row is missing, it returns before adding or
            // stamping anything.
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
                return;
            DYTowerPvpQuest towerPvpQuest = m_GameData.TowerPvpQuest;
            for (int i = 0; i < rankItem.dailyReward.Length; i++)
            {
                towerPvpQuest.AddQuest(rankItem.dailyReward[i]);
            }
            towerPvpQuest.LastResetTime = DateTimeUtil.GetMills(System.DateTime.Now);
            towerPvpQuest.Season = GetSeason();
            towerPvpQuest.Stage = m_GameData.Stage;
            towerPvpQuest.CurRankTag = m_GameData.CurRankTag;
            SaveLocalData();
        }

        /// <summary>
        /// 任务奖励发邮件
        /// </summary>
        private void QuestRewardsSendMail()
        {
            DYTowerPvpQuest towerPvpQuest = m_GameData.TowerPvpQuest;
            // Uses the season and tag saved with the quests, not the current ones, because callers
            // run it after those may have changed. Rewards of all Finished quests are summed per
            // item id and sent as one local mail with fixed text ids 609 and 610. For example, two
            // finished quests that each pay item 5 ×10 give a single entry 5 → 20. When nothing is
            // finished, no mail is sent.
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(towerPvpQuest.Season, towerPvpQuest.CurRankTag);
            if (rankItem == null)
                return;
            var items = new Dictionary<int, double>();
            for (int i = 0; i < rankItem.dailyReward.Length; i++)
            {
                if (towerPvpQuest.GetQuestItemState(rankItem.dailyReward[i]) == TowerPvpQuestState.Finished)
                {
                    DYTowerPvp_questItem towerPvpQuestItem = Global.gApp.gGameData.TowerPvpQuest.Get(rankItem.dailyReward[i]);
                    if (towerPvpQuestItem != null)
                    {
                        int itemID = towerPvpQuestItem.rewards[0];
                        double itemCount = towerPvpQuestItem.rewards[1];

                        if (items.ContainsKey(itemID))
                        {
                            items[itemID] += itemCount;
                        }
                        else
                        {
                            items.Add(itemID, itemCount);
                        }
                    }
                }
            }

            if (items.Count > 0)
            {
                Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(items, 609, 610);
            }
        }
        /// <summary> 进度改变

        private void QuestChange(FilterDataChange dataChange)
        {
            // Handles FilterDataChange messages. A quest is considered only if it is unfinished
            // and its condition[0], converted to int, equals the change type. The filter factory
            // then works out the new count from the condition, the old count and the change, and
            // FilterQuest decides completion from that count. The data is saved and broadcast once
            // for each matching quest, not once per message.
            if (!IsExistSeason())
                return;
            DYTowerPvpQuest towerPvpQuest = m_GameData.TowerPvpQuest;
            for (int i = 0; i < towerPvpQuest.QuestItems.Count; ++i)
            {
                DYTowerPvpQuestItem questItemDTO = towerPvpQuest.QuestItems[i];
                if (questItemDTO.State != CampsiteQuestState.UnFinished)
                    continue;
                DYTowerPvp_questItem questItem = Global.gApp.gGameData.TowerPvpQuest.Get(questItemDTO.ID);
                if (questItem == null)
                    continue;
                // 过滤信息
                if (EZMath.IDFloatToInt(questItem.condition[0]) != dataChange.ChangeType)
                    continue;
                questItemDTO.UpdateCount(
                    Global.gApp.gFilterFactory.UpdateQuestData(questItem.condition, questItemDTO.Cur, dataChange));
                // 取到配置表数值,判断该任务是否完成
                m_CurCondition[0] = questItemDTO.Cur;
                if (Global.gApp.gFilterFactory.FilterQuest(questItem.condition, m_CurCondition))
                {
                    questItemDTO.ChangeState(CampsiteQuestState.Finished);
                }
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TowerPvpQuestsStateChange);
            }
        }

        #endregion

        #region 排位逻辑

        // 获取自身排名
        public int GetRank()
        {
            // For ranks with playerNum above one, the rank number sent by the server is used.
            // Otherwise the player's place in the local leaderboard, found by uid, is used. A
            // missing rank row gives 0.
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
            {
                return 0;
            }
            if (rankItem.playerNum > 1)
            {
                return m_GameData.RankNum;
            }
            string uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            return m_GameData.GetRankByUID(uid);
        }
        /// <summary>
        /// Works like GetRank, but an unknown rank (0 or below) becomes one place past the field.
        /// Server ranks give playerNum + 1. Local ranks give number1 + number2 + 1, the size of a
        /// generated list with the player in it. For example, 20 head and 30 tail entries give 51.
        /// </summary>
        public int GetRankNotMax()
        {
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
            {
                return 0;
            }
            int rank = 0;
            int maxNum = rankItem.playerNum + 1;
            if (rankItem.playerNum > 1)
            {
                rank = m_GameData.RankNum;
            }
            else
            {
                maxNum = rankItem.number1 + rankItem.number2 + 1;
                string uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
                rank = m_GameData.GetRankByUID(uid);
            }

            if (rank <= 0)
            {
                return maxNum;
            }
            return rank;
        }

        /// <summary>
        /// Expects RankListData to be sorted by descending score. It walks up from the bottom, and
        /// each entry scoring below the given score moves the result to that entry's place. It
        /// stops at the first entry scoring at least as much, so ties place behind existing
        /// entries. With scores [900, 500, 300] and score 600: 300 gives 3, 500 gives 2, and 900
        /// stops the walk, so the result is 2. An empty list gives 1.
        /// </summary>
        public int GetRankByScore(int score)
        {
            int rank = m_GameData.RankListData.Count + 1;;
            for (int i = m_GameData.RankListData.Count - 1; i >= 0; --i)
            {
                if (score <= m_GameData.RankListData[i].score)
                {
                    break;
                }
                rank = i+1;
            }
            return rank;
        }
        /// <summary>
        /// 开赛时生成本地排行榜
        /// </summary>
        private void CheckAndGenerationRankData(DYSeasonDataServerResp respData)
        {
            // 检测服务器数据转化为本地数据
            if (!IsExistSeason())
                return;

            // The server list goes in first. CreateLocalRank then generates a list only if the
            // local list is still empty afterwards.
            ServerRankToLocalRank(respData);
            CreateLocalRank();
        }

        /// <summary>
        /// 服务器RankList转化本地RankList
        /// </summary>
        private void ServerRankToLocalRank(DYSeasonDataServerResp respData)
        {
            // An absent or empty server list keeps the saved local list. Otherwise the server's
            // entries replace it and are sorted by descending score.
            if (respData == null || respData.RankList == null || respData.RankList.Count <= 0)
                return;
            m_GameData.CleanRankList();
            for (int i = 0; i < respData.RankList.Count; i++)
            {
                m_GameData.RankListData.Add(respData.RankList[i].Clone() as DYTowerPvpRankItem);
            }
            m_GameData.RankListData.Sort(RankDataSort);
            SaveLocalData();
        }
        /// <summary>
        /// 更新玩家分数
        /// </summary>
        private void UpdatePlayerRankScore(string uid, int score)
        {
            // Sets the score on the entry with the given uid and re-sorts, so list positions keep
            // matching rank order. If no entry has that uid, nothing is changed or saved.
            for (int i = 0; i < m_GameData.RankListData.Count; i++)
            {
                if (m_GameData.RankListData[i].uid.Equals(uid))
                {
                    m_GameData.RankListData[i].score = score;
                    m_GameData.RankListData.Sort(RankDataSort);
                    SaveLocalData();
                    return;
                }
            }
        }

        /// <summary>
        /// 创建当赛季现排行榜
        /// </summary>
        private void CreateLocalRank()
        {
            // Generates a list only for local ranks (playerNum at most one) and only when none
            // exists. An existing list therefore survives restarts and refetches within a stage.
            // CheckSeasonDataReset calls CleanRankList when the season or stage changes.
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
            {
                return;
            }

            if (rankItem.playerNum > 1)
            {
                return;
            }
            if (m_GameData.RankListData.Count > 0)
            {
                return;
            }

            GenerateRankList();
        }
        /// <summary>
        /// 更新当赛季排行榜
        /// </summary>
        public void UpdateRankList()
        {
            // Refreshes the generated scores and the player's own entry first, then sorts by
            // descending score so list order is rank order.
            this.UpdateLocalRankValue();
            m_GameData.RankListData.Sort(RankDataSort);
            //测试
            if (MainUtils.IsDebugOpen())
            {
                for (int i = 0; i < m_GameData.RankListData.Count; i++)
                {
                    DYTowerPvpRankItem item = m_GameData.RankListData[i];
                    item.rank = i + 1;

                    string str = " " + item.name + " 排名 "+ item.rank.ToString()+ " 当前积分 " + item.score.ToString() 
                        + " 当前战力 "+ item.power.ToString();
                    // PlayerType 0 is the player, 1 a head entry and 2 a tail entry, as
                    // GenerateRankList sets them. Only generated entries carry initial and final
                    // values.
                    if (item.PlayerType == 0)
                    {
                        str = "真人玩家" + str;
                    }
                    else if (item.PlayerType == 1)
                    {
                        str = "头部玩家" + str + " 初始积分 " + item.InitialValue.ToString() + " 最终积分 " + item.FinalValue.ToString();
                    }
                    else if (item.PlayerType == 2)
                    {
                        str = "尾部玩家" + str + " 初始积分 " + item.InitialValue.ToString() + " 最终积分 " + item.FinalValue.ToString();
                    }
                    Debug.Log(str);
                }
            }
        }
        /// <summary>
        /// 服务器信息和本地信息更新本地排行榜
        /// </summary>
        private void UpdateLocalRankValue()
        {
            if (!IsExistSeason())
            {
                return;
            }
            string uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            bool isMullet = false;
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            // Corrections run at most once every 30 minutes, and only inside the playable window.
            // GenerateRankList and UpdatePlayerScore also reset LastUpdateLocalRankTime, so a new
            // score postpones the next correction.
            if (IsInPlayableTime() && 
                curTime - m_GameData.LastUpdateLocalRankTime >
                DateTimeUtil.m_Minute_Mills * 30)
            {
                m_GameData.LastUpdateLocalRankTime = DateTimeUtil.GetMills(System.DateTime.Now);
                isMullet = true;
            }
            double utcTime = DateTimeUtil.GetUtcMills();
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (isMullet)
            {
                Debug.Log("玩家分数矫正开始  玩家积分"+m_GameData.Score.ToString());
            }
            for (int i = 0; i < m_GameData.RankListData.Count; i++)
            {
                DYTowerPvpRankItem item = m_GameData.RankListData[i];
                if (item.PlayerType == 1)
                {
                    if (isMullet)
                    {
                        // Head entries follow the player. The score is a random factor from
                        // rectifyPara1 times the player's score, capped at the entry's FinalValue,
                        // and it never goes below the current score. For example, player score
                        // 1000, factor 1.1 and FinalValue 1050 give min(1100, 1050) = 1050, which
                        // is kept if it is higher than the old score.
                        float temp = UnityEngine.Random.Range((float)rankItem.rectifyPara1[0], (float)rankItem.rectifyPara1[1]);
                        int score = (int)Math.Min(m_GameData.Score * temp, item.FinalValue);
                        Debug.Log("头部玩家 " + item.name + " 最终分 "+ item.FinalValue.ToString()
                            + " 旧的分数 "+item.score.ToString()
                            + " 矫正系数 " + temp.ToString()
                            +" 矫正分数 "+ score.ToString()
                            +" 实际取得分数 "+ Math.Max(item.score, score).ToString());
                        item.score = Math.Max(item.score, score);
                    }
                }
                else if (item.PlayerType == 2)
                {
                    if (isMullet)
                    {
                        // Tail entries move in a straight line over time. Progress is the share of
                        // the stage that has passed, clamped to 0..1, and the score is
                        // InitialValue plus that share of the gap to FinalValue. For example,
                        // Initial 200, Final 800, halfway through the stage: 200 + 0.5 × 600 =
                        // 500.
                        double progress = (utcTime - m_GameData.StageStartTime) / (m_GameData.StageEndTime - m_GameData.StageStartTime);
                        progress = Math.Max(0, Math.Min(progress, 1));
                        item.score = item.InitialValue + (int)( progress* (item.FinalValue - item.InitialValue));
                        Debug.Log("尾部玩家 " + item.name + " 最终分 " + item.FinalValue.ToString()
                            + " 初始分 "+ item.InitialValue.ToString()
                            +" 当前分数 "+item.score.ToString()
                            + " 已过时间 " + (utcTime - m_GameData.StageStartTime).ToString()
                            +" 总时间 "+ (m_GameData.StageEndTime - m_GameData.StageStartTime).ToString()
                            +" 时间比 "+ progress.ToString());
                    }
                }
                if (isMullet && item.PlayerType!=0)
                {
                    // Power of generated entries is recomputed from the robot row matching the new
                    // score: (score × para1 + para2) times a random factor from para3. Like the
                    // head score, it can only go up.
                    DYTowerPvp_robotItem powerItem = Global.gApp.gGameData.GetTowerPvpRobotItemByScore(rankItem.powerGroup, item.score);
                    if (powerItem != null)
                    {
                        float temp = UnityEngine.Random.Range(powerItem.para3[0], powerItem.para3[1]);
                        int power = (int)((item.score*powerItem.para1 + powerItem.para2) * temp);
                        Debug.Log("战力更新 " + item.name + " 矫正系数 " + temp.ToString() +  
                            " 旧战力 " + item.power.ToString() +
                            " 新战力 " + power.ToString());
                        item.power = Math.Max(item.power, power);
                    }
                }
              
                // The player's own entry gets its live attack power and current hero on every
                // call, not only on correction runs. It is saved only when a correction ran.
                if (item.uid.Equals(uid))
                {
                    Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
                    long power = (long)Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Attack);
                    item.power = power;
                    item.roleId = Global.gApp.gSystemMgr.gHeroMgr.GetCurFightHero();
                }
            }
            if (isMullet)
            {
                Debug.Log("玩家分数矫正结束");
                SaveLocalData();
            }
        }
        /// <summary>
        /// Comparison for List.Sort that orders entries by descending score.
        /// </summary>
        private int RankDataSort(DYTowerPvpRankItem a, DYTowerPvpRankItem b)
        {
            if (a.score <= b.score)
                return 1;
            return -1;
        }
        /// <summary>
        /// 随机生成排行榜
        /// </summary>
        private void GenerateRankList()
        {
            // Builds number1 head entries, then number2 tail entries, then the player's entry.
            // Head and tail values are scoreMax1 or scoreMax2 times random factors from the
            // initial and end parameter ranges. For example, scoreMax1 2000 with a factor of 0.4
            // gives InitialValue 800. Head entries start at InitialValue. Tail entries start at
            // the point matching how much of the stage has passed, using the same formula as
            // UpdateLocalRankValue.
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
            {
                return;
            }
            // Stamping the time here means the first correction in UpdateLocalRankValue comes at
            // least 30 minutes after generation.
            m_GameData.LastUpdateLocalRankTime = DateTimeUtil.GetMills(System.DateTime.Now);
            m_GameData.RankListData.Clear();
            m_RandomNameMap.Clear();
            //创建头部玩家
            double utcTime = DateTimeUtil.GetUtcMills();
            for (int i = 0; i < rankItem.number1; i++)
            {
                DYTowerPvpRankItem item = new DYTowerPvpRankItem();
                // Starts the retry count at 0; GetRandomName stops retrying after a few clashes.
                item.name = this.GetRandomName(0);
                item.PlayerType = 1;
                item.InitialValue = (int)(rankItem.scoreMax1 * UnityEngine.Random.Range((float)rankItem.initialPara1[0], (float)rankItem.initialPara1[1]));
                item.FinalValue = (int)(rankItem.scoreMax1 * UnityEngine.Random.Range((float)rankItem.endPara1[0], (float)rankItem.endPara1[1]));
                item.score = item.InitialValue;
                DYTowerPvp_robotItem powerItem = Global.gApp.gGameData.GetTowerPvpRobotItemByScore(rankItem.powerGroup, item.score);
                if (powerItem != null)
                {
                    float temp = UnityEngine.Random.Range(powerItem.para3[0], powerItem.para3[1]);
                    item.power = (int)((item.score * powerItem.para1 + powerItem.para2)* temp);
                }
                item.roleId = this.GetRandomRoleId(TowerPvpHeadRoleIds);
                m_GameData.RankListData.Add(item);
            }
            //创建尾部玩家
            for (int i = 0; i < rankItem.number2; i++)
            {
                DYTowerPvpRankItem item = new DYTowerPvpRankItem();
                item.name = this.GetRandomName(0);
                item.PlayerType = 2;
                item.InitialValue = (int)(rankItem.scoreMax2 * UnityEngine.Random.Range((float)rankItem.initialPara2[0], (float)rankItem.initialPara2[1]));
                item.FinalValue = (int)(rankItem.scoreMax2 * UnityEngine.Random.Range((float)rankItem.endPara2[0], (float)rankItem.endPara2[1]));
                double progress = (utcTime - m_GameData.StageStartTime) / (m_GameData.StageEndTime - m_GameData.StageStartTime);
                progress = Math.Max(0, Math.Min(progress, 1));
                item.score = item.InitialValue + (int)(progress*(item.FinalValue - item.InitialValue));
                DYTowerPvp_robotItem powerItem = Global.gApp.gGameData.GetTowerPvpRobotItemByScore(rankItem.powerGroup, item.score);
                if (powerItem!=null)
                {
                    float temp = UnityEngine.Random.Range(powerItem.para3[0], powerItem.para3[1]);
                    item.power = (int)((item.score * powerItem.para1 + powerItem.para2) * temp);
                }
                item.roleId = this.GetRandomRoleId(TowerPvpTailRoleIds);
                m_GameData.RankListData.Add(item);
            }
            DYTowerPvpRankItem curPlayer = new DYTowerPvpRankItem();
            curPlayer.uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            curPlayer.name = Global.gApp.gSystemMgr.gPlayerDataMgr.Name;
            curPlayer.PlayerType = 0;
            // The player's entry is the only one given a uid here. GetRankByUID,
            // UpdatePlayerRankScore and OnPlayerChangeName find it by that uid.
            m_GameData.RankListData.Add(curPlayer);
            SaveLocalData();
        }

        /// <summary>
        /// Draws a name and returns it if it is unused in this generation run, recording it as
        /// used. On a clash it retries recursively. Once index passes 5, the clashing name is
        /// returned anyway, so there are at most seven draws and duplicate names are possible.
        /// </summary>
        private string GetRandomName(int index)
        {
            string name = Global.gApp.gGameData.GetRandomNameByAllFont();
            if (!this.m_RandomNameMap.ContainsKey(name))
            {
                m_RandomNameMap.Add(name, 1);
                return name;
            }
            if (index > 5)
                return name;
            return GetRandomName(++index);
        }
        /// <summary>
        /// Uses the config list as bucket weights. Bucket 0 gives role 1001, bucket 1 a random
        /// rank-1 hero, and any later bucket a random hero of rank above 1. It draws a number in
        /// 0..total inclusive and picks the first bucket whose range [sum, sum + weight] contains
        /// it. With weights [50, 30, 20]: a draw of 40 or 50 gives bucket 0, 65 gives bucket 1, and
        /// 90 gives bucket 2. An empty list, or a bucket with no heroes, gives 1001.
        /// </summary>
        private int GetRandomRoleId(List<int> roleIds)
        {
            int total = 0;
            for (int i = 0; i < roleIds.Count; i++)
            {
                total += roleIds[i];
            }
            int temp = UnityEngine.Random.Range(0, total+1);
            int index = 0;
            int sum = 0;
            for (int i = 0; i < roleIds.Count; i++)
            {
                if (temp >= sum && temp <= sum + roleIds[i])
                {
                    index = i;
                    break;
                }
                sum += roleIds[i];
            }
            if (index == 0)
                return 1001;
           
            List<int> ids = GetRoleIdsByRank(index != 1);
            if (ids.Count <= 0)
                return 1001;

            int tempIndex = UnityEngine.Random.Range(0, ids.Count);
            return ids[tempIndex];
        }

        /// <summary>
        /// Lists hero ids from HeroDataN, skipping id 1001 and entries with inList 0. With isSRank
        /// it keeps heroes of rank above 1; otherwise it keeps heroes of exactly rank 1.
        /// </summary>
        private List<int> GetRoleIdsByRank(bool isSRank)
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < Global.gApp.gGameData.HeroDataN.items.Length; i++)
            {
                if (Global.gApp.gGameData.HeroDataN.items[i].id == 1001)
                    continue;

                if (Global.gApp.gGameData.HeroDataN.items[i].inList == 0)
                {
                    continue;
                }
                if (isSRank)
                {
                    if (Global.gApp.gGameData.HeroDataN.items[i].rank > 1)
                    {
                        ids.Add(Global.gApp.gGameData.HeroDataN.items[i].id);
                    }
                }
                else
                {
                    if (Global.gApp.gGameData.HeroDataN.items[i].rank == 1)
                    {
                        ids.Add(Global.gApp.gGameData.HeroDataN.items[i].id);
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Loads m_GameData through the base class loader under the name towerpvpseason.
        /// </summary>
        public override void LoadLocalData()
        {
            LoadFileImp("towerpvpseason");
        }

        /// <summary>
        /// Each listener is removed before it is added, so a repeated init does not register a
        /// handler twice. The config lists are then rebuilt from general config in order: tag name
        /// tips ids, challenge count and power cost, head role weights and tail role weights. Last,
        /// the daily challenge counter is reset if a day boundary has passed.
        /// </summary>
        public override void InitDataImp()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.AddListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.FilterDataChange);
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PlayerChangeName, OnPlayerChangeName);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PlayerChangeName, OnPlayerChangeName);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PlayerChangeName);
            DYGeneralConfigItem towerPvpRankTagItem =
                Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.TowerPvpRankTagName);
            TowerPvpRankTagName = new List<int>(towerPvpRankTagItem.contents.Length);
            for (int i = 0; i < towerPvpRankTagItem.contents.Length; i++)
            {
                TowerPvpRankTagName.Add(Global.gApp.IntParse(towerPvpRankTagItem.contents[i]));
            }

            towerPvpRankTagItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.TowerPvpChallengerData);
            DayChallengerMaxCount = Global.gApp.IntParse(towerPvpRankTagItem.contents[0]);
            ChallengerPhysicalUutput = Global.gApp.IntParse(towerPvpRankTagItem.contents[1]);

            towerPvpRankTagItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.TowerPvpHeadRoleId);
            TowerPvpHeadRoleIds = new List<int>(towerPvpRankTagItem.contents.Length);
            for (int i = 0; i < towerPvpRankTagItem.contents.Length; i++)
            {
                TowerPvpHeadRoleIds.Add(Global.gApp.IntParse(towerPvpRankTagItem.contents[i]));
            }
            towerPvpRankTagItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.TowerPvpTailRoleId);
            TowerPvpTailRoleIds = new List<int>(towerPvpRankTagItem.contents.Length);
            for (int i = 0; i < towerPvpRankTagItem.contents.Length; i++)
            {
                TowerPvpTailRoleIds.Add(Global.gApp.IntParse(towerPvpRankTagItem.contents[i]));
            }


            CheckSeasonResetData();
        }

        /// <summary>
        /// 获取赛季ID
        /// </summary>
        public int GetSeason()
        {
            return m_GameData.Season;
        }
        /// <summary>
        /// 是否显示赛季结算
        /// </summary>
        public bool IsShowRankSettlement()
        {
            // Set by GenerationSettlementData and cleared only by ChangeRankSettlementState.
            return m_GameData.PvpSettlement.IsSettlement;
        }
        /// <summary>
        /// 赛季结算是否打开过
        /// </summary>
        public void ChangeRankSettlementState()
        {
            m_GameData.PvpSettlement.IsSettlement = false;
            SaveLocalData();
        }
        public bool IsShowNewSeasonRemind(int seasonId)
        {
            // A season id counts as reminded once ShowNewSeasonRemind has stored it; that method
            // never stores an id twice.
            return !m_GameData.NewSeasonRemind.Contains(seasonId);
        }
        public void ShowNewSeasonRemind(int seasonId)
        {
            if (!m_GameData.NewSeasonRemind.Contains(seasonId))
            {
                m_GameData.NewSeasonRemind.Add(seasonId);
                SaveLocalData();
            }
        }

        /// <summary>
        /// 根据赛季和段位获取赛季信息
        /// </summary>
        public DYTowerPvp_RankItem GetRankItemBySeasonIdAndRankTag(int seasonId, int rankTag)
        {

            // Rank tags are 1-based positions in the season's rank list, so tag 1 is rankList[0].
            // Tag 0, negative tags, tags past the end and unknown seasons all give null, which
            // callers treat as having no rank data.
            if (!Global.gApp.gGameData.TowerPvpRankMap.TryGetValue(seasonId, out var rankList))
            {
                return null;
            }
            if (rankTag > 0 && rankTag <= rankList.Count)
            {
                return rankList[rankTag - 1];
            }
            return null;
        }

        public static string GetTowerPvpRankTagName(int rankTag)
        {
            // rankTag is 1-based here too, so tag 3 reads TowerPvpRankTagName[2].
            return Global.gApp.gGameData.GetTipsInCurLanguage(TowerPvpRankTagName[rankTag - 1]);
        }



        #endregion



        /// <summary>
        /// 是否有赛季
        /// </summary>
        public bool IsExistSeason()
        {
            // Needs both the system unlock check for 601, with no tip shown, and the saved
            // IsSeason flag. CheckSeasonDataReset sets that flag to 1 only for a nonzero season id
            // from the server.
            if (!SystemIsOpen(false))
                return false;
            return m_GameData.IsSeason == 1;
        }
        /// <summary>
        /// 是否在赛季可玩的时间段
        /// </summary>
        public bool IsInPlayableTime()
        {
            // Compares UTC now with the window from GetInPlayableTime. With no season both bounds
            // are 0, so the result is false.
            double curTime = DateTimeUtil.GetUtcMills();
            double startTime = 0;
            double endTime = 0;
            this.GetInPlayableTime(out startTime, out endTime);
            if (curTime >= startTime && curTime <= endTime)
                return true;
            return false;
        }
        public void GetInPlayableTime(out double startTime, out double endTime)
        {
            // The first stage opens at its start time. Later stages open SettlementTime (30)
            // minutes after their start, and every stage closes 30 minutes before its end. For
            // example, stage 2 running 10:00 to 22:00 is playable from 10:30 to 21:30.
            startTime = 0;
            endTime = 0;
            if (!IsExistSeason())
            {
                return;
            }
            double temp = DateTimeUtil.m_Minute_Mills * SettlementTime;
            if (m_GameData.Stage == 1)
            {
                startTime = m_GameData.StageStartTime;
            }
            else
            {
                startTime = m_GameData.StageStartTime + temp;
            }
            endTime = m_GameData.StageEndTime - temp;
        }
        /// <summary>
        /// 获取赛季开始结算时间
        /// </summary>
        public void GetTimeBySeasonStage(out double stageStratTime, out double stageEndTime)
        {
            // Gives the raw stage bounds in milliseconds, without the settlement margins. Both are
            // 0 when there is no season.
            stageStratTime = 0;
            stageEndTime = 0;
            if (!IsExistSeason())
            {
                return;
            }
            stageStratTime = m_GameData.StageStartTime;
            stageEndTime =  m_GameData.StageEndTime;
        }

        /// <summary>
        /// 是否为本地排行
        /// </summary>
        public bool IsClientRank()
        {
            // True when the current rank uses the generated local leaderboard, meaning its config
            // row has playerNum of at most one.
            if (!IsExistSeason())
            {
                return false;
            }
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
            {
                return false;
            }
            if (rankItem.playerNum > 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 打开排位赛界面
        /// </summary>
        public void OpenTowerPvpUi()
        {
            if (!SystemIsOpen(false))
                return;
            // Refetches season data before opening anything, and a failed fetch opens nothing.
            // With no season, the running or upcoming season found in config is shown, or a tip
            // when there is none, and a pending settlement view opens on top. With a season, the
            // rank UI opens.
            Global.gApp.gGlobal.StartCoroutine(GetSeasonDataByServer(true, isSuccess =>
            {
                if (!isSuccess)
                    return;
                if (!IsExistSeason())
                {
                    var groupItem = FindTheNearestSeasonData();
                    if (groupItem == null)
                    {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1373);//赛事结束,敬请关注下个赛季开启
                    }
                    else
                    {
                        var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.TDNewSeason) as TDNewSeason;
                        ui.RefreshNextSeasonUi(groupItem);
                    }

                    if (IsShowRankSettlement())
                    {
                        Global.gApp.gUiMgr.OpenUI(DYUICfg.TDRankSettlement);
                    }
                }
                else
                {
                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.TDPvpRankUI) as TDPvpRankUI;
                    ui.FirstOpenUi();
                }
            }));
        }
        public void FirstLogin()
        {
            if (!SystemIsOpen(false))
                return;
            if (m_FirstLogin)
            {
                return;
            }
            // The flag is set before the fetch starts, so a failed fetch is not retried from here.
            // A successful fetch arms the day-refresh timer.
            m_FirstLogin = true;
            Global.gApp.gGlobal.StartCoroutine(GetSeasonDataByServer(true, isSuccess =>
            {
                if (!isSuccess)
                    return;
                CheckSeasonRemainTime();
            }));
        }
        /// <summary>
        /// 判断系统功能是否开启
        /// </summary>
        public bool SystemIsOpen(bool isTips = false)
        {
            return DYUnlockSystemUtils.IsUnlockSystem(601, isTips);
        }

        /// <summary>
        /// 红点逻辑
        /// </summary>
        public bool IsRed()
        {
            if (!IsExistSeason())
                return false;
            // The red dot shows while today's challenge count is below the maximum, privilege
            // bonuses included.
            return m_GameData.DayChallengerCount < GetMaxChallengerCount();
        }
        /// <summary>
        /// 获取最大的挑战次数
        /// </summary>
        public int GetMaxChallengerCount()
        {
            // The privilege sum goes through IDFloatToInt and is added to the base count; for
            // example, base 5 and a bonus of 2 give 7.
            int temp =  EZMath.IDFloatToInt(Global.gApp.gSystemMgr.gPrivilegeMgr.GetGenericNumericSummation(DYPrivilegeType.ApexGauntletChallengerCount));
            return DayChallengerMaxCount + temp;
        }
        /// <summary>
        /// 使用一次挑战机会
        /// </summary>
        public void UseChallengerCount()
        {
            // Charges power and raises both the daily and stage counters, then broadcasts a
            // PVP_RANK_COUNT change of 1. QuestChange picks up that change for count-based quests.
            Global.gApp.gSystemMgr.gPhysicalPowerMgr.ReducePhysicalPower(ChallengerPhysicalUutput);
            m_GameData.DayChallengerCount++;
            m_GameData.StageChallengerCount++;
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(
                        DYFilterTypeConstVal.PVP_RANK_COUNT, 1));
        }

        #region 服务器接口

        /// <summary>
        /// Coroutine that sends the player's name, uid, install time in seconds, attack power,
        /// current hero and weapon. Only a transport success with response code 0 counts as
        /// success, and then DisposeSeasonData runs to the end before the callback. The networking
        /// overlay, when shown, is closed, and the callback gets the result either way.
        /// </summary>
        public IEnumerator GetSeasonDataByServer(bool isShowLoad, Action<bool> callBack)
        {
            bool isSuccess = false;
            if (isShowLoad)
            {
                Global.gApp.gUiMgr.OpenNetWorkingUI();
            }
            Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
            int installTime = (int)(Global.gApp.gSystemMgr.gMiscMgr.InstallTime() / DateTimeUtil.m_Sec_Mills);
            long power = (long)Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Attack);
            int curFightHero = Global.gApp.gSystemMgr.gHeroMgr.GetCurFightHero();
            int weaponId = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeaponId();
            DYSeasonDataServerReq req = new DYSeasonDataServerReq(Global.gApp.gSystemMgr.gPlayerDataMgr.Name,
                Global.gApp.gSystemMgr.gAccountMgr.GetDataUID(), installTime, power, curFightHero,weaponId);

            using (UnityWebRequest webRequest = DYSeasonDataServer.GetReq(req))
            {
                yield return webRequest.SendWebRequest();
                if (webRequest.result == UnityWebRequest.Result.Success)
                {
                    DYSeasonDataServerResp resp = DYSeasonDataServer.GetResp(webRequest.downloadHandler.text);
                    if (resp.code == 0)
                    {
                        isSuccess = true;
                        yield return DisposeSeasonData(resp);
                    }
                    else
                    {
                        Debug.Log(" GetSeasonDataByServer " + resp.msg);
                    }
                }
            }

            if (isShowLoad)
            {
                Global.gApp.gUiMgr.CloseNetWorkingUI();
            }

            callBack?.Invoke(isSuccess);
        }

        /// <summary>
        /// Only a nonzero new score at or above the saved one is stored. Every early exit still
        /// reports success through the callback with empty text and 0.
        /// </summary>
        public void UpdatePlayerScore(int newScore, Action<string, bool, long> callBack = null)
        {
            if (!IsExistSeason())
            {
                if (callBack != null)
                {
                    callBack(string.Empty, true, 0);
                }
                return;
            }
            if (newScore==0)
            {
                if (callBack != null)
                {
                    callBack(string.Empty, true, 0);
                }
                return;
            }
            if (newScore < m_GameData.Score)
            {
                if (callBack != null)
                {
                    callBack(string.Empty, true, 0);
                }
                return;
            }
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
            {
                if (callBack != null)
                {
                    callBack(string.Empty, true, 0);
                }
                return;
            }
            bool updateServerScore = false;
            if (m_GameData.Score == 0)
            {
                updateServerScore = true;
            }
            m_GameData.LastUpdateLocalRankTime = DateTimeUtil.GetMills(System.DateTime.Now);
            m_GameData.Score = newScore;
            SaveLocalData();
            int rankNum = 0;
            // For local ranks the player's list entry is updated. The server is told only on the
            // first score of the stage (saved score was 0) or when the move crosses a line. With
            // promotionNum 10, moving from place 12 to 9 posts, but 9 to 5 does not. Crossing
            // demoteNum upward in place number posts too. Server ranks post every accepted score,
            // with rankNum left at 0.
            if (rankItem.playerNum <= 1)
            {
                string uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
                int rankNumOld = m_GameData.GetRankByUID(uid);
                this.UpdatePlayerRankScore(uid, newScore);
                rankNum = m_GameData.GetRankByUID(uid);
                if (rankItem.promotionNum > 0 && rankNum <= rankItem.promotionNum && rankNumOld> rankItem.promotionNum)
                {
                    updateServerScore = true;
                }
                if (rankItem.demoteNum > 0 && rankNum > rankItem.demoteNum && rankNumOld <= rankItem.demoteNum)
                {
                    updateServerScore = true;
                }
            }
            if (updateServerScore|| rankItem.playerNum > 1)
            {
                Global.gApp.gGlobal.LoadPost(DYSeasonChangeScoreServer.GetReqUrl(),
                DYSeasonChangeScoreServer.GetReqJson(Global.gApp.gSystemMgr.gAccountMgr.GetDataUID(), rankNum, newScore),
                    callBack, 5);
            }
            else
            {
                if (callBack != null)
                {
                    callBack(string.Empty, true, 0);
                }
            }
        }

        /// <summary>
        /// Collects the privilege ids of each rank row in the current season whose rank is at or
        /// below the player's rank tag, so lower tags' privileges add up. Returns an empty list
        /// when the manager, the season or its rank list is missing.
        /// </summary>
        public static List<int> GetPrivileges()
        {
            List<int> ids = new List<int>();
            DYTowerPvpSeasonMgr seasonMgr =
                Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            if (seasonMgr == null)
            {
                return ids;
            }
            if (!seasonMgr.IsExistSeason())
            {
                return ids;
            }
            if (!Global.gApp.gGameData.TowerPvpRankMap.TryGetValue(seasonMgr.GetSeason(), out var rankList))
            {
                return ids;
            }

            for (int i = 0; i < rankList.Count; i++)
            {
                DYTowerPvp_RankItem item = rankList[i];
                if (item.rank <= seasonMgr.GetLocalData().CurRankTag)
                {
                    if (item.privilege.Length > 0)
                    {
                        ids.AddRange(item.privilege);
                    }
                }
            }
            return ids;
        }

        public void GetSeasonWaveAttackData(out int standardAttBase,out int standardAttGrow)
        {
            standardAttBase = 0;
            standardAttGrow = 0;
            if (!IsExistSeason())
            {
                return;
            }
            // Base and growth attack values come from the current rank row; both stay 0 when there
            // is no season or no row.
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem == null)
                return;
            standardAttBase = rankItem.standardAttBase;
            standardAttGrow = rankItem.standardAttGrow;
        }

        private IEnumerator DisposeSeasonData(DYSeasonDataServerResp respData)
        {
            // The order matters. Settlement has to read the stage and local list before
            // CheckSeasonDataReset overwrites the season and stage and clears the list. The quest
            // and rank checks then run against the new server state.
            CheckSeasonResetData();
            yield return SettlementSeasonData(respData);
            this.CheckSeasonDataReset(respData);
            this.CheckAndGenerationQuestData();
            this.CheckAndGenerationRankData(respData);
            yield return true;
        }

        /// <summary>
        /// 检测服务器赛季数据
        /// </summary>
        private void CheckSeasonDataReset(DYSeasonDataServerResp respData)
        {
            // A missing UserSeason ends the season locally. On a season or stage change, the
            // score, both challenge counters and the local list are reset. The rank row below is
            // looked up with the season and tag from before they are overwritten, and for server
            // ranks the score is then taken from the server.
            if (respData.UserSeason == null)
            {
                m_GameData.IsSeason = 0;
                SaveLocalData();
                return;
            }
            if (respData.UserSeason.seasonId != this.GetSeason() || respData.UserSeason.stage != m_GameData.Stage)
            {
                //赛季和阶段改变发起挑战次数和分数重置
                m_GameData.Score = 0;
                m_GameData.DayChallengerResetTime = DateTimeUtil.GetMills(System.DateTime.Now);
                m_GameData.DayChallengerCount = 0;
                m_GameData.StageChallengerCount = 0;
                m_GameData.CleanRankList();
            }
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(GetSeason(), m_GameData.CurRankTag);
            if (rankItem != null)
            {
                if (rankItem.playerNum > 1)
                {
                    m_GameData.Score = (int)respData.UserSeason.score;
                }
            }

            m_GameData.Season = respData.UserSeason.seasonId;
            m_GameData.Stage = respData.UserSeason.stage;
            m_GameData.CurRankTag = respData.UserSeason.duan;
            m_GameData.RankNum = respData.UserSeason.rank;
            // The server sends times in seconds and they are stored in milliseconds, so 3600
            // becomes 3600000.
            m_GameData.StageStartTime = respData.UserSeason.stageStartTime * 1000L;
            m_GameData.StageEndTime = respData.UserSeason.stageEndTime * 1000L;
            // A season id of 0 from the server also counts as no season.
            m_GameData.IsSeason = m_GameData.Season == 0 ? 0 : 1;
            SaveLocalData();

            Debug.Log("赛季 " + GetSeason().ToString() + " 阶段 " + m_GameData.Stage.ToString() + " 段位 " + m_GameData.CurRankTag.ToString());
        }

        /// <summary>
        /// 赛季结算
        /// </summary>
        private IEnumerator SettlementSeasonData(DYSeasonDataServerResp seasonRespData)
        {
            // Runs only when the server lists finished stages, and always shows the networking
            // overlay. Rewards are first claimed on the server. Only if that request returns code
            // 0 is each listed stage turned into a settlement record and mail, with the player's
            // current duan as the new tag (0 without UserSeason). With several stages, each one
            // overwrites PvpSettlement, so the record keeps the last stage.
            if (seasonRespData != null && seasonRespData.StageList != null && seasonRespData.StageList.Count > 0)
            {
                bool isSuccess = false;
                Global.gApp.gUiMgr.OpenNetWorkingUI();
                using (UnityWebRequest webRequest = DYSeasonReceiveRewardsServer.GetReq(new DYSeasonReceiveRewardsServerReq(Global.gApp.gSystemMgr.gAccountMgr.GetDataUID())))
                {
                    yield return webRequest.SendWebRequest();
                    if (webRequest.result == UnityWebRequest.Result.Success)
                    {
                        DYSeasonRespData resp = DYSeasonReceiveRewardsServer.GetResp(webRequest.downloadHandler.text);
                        if (resp.code == 0)
                        {
                            isSuccess = true;
                        }
                    }
                }
                if (isSuccess)
                {
                    int newDuan = seasonRespData.UserSeason != null ? seasonRespData.UserSeason.duan:0;
                    for (int i = 0; i < seasonRespData.StageList.Count; i++)
                    {
                        this.GenerationSettlementData(seasonRespData.StageList[i].seasonId,
                            seasonRespData.StageList[i].stage,
                            seasonRespData.StageList[i].duan,
                            newDuan,
                            seasonRespData.StageList[i].rank,
                            (int)seasonRespData.StageList[i].score);
                    }
                }
                Global.gApp.gUiMgr.CloseNetWorkingUI();
            }
            yield return true;
        }

        private void GenerationSettlementData(int season, int stage, int oldDuan,int newDuan, int rank, int score)
        {
            // For a local rank whose stage is still the one held locally, the local list's rank
            // and score replace the server's values, because that leaderboard lives on the client.
            DYTowerPvp_RankItem rankItem = this.GetRankItemBySeasonIdAndRankTag(season, oldDuan);
            if (rankItem == null)
            {
                return;
            }
            if (rankItem.playerNum <= 1)
            {
                if (GetSeason()== season && m_GameData.Stage == stage)
                {
                    string uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
                    DYTowerPvpRankItem tempitem = m_GameData.GetRankItemByUID(uid);
                    if (tempitem != null)
                    {
                        rank = tempitem.rank;
                        score = tempitem.score;
                    }
                }
            }
            m_GameData.PvpSettlement.IsSettlement = true;
            m_GameData.PvpSettlement.SeasonId = season;
            m_GameData.PvpSettlement.SeasonStage = stage;
            m_GameData.PvpSettlement.OldRankTag = oldDuan;
            m_GameData.PvpSettlement.NewRankTag = newDuan;
            m_GameData.PvpSettlement.RankNum = rank;
            m_GameData.PvpSettlement.Score = score;

            SaveLocalData();
            // Mail is sent only for a positive score, but the log call below runs for every
            // settled stage.
            if (score > 0)
            {
                this.SendRewardsBySeasonRankList(season, stage,oldDuan, rank);
            }
            DYThinkingLog.TowerPvP(season, stage, oldDuan, rank, score, m_GameData.StageChallengerCount);
        }

        private void SendRewardsBySeasonRankList(int seasonId, int seasonStage, int curRankTag, int rankNum)
        {
            // rewards is a flat array of id, count pairs merged per id, so [5, 100, 7, 20, 5, 50]
            // gives 5 → 150 and 7 → 20. settlementType is read from the group's per-stage array at
            // stage minus one. Type 1 uses mail template 613 and any other type uses 614, both
            // with the same text formatted from tips 615.
            DYTowerPvp_groupItem groupConfig =
                Global.gApp.gGameData.TowerPvpGroup.Get(seasonId);
            if (groupConfig == null)
            {
                return;
            }
            DYTowerPvp_rewardsItem rewardsItem = Global.gApp.gGameData.GetTowerPvpRewardsItem(seasonId, seasonStage, curRankTag, rankNum);
            if ( rewardsItem== null)
                return;
            int settlementType = groupConfig.settlementType[seasonStage - 1];
            var items = new Dictionary<int, double>();
            for (int i = 0; i < rewardsItem.rewards.Length; i += 2)
            {
                int itemID = EZMath.IDDoubleToInt(rewardsItem.rewards[i]);
                double itemCount = rewardsItem.rewards[i + 1];
                if (items.ContainsKey(itemID))
                {
                    items[itemID] += itemCount;
                }
                else
                {
                    items.Add(itemID, itemCount);
                }
            }

            if (items.Count > 0)
            {
                //{0}赛季 {1}阶段 {2}{3}名结算奖励
                string mailStr = Global.gApp.gGameData.GetTipsInCurLanguage(615);
                string desc;
                if (settlementType == 1)
                {
                    desc = string.Format(mailStr, groupConfig.seasonNum, seasonStage, DYTowerPvpSeasonMgr.GetTowerPvpRankTagName(curRankTag), rankNum);
                    Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(items, 613, desc);
                }
                else
                {
                    desc = string.Format(mailStr, groupConfig.seasonNum, seasonStage, DYTowerPvpSeasonMgr.GetTowerPvpRankTagName(curRankTag), rankNum);
                    //自动领取
                    Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(items, 614, desc);
                }
            }
        }

        #endregion

        #region 系统接口
        /// <summary>
        /// 每天刷新
        /// </summary>
        /// <param name="timeRefreshActiveTypeConstVal"></param>
        private void DayFresh(int timeRefreshActiveTypeConstVal)
        {
            // Reacts only to refresh type 20011, the type CheckSeasonRemainTime registers. On a
            // successful refetch it re-arms the timer and broadcasts TowerPvpDataChange.
            if (timeRefreshActiveTypeConstVal != 20011)
            {
                return;
            }
            Global.gApp.gGlobal.StartCoroutine(GetSeasonDataByServer(true, isSuccess =>
            {
                if (!isSuccess)
                    return;
                CheckSeasonRemainTime();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TowerPvpDataChange);

            }));
        }
        /// <summary>
        /// 玩家改名
        /// </summary>
        private void OnPlayerChangeName()
        {
            // Renames the first entry carrying the player's uid. It saves and broadcasts only when
            // such an entry exists.
            string uid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            for (int i = 0; i < m_GameData.RankListData.Count; i++)
            {
                if (m_GameData.RankListData[i].uid.Equals(uid))
                {
                    m_GameData.RankListData[i].name = Global.gApp.gSystemMgr.gPlayerDataMgr.Name;
                    SaveLocalData();
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TowerPvpDataChange);
                    return;
                }
            }
        }

        /// <summary>
        /// 获取赛季开放时间
        /// </summary>
        public double GetSpecifyTime(DYTowerPvp_groupItem groupItem)
        {
            // startDate holds year, month, day and hour, read as UTC with minutes and seconds at
            // 0. The result is in Unix milliseconds.
            return new DateTimeOffset(new DateTime(groupItem.startDate[0], groupItem.startDate[1], groupItem.startDate[2],
                groupItem.startDate[3], 0,
                0, 0, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        }
        /// <summary>
        /// 获取每天这个时间点
        /// </summary>
        public double GetDateDayOver(DYTowerPvp_groupItem groupItem)
        {
            // End of today in UTC (23:59:59) plus the season's start hour, in Unix milliseconds.
            // For example, start hour 2 gives 01:59:59 UTC on the next day.
            DateTime cur = DateTime.UtcNow;
            return new DateTimeOffset(new DateTime(cur.Year, cur.Month, cur.Day, 23,59,59,DateTimeKind.Utc)).ToUnixTimeMilliseconds()
                   + groupItem.startDate[3] * DateTimeUtil.m_Hour_Mills;
        }
        /// <summary>
        /// 根据服务器时间,查找最近开启的赛季 
        /// </summary>
        private DYTowerPvp_groupItem FindTheNearestSeasonData()
        {
            // Returns the first config season whose window [start, start + duration days) contains
            // now. Failing that, it returns the upcoming season that starts soonest, with ties
            // going to the later item, or null when all seasons are over.
            DYTowerPvp_group config =
                Global.gApp.gGameData.TowerPvpGroup;

            DYTowerPvp_groupItem configItem = null;
            double miniFloat = double.MaxValue;
            for (int i = 0; i < config.items.Length; i++)
            {
                DYTowerPvp_groupItem currentItem = config.items[i];
                double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
                double startTime = this.GetSpecifyTime(currentItem);
                double endTime = startTime + currentItem.duration * DateTimeUtil.Day_Mills;
                //开启中
                if (curTime >= startTime && curTime < endTime)
                    return currentItem;
                // 未开启的最近赛季 
                if (curTime < startTime && startTime - curTime <= miniFloat)
                {
                    configItem = currentItem;
                    miniFloat = startTime - curTime;
                }
            }
            return configItem;
        }

        /// <summary>
        /// 检测赛季时间
        /// </summary>
        private void CheckSeasonRemainTime()
        {
            Debug.Log("PVP时间检测判断");
            // The earlier registration is dropped first so only one refresh timer is pending. The
            // fire time is the day-end point plus 30 minutes, capped at the stage end when one is
            // known. For example, a stage ending before tonight's point fires the refresh at stage
            // end. Nothing is registered when that time has already passed.
            Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20011,
                DayFresh);
            if (!SystemIsOpen(false))
                return;
            DYTowerPvp_groupItem configItem = FindTheNearestSeasonData();
            if (configItem != null)
            {
                double tempTime = DateTimeUtil.m_Minute_Mills * SettlementTime;
                double endTime = GetDateDayOver(configItem) + tempTime;

                if (!EZMath.DoubleEquals(m_GameData.StageEndTime, 0))
                {
                    endTime = Math.Min(endTime, (double)m_GameData.StageEndTime);
                }
                double resetTime = endTime - DateTimeUtil.GetUtcMills();
                if (resetTime > 0)
                {
                    Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20011,
                        resetTime + 1, DayFresh, true);
                }
            }
        }

        private void CheckSeasonResetData()
        {
            double curTime =
                DateTimeUtil.GetMills(System.DateTime.Now);
            // Clears only the daily challenge count once a day boundary has passed since
            // DayChallengerResetTime. The stage count is reset only in CheckSeasonDataReset.
            if (DateTimeUtil.GetNumDayReset(m_GameData.DayChallengerResetTime, curTime) > 0)
            {
                m_GameData.DayChallengerResetTime = curTime;
                m_GameData.DayChallengerCount = 0;
                SaveLocalData();
            }
        }
        #endregion

    }
}
