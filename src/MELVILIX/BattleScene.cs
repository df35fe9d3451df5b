/*
 * Runs one battle from setup to exit. The constructor creates the per-battle managers. Init loads
 * camera and clip tables from config, builds the map, hero, spawn points and boss fence, and
 * starts the waves. Update then steps every manager on a fixed tick and drives 2D physics by hand.
 * GameWin or GameLose moves BattleState out of Normal, reports the result, and opens a settlement
 * UI after a timer. BattleEndStep2, GameOver and the Quit methods then take the state to its end
 * values, and OnDestroy tears the managers down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MELVILIX
{
    /// <summary>
    /// 战斗场景
    /// </summary>
    public class BattleScene :BaseScene
    {
        protected GameObject m_MapGo;
        protected DYBossFence m_BossFence;
        protected GameObject m_BornNode;
        /// <summary>
        /// The three spawn-point groups are filled by InitBornNodeInfo from the InCamera, OutCamera
        /// and ForwardHero children of the spawned BornNode prefab. The getters below hand out
        /// these same arrays.
        /// </summary>
        protected DYBornTrigger[] m_InCameraBornNodes;
        protected DYBornTrigger[] m_OutCameraBornNodes;
        protected DYBornTrigger[] m_ForwardHeroBornNodes;
        /// <summary>
        /// When true, Update returns at once. It is set by the first Pause and cleared only when
        /// every Pause has been matched by a Resume.
        /// </summary>
        private bool m_Pause	= false;
        /// <summary>
        /// The hero attack range seen on the previous frame. UpdateCameraTargetPosZ recomputes the
        /// camera target only when the current range differs from this value.
        /// </summary>
        private float m_CurPlayerAtkRange = 0.0f;
        /// <summary>
        /// A flat list of pairs read by UpdateCameraTargetPosZ: even indices hold attack-range
        /// thresholds and odd indices hold the camera z for that threshold.
        /// </summary>
        private List<float> m_CameraAtkRange;
        /// <summary>
        /// Read at the same odd indices as m_CameraAtkRange, so this list needs at least as many
        /// entries as that one.
        /// </summary>
        private List<float> m_ReclipNodeY;

        public DYPassItem PassData { get; private set; }
        public DYPassInfo PassInfo { get; private set; }
        public DYPlayerMgr PlayerMgr { get; private set; }
        public DYCiTiaoMgr CiTiaoMgr { get; private set; }
        public BTWaveMgr WaveMgr { get; private set; }
        public DYEffectMgr EffectCacheMgr { get; private set; }
        public DYBulletCacheMgr BulletCacheMgr { get; private set; }
        public DYBattlePropMgr BattlePropMgr { get; private set; }
        public MELVILIX.ShockPlay.DYShockMapMgr ShockMapMgr { get; private set; }
        public DYElementMgr ElementMgr { get; private set; }
        public DYSceneBulletEmitter SceneBulletEmitter { get; private set; }
        /// <summary>
        /// Filled in Init from the campsite manager's challenge list.
        /// </summary>
        public List<int> TalentChangeCitiao { get; private set; }
        /// <summary>
        /// Normal while fighting. GameWin and GameLose move it to BattleEndStep1, BattleEndStep2 to
        /// BattleEndStep2, and GameOver and the Quit methods to BattleEndOver. Update stops on the
        /// last two.
        /// </summary>
        public BattleState BattleState { get; set; } = BattleState.Normal;

        /// <summary>
        /// Stays Exit unless GameWin or GameLose changes it, and QuitGameByPause sets it back to
        /// Exit.
        /// </summary>
        public DYBattleResult Result { get; set; } = DYBattleResult.Exit;

        /// <summary>
        /// Only builds the manager objects. Scene objects, config tables and wave start-up wait for
        /// Init.
        /// </summary>
        public BattleScene(DYPassInfo passInfo)
        {
            PassInfo = passInfo;
            PassData = passInfo.PassItem;
            PlayerMgr = new DYPlayerMgr();
            WaveMgr = new BTWaveMgr();
            CiTiaoMgr = new DYCiTiaoMgr(passInfo.PassItem);
            EffectCacheMgr = new DYEffectMgr();
            BulletCacheMgr = new DYBulletCacheMgr();
            BattlePropMgr = new DYBattlePropMgr();
            ShockMapMgr = new MELVILIX.ShockPlay.DYShockMapMgr();
            ElementMgr = new DYElementMgr();
            SceneBulletEmitter = new DYSceneBulletEmitter();
        }

        /// <summary>
        /// Order matters here. The collider map must exist before the hero is created on it. The
        /// born nodes lock onto the hero's transform, so they come after it. WaveMgr.Init runs
        /// before wave info is built and waves are started.
        /// </summary>
        public override  void Init()
        {
            base.Init();
            TalentChangeCitiao = Global.gApp.gSystemMgr.gCampsiteMgr.GetChallengeCitiao();

            DYGeneralConfigItem generalConfigItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.CAMERA_ATK_RANGE);
            // Each config entry is parsed to a float in the same order, keeping the threshold/z
            // pairing of the config.
            m_CameraAtkRange = new List<float>(generalConfigItem.contents.Length);
            for (int index = 0;index < generalConfigItem.contents.Length;++index)
            {
                m_CameraAtkRange.Add(Global.gApp.FloatParse(generalConfigItem.contents[index]));
            }
            
            generalConfigItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.RECLIP_NODE_Y);
            m_ReclipNodeY = new List<float>(generalConfigItem.contents.Length);
            for (int index = 0;index < generalConfigItem.contents.Length;++index)
            {
                m_ReclipNodeY.Add(Global.gApp.FloatParse(generalConfigItem.contents[index]));
            }
            
            // The scene registers itself globally before any manager starts. OnDestroy sets this
            // back to null.
            Global.gApp.CurBattleScene = this;
            // Physics2D no longer steps automatically. Update calls Physics2D.Simulate itself, and
            // only on tick frames in the Normal state.
            Physics2D.simulationMode = SimulationMode2D.Script;
            QualitySettings.shadowDistance = 35.0f;
            BattleState = BattleState.Normal;
            Physics.reuseCollisionCallbacks = true;
            var battleUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleUI) as BattleUI;
            
            CreateColliderMap();
            PlayerMgr.CreateAtkSoldier(Global.gApp.gSystemMgr.gHeroMgr.GetCurFightHero(), m_MapGo);
            InitCamera(PassData.camera);
            InitBornNodeInfo();
            InitBossFence();
            WaveMgr.Init(PassData, PlayerMgr);
            PlayerMgr.Init();
            PassInfo.Init();
            ElementMgr.Init();
            if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
            {
                ShockMapMgr.Init();
                ShockMapMgr.SetCarCamera(InitShockCarCamera());
            }

            if (PassInfo.GetPassType() == DataMgr.PassType.Challenge)
            {
                PlayerMgr.InitDarkController(PassInfo as DYPassInfoChallenge);
            }
            PlayBGM();
            CiTiaoMgr.InitCiTiao(PassData);
            // These three only queue delayed events. TryNextQueueEvent below starts the queue.
            TryPopCiTiaoUnLockByPass();
            TryPopRobotTrial();
            TryPopRobotCiTiaoGet();
            
            if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
            {
                battleUI.TryFirstEnterShockGame();
            }
            Global.gApp.gDelayEvent.TryNextQueueEvent();
            // Shock passes skip the wave tables entirely. Their map is driven by ShockMapMgr
            // instead.
            if (PassInfo.GetPassType() != DataMgr.PassType.Shock)
            {
                WaveMgr.InitWaveInfo();
            }
            // Saved progress is restored before the waves start, so StartAllWaves receives the
            // restored play time.
            PassInfo.RestoreBattleProgres();
            PlayerMgr.PetMgr.InitPetList(Global.gApp.gSystemMgr.gRobotMgr.GetCombatRobots());
            if (PassInfo.GetPassType() != DataMgr.PassType.Shock)
            {
                WaveMgr.StartAllWaves(PassInfo.GetPlayGameTime());
            }
            MELVILIX.SDK.DYThinkingLog.UpdateBattleStartLog();
        }
        
        /// <summary>
        /// The collider prefab is parented under the global bullet node. The `false` argument keeps
        /// its local transform values.
        /// </summary>
        private void CreateColliderMap()
        {
            m_MapGo = Global.gApp.gResMgr.InstantiateObj(PassData.collider);
            m_MapGo.transform.SetParent(Global.gApp.gBulletNode.transform,false);
        }

        private void InitBornNodeInfo()
        {
            m_BornNode = Global.gApp.gResMgr.InstantiateObj("PrefabsN/BornNode", Global.gApp.gRoleNode.transform);
            // The spawn-point root follows the hero's transform, so the hero must already exist
            // when this runs.
            m_BornNode.GetComponent<DYLockPos>().SetLockTsf(PlayerMgr.HeroPlayer.transform);
            m_InCameraBornNodes = m_BornNode.transform.Find("InCamera").GetComponentsInChildren<DYBornTrigger>();
            m_OutCameraBornNodes = m_BornNode.transform.Find("OutCamera").GetComponentsInChildren<DYBornTrigger>();
            m_ForwardHeroBornNodes = m_BornNode.transform.Find("ForwardHero").GetComponentsInChildren<DYBornTrigger>();
        }

        private void InitBossFence()
        {
            var bossFenceGo = Global.gApp.gResMgr.InstantiateObj("PrefabsN/Fence/BossFence", Global.gApp.gRoleNode.transform);
            m_BossFence = bossFenceGo.GetComponent<DYBossFence>();
            m_BossFence.Init(this);
        }

        /// <summary>
        /// Pushes a new time scale to the shared BaseScene value and to each manager. When the
        /// value is unchanged, nothing is forwarded.
        /// </summary>
        public  void ZMWave_SetTimeScale(float timeScale)
        {
            if (BaseScene.TimeScale != timeScale)
            {
                BaseScene.TimeScale = timeScale;
                PlayerMgr.ZMWave_SetTimeScale(timeScale);
                WaveMgr.ZMWave_SetTimeScale(timeScale);
                EffectCacheMgr.SetEffectTimeScale(timeScale);
                BulletCacheMgr.ZMWave_SetTimeScale(timeScale);
            }
        }

        //战斗刷新时间间隔
        private float m_DtTime = 0.033f;

        //当前deltaTime累计时间
        private float m_CurCalsTime = 0.0f;

        /// <summary>
        /// Advances the battle on a fixed 0.033 s tick. Real frame time accumulates, and at most
        /// one tick runs per frame. Example at 60 fps (dt 0.0167): the first frame reaches 0.0167
        /// and does not tick; the second reaches 0.0333 and ticks with 0.033, carrying 0.0003
        /// forward.
        /// </summary>
        public override void Update(float dt)
        {
            // Pause and both late end states freeze the whole scene, including physics and
            // base-scene updates.
            if (m_Pause || BattleState == BattleState.BattleEndStep2 || BattleState == BattleState.BattleEndOver)
            {
                return;
            }

            var deltaTime = m_DtTime;
            m_CurCalsTime += dt;
            var calFlag = false;
            //统一这里计算，所有模块都用这个deltaTime计算
            if (m_CurCalsTime >= m_DtTime)
            {
                // Only one step is subtracted, so time beyond 2 × 0.033 in a single frame stays in
                // the accumulator for later frames.
                m_CurCalsTime -= m_DtTime;
                calFlag = true;
            }
            else
            {
                //慢动作的情况下存在取余为0的情况 补一次计算
                if (BaseScene.TimeScale < 0.98f)
                {
                    // In slow motion, a frame that falls short of a full step still runs once,
                    // using the scaled leftover. Example: TimeScale 0.5 with 0.02 accumulated
                    // gives a tick of 0.01, and the accumulator is cleared.
                    deltaTime = m_CurCalsTime * BaseScene.TimeScale;
                    m_CurCalsTime = 0;
                    calFlag = true;
                }
            }

            { 
                // The player and wave managers receive the raw frame dt every frame, not the fixed
                // tick.
                PlayerMgr.DUpdate(dt);

                if (BattleState == BattleState.Normal)
                {
                    WaveMgr.DUpdate(dt);
                    if (calFlag)
                    {
                        EffectCacheMgr.DUpdate(deltaTime);
                        BulletCacheMgr.DUpdate(deltaTime);
                        CiTiaoMgr.DUpdate(deltaTime);
                        PassInfo.DUpdate(deltaTime);
                        m_BossFence.DUpdate(deltaTime);

                        if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
                        {
                            ShockMapMgr.DUpdate(deltaTime);
                        }
                        ElementMgr.DUpdate(deltaTime);
                    }
                    // Camera zoom also runs every frame with raw dt, but only while the state is
                    // Normal.
                    UpdateCameraTargetPosZ(dt);
                }

                if (calFlag)
                {
                    BattlePropMgr.DUpdate(deltaTime);
                    // BattlePropMgr and the base scene keep ticking during BattleEndStep1. Physics
                    // stops once the state leaves Normal.
                    base.Update(deltaTime);
                    if (BattleState == BattleState.Normal)
                    {
                        Physics2D.Simulate(deltaTime);
                    }
                }
            }
        }

        public bool IsPausing()
        {
            return m_Pause;
        }

        /// <summary>
        /// Ref-counted. Nested Pause calls each need a matching Resume. Only the first call sets
        /// the time scale to 0.
        /// </summary>
        public void Pause()
        {
            // 暂停
            Global.Log("Pause Game ");
            ++m_PauseRef;
            if (!m_Pause)
            {
                // 暂停
                ZMWave_SetTimeScale(0);
                m_Pause = true;
            }
        }

        public void Resume()
        {
            Global.Log("Resume Game ");
            --m_PauseRef;
            // Unpauses only when the count returns to zero. The time scale is restored to 1, not
            // to any earlier slow-motion value.
            if (m_PauseRef == 0 && m_Pause)
            {
                m_Pause = false;
                ZMWave_SetTimeScale(1.0f);
            }
        }

        //游戏胜利
        public void GameWin()
        {
            // Either ending is accepted only once and only from Normal. A later GameWin or
            // GameLose does nothing.
            if (BattleState != BattleState.Normal)
            {
                return;
            }

            PassInfo.ClearTime();
            BattleState = BattleState.BattleEndStep1;
            Result = DYBattleResult.Win;
            WaveMgr.AllAIDead();
            
            BattlePropMgr.GameItemTrigger(PlayerMgr.HeroPlayer, true);
            // The callback runs once the result is accepted: immediately for non-Shock passes, and
            // after a successful score upload for Shock passes.
            SendBattleResult(() =>
            {
                Global.gApp.gSystemMgr.gPassMgr.MainGameWin(PassInfo);
                // The settlement screen opens through a one-shot 3 s timer. The piggy-bank value
                // on the next line is 0.2 above this delay.
                Global.gApp.gTimerMgr.AddTimer(3f, 1, DelayGameWin);
                Global.gApp.gSystemMgr.gPiggyBankMgr.OnPassEnd(PassInfo, 3.2f);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.GameBattleEnd);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                    FilterDataChange.GetNewStruct(DYFilterTypeConstVal.GAME_WIN_COUNT, 1, PassInfo.GetPassType()));
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                    FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WEAPON_GAME_WIN_COUNT,
                        Global.gApp.gSystemMgr.gWeaponMgr.GetLocalData().EquipWeaponId, 1, PassInfo.GetPassType()));
            });
        }

        /// <summary>
        /// Timer callback. A Shock pass opens the rank-up or plain settlement screen depending on
        /// IsRankUp; other passes open BattleWin.
        /// </summary>
        private void DelayGameWin(float dt, bool end)
        {
            if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
            {
                if ((PassInfo as DYPassInfoShock).IsRankUp())
                {
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.TDSettlementRankUp);
                }
                else
                {
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.TDBattleSettlement);
                }
            }
            else
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleWin);
            }

            Global.gApp.gUiMgr.CloseUI(DYUICfg.FightTryExpRobot);
        }

        //游戏失败
        public void GameLose()
        {
            if (BattleState != BattleState.Normal)
            {
                return;
            }

            BattleState = BattleState.BattleEndStep1;
            Result = DYBattleResult.Lose;

            BattlePropMgr.GameItemTrigger(PlayerMgr.HeroPlayer, false);
            SendBattleResult(() =>
            {
                Global.gApp.gSystemMgr.gPassMgr.MainGameLose(PassInfo);
                // The lose path waits 1 s. The piggy-bank value passed next is again 0.2 above the
                // timer delay.
                Global.gApp.gTimerMgr.AddTimer(1.0f, 1, DelayGameLose);
                Global.gApp.gSystemMgr.gPiggyBankMgr.OnPassEnd(PassInfo, 1.2f);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.GameBattleEnd);
                // On a lose, the win-count filter broadcasts go out only for Shock passes.
                if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                        FilterDataChange.GetNewStruct(DYFilterTypeConstVal.GAME_WIN_COUNT, 1, PassInfo.GetPassType()));
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                        FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WEAPON_GAME_WIN_COUNT,
                            Global.gApp.gSystemMgr.gWeaponMgr.GetLocalData().EquipWeaponId, 1,
                            PassInfo.GetPassType()));
                }
            });
        }

        /// <summary>
        /// For Shock passes, the hero's distance is uploaded as the score. A failure opens a
        /// confirm dialog whose first action calls this method again with the same callback and
        /// whose second quits through QuitGameByPause, so the callback runs only after a success.
        /// </summary>
        public void SendBattleResult(Action cb)
        {
            if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
            {
                int totalScore = ShockMapMgr.GetDistance();
                Global.gApp.gSystemMgr.gTowerPvpSeasonMgr.UpdatePlayerScore(totalScore, (function, success, sportPoints) =>
                {
                    if (success)
                    {
                        // A challenge attempt is consumed only after the server accepts the score,
                        // before the caller's callback runs.
                        Global.gApp.gSystemMgr.gTowerPvpSeasonMgr.UseChallengerCount();
                        cb?.Invoke();
                    }
                    else
                    {
                        var tipsUi =
                            Global.gApp.gUiMgr.OpenUI(DYUICfg.ConfirmCommonUI) as ConfirmCommonUI;
                        tipsUi.Init(
                            () => { SendBattleResult(cb); }
                            , () => { QuitGameByPause(); }
                            , 2012, 3091);
                    }
                });
            }
            else
            {
                cb?.Invoke();
            }
        }

        private void DelayGameLose(float dt, bool end)
        {
            if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
            {
                if ((PassInfo as DYPassInfoShock).IsRankUp())
                {
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.TDSettlementRankUp);
                }
                else
                {
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.TDBattleSettlement);
                }
            }
            else
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BattleLose);
            }

            Global.gApp.gUiMgr.CloseUI(DYUICfg.FightTryExpRobot);
        }

        //进入战斗收尾阶段
        public void BattleEndStep2()
        {
            // Marks the battle finished, clears battle data in the system manager, and reports the
            // total play time as quest and filter progress. Setting BattleEndStep2 makes Update
            // return early from the next frame on.
            PassInfo.BattleEnd();
            BattleState = BattleState.BattleEndStep2;

            Global.gApp.gSystemMgr.CleanBattle(PassInfo, Result);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.ADDUPLIVE,
                PassInfo.GetPlayGameTime());
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                FilterDataChange.GetNewStruct(DYFilterTypeConstVal.ADDUPLIVE, PassInfo.GetPlayGameTime(),
                    PassInfo.GetPassType()));
            // Freezes the managers through the shared time-scale path, the same path Pause uses.
            ZMWave_SetTimeScale(0.0f);
            MELVILIX.SDK.DYThinkingLog.UpdateBattleEndLog(Result);
        }

        /// <summary>
        /// Only sets the final state. The scene change is left to the caller.
        /// </summary>
        public void GameOver()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.FightTryExpRobot);
            BattleState = BattleState.BattleEndOver;
        }
        
        /// <summary>
        /// The BattleEndOver guard makes repeated quit calls do nothing. This path does not run
        /// BattleEndStep2.
        /// </summary>
        public void QuitGameByResult()
        {
            if (BattleState == BattleState.BattleEndOver)
            {
                return;
            }
            
            Global.gApp.CurBattleScene.PassInfo.OnExit();
            Global.gApp.gAudioSource.StopBGM(0f);
            ChangeToMainScene();
            this.BattleState = BattleState.BattleEndOver;
        }

        /// <summary>
        /// Used to abandon a battle. The result is forced to Exit and BattleEndStep2 runs first, so
        /// battle cleanup and end logs happen before the scene switch.
        /// </summary>
        public void QuitGameByPause()
        {
            if (BattleState == BattleState.BattleEndOver)
            {
                return;
            }
            Result = DYBattleResult.Exit;
            BattleEndStep2();
            Global.gApp.gAudioSource.StopBGM(0f);
            Global.gApp.CurBattleScene.PassInfo.OnExit();
            ChangeToMainScene();
            this.BattleState = BattleState.BattleEndOver;
        }

        /// <summary>
        /// The global bullet and role nodes are hidden before GameCtrl loads the loading scene.
        /// </summary>
        public void ChangeToMainScene()
        {
            Global.gApp.gBulletNode.gameObject.SetActive(false);
            Global.gApp.gRoleNode.gameObject.SetActive(false);
            Global.gApp.gGameCtrl.ChangeToMainScene();
        }

        public DYBornTrigger[] GetOutCameraBornNodes()
        {
            return m_OutCameraBornNodes;
        }
        
        public DYBornTrigger[] GetInCameraBornNodes()
        {
            return m_InCameraBornNodes;
        }

        public DYBornTrigger[] GetForwardHeroBornNodes()
        {
            return m_ForwardHeroBornNodes;
        }

        /// <summary>
        /// Releases the per-battle managers and clears the global battle-scene reference.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            NumberString.ClearDamageString();
            m_BossFence.Destroy();
            CiTiaoMgr.Destroy();
            PlayerMgr.DestroyPlayers();
            WaveMgr.DestroyWaves();
            BattlePropMgr.DestroyProps();
            EffectCacheMgr.DestroyEffects();
            BulletCacheMgr.DestroyBullets();
            PassInfo.OnDestroy();
            Global.gApp.CurBattleScene = null;
            Global.gApp.DestroyFightNode();
            SceneDarkController.SetNightModeActive(false);
        }

        public void PlayBGM()
        {
            // If the pass has no music name, the current BGM is left playing.
            if (!string.IsNullOrEmpty(PassInfo.PassItem.bgmusic))
            {
                Global.gApp.gAudioSource.ZMWave_PlayBGM(PassInfo.PassItem.bgmusic, 3f);
            }
        }

        /// <summary>
        /// Zooms the camera to match the hero's attack range. This is skipped for Shock passes,
        /// when there is no hero, and when the range table is empty.
        /// </summary>
        private void UpdateCameraTargetPosZ(float dt)
        {
            if (PassInfo.GetPassType() == DataMgr.PassType.Shock)
            {
                return;
            }
            if (PlayerMgr.HeroPlayer == null || m_CameraAtkRange.Count <= 0)
            {
                return;
            }
            var curPlayerAtkRange = PlayerMgr.HeroPlayer.BattleWpnMgr.GetAtkRange();
            // The table is rescanned only when the attack range changes, and a camera-change
            // message is broadcast once per change.
            if (curPlayerAtkRange != m_CurPlayerAtkRange)
            {
                // Defaults come from the first pair, even when no threshold matches.
                var reClipNodeY = m_ReclipNodeY[1];
                m_CurPlayerAtkRange = curPlayerAtkRange;
                m_CameraTargetPosZ = m_CameraAtkRange[1];
                // Every pair whose threshold the range reaches overwrites the target, so the last
                // match in table order wins. Example: with [0, -10, 5, -12, 8, -15] and range 6,
                // the target becomes -12.
                for (int index = 0; index < m_CameraAtkRange.Count; index += 2)
                {
                    if (curPlayerAtkRange >= m_CameraAtkRange[index])
                    {
                        m_CameraTargetPosZ = m_CameraAtkRange[index + 1];
                        reClipNodeY = m_ReclipNodeY[index + 1];
                    }
                }
                
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.BattleCameraPosChange, m_CameraTargetPosZ, reClipNodeY);
            }

            // Each frame the camera moves a fraction dt of the remaining gap on z. With dt 0.0167
            // it covers about 1.7% of the distance per frame.
            if (MathF.Abs(m_CameraTargetPosZ - m_MainCamera.transform.localPosition.z) > 1e-07f)
            {
                m_MainCamera.transform.localPosition = Vector3.Lerp(m_MainCamera.transform.localPosition,new Vector3(m_MainCamera.transform.localPosition.x,m_MainCamera.transform.localPosition.y,m_CameraTargetPosZ),dt);
            }
        }
        
        private void TryPopCiTiaoUnLockByPass()
        {
            // Shown once per pass id. AddCiTiaoTips records the id so later entries skip the
            // popup, and a pass with no ciTiaoShow entries never shows it.
            if (!Global.gApp.gSystemMgr.gPassMgr.IsExistCiTiaoTips(PassData.id) &&
                PassData.ciTiaoShow.Length > 0)
            {
                Global.gApp.gSystemMgr.gPassMgr.AddCiTiaoTips(PassData.id);
                CiTiaoUnLockEvent cm = new CiTiaoUnLockEvent();
                cm.SetOnEventStart(() =>
                {
                    var presenter =
                        Global.gApp.gUiMgr.OpenUI(DYUICfg.CitiaoUnlock) as CitiaoUnlock;
                    presenter.FreshUi(PassData.ciTiaoShow);
                });
                cm.SetOnEventEnd(() => { });
                Global.gApp.gDelayEvent.PushQueueEvent(cm);
            }
        }
        
        private void TryPopRobotCiTiaoGet()
        {
            var robotConfigs = Global.gApp.gSystemMgr.gRobotMgr.GetCombatRobots();
            // For each combat robot, only the first skill that grants its entry immediately queues
            // a popup. The break leaves the skill loop, not the robot loop.
            foreach (var robotConfig in robotConfigs)
            {
                var activeSkills = robotConfig.GetActiveSkills();
                foreach (var skill in activeSkills)
                {
                    if (skill.IsAddCiTiaoImmediate())
                    {
                        // 机器人对应的词条技能送词条
                        RobotCiTiaoPopEvent cm = new RobotCiTiaoPopEvent();
                        cm.SetOnEventStart(() =>
                        {
                            var robotSkillPopUi = Global.gApp.gUiMgr.OpenUI("RobotSkillPopUp", null) as RobotSkillPopUp;
                        
                            if (robotSkillPopUi != null)
                            {
                                var citiaoInfo = new CiTiaoInfo();
                                citiaoInfo.Init(skill.GetCiTiaoId());
                                robotSkillPopUi.ShowCiTiao(citiaoInfo);
                            }
                        });
                        Global.gApp.gDelayEvent.PushQueueEvent(cm);
                        break;
                    }
                }
            }
        }

        private void TryPopRobotTrial()
        {
            // Queues an event that only broadcasts RobotTrialPop when it starts.
            if (Global.gApp.gSystemMgr.gRobotMgr.IsPopFreeTrial())
            {
                 RobotTrialEvent cm = new RobotTrialEvent();
                 cm.SetOnEventStart(() =>
                 {
                      Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotTrialPop);
                 });
                 cm.SetOnEventEnd(() => { });
                 Global.gApp.gDelayEvent.PushQueueEvent(cm);
            }
        }
    }
}
