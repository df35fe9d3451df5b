/*
 * Keeps main-line progress (MainPassId is the highest main pass cleared), per-pass counters,
 * overall win, loss and try totals, and cumulative battle minutes, and starts battles. Pass ids
 * are offset from StartPass, so an index is the id minus 100000. StarBattle checks the table row,
 * progression and power, and may open a pre-war popup whose confirm runs StartBattleImpl.
 * StartBattleImpl spends power and enters a scene chosen by pass type. Win and loss update
 * counters and play time, save, and only then call back into the pass info.
 */
using System.Collections.Generic;
using UnityEngine;


namespace MELVILIX.DataMgr {
    public class DYPassMgr : DYBaseDataMgr<DYPassDTO> {
        public static int StartPass = 100000;
        public static int FirstPass = 100001;

        /// <summary>
        /// Set from general config in LoadLocalData and read statically elsewhere.
        /// </summary>
        public static float PassGoldCoefficient;

        public override void LoadLocalData() {
            this.LoadFileImp("passd");
            var goldCoefficientData = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.PASSGOLDCOEFFICIENT);
            PassGoldCoefficient = Global.gApp.FloatParse(goldCoefficientData.content);
        }

        public override void InitDataImp() {
            // One-time backfill of cumulative minutes from each pass's saved best PlayTime. For
            // example, 150 and 90 seconds give 2 + 1 = 3. If every pass is under a minute, the
            // total stays 0 and the backfill repeats on the next init.
            if (m_GameData.BattleCumulativeTime == 0) {
                foreach (var pass in m_GameData.Data) {
                    if (pass.Value.PlayTime > 0) {
                        m_GameData.BattleCumulativeTime += pass.Value.PlayTime / 60;
                    }
                }

                if (m_GameData.BattleCumulativeTime > 0) {
                    SaveLocalData();
                }
            }
        }

        /// <summary>
        /// 下一个可闯关的关卡
        /// </summary>
        public int GetNextUsablePassId() {
            // The next pass is one past the last cleared if the table has it. Otherwise the last
            // cleared pass is returned again. With nothing cleared, the result is FirstPass.
            if (m_GameData.MainPassId > 0) {
                var nextPassId = m_GameData.MainPassId + 1;
                if (Global.gApp.gGameData.PassDataN.Get(nextPassId) != null) {
                    return nextPassId;
                }
                return m_GameData.MainPassId;
            }
            return FirstPass;
        }

        public void SetMainPassId(int passId) {
            // Progress never moves backwards. An equal id passes this check and repeats the save
            // and broadcasts.
            if (passId < m_GameData.MainPassId) {
                return;
            }
            // Only main-line passes (type 1) advance MainPassId.
            if (Global.gApp.gGameData.PassDataN.Get(passId).passType != 1) {
                return;
            }
            m_GameData.MainPassId = passId;
            SaveLocalData();
            Global.gApp.gSystemMgr.gMiscMgr.SetIntVal(GameConstVal.PassVersionType, (int) PassVersionType.V3);

            //发送af流水
            Global.gApp.gSystemMgr.gAFEventMgr.ThroughPassed(passId);
            // The broadcast happens after MainPassId is saved, so listeners such as the gift
            // manager read the new index.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PassedMainPass);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.PASS_INDEX, 1, 0, 0, 0));
        }

        public int GetMainPassId() {
            return m_GameData.MainPassId;
        }

        public DYPassItem GetMainPassItem() {
            if (m_GameData.MainPassId > 0) {
                return Global.gApp.gGameData.PassDataN.Get(m_GameData.MainPassId);
            }
            return null;
        }

        public int GetMainPassIndex() {
            if (m_GameData.MainPassId > 0) {
                // For example, 100005 gives 5. With nothing cleared, the result is 0.
                return m_GameData.MainPassId - StartPass;
            }
            return 0;
        }

        public int GetNextMainPassIndex() {
            // With nothing cleared, this gives 100001 - 100000 = 1.
            return GetNextUsablePassId() - StartPass;
        }

        public DYPassItemDTO GetPassItemDTO(int passId) {
            return m_GameData.GetPassItemDTO(passId);
        }

        public int GetPassSimTt() {
            return m_GameData.GetPassSimTt();
        }

        /// <summary>
        /// 开始关卡战斗
        /// </summary>
        /// <returns>是否冲突了预战斗弹窗</returns>
        public bool StarBattle(int passId, int powerCost) {
            var tabPass = Global.gApp.gGameData.PassDataN.Get(passId);
            // The row is tested through its bool conversion. A missing row logs and refuses to
            // start.
            if (!tabPass) {
                Debug.LogError("passId Error" + passId);
                return false;
            }
            // Only main passes are gated by progress. A main pass past the next usable one shows
            // tip 1005.
            if (tabPass.passType == 1 && passId > GetNextUsablePassId()) {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1005);
                return false;
            }

