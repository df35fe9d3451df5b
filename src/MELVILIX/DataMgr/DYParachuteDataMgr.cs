/*
 * Runs a timed reward that can be claimed a limited number of times per day, with a random wait
 * between claims. On load, the daily cap and the wait range are read from general config.
 * GetNowReawrdData draws a reward into m_NowItemDTO, and CloseParachute then consumes it: it
 * counts the claim, grants items and starts the next random timer through NextReckonByTime. The
 * wait's end is saved as absolute milliseconds in Cd, so InitDataImp can re-register the time
 * still left after a restart. TimeFreshCallBack clears Cd when the timer fires, and the day
 * refresh resets both the count and Cd.
 */
using JetBrains.Annotations;

using UnityEngine;
namespace MELVILIX.DataMgr {
    public class DYParachuteDataMgr : DYBaseDataMgr<DYParachuteDTO> {
        /// <summary>
        /// Timer type id shared by every register, unregister and left-time query for this feature,
        /// and checked again in TimeFreshCallBack.
        /// </summary>
        private const int PARACHUTE_TIME_TYPE = 20006;

        private int m_DayMaxCount;
        /// <summary>
        /// Lower and upper bounds of the random wait in milliseconds, converted from the config's
        /// seconds.
        /// </summary>
        private int m_MinDt;
        private int m_MaxDt;

        /// <summary>
        /// Reward drawn by GetNowReawrdData and waiting for CloseParachute. CloseParachute grants
        /// nothing while this is null.
        /// </summary>
        private DYItemDTO m_NowItemDTO;

        public override void LoadLocalData() {
            this.LoadFileImp("parachutedata");
        }

        public override void InitDataImp() {
            this.LoadGeneralConfigData();
            // Removing the callback before adding it keeps a repeated init from leaving two
            // subscriptions.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(this.DayFreshCallBack);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(this.DayFreshCallBack);

            if (DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.Parachute)) {
                if (this.m_GameData.Cd > 0) {
                    // Cd holds an end time, so the remaining duration is end minus now. For
                    // example, an end 30000 ms after now registers a 30000 ms timer.
                    Global.gApp.gSystemMgr.gTimeFreshMgr.Register(PARACHUTE_TIME_TYPE, 
                        this.m_GameData.Cd - DateTimeUtil.GetMills(System.DateTime.Now),
                        this.TimeFreshCallBack, true);
                }
            }
           
        }

        private void DayFreshCallBack() {
            if (DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.Parachute)) {
                // A new day restores every claim and drops any running wait, so the feature is
                // open again at once.
                this.m_GameData.ResetCount();
                this.m_GameData.ResetCd();
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(PARACHUTE_TIME_TYPE, this.TimeFreshCallBack);
                this.SaveLocalData();
            }          
        }

        private void LoadGeneralConfigData() {
            this.m_DayMaxCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.PARACHUTEDAYMAXCOUNT).content);
            var numArr = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.PARACHUTEDT);
            // The two config entries are the minimum and maximum wait in seconds. A value of 60
            // becomes 60000 ms.
            this.m_MinDt = Global.gApp.IntParse(numArr.contents[0]) * 1000;
            this.m_MaxDt = Global.gApp.IntParse(numArr.contents[1]) * 1000;

        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        [CanBeNull] 
        public DYItemDTO CloseParachute(bool watchSucceed) {
            // Without a drawn reward, the close is ignored and no claim is counted.
            if (this.m_NowItemDTO == null) {
                return null;
            }

            // The count rises whether or not the video was watched, so every close uses one daily
            // claim.
            this.m_GameData.AddCount();
            this.SaveLocalData();

            if (watchSucceed) {
                //看了视频
                if (this.m_NowItemDTO == null) {
                    return null;
                }

                //ab可领取2倍
                if (this.m_NowItemDTO.itemId == DYSpecialItemIdConstVal.GOLD) {
                    this.m_NowItemDTO.num = this.m_NowItemDTO.num * 2;
                }
                Global.gApp.gGameItemFactory.AddItem(this.m_NowItemDTO);
            }
            else {
            
                // Without watching, gold is still granted. Any other item is discarded, so the
                // method returns null for it.
                if (this.m_NowItemDTO.itemId == DYSpecialItemIdConstVal.GOLD) {
                    Global.gApp.gGameItemFactory.AddItem(this.m_NowItemDTO);
                }
                else {
                    this.m_NowItemDTO = null;
                }
            }

            // This runs after the count rises, so CheckParachuteOpen sees the new count. No new
            // timer starts once the daily cap is reached.
            this.NextReckonByTime();
            //更新ui
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ParachuteState);

            // The pending reward is cleared before returning, so a second close without a new draw
            // returns null.
            var claimedItem = this.m_NowItemDTO;
            this.m_NowItemDTO = null;
            return claimedItem;
        }

        public DYItemDTO GetNowReawrdData() {
            if (this.CheckParachuteOpen()) {
                this.m_NowItemDTO = this.DrawReward();
                return this.m_NowItemDTO;
            }

            return null;
        }

        private DYItemDTO DrawReward() {
            //按战力比换算
            int index = 23001;
            DYWeaponItemDTO equipWeapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            if (Global.gApp.gSystemMgr.gWeaponMgr.CheckWeaponLvUpState(equipWeapon) == 2) {
                //强力
               index = 23002;
            }
            else if (Global.gApp.gSystemMgr.gWeaponMgr.CheckWeaponLvUpState(equipWeapon) == 1) {
                //普通
                index = 23001;
            }

            var list = DYDropMgr.NormalDrop(index);
            if (list.Count > 0) {
                // Only the first drop entry becomes the reward.
                return DYDropMgr.DropGoldNewItemDTO(list[0].DropItem, list[0].DropCount, 38);
            }

            return null;
        }

        private void NextReckonByTime() {
            if (!this.CheckParachuteOpen()) {
                return;
            }
            //随机计时
            double secend = UnityEngine.Random.Range(this.m_MinDt, this.m_MaxDt);
            Global.gApp.gSystemMgr.gTimeFreshMgr.Register(PARACHUTE_TIME_TYPE, secend, this.TimeFreshCallBack);
            // The timer takes the duration. Cd stores the duration plus the current time, which is
            // what InitDataImp later subtracts from.
            secend += DateTimeUtil.GetMills(System.DateTime.Now);
            this.m_GameData.SetCd(secend);
            this.SaveLocalData();
        }

        private void TimeFreshCallBack(int timeRefreshActiveTypeConstVal) {
            // The callback can fire for other timer types, so only this feature's type clears Cd
            // and signals that a claim is available.
            if (timeRefreshActiveTypeConstVal == PARACHUTE_TIME_TYPE) {
                this.m_GameData.ResetCd();
                //可以领取
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ParachuteState);
                this.SaveLocalData();
            }
        }

        /// <summary>
        /// 是否可开启
        /// </summary>
        public bool CheckParachuteOpen() {
            var unlock = DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.Parachute);
            if (!unlock) {
                return false;
            }
            // Despite its name, dayCountOut is true while claims remain, e.g. count 2 with a cap
            // of 3.
            bool dayCountOut = this.m_GameData.DayCount < this.m_DayMaxCount;
            // Open only when the left time reported for this timer type is below zero, i.e. no
            // wait is counting down.
            var cd = Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(PARACHUTE_TIME_TYPE) < 0;
            return dayCountOut && cd;
        }
    }
}
