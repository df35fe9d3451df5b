/*
 * Builds every game data manager, keeps them in one ordered list, and drives them together through
 * loading, initialising, per-frame updates, server sync, version checks and forced updates.
 * Construction loads each manager's local data, AfterInit then initialises them, and DUpdate ticks
 * them and asks the account manager to save. Sync is asynchronous: SyncDataDelay starts each
 * manager's request, and each reply comes back through SyncDataSucess, which counts replies,
 * reports progress, and then finishes, retries the failed managers through ReySyncData, or gives
 * up. The same object also turns a finished battle into stat broadcasts and resolves jump-page ids
 * into UI navigation.
 */
namespace MELVILIX
{
    using MELVILIX.DataMgr;
    using MainApp;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class DYSystemMgr
    {
        /// <summary>
        /// Set true only by AfterInit and reset by CreateAllMgr and ClearAccountData;
        /// OnApplicationFocus does nothing while it is false.
        /// </summary>
        private bool m_AfterInit;
        /// <summary>
        /// Number of sync replies expected in the current round: the full list size in
        /// SyncDataDelay, or only the retried managers that started a request in ReySyncData.
        /// </summary>
        private int m_ToalSyncTimes;
        /// <summary>
        /// Replies received so far in the current round, compared against m_ToalSyncTimes to detect
        /// the end of a round.
        /// </summary>
        private int m_SyncTimes;
        /// <summary>
        /// Consecutive failed sync rounds; reset by SyncDataDelay and after the failure is
        /// reported.
        /// </summary>
        private int m_SyncFaiedTimes;
        private int m_SyncSucessTimes;
        /// <summary>
        /// Logical AND of every result in the current round, so one failed manager makes the whole
        /// round fail.
        /// </summary>
        private bool m_SyncSult;
        /// <summary>
        /// Force-update callbacks still outstanding; OnForceUpdate counts it down to zero.
        /// </summary>
        private int m_ForceUpdateTimes;
        /// <summary>
        /// AND of all force-update results, reset to true before each forced update.
        /// </summary>
        private bool m_ForceUpResult;

        public DYMiscMgr gMiscMgr { get; private set; }

        public DYPassMgr gPassMgr { get; private set; }

        public DYChallengeMgr gChallengeMgr { get; private set; }

        public DYPassRewardsMgr gPassRewardsMgr { get; private set; }

        public DYHeroMgr gHeroMgr { get; private set; }

        public DYWeaponMgr gWeaponMgr { get; private set; }

        public DYCommonItemMgr gCommonItemMgr { get; private set; }

        public DYDayFrefeshMgr gDayFreshMgr { get; private set; }

        public DTTimeRefreshMgr gTimeFreshMgr { get; private set; }

        public DYShopMgr gShopMgr { get; private set; }

        public DYShopDrawMgr gShopDrawMgr { get; private set; }

        public DYQuestsMgr gQuestsMgr { get; private set; }

        public DYUnlockSystemShowMgr gUnlockSystemShowMgr { get; private set; }

        public DYDailyPackMgr gDailyPackMgr { get; private set; }

        public DYWeaponPayMgr gWeaponPayMgr { get; private set; }

        public DYSignInMgr gSignInMgr { get; private set; }

        public DYPassGiftMgr gPassGiftMgr { get; private set; }

        public DYFirstChargeGiftMgr gFirstChargeGiftMgr { get; private set; }

        public DYMonthCardMgr gMonthCardMgr { get; private set; }

        public DYBattlePassMgr gBattlePassMgr { get; private set; }

        public DYTriggerGiftPackMgr gTriggerGiftPackMgr { get; private set; }

        public DYGuideMgr gGuideMgr { get; private set; }

        public DYEquipmentMgr gEquipMgr { get; private set; }

        public DYRobotMgr gRobotMgr { get; private set; }

        public DYProductDataMgr gProductDataMgr { get; private set; }

        public DYSimpleActivityMgr gSimpleActivityMgr { get; private set; }

        public DYSDKEventMgr gAFEventMgr { get; private set; }

        public DYPiggyBankMgr gPiggyBankMgr { get; private set; }

        public DYSevenQuestMgr gSevenQuestMgr { get; private set; }

        public DYPassProgressMgr gPassProgressMgr { get; private set; }

        public DYPlayerAttrMgr gPlayerAttrMgr { get; private set; }
        
        public DYAccountMgr gAccountMgr { get; private set; }

        public GameScoreMgr gGameScoreMgr{get;private set;}

        public DYLotteryDataMgr gLotteryDataMgr{get;private set;}

        public DYParachuteDataMgr gParachuteDataMgr{get;private set;}
        
        public DYBiweeklyTokenMgr gBiweeklyTokenMgr{get;private set;}
        
        public DYHeroDrawMgr gHeroDrawMgr { get; private set; }

        public DYHeroDrawQuestMgr gHeroDrawQuestMgr { get; private set; }

        public DYPhysicalPowerMgr gPhysicalPowerMgr { get; private set; }
        public DYDrawUpPoolMgr gDrawUpPoolMgr { get; private set; }
        public DYActivityQuestMgr gActivityQuestMgr { get; private set; }
        public DYActivityExchangeItemMgr gActivityExchangeItemMgr { get; private set; }
        
        public DYFlyingChessMgr gFlyingChessMgr { get; private set; }
        public DYActivityTurntableMgr gTurntableMgr { get; private set; }
        public DYActivityRobotPoolMgr gActivityRobotPoolMgr { get; private set; }
        public DYCampsiteMgr gCampsiteMgr { get; private set; }
        public DYMailMgr gMailMgr { get; private set; }
        public DYBagItemMgr gBagItemMgr { get; private set; }
        public DYActivityMgr gActivityMgr { get; private set; }
        public DYActivityPurchaseMgr gActivityPurchaseMgr { get; private set; }
        public DYPlayerDataMgr gPlayerDataMgr { get; private set; }
        public DYTowerPvpSeasonMgr gTowerPvpSeasonMgr { get; private set; }
        
        public DYPrivilegeMgr gPrivilegeMgr { get; private set; }
        public DYCumulativeRechargeMgr gCumulativeRechargeMgr { get; private set; }
        public DYContinuousRechargeMgr gContinuousRechargeMgr { get; private set; }

        /// <summary>
        /// Registration order here is the order used by every pass over the managers: init,
        /// per-frame update, sync, version checks and forced updates.
        /// </summary>
        public List<IDataMgr> gAllDataMgr { get; private set; }

        /// <summary>
        /// Managers being retried in the current retry round, filled from m_RecordFailedSyncDataMgr
        /// by ReySyncData.
        /// </summary>
        private List<IDataMgr> m_FailedSyncDataMgr = new List<IDataMgr>();
        /// <summary>
        /// Managers whose sync reply reported failure during a round; kept apart from the retry
        /// list so failures in a retry round do not change the list being iterated.
        /// </summary>
        private List<IDataMgr> m_RecordFailedSyncDataMgr = new List<IDataMgr>();

        /// <summary>
        /// The account manager must exist and have loaded its local data before CreateAllMgr,
        /// because AddDataMgr tags every manager with gAccountMgr.GetDataUID(). The
        /// player-attribute, privilege and account managers are not added to gAllDataMgr, so the
        /// list-wide passes skip them.
        /// </summary>
        public DYSystemMgr()
        {
            gAllDataMgr = new List<IDataMgr>();
            gPlayerAttrMgr = new DYPlayerAttrMgr();
            gPrivilegeMgr = new DYPrivilegeMgr();
            gAccountMgr = new DYAccountMgr();
            gAccountMgr.LoadLocalData();
            CreateAllMgr();
        }
        
        /// <summary>
        /// Creates each manager and registers it in a fixed order; each one gets the account UID
        /// and loads its local data as soon as it is added, before later managers exist. The list
        /// is appended to and never cleared here.
        /// </summary>
        public void CreateAllMgr()
        {
            gMiscMgr = new DYMiscMgr();
            AddDataMgr(gMiscMgr);

            gCommonItemMgr = new DYCommonItemMgr();
            AddDataMgr(gCommonItemMgr);

            gHeroMgr = new DYHeroMgr();
            AddDataMgr(gHeroMgr);

            gWeaponMgr = new DYWeaponMgr();
            AddDataMgr(gWeaponMgr);

            gPassMgr = new DYPassMgr();
            AddDataMgr(gPassMgr);

            gPassRewardsMgr = new DYPassRewardsMgr();
            AddDataMgr(gPassRewardsMgr);

            gChallengeMgr = new DYChallengeMgr();
            AddDataMgr(gChallengeMgr);

            gShopMgr = new DYShopMgr();
            AddDataMgr(gShopMgr);

            gShopDrawMgr = new DYShopDrawMgr();
            AddDataMgr(gShopDrawMgr);

            gQuestsMgr = new DYQuestsMgr();
            AddDataMgr(gQuestsMgr);
 
            gUnlockSystemShowMgr = new DYUnlockSystemShowMgr();
            AddDataMgr(gUnlockSystemShowMgr);

            gDailyPackMgr = new DYDailyPackMgr();
            AddDataMgr(gDailyPackMgr);

            gWeaponPayMgr = new DYWeaponPayMgr();
            AddDataMgr(gWeaponPayMgr);

            gSignInMgr = new DYSignInMgr();
            AddDataMgr(gSignInMgr);

            gPassGiftMgr = new DYPassGiftMgr();
            AddDataMgr(gPassGiftMgr);

            gFirstChargeGiftMgr = new DYFirstChargeGiftMgr();
            AddDataMgr(gFirstChargeGiftMgr);

            gMonthCardMgr = new DYMonthCardMgr();
            AddDataMgr(gMonthCardMgr);

            gBattlePassMgr = new DYBattlePassMgr();
            AddDataMgr(gBattlePassMgr);

            gTriggerGiftPackMgr = new DYTriggerGiftPackMgr();
            AddDataMgr(gTriggerGiftPackMgr);

            gGuideMgr = new DYGuideMgr();
            AddDataMgr(gGuideMgr);

            gEquipMgr = new DYEquipmentMgr();
            AddDataMgr(gEquipMgr);
            
            gRobotMgr = new DYRobotMgr();
            AddDataMgr(gRobotMgr);

            gProductDataMgr = new DYProductDataMgr();
            AddDataMgr(gProductDataMgr);

            gSimpleActivityMgr = new DYSimpleActivityMgr();
            AddDataMgr(gSimpleActivityMgr);

            gAFEventMgr = new DYSDKEventMgr();
            AddDataMgr(gAFEventMgr);
            
            gSevenQuestMgr= new DYSevenQuestMgr();
            AddDataMgr(gSevenQuestMgr);
            
            gPiggyBankMgr = new DYPiggyBankMgr();
            AddDataMgr(gPiggyBankMgr);

            gPassProgressMgr = new DYPassProgressMgr();
            AddDataMgr(gPassProgressMgr);

            gGameScoreMgr = new GameScoreMgr();
            AddDataMgr(gGameScoreMgr);

            gLotteryDataMgr = new DYLotteryDataMgr();
            AddDataMgr(gLotteryDataMgr);

            gParachuteDataMgr = new DYParachuteDataMgr();
            AddDataMgr(gParachuteDataMgr);

            gBiweeklyTokenMgr = new DYBiweeklyTokenMgr();
            AddDataMgr(gBiweeklyTokenMgr);
            
            gHeroDrawMgr = new DYHeroDrawMgr();
            AddDataMgr(gHeroDrawMgr);

            gHeroDrawQuestMgr = new DYHeroDrawQuestMgr();
            AddDataMgr(gHeroDrawQuestMgr);

            gPhysicalPowerMgr = new DYPhysicalPowerMgr();
            AddDataMgr(gPhysicalPowerMgr);

            gCampsiteMgr = new DYCampsiteMgr();
            AddDataMgr(gCampsiteMgr);

            gMailMgr = new DYMailMgr();
            AddDataMgr(gMailMgr);

            gBagItemMgr = new DYBagItemMgr();
            AddDataMgr(gBagItemMgr);
            
            gPlayerDataMgr = new DYPlayerDataMgr();
            AddDataMgr(gPlayerDataMgr);

            gTowerPvpSeasonMgr = new DYTowerPvpSeasonMgr();
            AddDataMgr(gTowerPvpSeasonMgr);

#region 活动Mgr

            // The activity manager is created before the activity sub-managers because each of
            // them is registered with it under its activity type, as well as being added to the
            // main list.
            gActivityMgr = new DYActivityMgr();
            AddDataMgr(gActivityMgr);
            
            gActivityPurchaseMgr = new DYActivityPurchaseMgr();
            AddDataMgr(gActivityPurchaseMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.Purchase, gActivityPurchaseMgr);

            gDrawUpPoolMgr = new DYDrawUpPoolMgr();
            AddDataMgr(gDrawUpPoolMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.ShopDrawUpPool, gDrawUpPoolMgr);

            gActivityQuestMgr = new DYActivityQuestMgr();
            AddDataMgr(gActivityQuestMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.Task, gActivityQuestMgr);
            
            gActivityExchangeItemMgr = new DYActivityExchangeItemMgr();
            AddDataMgr(gActivityExchangeItemMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.Exchange, gActivityExchangeItemMgr);
            
            gActivityRobotPoolMgr = new DYActivityRobotPoolMgr();
            AddDataMgr(gActivityRobotPoolMgr);
            
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.ShopRobot, gActivityRobotPoolMgr);
            
            gFlyingChessMgr = new DYFlyingChessMgr();
            AddDataMgr(gFlyingChessMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.FlyChess, gFlyingChessMgr);

            gTurntableMgr=new DYActivityTurntableMgr();
            AddDataMgr(gTurntableMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.Turntable,gTurntableMgr);
            
            gContinuousRechargeMgr = new DYContinuousRechargeMgr();
            AddDataMgr(gContinuousRechargeMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.ContinuousRecharge, gContinuousRechargeMgr);
            
            gCumulativeRechargeMgr = new DYCumulativeRechargeMgr();
            AddDataMgr(gCumulativeRechargeMgr);
            gActivityMgr.RegisterMgr(DataMgr.ActivityType.CumulativeRecharge, gCumulativeRechargeMgr);
#endregion
            // The time-refresh and day-refresh managers are added last, so every list-wide pass
            // reaches them after all other managers.
            gTimeFreshMgr = new DTTimeRefreshMgr();
            AddDataMgr(gTimeFreshMgr);

            gDayFreshMgr = new DYDayFrefeshMgr();
            AddDataMgr(gDayFreshMgr);

          

            // Managers have loaded local data but not run InitLocalData yet, so focus handling
            // stays off until AfterInit.
            this.m_AfterInit = false;
        }

