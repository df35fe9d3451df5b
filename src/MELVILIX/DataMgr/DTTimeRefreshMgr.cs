/*
 * Keeps saved deadlines keyed by an integer id and fires a callback once each deadline passes.
 * Register stores start and end times in milliseconds in the saved TimeFreshItems map, keyed by
 * the id as a string, and passes the end time to one DYTimeInfo per id, which runs the actual
 * timer. An existing saved entry is kept unless forceCover is set, so registering again after a
 * reload resumes the earlier deadline. UnRegister removes both the saved entry and the timer.
 * RefreshTime re-arms every live timer from its end time, and OnApplicationFocus calls it when the
 * app regains focus.
 */
using System;
using System.Collections.Generic;
namespace MELVILIX.DataMgr
{
    /// <summary>
    /// 时间相关加持数据刷新管理类，每个需要时间刷新的数据都调用此类注册
    /// </summary>
    public class DTTimeRefreshMgr : DYBaseDataMgr<DYTimeDTO>
    {
        /// <summary>
        /// Live timers by id. Unlike TimeFreshItems this map is not saved, so after a reload it
        /// stays empty until Register is called again.
        /// </summary>
        Dictionary<int, DYTimeInfo> m_TimerInfo = new Dictionary<int, DYTimeInfo>();

        public override void InitDataImp()
        {

        }

        public override void LoadLocalData()
        {
            LoadFileImp("timefresh");
        }

       

        public void RegisterByEndTime(int activeType, double endTime, Action<int> action, bool forceCover = false)
        {
            // Turns an absolute end time into a duration, and Register adds the current time back,
            // so endTime = now + 60000 gives an entry ending at about endTime. If an entry already
            // exists and forceCover is false, endTime is ignored.
            Register(activeType, endTime - DateTimeUtil.GetMills(DateTime.Now), action, forceCover);
        }
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="activeType">类ID</param>
        /// <param name="duration">持续时间</param>
        /// <param name="action">到时刷新回调</param>
        /// <param name="forceCover">是否强行覆盖之前注册的相同id但持续时间不同的数据</param>
        public void Register(int activeType, double duration, Action<int> action, bool forceCover = false)
        {
            DYTimeDTOItem itemData;
            if (!m_GameData.TimeFreshItems.TryGetValue(activeType.ToString(), out itemData))
            {
                itemData = new DYTimeDTOItem();
                m_GameData.TimeFreshItems.Add(activeType.ToString(), itemData);
                itemData.StartTime = DateTimeUtil.GetMills(DateTime.Now);
                itemData.EndTime = itemData.StartTime + duration;
                SaveLocalData();
            }
            else
            {
                // Without forceCover the stored start and end stay as they were, so the timer
                // below uses the earlier deadline.
                if (forceCover)
                {
                    itemData.StartTime = DateTimeUtil.GetMills(DateTime.Now);
                    itemData.EndTime = itemData.StartTime + duration;
                    SaveLocalData();
                }
            }
            DYTimeInfo timeInfo;
            if (!m_TimerInfo.TryGetValue(activeType, out timeInfo))
            {
                timeInfo = new DYTimeInfo();
                m_TimerInfo.Add(activeType, timeInfo);
            }
            // Runs for new and existing ids alike; StartTimer replaces the callback and end time
            // of an existing DYTimeInfo.
            timeInfo.StartTimer(activeType, itemData.EndTime, action);
        }
        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="activeType"></param>
        /// <param name="action"></param>
        public void UnRegister(int activeType, Action<int> action)
        {
            if (m_GameData.TimeFreshItems.Remove(activeType.ToString()))
            {
                SaveLocalData();
            }
            if (m_TimerInfo.TryGetValue(activeType, out DYTimeInfo timeInfo))
            {
                timeInfo.ClearData();
                m_TimerInfo.Remove(activeType);
            }
        }
        /// <summary>
        /// 获取剩余时间，单位:s
        /// </summary>
        /// <param name="activeType"></param>
        /// <returns></returns>
        public double GetLeftSeconds(int activeType)
        {
            if (m_GameData.TimeFreshItems.TryGetValue(activeType.ToString(), out DYTimeDTOItem itemData))
            {
                // Milliseconds divided by 1000, so an end 2500 ms away gives 2.5; once the end has
                // passed the value is negative.
                return (itemData.EndTime - DateTimeUtil.GetMills(DateTime.Now)) / 1000;
            }
            return -1;
        }
        /// <summary>
        /// 获取剩余时间，单位:ms
        /// </summary>
        /// <param name="activeType"></param>
        /// <returns></returns>
        public double GetLeftMillisecond(int activeType)
        {
            if (m_GameData.TimeFreshItems.TryGetValue(activeType.ToString(), out DYTimeDTOItem itemData))
            {
                return itemData.EndTime - DateTimeUtil.GetMills(DateTime.Now);
            }
            return -1;
        }

        public void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                RefreshTime();
            }
        }

        public void RefreshTime()
        {
            foreach (var timeInfo in m_TimerInfo)
            {
                timeInfo.Value.RefreshTimer();
            }
        }

        protected override void ClearLocalDataImp()
        {
            // Stops each running timer before the map is emptied, so no callback fires for cleared
            // data.
            foreach (var kv in m_TimerInfo)
            {
                kv.Value.ClearData();
            }
            m_TimerInfo.Clear();
        }
    }
}
