/*
 * Tracks the saved state of each configured weapon pay offer and keeps it in step with unlock
 * progress, purchases, timers and the daily reset. When an offer's unlock condition is met it gets
 * a stored entry whose deadline is its configured minutes from now, and a timer is registered for
 * each offer not yet over. Buying an offer grants its rewards, marks it bought and locked, and
 * removes its timer. Every change goes through m_GameData, is saved at once, and is mostly
 * followed by a WeaponPayState broadcast so listeners can refresh.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    public class DYWeaponPayMgr : DYBaseDataMgr<DYWeaponPayDTO>
    {
        public List<DYItemDTO> AllRewards { get; private set; }

        public override void InitDataImp()
        {
            // Removing before adding keeps a single CheckOpen listener if InitDataImp runs more
            // than once; the day-refresh registration below uses the same pattern.
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, CheckOpen);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, CheckOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            // Runs once now so offers that are already unlocked at startup get entries without
            // waiting for the next PassedMainPass message.
            CheckOpen();
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(ResetData);
            RegisterTimeFresh();
        }

        public override void LoadLocalData()
        {
            LoadFileImp("weaponPayData");
        }

        /// <summary>
        /// Daily refresh callback: clears the stored offer data, persists it and tells listeners
        /// the offer state changed.
        /// </summary>
        private void ResetData()
        {
            m_GameData.ResetData();
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponPayState);
        }

        private void RegisterTimeFresh()
        {
            var overtimelist = new List<int>();
            // Collects the ids that the stored data reports as not yet over.
            m_GameData.FindNoOverWeaponPayIds(overtimelist);
            for (int i = 0; i < overtimelist.Count; i++)
            {
                // The delay is the stored deadline minus now, both in milliseconds; a deadline
                // 10,000 ms ahead gives a 10,000 ms timer that calls OverWeaponPay with this id.
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(overtimelist[i], m_GameData.GetOverDt(overtimelist[i]) - DateTimeUtil.GetMills(DateTime.Now), OverWeaponPay, true);
            }
        }

        /// <summary>
        /// Timer callback: saves and broadcasts only when the stored data confirms the offer has
        /// run out.
        /// </summary>
        private void OverWeaponPay(int weaponPayID)
        {
            if (m_GameData.HasOverTime(weaponPayID))
            {
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponPayTimeOver);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponPayState);
            }
        }

        /// <summary>
        /// Static purchase entry point that forwards to the manager instance held by gSystemMgr.
        /// </summary>
        public static void OnBuyProductSucess(int payID)
        {
            Global.gApp.gSystemMgr.gWeaponPayMgr.BuySucceed(payID);
        }

        public void BuySucceed(int payID)
        {
            // The list is created once and cleared on later purchases, so it only ever holds the
            // rewards of the latest purchase.
            if (AllRewards == null)
            {
                AllRewards = new List<DYItemDTO>();
            }
            else
            {
                AllRewards.Clear();
            }
            foreach (var cur in Global.gApp.gGameData.WeaponPay.items)
            {
                if (cur.payId == payID)
                {
                    // reward is read as flat pairs taken two at a time; a 4-element array yields
                    // two reward items.
                    for (int i = 0; i < cur.reward.Length; i += 2)
                    {
                        var item = DYDropMgr.DropGoldNewItemDTO(cur.reward[i], cur.reward[i + 1], 35);
                        Global.gApp.gGameItemFactory.AddItem(item, AllRewards);
                    }
                    // Bought and locked are both set to 1, so CheckNoOver reports this offer as
                    // over from now on.
                    m_GameData.SetBuyState(cur.id, 1);
                    m_GameData.SetLockState(cur.id, 1);
                    // Drops the expiry timer so OverWeaponPay will not fire for an offer that is
                    // already bought.
                    Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(cur.id, OverWeaponPay);
                    SaveLocalData();
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponPayState);
                    // Only the first config item with a matching payId is granted.
                    break;
                }
            }
        }

        private void CheckOpen()
        {
            foreach (var cur in Global.gApp.gGameData.WeaponPay.items)
            {
                CheckWeaponPayItemOpen(cur);
            }
            SaveLocalData();
        }

        /// <summary>
        /// Does nothing until the offer's unlock condition is met; after that it either restores a
        /// lost deadline or creates the first entry.
        /// </summary>
        private void CheckWeaponPayItemOpen(DYFF_WeaponPayItem weaponPayItem)
        {
            if (DYUnlockSystemUtils.IsUnlockSystem(weaponPayItem.Unlock))
            {
                double lastLeftTime = Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(weaponPayItem.id);
                // When the timer still has time left but the stored deadline is zero or less and
                // the offer is unlocked, the deadline is rebuilt as now plus the timer's remaining
                // milliseconds.
                if (lastLeftTime > 0 && m_GameData.ContainsKey(weaponPayItem.id) && m_GameData.GetOverDt(weaponPayItem.id) <= 0 && m_GameData.GetLockState(weaponPayItem.id) == 0)
                {
                    m_GameData.SetOverDt(weaponPayItem.id, lastLeftTime + DateTimeUtil.GetMills(DateTime.Now));
                }
                if (!m_GameData.ContainsKey(weaponPayItem.id))
                {
                    m_GameData.AddWeaponPayData(weaponPayItem.id);
                    if (weaponPayItem.autoPopUp == 1)
                    {
                        m_GameData.ResetOpen(weaponPayItem.id);
                    }
                    m_GameData.SetBuyState(weaponPayItem.id, 0);
                    m_GameData.SetLockState(weaponPayItem.id, 0);
                    // time is in minutes; time 30 gives a deadline 30 * 60 * 1000 = 1,800,000 ms
                    // from now.
                    m_GameData.SetOverDt(weaponPayItem.id, DateTimeUtil.GetMills(DateTime.Now) + weaponPayItem.time * 60 * 1000);
                    // Registers timers again for every id not yet over, including the new one.
                    RegisterTimeFresh();
                }
            }
        }

        public void SetOpen(bool open, int weaponPayID)
        {
            if (open)
            {
                m_GameData.Open(weaponPayID);
            }
            else
            {
                m_GameData.ResetOpen(weaponPayID);
            }
            SaveLocalData();
        }

        /// <summary>
        /// Returns true unless the lock state is 1, which BuySucceed sets on purchase.
        /// </summary>
        public bool CheckNoOver(int weaponPayID)
        {
            if (m_GameData.GetLockState(weaponPayID) == 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the offer whose first reward entry equals the weapon id and returns it only if it
        /// is unlocked and locked. The search stops with null at the first matching offer whose
        /// unlock condition fails, so later items are not checked.
        /// </summary>
        public DYFF_WeaponPayItem GetOverWeaponPayItem(DYWeaponCfgItem weaponCfgItem)
        {
            foreach (var cur in Global.gApp.gGameData.WeaponPay.items)
            {
                if (weaponCfgItem.id == cur.reward[0])
                {
                    if (DYUnlockSystemUtils.IsUnlockSystem(cur.Unlock))
                    {
                        if (!CheckNoOver(cur.id))
                        {
                            return cur;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        public bool CheckOnOpen(int weaponPayID)
        {
            return CheckNoOver(weaponPayID) && m_GameData.IsOpen(weaponPayID);
        }

        public string GetCountDownDt(int weaponPayID)
        {
            // A negative remaining time is clamped to 0 before it is formatted for display.
            double leftTime = Math.Max(Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(weaponPayID), 0);
            return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(leftTime);
        }
    }
}