        /// <summary>
        /// Adds one manager to the shared list, stamps it with the current account's data UID, then
        /// loads its local data; the UID is set first so the load can use it.
        /// </summary>
        private void AddDataMgr( IDataMgr dataMgr)
        {
            // A duplicate is only logged: it is still added and would then be visited twice by
            // every pass.
            if (gAllDataMgr.Contains(dataMgr))
            {
                Debug.LogError("dataMgr 重复添加 ");
            }

            gAllDataMgr.Add(dataMgr);
            dataMgr.SetMgrUID(gAccountMgr.GetDataUID());
            dataMgr.LoadLocalData();
        }

        /// <summary>
        /// Asks every listed manager to drop its account data, then turns focus handling off until
        /// AfterInit runs again; the account manager itself is not cleared here.
        /// </summary>
        public void ClearAccountData()
        {
            foreach (var item in gAllDataMgr)
            {
                item.ClearAccount();
            }

            m_AfterInit = false;
        }

        /// <summary>
        /// Ticks every manager in registration order with the frame delta, then gives the account
        /// manager one save attempt per call, after all managers have updated.
        /// </summary>
        public void DUpdate(float dt)
        {
            foreach (var item in gAllDataMgr)
            {
                item.DUpdate(dt);
            }

            gAccountMgr.TrySaveData();
        }

