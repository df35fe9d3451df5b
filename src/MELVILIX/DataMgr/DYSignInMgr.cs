/*
 * Tracks login days and weekly sign-in rewards, and saves them through the base data manager.
 * Setup waits until system 902 is unlocked, which InitTime marks by stamping the open and login
 * times. GetLoginDay moves the day counter forward once a day has passed. CalcWeek and InitMyData
 * build a seven-day block for each week, and TryLoginPreDay claims missed past days by mail.
 * SignIn and SignInAd grant a day's reward and mark it claimed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MainApp;

namespace MELVILIX.DataMgr
{

    /// <summary>
    /// Sign-in states stored on each day entry; NONE means the day's reward is not yet claimed.
    /// </summary>
    public class DYSignInState
    {
        public static int NONE = 0;
        
        public static int SignIn = 3;
    }

    public class DYSignInMgr : DYBaseDataMgr<DYSignInDTO>
    {

        public override void LoadLocalData()
        {
            LoadFileImp("signin");
        }

        public override void InitDataImp()
        {
            // While system 902 is locked, each GameBattleEnd message retries SystemOpenInit;
            // negative saved times mean the times were never set.
            if (!DYUnlockSystemUtils.IsUnlockSystem(902, false))
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.GameBattleEnd, SystemOpenInit);
                Global.gApp.gMsgDispatcher.AddListener(MsgIds.GameBattleEnd, SystemOpenInit);
                Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.GameBattleEnd);
            }
            else
            {
                if (m_GameData.OpenTime < 0 || m_GameData.LoginTime < 0)
                {
                    InitTime();
                }
            }

            
            // Runs even while locked: GetLoginDay then returns -1 and changes nothing, and the
            // week data is still built.
            GetLoginDay();
            InitMyData();
            TryLoginPreDay();
            CalcWeek();

        }

        protected override void ClearLocalDataImp()
        {
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.GameBattleEnd, SystemOpenInit);
        }

        private void SystemOpenInit()
        {
            if (DYUnlockSystemUtils.IsUnlockSystem(902, false))
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.GameBattleEnd, SystemOpenInit);
                InitTime();
            }
        }
        
        /// <summary>
        /// Moves LoginDay forward by exactly one when at least one day has passed since LoginTime,
        /// whatever the real gap. Example: LoginDay 4 and the last login three days ago gives 5,
        /// not 7. It also resets the auto-open counter for the new day. Returns -1 until InitTime
        /// has set LoginTime.
        /// </summary>
        public int GetLoginDay()
        {

            if (m_GameData.LoginTime > 0)
            {
                var curTime = DateTime.Now;
                var logintime = DateTimeUtil.GetDate(m_GameData.LoginTime);

                var dis =(int)DateTimeUtil.SubDays(curTime, logintime);

                if (dis >= 1)
                {
                    m_GameData.LoginTime = DateTimeUtil.GetMills(DateTime.Now);
                    m_GameData.LoginDay+=1;
                    m_GameData.AutoOpenSignCount = 0;
                    SaveLocalData();
                }
				return m_GameData.LoginDay;
            }
            return -1;
        }

        /// <summary>
        /// Marks the system as started: it is day 1, and both times are set to now.
        /// </summary>
        private void InitTime()
        {
            m_GameData.OpenTime = DateTimeUtil.GetMills(DateTime.Now);
            m_GameData.LoginTime = DateTimeUtil.GetMills(DateTime.Now);
            m_GameData.LoginDay = 1;
            SaveLocalData();

        }


        public bool SystemOpen()
        {
            
            return GetLoginDay()> 0;
        }
        
        /// <summary>
        /// Opens the sign-in UI at most once per login day, because GetLoginDay resets
        /// AutoOpenSignCount when the day advances.
        /// </summary>
        public DYBaseUI TryAutoOpenSignin()
        {
            if (GetLoginDay() > 0 && m_GameData.AutoOpenSignCount == 0)
            {
                m_GameData.AutoOpenSignCount += 1;
                SaveLocalData();
                return Global.gApp.gUiMgr.OpenUI(DYUICfg.SignInUI);
            }
            
            
            return null;
        }

        
        

        /// <summary>
        /// Creates the saved block for the current week if it is missing. Week N covers total days
        /// (N-1)*7+1 to N*7. When the config runs out, the last seven config ids are reused.
        /// Example: 14 config entries in week 3 give sum 14; 15 &gt; 14, so newDay becomes 7 and
        /// ids 8 to 14 map to days 15 to 21.
        /// </summary>
        private void InitMyData()
        {

            List<DYSignInItemDTO> data;
            if (!m_GameData.SigninData.TryGetValue(m_GameData.Week.ToString(), out data))
            {
                data = new List<DYSignInItemDTO>();

                
                m_GameData.SigninData.Add(m_GameData.Week.ToString(), data);
                //生成新一周的数据
                int sum = (m_GameData.Week - 1)*7;
                int newDay = sum;
                if (newDay + 1 > Global.gApp.gGameData.SignInDataCfg.items.Length)
                {
                    newDay = Global.gApp.gGameData.SignInDataCfg.items.Length -7;
                }
                
                for (int i = 0; i < 7; i++)
                {
                    newDay++;
                    sum++;
                    var item = Global.gApp.gGameData.SignInDataCfg.Get(newDay);
                    data.Add(new DYSignInItemDTO(item.id,item.Day, sum, DYSignInState.NONE));
                }
                SaveLocalData();
            }
        }


        public List<DYSignInItemDTO> GetCurWeakData()
        {
            var week = CalcWeek();
            return m_GameData.SigninData[week.ToString()];
        }
        
        /// <summary>
        /// Stays on the current week while any of its days is unclaimed. Once all are claimed and
        /// the login day is past the week's end, it moves to the next week, builds it, sends missed
        /// past days by mail and checks again. Example: week 1 fully claimed on login day 9 moves
        /// to week 2.
        /// </summary>
        private int CalcWeek()
        {
            InitMyData();
            
            foreach (var signInItemDTO in m_GameData.SigninData[m_GameData.Week.ToString()])
            {
                if (signInItemDTO.State == DYSignInState.NONE)
                {
                    return m_GameData.Week;
                }
            }

            //签到情况，再虚推到下一周
            if (GetLoginDay() > m_GameData.Week * 7)
            {
                m_GameData.Week += 1;
                InitMyData();
                TryLoginPreDay();
                SaveLocalData();

                return CalcWeek();
            }

            return m_GameData.Week;
        }


        /// <summary>
        /// Each unclaimed day earlier than today is claimed through SignIn with forMail set, so its
        /// reward arrives by mail instead of directly.
        /// </summary>
        private void TryLoginPreDay()
        {
            
            var curday = GetLoginDay();
            foreach (var signInItemDTO in m_GameData.SigninData[m_GameData.Week.ToString()])
            {

                if (signInItemDTO.State == DYSignInState.NONE
                    &&signInItemDTO.TotalDay<curday)
                {
                    SignIn( signInItemDTO.TotalDay, true);
                    SaveLocalData();
                }

            }
        }


        /// <summary>
        /// Shows the red dot only while today's entry in the current week is unclaimed.
        /// </summary>
        public override bool HasRedTips()
        {
            if (m_GameData.LoginDay>=1)
            {
                var curdata = GetCurWeakData();
                foreach (var signInItemDTO in curdata)
                {
                    if (signInItemDTO.TotalDay == m_GameData.LoginDay && signInItemDTO.State == DYSignInState.NONE)
                    {
                        return true;
                    }
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Future days are never reported as signed; a day outside the current week gives false.
        /// </summary>
        public bool CurDayHasSignIn(int day)
        {
            if (day > GetLoginDay())
            {
                return false;
            }
            var curdata = GetCurWeakData();
            foreach (var signInItemDTO in curdata)
            {
                if (signInItemDTO.TotalDay == day )
                {
                    return signInItemDTO.State == DYSignInState.SignIn;
                }
            }

            return false;
        }
        
        
        public bool CurDayCanSignIn(int day)
        {
            if (day > GetLoginDay())
            {
                return false;
            }
            var curdata = GetCurWeakData();
            foreach (var signInItemDTO in curdata)
            {
                if (signInItemDTO.TotalDay == day )
                {
                    return signInItemDTO.State == DYSignInState.NONE;
                }
            }

            return false;
        }

        //获取比较靠前的签到奖励
        public DYSignInCfgItem GetMainUiShowItem()
        {
            var datas = GetCurWeakData();
            foreach (var signInItemDTO in datas)
            {
                if (signInItemDTO.State == DYSignInState.NONE)
                {
                    return Global.gApp.gGameData.SignInDataCfg.Get(signInItemDTO.DayId);
                }
            }
            return null;
        }
        

        
        /// <summary>
        /// Claims a day that is not in the future and still unclaimed. A direct claim grants the
        /// reward and stores its amount in Reward. A mail claim sends Rewards[0] and Rewards[1] by
        /// mail and returns null. Any other case changes nothing and returns null.
        /// </summary>
        public DYItemDTO SignIn(int day, bool forMail = false)
        {
            
            if (GetLoginDay()>=day)
            {
                var datas = GetCurWeakData();
                foreach (var signInItemDTO in datas)
                {
                    if (signInItemDTO.TotalDay == day && signInItemDTO.State == DYSignInState.NONE)
                    {
                        signInItemDTO.State = DYSignInState.SignIn;

                        DYItemDTO itemDto = null;
                        var info = Global.gApp.gGameData.SignInDataCfg.Get(signInItemDTO.DayId);
                        if (!forMail)
                        {
                            itemDto = DYDropMgr.DropGoldNewItemDTO(info.Rewards[0], info.Rewards[1],
                                6);
                            signInItemDTO.Reward = itemDto.num;
                            Global.gApp.gGameItemFactory.AddItem(itemDto);
                        }
                        else
                        {

                            var dic = new Dictionary<int, double>();
                            dic.Add(info.Rewards[0], info.Rewards[1]);
                            Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(dic, 607, 608);
                        }

                        
                        SaveLocalData();
                        Global.gApp.gSystemMgr.gAFEventMgr.SignIn(day);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.SigninRedFresh);

                        return itemDto;
                    }
                }
            }

            return null;
        }
        
        
        
        
        /// <summary>
        /// Ad claim, allowed once per day and only when the day's config has doubleType above 0. On
        /// an unclaimed day it signs in and doubles the grant; on an already claimed day it grants
        /// the base reward again. Reward keeps the undoubled amount. Blocked cases return null.
        /// </summary>
        public DYItemDTO SignInAd(int day)
        {
            
            if (GetLoginDay()>=day)
            {
                var datas = GetCurWeakData();
                foreach (var signInItemDTO in datas)
                {
                    if (signInItemDTO.TotalDay == day )
                    {
                        var info = Global.gApp.gGameData.SignInDataCfg.Get(signInItemDTO.DayId);
                        if (info.doubleType<=0 || signInItemDTO.AdTimes!=0)
                        {
                            break;
                        }

                        signInItemDTO.AdTimes += 1;
                        
                        DYItemDTO itemDto = null;
                        itemDto = DYDropMgr.DropGoldNewItemDTO(info.Rewards[0], info.Rewards[1],
                            6);
                        signInItemDTO.Reward = itemDto.num;
                        
                        if (signInItemDTO.State == DYSignInState.NONE)
                        {
                            signInItemDTO.State = DYSignInState.SignIn;
                            
                            itemDto.num *= 2;

                            Global.gApp.gSystemMgr.gAFEventMgr.SignIn(day);
                        }
                        
                        Global.gApp.gGameItemFactory.AddItem(itemDto);
                        
                        SaveLocalData();
                        
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.SigninRedFresh);
                        

                        return itemDto;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects config entries whose entrance text is not blank.
        /// </summary>
        public List<DYSignInCfgItem> GetChangeIconDatas()
        {
            List<DYSignInCfgItem> ret = new List<DYSignInCfgItem>();
            foreach (var data in Global.gApp.gGameData.SignInDataCfg.items)
            {
                if (data.entrance.Trim() != string.Empty)
                {
                    ret.Add(data);
                }
            }

            return ret;
        }

        //调试用接口
        public void SubOnDay()
        {
            if (MainUtils.IsDebugOpen())
            {
                m_GameData.OpenTime =m_GameData.OpenTime - 86400000;
                m_GameData.LoginTime =m_GameData.LoginTime- 86400000;
                m_GameData.LoginDay += 1;
                SaveLocalData();
            }
        }
    }
}
