/*
 * Tracks install-relative milestones and sends analytics events to both the AF and Firebase
 * trackers. InitDataImp stamps the install time on first run and then logs the login; GetDay
 * counts days from that stamp, with the install day as day 1. Every sent key is counted in the
 * saved UpEvent map, and TrySendOnceEvent uses that count so one-time events fire only once across
 * sessions. Daily charge, charge count, ad count and furthest stage are kept in maps keyed by the
 * day number as a string.
 */
using System;
using System.Collections.Generic;
using MELVILIX.SDK;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// Milestone lists. The manager below matches AF_ZW_LV, AF_ZW_LOGIN, AF_ZW_CHECKIN and
    /// AF_ZW_AD_T against the current value to choose an event key.
    /// </summary>
    public class DYSdkEventConfig
    {
        public static List<int> AF_ZW_LV = new List<int>() { 5, 10, 15, 20, 30, 50, 80, 100};
        public static List<int> AF_ZW_1DAY_STAGE = new List<int>() { 5, 10, 15, 20, 25, 35, 50, 65, 80, 100 };
        public static List<int> AF_ZW_LOGIN = new List<int>() { 2, 7, 14, 30, 60 };
        public static List<int> AF_ZW_CHECKIN = new List<int>() { 1, 3, 5, 7 };
        public static List<int> AF_ZW_1DAY_IAP_DONE_T = new List<int>() { 1, 2, 5, 10 };
        public static List<double> AF_ZW_1DAY_IAP_DONE = new List<double>() { 4.9, 9.9, 19.9, 49.9, 99.9 };
        public static List<int> AF_ZW_1DAY_AD_T = new List<int>() { 10, 15, 20, 25, 30, 40, 50 };
        public static List<int> AF_ZW_7DAY_AD = new List<int>() { 10, 15, 20, 25, 30, 40, 50 };
        public static List<int> AF_ZW_7DAY_IAP_DONE_T = new List<int>() { 1, 2, 5, 10 };
        public static List<double> AF_ZW_7DAY_IAP_DONE = new List<double>() { 4.9, 9.9, 19.9, 49.9, 99.9 };
        public static List<int> AF_ZW_AD_T = new List<int>() { 5, 10, 20 };
    }

    public class DYSDKEventMgr : DYBaseDataMgr<DYSDKEventDTO>
    {
        /// <summary>
        /// Shared payload passed with every event sent through SendEvent; SendChargeEvent builds
        /// its own payload instead.
        /// </summary>
        public static Dictionary<string, object> Data = new Dictionary<string, object>();

        public DYSDKEventMgr()
        {
        }

        public override void LoadLocalData()
        {
            LoadFileImp("sdkevent");
        }

        public override void InitDataImp()
        {
            // A negative install time means no time has been stored yet, so the first init records
            // the current time and saves it.
            if (m_GameData.InstallTime < 0)
            {
                m_GameData.InstallTime = DateTimeUtil.GetMills(DateTime.Now);
                SaveLocalData();
            }

            Login();
        }

        public void SendFirstChargeGiftBagEvent()
        {
            TrySendOnceEvent("af_zw_first_paid");
        }

        //付费弹窗点击
        public void ChargeCancle()
        {
            SendEvent("af_zw_iap_click");
        }

        //武器抽卡
        public void weaponGacha(int times)
        {
            SendEvent("af_zw_spin_t_" + times);
        }

        //付费成功
        public void SendChargeEvent(int productId)
        {
            DYFF_PayItem payItem = Global.gApp.gGameData.FF_PayData.Get(productId);
            if (payItem == null)
            {
                UnityEngine.Debug.LogError("错误的 chageKey" + productId);
                return;
            }

            //统计当天付费记录
            int day = GetDay();
            int value = 0;
            if (m_GameData.DayChargeTimes.TryGetValue(day.ToString(), out value))
            {
                value++;
                m_GameData.DayChargeTimes[day.ToString()] = value;
                SaveLocalData();
            }
            else
            {
                value++;
                m_GameData.DayChargeTimes.Add(day.ToString(), value);
                SaveLocalData();
            }

            double price = 0;
            if (m_GameData.DayCharge.TryGetValue(day.ToString(), out price))
            {
                m_GameData.DayCharge[day.ToString()] += payItem.price;
                SaveLocalData();
            }
            else
            {
                m_GameData.DayCharge.Add(day.ToString(), payItem.price);
                SaveLocalData();
            }

            if (day == 1)
            {
                TrySendOnceEvent("af_zw_1day_iap_done_1t");
            }

            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("af_currency", "USD");
            data.Add("af_revenue", payItem.price);
            data.Add("af_quantity", "1");
            SendEventImp("af_purchase", data);
        }

        //通关
        public void ThroughPassed(int passId)
        {
            if (Global.gApp.gGameData.PassDataN.Get(passId) != null)
            {
                int maxPassId = -1;
                int day = GetDay();
                if (m_GameData.DayMaxPass.TryGetValue(day.ToString(), out maxPassId))
                {
                    if (passId > maxPassId)
                    {
                        m_GameData.DayMaxPass[day.ToString()] = passId;
                        SaveLocalData();
                    }
                }
                else
                {
                    m_GameData.DayMaxPass.Add(day.ToString(), passId);
                    SaveLocalData();
                }

                int index = passId - DYPassMgr.StartPass;
                foreach (var item in DYSdkEventConfig.AF_ZW_LV)
                {
                    if (index == item)
                    {
                        var key = "af_zw_lv" + index;
                        TrySendOnceEvent(key);
                        break;
                    }
                }
            }

            SendEvent("af_zw_level_achieve");
        }

        //安装第N天登陆
        private void Login()
        {
            int day = GetDay();
            foreach (var item in DYSdkEventConfig.AF_ZW_LOGIN)
            {
                if (day == item)
                {
                    var key = "af_zw_login_" + item;
                    if (TrySendOnceEvent(key))
                    {
                        DYThinkingLog.Update_User_Login(day);
                    }

                    break;
                }
            }

            if (day == 1)
            {
                TrySendOnceEvent("af_zw_complete_registration");
                TrySendOnceEvent("af_zw_first_open");
            }

            SendEvent("af_zw_login");
        }

        //签到
        public void SignIn(int sigInDay)
        {
            foreach (var item in DYSdkEventConfig.AF_ZW_CHECKIN)
            {
                if (sigInDay == item)
                {
                    var key = "af_zw_checkin_" + item;
                    TrySendOnceEvent(key);
                    return;
                }
            }
        }

        //新手引导
        public void GuidCompleted()
        {
            TrySendOnceEvent("af_zw_new_guide");
        }

        //看广告
        public void WatchAdSucess(string adType)
        {
            m_GameData.AdTimes++;
            SaveLocalData();

            int day = GetDay();
            int value = 0;
            if (m_GameData.DayAdTimes.TryGetValue(day.ToString(), out value))
            {
                value++;
                m_GameData.DayAdTimes[day.ToString()] = value;
                SaveLocalData();
            }
            else
            {
                value++;
                m_GameData.DayAdTimes.Add(day.ToString(), value);
                SaveLocalData();
            }


            foreach (var item in DYSdkEventConfig.AF_ZW_AD_T)
            {
                if (m_GameData.AdTimes == item)
                {
                    var key = "af_zw_ad_t_" + item;
                    TrySendOnceEvent(key);
                    break;
                }
            }

            SendEvent("af_zw_watch_ad");
        }

        //武器升级
        public void WeaponLvUp()
        {
            SendEvent("af_zw_weapon");
        }

        /// <summary>
        /// If SubDays yields 2 for the time since install, this returns 3.
        /// </summary>
        public int GetDay()
        {
            return (int)DateTimeUtil.SubDays(DateTimeUtil.GetMills(DateTime.Now), m_GameData.InstallTime) + 1;
        }

        /// <summary>
        /// Returns true only when the key has never been counted. Any earlier SendEvent with the
        /// same key also blocks it, because UpdateData counts every send.
        /// </summary>
        public bool TrySendOnceEvent(string key)
        {
            if (GetEventUpTimes(key) == 0)
            {
                SendEvent(key);
                return true;
            }

            return false;
        }

        private void SendEvent(string key)
        {
            SendEventImp(key, Data);
        }

        /// <summary>
        /// The key is counted and saved before the trackers are called.
        /// </summary>
        private void SendEventImp(string key, Dictionary<string, object> eventData)
        {
            UpdateData(key);
            Global.gApp.gSdkMgr.AFSdkMgr.Track(key, eventData);
            Global.gApp.gSdkMgr.FirebaseSdkMgr.Track(key, eventData);
        }

        void UpdateData(string key)
        {
            if (m_GameData.UpEvent.ContainsKey(key))
            {
                m_GameData.UpEvent[key] += 1;
            }
            else
            {
                m_GameData.UpEvent.Add(key, 1);
            }

            SaveLocalData();
        }

        private int GetEventUpTimes(string eventKey)
        {
            int value = 0;
            m_GameData.UpEvent.TryGetValue(eventKey, out value);
            return value;
        }
    }
}
