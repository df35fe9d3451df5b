/*
 * Raises a daily refresh when at least one day has passed since the stored LastFreshTime:
 * registered callbacks run, a daily-login quest update and a DayRefresh message are broadcast, and
 * the new time is saved. A timer set for just after the next local midnight re-arms itself each
 * time it fires, and regaining app focus runs the same check.
 */
using System;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYDayFrefeshMgr:DYBaseDataMgr<DayDTO>
    {
        private Action m_FreshAction;
        private int DaySeconds = 3600 * 24;//一天的时间
        private int m_TimerId = -1;
        public override void InitDataImp()
        {
            RefreshTime(0);
        }

        public override void LoadLocalData()
        {
            LoadFileImp("daytime");
            m_GameData.Init(DateTimeUtil.GetMills(DateTime.Now));
        }

        /// <summary>
        /// Removing first means the same delegate is never held twice, so it runs once per refresh.
        /// </summary>
        public void Register(Action action)
        {
            m_FreshAction -= action;
            m_FreshAction += action;
        }

        public void UnRegister(Action action)
        {
            m_FreshAction -= action;
        }

        /// <summary>
        /// Seconds left until local midnight plus a 2-second margin, so the timer fires just after
        /// the day changes.
        /// </summary>
        public double GetLeftSeconds()
        {
            double sbstract = (DateTimeUtil.GetMills(DateTime.Now) - DateTimeUtil.GetMills(DateTime.Today)) / 1000;
            return DaySeconds - sbstract + 2;
        }

        public double GetLeftMillisecond()
        {
            double sbstract = (DateTimeUtil.GetMills(DateTime.Now) - DateTimeUtil.GetMills(DateTime.Today)) / 1000;
            return (DaySeconds - sbstract + 2) * 1000;
        }

        /// <summary>
        /// Checks first, then replaces the pending timer so only one is ever scheduled; the
        /// parameters match the timer callback signature.
        /// </summary>
        private void RefreshTime(float dt=0,bool end=true)
        {
            CheckBroadFresh();
            Global.gApp.gTimerMgr.ZMWave_RemoveTimer(m_TimerId);
            double left = GetLeftSeconds();
            m_TimerId = Global.gApp.gTimerMgr.AddTimer((float)left, 1, RefreshTime);
        }


        private void CheckBroadFresh()
        {
            DateTime nowTime = DateTime.Now;
            DateTime lastTime = DateTimeUtil.GetDate(m_GameData.LastFreshTime);
            // Fires only when the day difference from the last refresh is at least one, so
            // repeated calls within a day do nothing.
            double num = DateTimeUtil.SubDays(nowTime, lastTime);           
            if (num >= 1)
            {
                BroadFresh();
            }     
        }

        private void BroadFresh()
        {
            m_GameData.LastFreshTime = DateTimeUtil.GetMills(DateTime.Now);
            m_FreshAction?.Invoke();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.DAILYLOGIN, 1);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.DayRefresh);
            SaveLocalData();
        }

        public void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                //更新时间系统
                RefreshTime();
            }
        }

        protected override void ClearLocalDataImp()
        {
            m_FreshAction = null;
            Global.gApp.gTimerMgr.ZMWave_RemoveTimer(m_TimerId);
        }
    }
}
