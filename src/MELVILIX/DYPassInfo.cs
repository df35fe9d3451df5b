/*
 * Tracks one run of a battle stage: the countdown, experience and level, kill and buff counters,
 * peak hero stats and shield time, and turns them into rewards at the end. The constructor loads
 * the stage config, and Init then reads talent and attribute values and registers message
 * listeners, which OnDestroy removes. DUpdate runs the countdown, ends the battle as a win once
 * time runs out, and every RecordProgressDt seconds saves a snapshot through the pass progress
 * manager. RestoreBattleProgres writes that snapshot back into this object and the battle scene
 * managers. Experience flows from AddExp through CalcExpInfo, which levels up and queues
 * buff-selection panels that TryOpenBuffUI shows one at a time, while m_FirstPassExpGuid steps
 * through the first-stage tutorial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    /// <summary>
    /// DUpdate comes from IDYUpdate and advances the timers by the given delta, so per-run state
    /// lives in this one object from construction until OnDestroy.
    /// </summary>
    public class DYPassInfo : IDYUpdate
    {
        /// <summary>
        /// Experience gained over the whole run. m_CurLvExp is reduced on each level-up, but this
        /// total never is.
        /// </summary>
        private double m_TotalExpVal;
        /// <summary>
        /// Number of rows in BattleExpDataN, which is the highest level reachable. CalcExpInfo
        /// stops levelling here.
        /// </summary>
        private int m_MaxLv;
        private float m_CurLvExp;
        private float m_CurLvNeedExp;
        /// <summary>
        /// Seconds left in the stage. DUpdate lowers it and it can go below zero, while
        /// GetPlayGameTime and ClearTime clamp it to zero.
        /// </summary>
        private float m_TimeLimit;
        /// <summary>
        /// Set by other battle code. DUpdate counts it down only while it is positive and
        /// broadcasts the remainder as MonsterGroupBornUpdate.
        /// </summary>
        public float m_TimerSurvive;
        /// <summary>
        /// Additive experience bonus: 0.25 makes AddExp grant 1.25 times the input.
        /// </summary>
        private float m_ExpInc;
        /// <summary>
        /// Seconds since the last autosave. DUpdate resets it after each save, and
        /// TryRecordProgress pushes it forward.
        /// </summary>
        private float m_RecordTime;
        public bool IsNewRecord;
        public double DamageTotal;
        public int BattleShieldTotalTime;
        public int BattleDandohTotalCount;
        public int BattleClipTotalCount;
        public int BattleMaxHpTotalCount;
        public int BattleRecoverHpTotalCount;

        public DYPassItem PassItem { get; private set; }
        public int ResurrectionNum { get; private set; }
        public int ResetBuffTimes { get; private set; }
        public HashSet<int> PassCiTiao { get; private set; }
        public Dictionary<int, int> AllDeathAI { get; private set; }
        public Dictionary<int, int> AllSelectCiTiaoGroup { get; private set; }
        public Dictionary<int, int> AllDeathAIByDamageType { get; private set; }
        public Dictionary<int, int> AllAIAddBuff { get; private set; }

        /// <summary>
        /// Autosave interval in seconds for DUpdate.
        /// </summary>
        private int RecordProgressDt = 30;
        public int PassId = -1;
        /// <summary>
        /// Starts at -1, so the first threshold crossed only brings the level to 0. CalcExpInfo
        /// opens a buff panel only from level 1 upward.
        /// </summary>
        private int m_CurLv = -1;
        /// <summary>
        /// m_TimeLimit value at the moment holy shield time was last counted, or -1 when no shield
        /// is active. RecordShieldTime measures elapsed shield time from this value.
        /// </summary>
        private float m_ShieldTime = -1f;
        /// <summary>
        /// Pending buff panels. TryOpenBuffUI takes the most recently added one first.
        /// </summary>
        private List<BuffUIInfo> m_BuffUIInfo = new List<BuffUIInfo>();
        /// <summary>
        /// Tutorial step: -1 idle, 1 waiting for an experience drop, 2 waiting for experience to be
        /// gained, 3 ready to mark the guide finished.
        /// </summary>
        private int m_FirstPassExpGuid = -1;
        private DyYDamageRecordData DamageRecordData = new DyYDamageRecordData();

        public DYPassInfo(int passId)
        {
            ResurrectionNum = 0;
            PassId = passId;
            PassItem = Global.gApp.gGameData.PassDataN.Get(passId);
            m_TimeLimit = PassItem.timeLmt;
            m_MaxLv = Global.gApp.gGameData.BattleExpDataN.items.Length;
            // PassCiTiao ends up holding each distinct entry of ciTiaoRange once.
            PassCiTiao = new HashSet<int>(PassItem.ciTiaoRange.Length);
            foreach (int ciTiao in PassItem.ciTiaoRange)
            {
                if (!PassCiTiao.Contains(ciTiao))
                {
                    PassCiTiao.Add(ciTiao);
                }
            }
            AllDeathAI = new Dictionary<int, int>(15);
            AllSelectCiTiaoGroup = new Dictionary<int, int>(15);
            AllDeathAIByDamageType = new Dictionary<int, int>(10);
            AllAIAddBuff = new Dictionary<int, int>(15);
            BattleShieldTotalTime = 0;
            BattleDandohTotalCount = 0;
            BattleClipTotalCount = 0;
            BattleMaxHpTotalCount = 0;
            BattleRecoverHpTotalCount = 0;
        }

        /// <summary>
        /// Stages with passType 3 get their gold figure from DYDropMgr.DropGoldCount, and every
        /// other stage uses the configured totalGold directly. GetGainGold calls this twice.
        /// </summary>
        private double TotalGold()
        {
            if (PassItem.passType == 3)
            {
                return DYDropMgr.DropGoldCount(DYSpecialItemIdConstVal.GOLD, PassItem.totalGold);
            }
            return PassItem.totalGold;
        }

        public int GetTimeLimit()
        {
            // Truncates toward zero and never goes negative: 12.7 seconds left gives 12, and -3
            // gives 0.
            return (int)Mathf.Max(m_TimeLimit, 0f);
        }

        /// <summary>
        /// Allows exactly one revive per run: the first call moves ResurrectionNum from 0 to 1 and
        /// returns true, and later calls return false. A restored snapshot can already hold 1.
        /// </summary>
        public bool TryResurrection()
        {
            if (ResurrectionNum == 0)
            {
                ResurrectionNum++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Spends one of the reroll charges that Init or a restored snapshot granted. Returns false
        /// once they reach zero.
        /// </summary>
        public bool TryResetBuff()
        {
            if (ResetBuffTimes > 0)
            {
                ResetBuffTimes--;
                return true;
            }
            return false;
        }

        public void Init()
        {
            // Adds up every campsite talent bonus for FreshCiTiao to get the reroll charges:
            // bonuses of 1 and 2 give 3.
            List<float> additions = Global.gApp.gSystemMgr.gCampsiteMgr.GetCampsiteTalentAddition(DYCampsiteMgr.FreshCiTiao);
            float total = 0f;
            foreach (float addition in additions)
            {
                total += addition;
            }
            ResetBuffTimes = EZMath.IDFloatToInt(total);
            // Assigns rather than adds, so an AddExpInc call made before Init is overwritten here.
            m_ExpInc = (float)Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Exp);
            // A single timer fire after 0.2 seconds runs the first-stage tutorial check.
            Global.gApp.CurBattleScene.TimerMgr.AddTimer(0.2f, 1, TryBattleGuid);
            // Must be paired with OnDestroy, which unregisters the same handlers.
            RegisterListener(true);
        }

        public void DUpdate(float dt)
        {
            m_TimeLimit -= dt;
            // Running out of time counts as a win. As long as time remains, the whole seconds left
            // are broadcast.
            if (m_TimeLimit >= 0f)
            {
                int leftTime = (int)Mathf.Max(m_TimeLimit, 0f);
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.BattleCountDown, leftTime);
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.BattleCountDown, 0);
                Global.gApp.gMsgDispatcher.Broadcast<float>(MsgIds.MonsterGroupBornUpdate, 0f);
                Global.gApp.CurBattleScene.GameWin();
            }
            m_RecordTime += dt;
            // With the 30-second interval, a save happens roughly every 30 seconds of battle.
            // TryRecordProgress sets the counter to 28, so the next save comes about two seconds
            // later.
            if (m_RecordTime >= RecordProgressDt)
            {
                m_RecordTime = 0f;
                RecordBattleProgress();
            }
            if (m_TimerSurvive > 0f)
            {
                m_TimerSurvive -= dt;
                Global.gApp.gMsgDispatcher.Broadcast<float>(MsgIds.MonsterGroupBornUpdate, m_TimerSurvive);
            }
        }

        public void AddExp(float exp)
        {
            // Applies the bonus: 10 exp with m_ExpInc 0.5 becomes 15.
            exp *= 1f + m_ExpInc;
            AddExpImp(exp);
        }

        public void AddExpInc(float incRate)
        {
            m_ExpInc += incRate;
        }

        /// <summary>
        /// Adds experience without the bonus. RestoreBattleProgres uses it so saved experience is
        /// not multiplied a second time.
        /// </summary>
        private void AddExpImp(float exp)
        {
            m_TotalExpVal += exp;
            m_CurLvExp += exp;
            // CalcExpInfo raises at most one level per call. Surplus experience that still exceeds
            // the new requirement waits until the next gain.
            CalcExpInfo();
            // Broadcasts the displayed level as one above m_CurLv, capped at m_MaxLv: internal
            // level 3 shows as 4, and the starting -1 shows as 0.
            Global.gApp.gMsgDispatcher.Broadcast<int, float, float>(MsgIds.GainExp, Mathf.Min(m_CurLv + 1, m_MaxLv), m_CurLvExp, m_CurLvNeedExp);
        }

        public double GetGainGold()
        {
            // The configured coefficient splits the total gold into a fixed part and a part that
            // grows with elapsed time. Example with a coefficient of 0.3, timeLmt 600, 300 seconds
            // left and total 1000: 0.5 × 700 = 350 plus 300, floored to 650.
            double timeGold = (PassItem.timeLmt - m_TimeLimit) / PassItem.timeLmt * (TotalGold() * (1f - DYPassMgr.PassGoldCoefficient));
            double baseGold = TotalGold() * DYPassMgr.PassGoldCoefficient;
            return Math.Floor(timeGold + baseGold);
        }

        /// <summary>
        /// Has a side effect: it clamps a negative m_TimeLimit to zero before computing elapsed
        /// time. With timeLmt 600 and 420 left, it returns 180.
        /// </summary>
        public int GetPlayGameTime()
        {
            if (m_TimeLimit <= 0f)
            {
                m_TimeLimit = 0f;
            }
            return EZMath.IDFloatToInt(PassItem.timeLmt - m_TimeLimit);
        }

        /// <summary>
        /// Zero remaining time makes the elapsed time equal the full limit. The next DUpdate with a
        /// positive delta takes the time-out win branch.
        /// </summary>
        public void ClearTime()
        {
            m_TimeLimit = 0f;
        }

        public int GetCurLv()
        {
            // Hides the starting level of -1 by reporting 0.
            return Mathf.Max(0, m_CurLv);
        }

        public int GetPassType()
        {
            return PassItem.passType;
        }

        /// <summary>
        /// Advances the main pass only when this stage is the next usable one, so replaying an
        /// earlier stage leaves it unchanged.
        /// </summary>
        public virtual void OnPassWin()
        {
            if (Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId() == PassId)
            {
                Global.gApp.gSystemMgr.gPassMgr.SetMainPassId(PassId);
            }
        }

        public virtual void OnPassLose()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual float GetAtkRangeMin()
        {
            return 2.1474836E+09f;
        }

        public virtual string GetPassName()
        {
            return ViewHelper.GetPassName(PassItem);
        }

        public void RecordNormalInfo()
        {
            var heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            // Each counter keeps the highest value seen during the run, never the latest one.
            BattleDandohTotalCount = Mathf.Max(heroPlayer.BattleWpnMgr.GetBulletCurves(), BattleDandohTotalCount);
            BattleClipTotalCount = Mathf.Max(heroPlayer.BattleWpnMgr.GetMaxClipCount(), BattleClipTotalCount);
            BattleMaxHpTotalCount = Mathf.Max((int)heroPlayer.HeroData.GetMaxCurHp(), BattleMaxHpTotalCount);
            BattleRecoverHpTotalCount = Mathf.Max((int)heroPlayer.HeroData.GetAddHp(), BattleRecoverHpTotalCount);
        }

        public void TryRecordProgress()
        {
            // Sets the save counter two seconds short of the interval, so DUpdate saves soon after
            // instead of right away.
            m_RecordTime = RecordProgressDt - 2;
        }

        public void RecordBattleProgress()
        {
            // Stages with passType 3 are never saved here, and RestoreBattleProgres skips them
            // too.
            if (GetPassType() == 3)
            {
                return;
            }
            DYPassProgressMgr progressMgr = Global.gApp.gSystemMgr.gPassProgressMgr;
            DYPassProgressDTOItem progress = progressMgr.GetData(PassId);
            var heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            // No snapshot is taken while the hero is dead, before level 1, or during the first 59
            // seconds. GetPlayGameTime here also clamps a negative timer to zero.
            if (heroPlayer.Deadth || m_CurLv <= 0 || GetPlayGameTime() <= 59)
            {
                return;
            }

            progress.CurLv = m_CurLv;
            progress.ResurrectionNum = ResurrectionNum;
            progress.CurExp = m_CurLvExp;
            progress.TotalExp = m_TotalExpVal;
            Vector3 heroPos = heroPlayer.transform.position;
            progress.HeroPosX = (int)heroPos.x;
            progress.HeroPosY = (int)heroPos.y;
            progress.HeroPosZ = (int)heroPos.z;

            DYCiTiaoMgr ciTiaoMgr = Global.gApp.CurBattleScene.CiTiaoMgr;
            // Each collection is cleared before refilling, so the snapshot replaces the previous
            // one instead of merging with it.
            progress.SelectCiItiaos.Clear();
            foreach (DYBattleCiTiaoBaseItem ciTiao in ciTiaoMgr.GetSelectedCiTiao())
            {
                DYPassCitiaoDTOItem ciTiaoData = new DYPassCitiaoDTOItem();
                ciTiao.RecordCitiaoData(ciTiaoData);
                progress.SelectCiItiaos.Add(ciTiaoData);
            }

            List<DYBattleBaseProp> importProps = Global.gApp.CurBattleScene.BattlePropMgr.GetImportProp();
            progress.PropItems.Clear();
            foreach (DYBattleBaseProp prop in importProps)
            {
                Vector3 propPos = prop.transform.position;
                DYPassPropDTOItem propData = new DYPassPropDTOItem();
                propData.PropId = prop.BattlePropItem.id;
                propData.PosX = (int)propPos.x;
                propData.PosY = (int)propPos.y;
                propData.PosZ = (int)propPos.z;
                progress.PropItems.Add(propData);
            }

            BTWaveMgr waveMgr = Global.gApp.CurBattleScene.WaveMgr;
            progress.DeathAI.Clear();
            foreach (KeyValuePair<int, int> pair in waveMgr.AllDeathAI)
            {
                // Integer keys are stored as strings, and RestoreBattleProgres parses them back
                // with IntParse.
                progress.DeathAI[pair.Key.ToString()] = pair.Value;
            }
            progress.DeathWaveAI.Clear();
            foreach (KeyValuePair<int, DYWave> pair in waveMgr.Waves.GetAll())
            {
                // Stores each wave's current monster count under its wave id.
                progress.DeathWaveAI.Add(pair.Key.ToString(), pair.Value.GetCurMonsterCount());
            }
            progress.AllAIAddBuff.Clear();
            foreach (KeyValuePair<int, int> pair in AllAIAddBuff)
            {
                progress.AllAIAddBuff.Add(pair.Key.ToString(), pair.Value);
            }
            progress.AllDeathAIByDamageType.Clear();
            foreach (KeyValuePair<int, int> pair in AllDeathAIByDamageType)
            {
                progress.AllDeathAIByDamageType.Add(pair.Key.ToString(), pair.Value);
            }
            progress.GainItemProp.Clear();
            foreach (KeyValuePair<int, double> pair in Global.gApp.CurBattleScene.BattlePropMgr.GainItemPropData)
            {
                progress.GainItemProp.Add(pair.Key.ToString(), pair.Value);
            }
            progress.EndWaves.Clear();
            foreach (KeyValuePair<int, DYWave> pair in waveMgr.EndedWaves.GetAll())
            {
                progress.EndWaves.Add(pair.Key);
            }

            // Counts any shield time still running, so BattleShieldTotalTime in the snapshot is
            // current.
            RecordShieldTime();
            progress.CurTime = m_TimeLimit;
            progress.CurHp = heroPlayer.HeroData.GetCurHp();
            progress.NomalData["BattleDandohTotalCount"] = BattleDandohTotalCount;
            progress.NomalData["BattleClipTotalCount"] = BattleClipTotalCount;
            progress.NomalData["BattleMaxHpTotalCount"] = BattleMaxHpTotalCount;
            progress.NomalData["BattleRecoverHpTotalCount"] = BattleRecoverHpTotalCount;
            progress.NomalData["ResetBuffTimes"] = ResetBuffTimes;
            progress.NomalData["BattleShieldTotalTime"] = BattleShieldTotalTime;
            // Marks this stage as the owner of the saved snapshot, then writes it to local
            // storage.
            progressMgr.SetCurPassId(PassId);
            progressMgr.SaveLocalData();
            Global.Log("==============RecordBattleProgress=================");
        }

        /// <summary>
        /// Needs the battle scene managers to exist, because it writes props, waves and buff
        /// options into them. It does nothing when there is no snapshot, or when the snapshot has
        /// zero HP or a level below 1.
        /// </summary>
        public void RestoreBattleProgres()
        {
            if (GetPassType() == 3)
            {
                return;
            }
            DYPassProgressDTOItem progress = Global.gApp.gSystemMgr.gPassProgressMgr.GetDataCanNull(PassId);
            if (progress == null || progress.CurHp <= 0d || progress.CurLv <= 0)
            {
                return;
            }

            m_TimeLimit = (float)progress.CurTime;
            // If a shield is active, its stamp moves to the restored clock so later shield time is
            // measured from there.
            if (m_ShieldTime > 0f)
            {
                m_ShieldTime = m_TimeLimit;
            }
            m_CurLv = progress.CurLv;
            // The requirement must match the restored level before AddExpImp runs, so CalcExpInfo
            // compares against the right threshold.
            CalcNeedLvExp();
            ResurrectionNum = progress.ResurrectionNum;
            AddExpImp((float)progress.CurExp);
            // Overwrites the total, because AddExpImp has just added CurExp to it on top of
            // whatever was there.
            m_TotalExpVal = progress.TotalExp;

            DYCiTiaoMgr ciTiaoMgr = Global.gApp.CurBattleScene.CiTiaoMgr;
            foreach (DYPassCitiaoDTOItem ciTiaoData in progress.SelectCiItiaos)
            {
                // Each saved option is re-marked as used, or added, and then given its saved
                // state. An unknown id is only logged.
                DYBattleCiTiaoBaseItem ciTiao = ciTiaoMgr.SetCitiaoUsedOrAdd(ciTiaoData.CitiaoId);
                if (ciTiao != null)
                {
                    ciTiao.RestoreCitiaoData(ciTiaoData);
                }
                else
                {
                    Debug.LogError("RestoreCitiaoData failed  " + ciTiaoData.CitiaoId.ToString());
                }
            }
            foreach (DYPassPropDTOItem propData in progress.PropItems)
            {
                Global.gApp.CurBattleScene.BattlePropMgr.AddProp(new Vector3(propData.PosX, propData.PosY, propData.PosZ), propData.PropId);
            }

            BTWaveMgr waveMgr = Global.gApp.CurBattleScene.WaveMgr;
            foreach (KeyValuePair<string, int> pair in progress.DeathAI)
            {
                waveMgr.AllDeathAI[Global.gApp.IntParse(pair.Key)] = pair.Value;
            }
            // Waves are ended before live counts are set, so ended waves are in place when the
            // counts are applied.
            foreach (int waveId in progress.EndWaves)
            {
                waveMgr.TryEndWave(waveId);
            }
            foreach (KeyValuePair<string, int> pair in progress.DeathWaveAI)
            {
                waveMgr.SetWaveLiveCount(Global.gApp.IntParse(pair.Key), pair.Value);
            }
            foreach (KeyValuePair<string, int> pair in progress.AllAIAddBuff)
            {
                // Uses Add, so a key already present in AllAIAddBuff throws ArgumentException.
                // Restore therefore expects these counters to be empty.
                AllAIAddBuff.Add(Global.gApp.IntParse(pair.Key), pair.Value);
            }
            foreach (KeyValuePair<string, int> pair in progress.AllDeathAIByDamageType)
            {
                AllDeathAIByDamageType.Add(Global.gApp.IntParse(pair.Key), pair.Value);
            }
            foreach (KeyValuePair<string, double> pair in progress.GainItemProp)
            {
                int itemId = Global.gApp.IntParse(pair.Key);
                // Saved pickups whose item id no longer exists in ItemDataN are dropped.
                if (Global.gApp.gGameData.ItemDataN.Get(itemId) != null)
                {
                    Global.gApp.CurBattleScene.BattlePropMgr.GainItemProp(itemId, pair.Value);
                }
            }

            // When a key is missing, TryGetValue sets the out field to 0, so absent entries reset
            // these counters rather than keeping current values.
            progress.NomalData.TryGetValue("BattleDandohTotalCount", out BattleDandohTotalCount);
            progress.NomalData.TryGetValue("BattleClipTotalCount", out BattleClipTotalCount);
            progress.NomalData.TryGetValue("BattleMaxHpTotalCount", out BattleMaxHpTotalCount);
            progress.NomalData.TryGetValue("BattleRecoverHpTotalCount", out BattleRecoverHpTotalCount);
            int resetBuffTimes = 0;
            progress.NomalData.TryGetValue("ResetBuffTimes", out resetBuffTimes);
            ResetBuffTimes = resetBuffTimes;
            progress.NomalData.TryGetValue("BattleShieldTotalTime", out BattleShieldTotalTime);

            // A zero delta rebroadcasts the countdown and survive timer to the UI without
            // advancing any time.
            DUpdate(0f);
            var heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            heroPlayer.SyncHp(progress.CurHp);
            heroPlayer.transform.position = new Vector3(progress.HeroPosX, progress.HeroPosY, progress.HeroPosZ);
            BattleUI battleUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
            if (battleUI != null)
            {
                battleUI.ResetTryRobotId();
            }
        }

        /// <summary>
        /// Raises at most one level per call and does nothing at m_MaxLv. Example: a need of 100
        /// with 130 exp moves up one level and leaves 30.
        /// </summary>
        private void CalcExpInfo()
        {
            if (m_CurLv >= m_MaxLv)
            {
                return;
            }
            if (m_CurLvExp >= m_CurLvNeedExp)
            {
                m_CurLv++;
                m_CurLvExp -= m_CurLvNeedExp;
                CalcNeedLvExp();
                // Reaching level 0 from -1 shows no panel.
                if (m_CurLv >= 1)
                {
                    OpenBuffUI(new BuffUIInfo() { UIType = BuffUIType.Normal });
                    Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ExpLvUp, m_CurLv);
                }
            }
        }

        public void OpenBuffUI(BuffUIInfo buffUIInfo)
        {
            m_BuffUIInfo.Add(buffUIInfo);
            TryOpenBuffUI();
        }

        /// <summary>
        /// Does nothing while the hero is in the car state or while a BattleBuff panel is already
        /// open, leaving the queue for a later call. Otherwise it removes the newest entry and
        /// opens the panel for its type.
        /// </summary>
        public void TryOpenBuffUI()
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            if (m_BuffUIInfo.Count == 0)
            {
                return;
            }
            BuffUIInfo buffUIInfo = m_BuffUIInfo[m_BuffUIInfo.Count - 1];
            if (Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleBuff) == null)
            {
                m_BuffUIInfo.Remove(buffUIInfo);
                if (buffUIInfo.UIType == BuffUIType.Normal)
                {
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleBuff, null) as BattleBuffUI).GenerateNormalItems();
                    return;
                }
                if (buffUIInfo.UIType == BuffUIType.Extern)
                {
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleBuff, null) as BattleBuffUI).GenerateExternItems();
                    return;
                }
                if (buffUIInfo.UIType == BuffUIType.Boss)
                {
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleBossBuff, null) as BattleBuff_bossUI).GeneratBossItems();
                }
            }
        }

        /// <summary>
        /// Clamps the row index: m_CurLv -1 reads row 0, and m_CurLv at or above m_MaxLv reads the
        /// last row. The index therefore always stays within BattleExpDataN.
        /// </summary>
        private void CalcNeedLvExp()
        {
            int nextLv = m_CurLv + 1;
            nextLv = Mathf.Min(nextLv, m_MaxLv);
            nextLv = Mathf.Max(nextLv, 1);
            DYBattleExpItem expItem = Global.gApp.gGameData.BattleExpDataN.items[nextLv - 1];
            m_CurLvNeedExp = expItem.exp;
        }

        /// <summary>
        /// Returns the wave HP multiplier. A positive _standardAtt overrides the wave's standard
        /// attack. When the player's attack falls short of that standard by more than a threshold,
        /// HP is raised further.
        /// </summary>
        public double GetHParam(DYWaveCfgItem dYWaveCfgItem, int _standardAtt = -1)
        {
            int standardAtt = _standardAtt > 0 ? _standardAtt : dYWaveCfgItem.standardAtt;
            Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
            double attack = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Attack);
            // The relative shortfall: standard 1000 and attack 600 give 0.4. Attack above the
            // standard gives a negative value and no extra HP.
            double attackGap = (standardAtt - attack) / standardAtt;
            string[] param = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.WAVEHPPARAM).contents;
            double threshold = Global.gApp.DoubleParse(param[0]);
            double extraRate = 0d;
            if (attackGap > threshold)
            {
                // Config values are read as threshold, step and rate. With 0.2, 0.1 and 0.5 and a
                // gap of 0.4: (0.4 − 0.2) / 0.1 × 0.5 = 1.0, which doubles HP.
                extraRate = (attackGap - threshold) / Global.gApp.DoubleParse(param[1]) * Global.gApp.DoubleParse(param[2]);
            }
            return dYWaveCfgItem.hpParam * PassItem.hpParam * (1d + extraRate);
        }

        public int GetCiTiaoIncWeightForPersistentFailed()
        {
            DYPassItemDTO passItemDTO = Global.gApp.gSystemMgr.gPassMgr.GetPassItemDTO(PassId);
            // Extra weight applies only when the stage DTO exists, its St is 0, loseTimes has at
            // least two entries and Lt has reached loseTimes[0]. The weight then is loseTimes[1].
            if (passItemDTO != null && passItemDTO.St == 0 && PassItem.loseTimes.Length > 1 && passItemDTO.Lt >= PassItem.loseTimes[0])
            {
                return PassItem.loseTimes[1];
            }
            return 0;
        }

        public bool IsFirstEnter()
        {
            DYPassItemDTO passItemDTO = Global.gApp.gSystemMgr.gPassMgr.GetPassItemDTO(PassId);
            // True when the DTO exists and Tt is at most 1. A missing DTO gives false.
            return passItemDTO != null && !(passItemDTO.Tt > 1);
        }

        public void MonsterDeadth(DYAIMonster monster, bool byEndKill)
        {
            // Kills flagged byEndKill are not counted.
            if (byEndKill)
            {
                return;
            }
            DYMonsterItem monsterItem = monster.MonsterItem;
            // Counts deaths per monster tag, starting a tag at 1.
            if (AllDeathAI.ContainsKey(monsterItem.tag))
            {
                AllDeathAI[monsterItem.tag]++;
                return;
            }
            AllDeathAI[monsterItem.tag] = 1;
        }

        public void SelectCiTiaoGroup(int id)
        {
            if (AllSelectCiTiaoGroup.ContainsKey(id))
            {
                AllSelectCiTiaoGroup[id]++;
                return;
            }
            AllSelectCiTiaoGroup[id] = 1;
        }

        public void UpdateDeathAIByDamageType(int damageType)
        {
            if (AllDeathAIByDamageType.ContainsKey(damageType))
            {
                AllDeathAIByDamageType[damageType]++;
                return;
            }
            AllDeathAIByDamageType[damageType] = 1;
        }

        public void UpdateAllAIAddBuff(int id)
        {
            if (AllAIAddBuff.ContainsKey(id))
            {
                AllAIAddBuff[id]++;
                return;
            }
            AllAIAddBuff[id] = 1;
        }

        protected void AddAiBuff(DYAIMonster aIMonster, DYAIBaseBuff baseBuff)
        {
            // Counts how often each AI buff id is applied. These counts are saved and restored
            // with the progress snapshot.
            UpdateAllAIAddBuff(baseBuff.BuffItem.id);
        }

        protected void AddHeroBuff(DYBaseBuff baseBuff)
        {
            // When a holy shield starts, its stamp is set to the current clock.
            if (baseBuff.BuffItem.type == DYBuffType.HolyShield)
            {
                m_ShieldTime = m_TimeLimit;
            }
        }

        protected void RemoveHeroBuff(DYBaseBuff baseBuff)
        {
            if (baseBuff.BuffItem.type == DYBuffType.HolyShield)
            {
                // Counts the remaining shield time before clearing the stamp, so it is not lost.
                RecordShieldTime();
                m_ShieldTime = -1f;
            }
        }

        private void RecordShieldTime()
        {
            if (m_ShieldTime > 0f)
            {
                // The timer counts down, so elapsed time is the stamp minus the current value: a
                // stamp of 500 at 480 adds 20. Restamping prevents counting it twice, and
                // truncation drops fractions on each flush.
                BattleShieldTotalTime += (int)Mathf.Abs(m_ShieldTime - m_TimeLimit);
                m_ShieldTime = m_TimeLimit;
            }
        }

        private void HeroHphanged(double max, double curHp)
        {
            RecordNormalInfo();
        }

        private void HeroMaxHphanged(double max, double curHp)
        {
            RecordNormalInfo();
        }

        private void HeroFire(int bulletId, int BulletTimes)
        {
            RecordNormalInfo();
        }

        /// <summary>
        /// Passing true registers and false unregisters the same handlers. Both HP handlers listen
        /// to HeroMaxHpChange.
        /// </summary>
        private void RegisterListener(bool re)
        {
            Global.gApp.gMsgDispatcher.RegEvent<DYAIMonster, DYAIBaseBuff>(MsgIds.AddAIBuff, AddAiBuff, re);
            Global.gApp.gMsgDispatcher.RegEvent<DYBaseBuff>(MsgIds.AddHeroBuff, AddHeroBuff, re);
            Global.gApp.gMsgDispatcher.RegEvent<DYBaseBuff>(MsgIds.RemoveHeroBuff, RemoveHeroBuff, re);
            Global.gApp.gMsgDispatcher.RegEvent<double, double>(MsgIds.HeroMaxHpChange, HeroHphanged, re);
            Global.gApp.gMsgDispatcher.RegEvent<double, double>(MsgIds.HeroMaxHpChange, HeroMaxHphanged, re);
            Global.gApp.gMsgDispatcher.RegEvent<int, int>(MsgIds.HeroFire, HeroFire, re);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.TryRecordProgress, new Callback(TryRecordProgress), re);
        }

        /// <summary>
        /// Combines picked-up items, extra rewards on passType 3, configured drops and time-based
        /// gold. On a win it adds first-clear and talent rewards, then applies percentage gold
        /// bonuses once all gold is in.
        /// </summary>
        public RewardGroup GetReward()
        {
            RewardGroup rewardGroup = new RewardGroup();
            DYBattleResult result = Global.gApp.CurBattleScene.Result;
            foreach (KeyValuePair<int, double> pair in Global.gApp.CurBattleScene.BattlePropMgr.GainItemPropData)
            {
                rewardGroup.PushAndCombine(pair.Key, pair.Value, 0);
            }
            if (GetPassType() == 3)
            {
                foreach (KeyValuePair<int, int> pair in Global.gApp.gSystemMgr.gPrivilegeMgr.GetApexGauntletRewardsItem())
                {
                    rewardGroup.PushAndCombine(pair.Key, pair.Value, 0);
                }
            }
            List<DropInfo> drops = DYDropMgr.NormalDrop(PassItem.passDrop);
            for (int i = 0; i < drops.Count; i++)
            {
                rewardGroup.PushAndCombine(drops[i].DropItem, drops[i].DropCount, 0);
            }
            rewardGroup.PushAndCombine(DYSpecialItemIdConstVal.GOLD, GetGainGold(), 0);
            if (result == DYBattleResult.Win)
            {
                // First-clear rewards apply only to passType 1 when the stage DTO's St equals 1.
                if (GetPassType() == 1 && Global.gApp.gSystemMgr.gPassMgr.GetPassItemDTO(PassId).St == 1)
                {
                    DYGeneralConfigItem firstReward = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.FIRST_PASS_REWARD);
                    // The config is read as flat triples of stage id, item id and count. Every
                    // triple matching PassId is added.
                    for (int i = 0; i < firstReward.contents.Length; i += 3)
                    {
                        if (Global.gApp.IntParse(firstReward.contents[i]) == PassId)
                        {
                            int itemId = Global.gApp.IntParse(firstReward.contents[i + 1]);
                            int count = Global.gApp.IntParse(firstReward.contents[i + 2]);
                            rewardGroup.PushAndCombine(itemId, count, 0);
                        }
                    }
                }
                foreach (DYCampsiteTalentCfgItem talent in Global.gApp.gSystemMgr.gCampsiteMgr.GetPassExtraRewards())
                {
                    // Talent params are read in pairs of item id and count.
                    for (int i = 0; i < talent.param.Length; i += 2)
                    {
                        int itemId = EZMath.IDFloatToInt(talent.param[i]);
                        int count = EZMath.IDFloatToInt(talent.param[i + 1]);
                        rewardGroup.PushAndCombine(itemId, count, 1);
                    }
                }
            }
            float monthCardRate = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(103);
            if (monthCardRate > 0f)
            {
                // The privilege is a percentage: 20 adds 0.2 of the gold through MultipleAdd.
                rewardGroup.MultipleAdd(DYSpecialItemIdConstVal.GOLD, monthCardRate / 100f);
            }
            if (GetPassType() == 3)
            {
                float privilegeRate = Global.gApp.gSystemMgr.gPrivilegeMgr.GetGenericNumericSummation(DYPrivilegeType.ApexGauntletGoldAddition);
                if (privilegeRate > 0f)
                {
                    rewardGroup.MultipleAdd(DYSpecialItemIdConstVal.GOLD, privilegeRate / 100f);
                }
            }
            return rewardGroup;
        }

        public virtual void BattleEnd()
        {
            ShowBattleLog();
            // Counts any shield still active so BattleShieldTotalTime is complete at the end.
            RecordShieldTime();
        }

        public virtual void OnDestroy()
        {
            // Removes the tutorial listeners as well, whichever step the tutorial reached.
            RegisterListener(false);
            ListenDropExp(false);
            ListenGainExp(false);
        }

        public void TryBattleGuid(float dt, bool end)
        {
            // Starts tutorial step 1 only on the first stage while the BattleProp guide is
            // unfinished.
            if (!Global.gApp.gSystemMgr.gGuideMgr.IsFinished(DYGuidType.BattleProp) && PassItem.id == DYPassMgr.FirstPass)
            {
                m_FirstPassExpGuid = 1;
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleControlGuid, null);
            }
        }

        private void DropExp(DYBattleBaseProp battleBaseProp)
        {
            // Acts only after ListenDropExp(true) and only in step 1. It moves to step 2, stops
            // listening, and points the guide at the dropped prop.
            if (m_FirstPassExpGuid == 1)
            {
                m_FirstPassExpGuid = 2;
                ListenDropExp(false);
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleExpGuid, null) as BattleExpGuid).StartGuideByWorldPos(7025, true, Vector3.one, battleBaseProp.transform.position, 0.4f);
            }
        }

        public void TryListenGainExp()
        {
            // In step 2 it allows picking up props and waits for the next GainExp. In step 3 it
            // marks guide 1 finished and returns to idle.
            if (m_FirstPassExpGuid == 2)
            {
                Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.SetCanPickPropState(true);
                ListenGainExp(true);
                return;
            }
            if (m_FirstPassExpGuid == 3)
            {
                m_FirstPassExpGuid = -1;
                Global.gApp.gSystemMgr.gGuideMgr.GuidFinished(1);
            }
        }

        private void GuidGainExp(int showLv, float curExp, float needExt)
        {
            // Unsubscribes after the first GainExp, so only one gain drives the guide. In step 2
            // it moves to step 3 and highlights the level bar.
            ListenGainExp(false);
            if (m_FirstPassExpGuid == 2)
            {
                m_FirstPassExpGuid = 3;
                BattleUI battleUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
                if (battleUI != null)
                {
                    RectTransform progressRect = battleUI.LVprogress_bg.rectTransform;
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleExpGuid, null) as BattleExpGuid).StartGuideByAnchoredPos(7026, false, new Vector3(10f, 0.6f, 1f), progressRect.position, progressRect.anchorMin, progressRect.anchorMax, 0.4f);
                    battleUI.texiao_tishi.gameObject.SetActive(true);
                }
            }
        }

        private void ListenGainExp(bool re)
        {
            Global.gApp.gMsgDispatcher.RegEvent<int, float, float>(MsgIds.GainExp, GuidGainExp, re);
        }

        public void ListenDropExp(bool re)
        {
            Global.gApp.gMsgDispatcher.RegEvent<DYBattleBaseProp>(MsgIds.DropExp, DropExp, re);
        }

        public void OnDamage(DamageData damageData)
        {
            // Adds every reported hit to the run's damage total.
            DamageTotal += damageData.Damage;
        }

        public void OnDamageByBullet(DamageData damageData)
        {
        }

        public void OnDamageByBuff(DamageData damageData)
        {
        }

        public void OnDamageByCiTiao(DamageData damageData)
        {
        }

        private void ShowBattleLog()
        {
        }

        public static string GetAppName()
        {
            // Formats the current time with the "f" pattern, turns certain characters, colons and
            // double spaces into underscores, and appends Application.version.
            return DateTime.Now.ToString("f").Replace("��", "_").Replace("��", "_").Replace("��", "_").Replace(":", "_").Replace("  ", "_") + "_" + Application.version;
        }

        public int GetPassBuffNumCount()
        {
            List<float> additions = Global.gApp.gSystemMgr.gCampsiteMgr.GetCampsiteTalentAddition(DYCampsiteMgr.ExternBuffNum);
            float total = 0f;
            foreach (float addition in additions)
            {
                total += addition;
            }
            // The stage's base buffNum plus the sum of every campsite ExternBuffNum talent bonus,
            // converted with IDFloatToInt.
            return Global.gApp.CurBattleScene.PassData.buffNum + EZMath.IDFloatToInt(total);
        }
    }
}
