/*
 * Drives one countdown for a DTTimeRefreshMgr entry. It arms a one-shot timer on the global timer
 * manager for the time remaining. When that timer fires it checks the stored end time against the
 * clock again, then either calls back once or arms a new timer.
 */
using System;

namespace MELVILIX.DataMgr
{
    //记录一个TimeID的剩余时间 以及对应的活动类型
    public class DYTimeInfo
    {
        public int TimerId = -1;
        public int ActiveType = -1;
        public double EndTime = -1;
        private Action<int> m_TimeOverCallBack;
        public void StartTimer(int activeType, double endTime, Action<int> callBack)
        {
            ActiveType = activeType;
            m_TimeOverCallBack = callBack;
            EndTime = endTime;
            RefreshTimer();
        }

        public void RefreshTimer()
        {
            if (m_TimeOverCallBack != null)
            {
                // Seconds left plus 2 s of slack, so an end 10000 ms away arms a 12 s timer;
                // TimeOver still checks against the clock.
                var time = (EndTime - DateTimeUtil.GetMills(DateTime.Now)) / 1000f + 2;
                //每次注册前，先移除原定时器
                Global.gApp.gTimerMgr.ZMWave_RemoveTimer(TimerId);
                TimerId = Global.gApp.gTimerMgr.AddTimer((float)time, 1, TimeOver);
            }
        }

        private void TimeOver(float a, bool b)
        {
            if (EndTime - DateTimeUtil.GetMills(DateTime.Now) <= 0)
            {
                // Copied first because UnRegister calls ClearData, which sets m_TimeOverCallBack
                // to null before it could be invoked.
                Action<int> cb = m_TimeOverCallBack;
                //首先移除原先定时器
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(ActiveType, m_TimeOverCallBack);
                cb?.Invoke(ActiveType);
                m_TimeOverCallBack = null;
            }
            else
            {
                // Not yet due by the clock, so a new timer covers the time that is left.
                RefreshTimer();
            }
        }

        public void ClearData()
        {
            Global.gApp.gTimerMgr.ZMWave_RemoveTimer(TimerId);
            m_TimeOverCallBack = null;
        }
    }
}