            // This only checks power. The deduction happens later in StartBattleImpl, after any
            // popup.
            if (!Global.gApp.gSystemMgr.gPhysicalPowerMgr.HasReducePhysicalPower(powerCost)) {
                var getEnergyUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetEnergyUI) as GetEnergyUI;
                if (getEnergyUI != null) {
                    getEnergyUI.ShowNotEnough();
                }
                return false;
            }

            // try 预战斗
            return !TryPopPreWar(passId, powerCost) && StartBattleImpl(tabPass, powerCost);
        }

        private bool TryPopPreWar(int passId, int powerCost) {
            // Battles that cost no power never get a pre-war popup.
            if (powerCost <= 0) {
                return false;
            }
            
            var tabPass = Global.gApp.gGameData.PassDataN.Get(passId);
            var prewarInfos = GetPreWarInfos(passId);
            if (prewarInfos.Count > 0) {
                var prewarUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.PreWarTips) as PrewarTipsUI;
                if (prewarUI == null) {
                    return false;
                }
                // The popup's confirm runs StartBattleImpl later, which rechecks and spends power
                // at that time. Its result is ignored.
                prewarUI.UpdatePreWarInfos(prewarInfos, tabPass, () => {
                    StartBattleImpl(tabPass, powerCost);
                });
                return true;
            }
            return false;
        }

        private List<PreWarInfo> GetPreWarInfos(int passId) {
            var prewars = new List<PreWarInfo>();
            var tabPass = Global.gApp.gGameData.PassDataN.Get(passId);
            // A pass without a standard attack value offers no pre-war options.
            if (tabPass.StandardAtt <= 0) {
                return prewars;
            }
            Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
            var playerAtt = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Attack);
            // 未达到波首怪伤害阈值，才给预战斗
            var bossHpParamList = Global.gApp.gGameData.GetGeneralFloatList(DYGeneralConfigConstVal.WAVEHPPARAM);
            // The threshold is 1 minus the first WAVEHPPARAM value, or 1 when the list is empty.
            // With 0.3, the threshold is 0.7, so attack 600 against a standard of 1000 gives 0.6
            // and the options are offered.
            var bossHurtThreshold = 1f - (bossHpParamList.Count > 0 ? bossHpParamList[0] : 0);
            if (playerAtt / tabPass.StandardAtt < bossHurtThreshold) {
                // PowerUp is a flat list of id and value pairs. Pairs with a value of zero or less
                // are skipped, and only options whose system is active are kept.
                for (int i = 0, len = tabPass.PowerUp.Length; i < len; i += 2) {
                    if (tabPass.PowerUp[i+1] <= 0) {
                        continue;
                    }
                    var prewar = new PreWarInfo(tabPass.PowerUp[i], tabPass.PowerUp[i+1]);
                    if (prewar.IsSystemActive()) {
                        prewars.Add(prewar);
                    } 
                }
            }
            return prewars;
        }

        public bool StartBattleImpl(DYPassItem tabPass, int powerCost) {
            // Power is spent before any scene change. If the deduction fails, the energy UI opens
            // and no battle starts.
            if (!Global.gApp.gSystemMgr.gPhysicalPowerMgr.ReducePhysicalPower(powerCost)) {
                var getEnergyUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetEnergyUI) as GetEnergyUI;
                if (getEnergyUI != null) {
                    getEnergyUI.ShowNotEnough();
                }
                return false;
            }

            // All UI is closed before entering the fight scene.
            Global.gApp.gUiMgr.ClossAllUI();
            // Types 1, 2 and 3 build different pass info objects. Any other type only logs, yet
            // the method still returns true with power already spent.
            switch (tabPass.passType) {
                // 主线
                case 1: {
                    var passInfo = new DYPassInfo(tabPass.id);
                    Global.gApp.gSystemMgr.gPassMgr.MainGameEnter(passInfo);
                    //战斗开始
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.ENTERPASS, 1, 0, 0, 0));
                    break;
                }
                // 挑战
                case 2: {
                    var challengePass = Global.gApp.gSystemMgr.gChallengeMgr.GetPassByPassId(tabPass.id);
                    var passInfo = new DYPassInfoChallenge(tabPass.id, challengePass);
                    Global.gApp.gSystemMgr.gPassMgr.MainGameEnter(passInfo);
                    //战斗开始
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.ENTERCHALLENGE, 1, 0, 0, 0));
                    break;
                }
                // 惊喜
                case 3: {
                    var passInfo = new DYPassInfoShock(tabPass.id);
                    Global.gApp.gSystemMgr.gPassMgr.MainGameEnter(passInfo);
                    //战斗开始
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.ENTERCHALLENGE, 1, 0, 0, 0));
                    break;
                }
                default: {
                    Debug.LogError("passId passType" + tabPass.passType);
                    break;
                }
            }
            return true;
        }

        private void MainGameEnter(DYPassInfo passInfo) {
            // Increments this pass's try count and the overall battle count, then saves before
            // switching to the fight scene.
            var passDto = this.GetPassItemDTO(passInfo.PassId);
            passDto.Tt++;
            m_GameData.BattleTimes++;
            SaveLocalData();
            Global.gApp.gGameCtrl.ChangeToFightScene(passInfo);
        }

        /// <summary>
        /// 获取累计进攻次数
        /// </summary>
        public int GetTotalBattleTimes() {
            return m_GameData.BattleTimes;
        }
        
        /// <summary>
        /// 获取到某关攻击次数
        /// </summary>
        public int GetBattleTimes(int passId) {
            return this.GetPassItemDTO(passId).Tt;
        }

        public void MainGameWin(DYPassInfo passInfo) {
            var passDto = this.GetPassItemDTO(passInfo.PassId);
            // St counts wins for this pass, and Lt counts losses in MainGameLose.
            passDto.St++;
            m_GameData.BattleWinTimes++;
            // Best time and cumulative minutes are updated before the single save, so they persist
            // with the win count.
            UpdateGameMaxPlayTime(passInfo);
            SaveLocalData();
            
            // Runs after saving, so win handling sees the updated counters.
            passInfo.OnPassWin();
        }

        public void MainGameLose(DYPassInfo passInfo) {
            var passDto = this.GetPassItemDTO(passInfo.PassId);
            UpdateGameMaxPlayTime(passInfo);
            passDto.Lt = passDto.Lt + 1;
            m_GameData.BattleLoseTimes++;
            SaveLocalData();

            passInfo.OnPassLose();
        }

        private void UpdateGameMaxPlayTime(DYPassInfo passInfo) {
            var passDto = this.GetPassItemDTO(passInfo.PassId);
            // IsNewRecord is reset on every result and set only when the play time is strictly
            // greater than the saved best.
            passInfo.IsNewRecord = false;
            if (passInfo.GetPlayGameTime() > passDto.PlayTime) {
                passDto.PlayTime = passInfo.GetPlayGameTime();
                passInfo.IsNewRecord = true;
            }

            // Only whole minutes are added, so 125 seconds adds 2. The leftover seconds are not
            // carried over.
            var minutes = passInfo.GetPlayGameTime() / 60;
            m_GameData.BattleCumulativeTime += minutes;
            //推送消息，变更完累计时长才推送消息，确保监听该消息时数据完整
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.BattleCumulativeTimeChange, passInfo, m_GameData.BattleCumulativeTime, minutes);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.BATTLECUMULATIVETASKTIME, minutes, 0, 0, 0));
        }

        public int GetPassPlayTime(int passId) {
            var passDto = this.GetPassItemDTO(passId);
            return passDto.PlayTime;
        }

        public string GetPassPlayTimeFormat(int passId) {
            var passDto = this.GetPassItemDTO(passId);
            // A missing entry is formatted as zero time.
            return EZMath.FormateTimeMMSS(passDto != null ? passDto.PlayTime : 0);
        }

        public void AddCiTiaoTips(int passId) {
            m_GameData.CiTiaoTips.Add(passId);
            SaveLocalData();
        }

        public bool IsExistCiTiaoTips(int passId) {
            return m_GameData.CiTiaoTips.Contains(passId);
        }

        public bool IsPassed(int passId) {
            // A pass counts as passed when its id is at or below the highest main pass cleared.
            return passId <= GetMainPassId();
        }

        /// <summary>
        /// 累计对战时间，单位分钟
        /// </summary>
        public int BattleCumulativeTime() {
            return m_GameData.BattleCumulativeTime;
        }

        /// <summary>
        ///     获取当前普通关最大Pass Id
        /// </summary>
        /// <returns>普通关最大Pass Id</returns>
        public int GetCommonEndPassID()
        {
            var endPassId = FirstPass;
            // Scans upward from FirstPass and stops at the first id missing from the table, so the
            // result is the last id before any gap.
            while (Global.gApp.gGameData.PassDataN.Get(endPassId + 1) != null)
            {
                endPassId++;
            }

            return endPassId;
        }

        public List<MainPassInfo> GetViewPassList() {
            var viewPassList = new List<MainPassInfo>();
            // Shows one pass beyond the next playable one, capped at the last id. With 100005
            // cleared, the list runs through 100007.
            var nextPassId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId() + 1;
            var commonEndPassID = Global.gApp.gSystemMgr.gPassMgr.GetCommonEndPassID();
            var viewCount = System.Math.Min(nextPassId, commonEndPassID);
            for (var i = FirstPass; i <= viewCount; ++i) {
                var passItem = Global.gApp.gGameData.PassDataN.Get(i);
                if (passItem) {
                    viewPassList.Add(new MainPassInfo(passItem));
                }
            }
            return viewPassList;
        }
    }
}