        /// <summary>
        /// Runs InitLocalData on every listed manager and then on the account manager, enables
        /// focus handling, picks a pass version once, and finally lets the SDK manager finish its
        /// own init.
        /// </summary>
        public void AfterInit()
        {
            foreach (var item in gAllDataMgr)
            {
                item.InitLocalData();
            }

            gAccountMgr.InitLocalData();

            m_AfterInit = true;

            // The pass version is chosen only when the misc store has no value, so once stored it
            // stays the same on later calls.
            string passValue = Global.gApp.gSystemMgr.gMiscMgr.GetVal(GameConstVal.PassVersionType);
            if (string.IsNullOrEmpty(passValue))
            {
                // The integer overload of Random.Range excludes its upper bound, so the value is 1
                // to 99: 51 to 99 (49 values) pick VersionA and 1 to 50 (50 values) pick VersionB.
                var valueTest = UnityEngine.Random.Range(1, 100);
                Global.Log("passVersion " + valueTest);
                if (valueTest > 50)
                {
                    Global.gApp.gSystemMgr.gMiscMgr.SetVal(GameConstVal.PassVersionType, GameConstVal.VersionA);
                }
                else
                {
                    Global.gApp.gSystemMgr.gMiscMgr.SetVal(GameConstVal.PassVersionType, GameConstVal.VersionB);
                }
            }

            Global.gApp.gSdkMgr.AfterInit();
        }

