using System;
using System.Collections.Generic;

namespace MELVILIX
{
    /// <summary>
    /// Timers ticked by DUpdate. AddTimer(interval, times, callBack) calls callBack every interval
    /// seconds, times times in all (0 or less: until the timer is removed); callBack gets the time since its last call and whether this is
    /// the last call. Ids start at 1, so -1 and 0 never name a timer. Timers may be added or
    /// removed from inside a callback.
    /// </summary>
    public class DYTimerMgr
    {
        private class TimerItem
        {
            public int Id;
            public float Interval;
            public int LeftTimes;
            public float Elapsed;
            public Action<float, bool> CallBack;
            public bool Removed;
        }

        private int m_NextId = 0;
        private readonly List<TimerItem> m_Timers = new List<TimerItem>();
        private readonly List<TimerItem> m_AddCache = new List<TimerItem>();
        private bool m_Updating = false;

        public int AddTimer(float interval, int times, Action<float, bool> callBack)
        {
            TimerItem item = new TimerItem();
            item.Id = ++m_NextId;
            item.Interval = interval > 0 ? interval : 0;
            item.LeftTimes = times > 0 ? times : int.MaxValue;
            item.Elapsed = 0;
            item.CallBack = callBack;
            if (m_Updating)
            {
                m_AddCache.Add(item);
            }
            else
            {
                m_Timers.Add(item);
            }
            return item.Id;
        }

        public void ZMWave_RemoveTimer(int timerId)
        {
            if (timerId <= 0)
            {
                return;
            }
            RemoveFrom(m_Timers, timerId);
            RemoveFrom(m_AddCache, timerId);
        }

        private void RemoveFrom(List<TimerItem> timers, int timerId)
        {
            for (int i = timers.Count - 1; i >= 0; i--)
            {
                if (timers[i].Id == timerId)
                {
                    timers[i].Removed = true;
                    if (!m_Updating)
                    {
                        timers.RemoveAt(i);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// A timer whose interval passes more than once in one frame is called once per passed
        /// interval.
        /// </summary>
        public void DUpdate(float dt)
        {
            m_Updating = true;
            try
            {
                for (int i = 0; i < m_Timers.Count; i++)
                {
                    TimerItem item = m_Timers[i];
                    if (item.Removed)
                    {
                        continue;
                    }
                    item.Elapsed += dt;
                    while (!item.Removed && item.LeftTimes > 0 && item.Elapsed >= item.Interval)
                    {
                        float callDt = item.Interval > 0 ? item.Interval : item.Elapsed;
                        item.Elapsed -= callDt;
                        item.LeftTimes--;
                        bool isEnd = item.LeftTimes <= 0;
                        if (isEnd)
                        {
                            item.Removed = true;
                        }
                        item.CallBack?.Invoke(callDt, isEnd);
                        if (item.Interval <= 0)
                        {
                            break;
                        }
                    }
                    if (item.LeftTimes <= 0)
                    {
                        item.Removed = true;
                    }
                }
            }
            finally
            {
                m_Updating = false;
            }
            m_Timers.RemoveAll(t => t.Removed);
            foreach (var item in m_AddCache)
            {
                if (!item.Removed)
                {
                    m_Timers.Add(item);
                }
            }
            m_AddCache.Clear();
        }
    }
}