        /// <summary>
        /// Broadcasts the battle's kill, buff and per-battle totals as filter-data changes, which
        /// only happens for a win or a loss. For any result it then clears the saved progress for
        /// the pass and updates the pass rewards state.
        /// </summary>
        public void CleanBattle(DYPassInfo PassInfo, DYBattleResult result)
        {
            var allDeathAI = Global.gApp.CurBattleScene.WaveMgr.AllDeathAI;
            if (result == DYBattleResult.Win || result == DYBattleResult.Lose)
            {
                // Sums kills across every entry of the wave manager's death map; entries keyed 3
                // also add to bossCount. For example, {1: 10, 3: 2} gives count 12 and bossCount
                // 2.
                int count = 0;
                int bossCount = 0;
                foreach (var item in allDeathAI)
                {
                    Global.Log("KillEnemyCount " + item.Key + "---- " + item.Value);
                    count += item.Value;
                    if (item.Key == 3)
                    {
                        bossCount += item.Value;
                    }
                }

                // The two totals are broadcast only when non-zero.
                if (count > 0)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.KILL_ENEMY_COUNT, count, PassInfo.GetPassType()));
                }
                
                if (bossCount > 0)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_KILL_BOSS_COUNT, bossCount, PassInfo.GetPassType()));
                }
                
                // One message per entry of the battle scene's own death map, including entries
                // whose count is zero.
                foreach (var item in Global.gApp.CurBattleScene.PassInfo.AllDeathAI)
                {
                    Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.KILL_ASSIGN_ENEMY_COUNT, item.Value, item.Key, PassInfo.GetPassType(), 0));
                }
                
                // Each selected CiTiao is reported once with a count of 1.
                var ciTiaoMap = Global.gApp.CurBattleScene.CiTiaoMgr.GetSelectedCiTiao();
                for (int i = 0; i < ciTiaoMap.Count; i++)
                {
                    Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.SELECT_CITIAO_COUNT, ciTiaoMap[i].CiTiaoItem.id,1, PassInfo.GetPassType()));
                }

                // Every damage-type entry is sent twice, once as a running total and once as a
                // single-battle value, with the same numbers.
                foreach (var item in Global.gApp.CurBattleScene.PassInfo.AllDeathAIByDamageType)
                {
                    Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_KILL_ENEMY_DAMAGE_TYPE_COUNT, item.Key, item.Value, PassInfo.GetPassType()));
                    Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.SINGLE_KILL_ENEMY_DAMAGE_TYPE_COUNT, item.Key, item.Value, PassInfo.GetPassType()));
                }
                
                foreach (var item in Global.gApp.CurBattleScene.PassInfo.AllAIAddBuff)
                {
                    Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_ENEMY_ADD_BUFF_COUNT, item.Key, item.Value, PassInfo.GetPassType()));
                }
                
                // These single-battle totals are broadcast even when they are zero.
                Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.SINGLE_SHIELD_TOTAL_TIME, Global.gApp.CurBattleScene.PassInfo.BattleShieldTotalTime, PassInfo.GetPassType(),0));
                Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.SINGLE_DANDOH_TOTAL_COUNT, Global.gApp.CurBattleScene.PassInfo.BattleDandohTotalCount, PassInfo.GetPassType(),0));
                Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.SINGLE_CLIP_TOTAL_COUNT, Global.gApp.CurBattleScene.PassInfo.BattleClipTotalCount, PassInfo.GetPassType(),0));
                Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.SINGLE_MAXHP_TOTAL_COUNT, Global.gApp.CurBattleScene.PassInfo.BattleMaxHpTotalCount, PassInfo.GetPassType(),0));
                Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.SINGLE_RECOVERHP_TOTAL_COUNT, Global.gApp.CurBattleScene.PassInfo.BattleRecoverHpTotalCount, PassInfo.GetPassType(),0));
            }
            
            // Runs for every battle result, including those that skipped the broadcasts above.
            gPassProgressMgr.ClearPassData(PassInfo.PassId);
            Global.gApp.gSystemMgr.gPassRewardsMgr.UpdateRewardsState(PassInfo);
        }

        /// <summary>
        /// Ignored until AfterInit has run. Gaining focus schedules one call to OnApplicationImp
        /// after 0.1 seconds; losing focus does nothing.
        /// </summary>
        public void OnApplicationFocus(bool focus)
        {
            if (!this.m_AfterInit)
            {
                return;
            }

            if (focus)
            {
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, OnApplicationImp);
            }
        }

        /// <summary>
        /// Lets the day and time refresh managers catch up after the app regains focus, then
        /// rechecks web time only when the time error panel is not already open, so the check does
        /// not reopen it.
        /// </summary>
        private void OnApplicationImp(float t, bool a)
        {
            gDayFreshMgr.OnApplicationFocus(true);
            gTimeFreshMgr.OnApplicationFocus(true);

            if (Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.TimeErrorUI) == null)
            {
                Global.gApp.CheckWebTime(null);
            }
        }
        /// <summary>
        /// Only the tower PvP and hero draw systems have extra runtime checks; any other system
        /// counts as active here, since unlocking is checked separately in GetDirectState.
        /// </summary>
        private bool IsSysActive(int sysId)
        {
            switch (sysId)
            {
                case DYUnlockSystemUtils.TowerPvp:
                    return Global.gApp.gSystemMgr.gTowerPvpSeasonMgr.SystemIsOpen(true);
                case DYUnlockSystemUtils.HeroDraw:
                    return gHeroDrawMgr.IsActive();
                default:
                    return true;
            }
        }

        /// <summary>
        /// An activity counts as active if it is open, or if it is no longer valid but has not been
        /// closed yet.
        /// </summary>
        private bool IsActivityActive(int activityType)
        {
            return Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(activityType, out var _)
                || Global.gApp.gSystemMgr.gActivityMgr.CheckInvalidButNotClosedByType(activityType, out var _);
        }

        /// <summary>
        /// Turns the state codes from GetDirectState into tip text: 3 gives the unlock tips for the
        /// jump target's system, 4 gives localized text 3145, and any other state gives an empty
        /// string.
        /// </summary>
        public string GetDirectLockContent(int jumpId, int state)
        {
            switch (state)
            {
                case 3:
                    return DYUnlockSystemUtils.UnlockSystemTips(Global.gApp.gGameData.JumpPageData.Get(jumpId).sysid, true, true);
                case 4:
                    return UiTools.Localize(3145);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns 0 when the jump can go ahead, 2 inside a battle, 1 for a missing entry or one
        /// whose Isjump is not positive, 3 when its system is locked, and 4 when the system or
        /// activity is not active. The battle check comes first, so any jump id returns 2 during a
        /// battle.
        /// </summary>
        public int GetDirectState(int jumpId)
        {
            if (Global.gApp.CurBattleScene != null)
            {
                return 2;
            }

            var item = Global.gApp.gGameData.JumpPageData.Get(jumpId);
            if (item == null || item.Isjump <= 0)
            {
                return 1;
            }

            if (!DYUnlockSystemUtils.IsUnlockSystem(item.sysid, false))
            {
                return 3;
            }
            // A non-zero EventType replaces the system activity check with the activity check; the
            // two are never both applied.
            if (item.EventType != 0)
            {
                if (!IsActivityActive(item.EventType))
                {
                    return 4;
                }
            }
            else if (!IsSysActive(item.sysid))
            {
                return 4;
            }

            return 0;
        }

        /// <summary>
        /// Shows the unlock tip only for state 3 when withLockTips is set; every other failing
        /// state fails silently. Navigation runs only for state 0, and the result is true only if
        /// it succeeds.
        /// </summary>
        public bool DirectTo(int jumpId, bool withLockTips = false)
        {
            int state;
            if ((state = GetDirectState(jumpId)) == 3 && withLockTips)
            {
                var tipsStr = DYUnlockSystemUtils.UnlockSystemTips(Global.gApp.gGameData.JumpPageData.Get(jumpId).sysid,true,false);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, tipsStr);
            }
            return state == 0 && DirectToSys(jumpId);
        }

        /// <summary>
        /// Needs the common UI to be open; without it nothing is closed and the jump returns false.
        /// Otherwise it closes the open UIs, switches the common UI page and opens the panel for
        /// the target system, then opens any linked activity.
        /// </summary>
        private bool DirectToSys(int jumpId)
        {
            DYJumpPageItem item = Global.gApp.gGameData.JumpPageData.Get(jumpId);

            CommonUI commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (commonUI == null)
            {
                return false;
            }

            // Open UIs are closed before the page changes so the target panel opens on a clean
            // stack.
            Global.gApp.gUiMgr.ClossAllUI(2);

            switch (item.sysid)
            {
                case DYUnlockSystemUtils.Weapon:
                    commonUI.SetCurPage(2);
                    break;
                
                case DYUnlockSystemUtils.Equip:
                    commonUI.SetCurPage(4);
                    var equipmentUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentUI) as EquipmentUI;
                    equipmentUI.ShowTab(EquipmentUI.Tab.Equip);

                    // Page 1 of the equipment jump also opens the fuse panel on top of the
                    // equipment tab.
                    if (item.page == 1)
                    {
                        Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentFuse);
                    }

                    break;
                case DYUnlockSystemUtils.Robot:
                    commonUI.SetCurPage(4);
                       equipmentUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentUI) as EquipmentUI;
                    equipmentUI.ShowTab(EquipmentUI.Tab.Robot);
                    break;
                case DYUnlockSystemUtils.DailyQuests:
                    commonUI.SetCurPage(3);
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.DailyQuestsUI);
                    break;
                case DYUnlockSystemUtils.SignIn:
                    commonUI.SetCurPage(3);
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.SignInUI);
                    break;
                case DYUnlockSystemUtils.FirstChargeGift:
                    commonUI.SetCurPage(3);
                    if (Global.gApp.gUiMgr.OpenUI(DYUICfg.FirstChargeGiftUI) is FirstChargeGiftUI chargeGiftUI)
                    {
                        chargeGiftUI.ShowUi();
                    }
                    break;
                case DYUnlockSystemUtils.BattlePass:
                    commonUI.SetCurPage(3);
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.BattlePassCycleReward);
                    break;
                case DYUnlockSystemUtils.Challenge:
                    commonUI.SetCurPage(3);
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.ChallengeUI);
                    break;
                case DYUnlockSystemUtils.HeroDraw:
                    commonUI.SetCurPage(3);
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.HeroDrawUI);
                    break;
                case DYUnlockSystemUtils.EndlessPass:
                    commonUI.SetCurPage(3);
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.BattlePassRewardUI);
                    break;
                case DYUnlockSystemUtils.Shop:
                case DYUnlockSystemUtils.ShopPack:
                    commonUI.SetCurPage(1);
                    // A positive page picks a sub-page in the already opened shop panel; 0 leaves
                    // the shop on its default page.
                    if (item.page > 0)
                    {
                        (Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.ShopUI) as ShopUI).StartPage(item.page);
                    }
                    break;
                case DYUnlockSystemUtils.Campsite:
                    commonUI.SetCurPage(2);
                    break;
                case DYUnlockSystemUtils.Mail:
                    commonUI.SetCurPage(5);
                    break;
                // This case switches to page 3 and then starts a game directly from the main UI.
                case DYUnlockSystemUtils.Skip:
                    commonUI.SetCurPage(3);
                    (Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.MainUI) as NMainUi).StartGame();
                    break;
                case DYUnlockSystemUtils.OfflineEarning:
                    commonUI.SetCurPage(3);
                    var UI = Global.gApp.gUiMgr.OpenUI(DYUICfg.OfflineEarnings) as OfflineEarnings;
                    UI.StartPage(item.page);
                    break;
                case DYUnlockSystemUtils.TowerPvp:
                    commonUI.SetCurPage(3);
                    Global.gApp.gSystemMgr.gTowerPvpSeasonMgr.OpenTowerPvpUi();
                    break;
                // A system with no case keeps the current page, and the jump still counts as
                // successful.
                default:
                    break;
            }

            // An activity jump opens its activity UI after the system page, and that result
            // becomes the result of the jump.
            if (item.EventType != 0)
            {
                return DirectToActivity(item.EventType);
            }

            return true;
        }
        /// <summary>
        /// Only the flying chess activity opens a panel; any other type does nothing, and the
        /// method always returns true.
        /// </summary>
        private bool DirectToActivity(int activityType)
        {
            switch (activityType)
            {
                case DataMgr.ActivityType.FlyChess:
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.FlyingChessUI);
                    break;
            }
            return true;
        }
        
        /// <summary>
        /// Runs the sync as a coroutine on the global behaviour so it can pause between batches.
        /// </summary>
        public void SyncData()
        {
            Global.gApp.gGlobal.StartCoroutine(SyncDataDelay());

        }

        /// <summary>
        /// Starts a full sync round: resets the counters, expects one reply per listed manager, and
        /// starts the requests in batches of ten with a 0.5 second pause between batches. For
        /// example, 25 managers give calls 1–10, a wait, 11–20, a wait, then 21–25. The expected
        /// total is set before any request, so replies that arrive during a pause are compared
        /// against the full count.
        /// </summary>
        public IEnumerator SyncDataDelay()
        {
            m_FailedSyncDataMgr.Clear();
            Global.gApp.gMsgDispatcher.Broadcast<float>(MsgIds.LoginProgress, 0.0f);
            m_ToalSyncTimes = gAllDataMgr.Count;
            m_SyncTimes = 0;
            m_SyncFaiedTimes = 0;
            m_SyncSult = true;
            var SyncDataTimes = 0;
            foreach (var item in gAllDataMgr)
            {
                SyncDataTimes++;
                item.SyncData();
                if (SyncDataTimes == 10)
                {
                    SyncDataTimes = 0;
                    yield return new WaitForSeconds(0.5f);
                }
            }

            // With an empty manager list no reply will ever come, so success is reported at once.
            if (m_ToalSyncTimes == 0)
            {
                Global.gApp.SyncDataSucess();
            } 
        }

        /// <summary>
        /// Starts a retry round with only the managers that failed the last round. Only those whose
        /// SyncData returns true are counted as expected replies; if none start a request, success
        /// is reported at once.
        /// </summary>
        public void ReySyncData()
        {
            Global.gApp.gMsgDispatcher.Broadcast<float>(MsgIds.LoginProgress, 0.0f);
            m_FailedSyncDataMgr.Clear();
            
            foreach (var item in m_RecordFailedSyncDataMgr)
            {
                m_FailedSyncDataMgr.Add(item);
            }
            m_RecordFailedSyncDataMgr.Clear();
            m_SyncTimes = 0;
            m_ToalSyncTimes = 0;
            m_SyncSult = true;

            foreach (var item in m_FailedSyncDataMgr)
            {
                if (item.SyncData())
                {
                    m_ToalSyncTimes++;
                }
            }

            if (m_ToalSyncTimes == 0)
            {
                Global.gApp.SyncDataSucess();
            }

        }

        /// <summary>
        /// Receives one sync reply per manager. A failed manager is recorded for retry, and
        /// progress is broadcast as replies received over max(1, expected), for example 12 of 48
        /// gives 0.25. When every expected reply is in, an all-success round reports success;
        /// otherwise the failed-round counter rises, and once it passes 2 the failure is reported.
        /// That allows a first round plus at most two retry rounds.
        /// </summary>
        public void SyncDataSucess(IDataMgr dataMgr, string tag, bool result)
        {
            if (!result)
            {
                Global.Log("Failure file " + tag);
                m_RecordFailedSyncDataMgr.Add(dataMgr);
            }
            else
            {
                m_SyncSucessTimes++;
            }

            m_SyncTimes++;
            m_SyncSult &= result;

            Global.Log("m_SyncTimes " + m_SyncTimes);
            var total = Mathf.Max(1, m_ToalSyncTimes);
            Global.gApp.gMsgDispatcher.Broadcast<float>(MsgIds.LoginProgress, m_SyncTimes / ((float)total));

            if (m_SyncTimes >= m_ToalSyncTimes)
            {
                if (m_SyncSult)
                {
                    Global.Log("SyncDataSucess ");
                    Global.gApp.SyncDataSucess();
                    return;
                }

                m_SyncFaiedTimes++;
                if (m_SyncFaiedTimes > 2)
                {
                    Global.Log("SyncDataFiilure ");
                    m_SyncFaiedTimes = 0;
                    Global.gApp.SyncDataFailed();
                    return;
                }

                ReySyncData();
            }
        }

        /// <summary>
        /// Checks every manager against the app version. The first manager to reject it aborts with
        /// a message naming both versions, and no versions are written. Only when all pass is the
        /// app version stored in every manager. A debug build skips both the checks and the
        /// stamping.
        /// </summary>
        public void CheckGameVersion()
        {
            int appVersion = Global.GetGameVersion();
            Global.Log("GetGameVersion  " + appVersion);
            if (MainUtils.IsDebugOpen())
            {
                Global.gApp.CheckGameVersionSucess();
                return;
            }

            foreach (var item in gAllDataMgr)
            {
                if (!item.CheckGameVersion(appVersion))
                {
                    Global.gApp.CheckGameVersionFailed("appVersion" + appVersion + " localVersion" + item.GetGameVersion());
                    return;
                }
            }

            foreach (var item in gAllDataMgr)
            {
                item.SetGameVersion(appVersion);
            }

            Global.gApp.CheckGameVersionSucess();
        }

        /// <summary>
        /// Debug builds only: overwrites each manager's stored version and then forces a server
        /// update of all of them.
        /// </summary>
        public void TestSetGameVersion(int gameVersion)
        {
            if (!MainUtils.IsDebugOpen())
            {
                return;
            }
            
            Global.Log("TestSetGameVersion  " + gameVersion);
            foreach (var item in gAllDataMgr)
            {
                item.TestSetGameVersion(gameVersion);
            }

            ForceUpdateData();
        }

        /// <summary>
        /// Shared completion callback for forced updates: each call counts one manager off and ANDs
        /// in its result. When the count reaches zero it shows tip 1073 on success (debug builds
        /// only) or tip 1074 on failure, both after 0.1 seconds.
        /// </summary>
        void OnForceUpdate(bool result)
        {
            m_ForceUpdateTimes--;
            m_ForceUpResult &= result;

            if (m_ForceUpdateTimes <= 0)
            {
                 if (m_ForceUpResult)
                 {
                     Global.Log("ForceUpdateData Sucess");
                     if (MainUtils.IsDebugOpen())
                     {
                         Global.gApp.gTimerMgr.AddTimer(0.1f, 1, (a, b) => { Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1073); });
                     }
                 
                 }
                 else
                 {
                     Global.Log("ForceUpdateData failed");
                     Global.gApp.gTimerMgr.AddTimer(0.1f, 1, (a, b) => { Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1074); });
                 }   
            }
        }


        /// <summary>
        /// After a one-second delay, resets the shared result and sets the outstanding count to the
        /// list size before any request starts, then hands every manager the same callback. With an
        /// empty list no callback arrives and no tip is shown.
        /// </summary>
        public void ForceUpdateData()
        {
            Global.gApp.gTimerMgr.AddTimer(1.0f,1,(float a,bool b)=>
            {
                m_ForceUpResult = true;
                m_ForceUpdateTimes = gAllDataMgr.Count;
                Action<bool> onForceUpdate = OnForceUpdate;
                foreach (var item in gAllDataMgr)
                {
                    item.ForceUpdateData(onForceUpdate);
                }
            });
           
        }

        /// <summary>
        /// After a two-second delay asks every manager to try an update; results are not tracked
        /// here.
        /// </summary>
        public void TryUpdateData()
        {
            Global.gApp.gTimerMgr.AddTimer(2.0f, 1, (float a, bool b) =>
            {
                foreach (var item in gAllDataMgr)
                {
                    item.TryUpdateData();
                }
            });
        }

        /// <summary>
        /// Opens the data error panel only when it is not already open, so repeated errors do not
        /// stack copies of it.
        /// </summary>
        public void DataError()
        {
            if (Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.DataError) == null)
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.DataError);
            }
        }
    }
}
