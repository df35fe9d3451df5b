using System;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Calls an action excuteTime seconds after SetAction, then removes itself. SetCallTimes makes
    /// it repeat that many times, excuteTime apart. With ignoreTimeScale the wait runs on real
    /// time, so a paused or slowed game does not hold it.
    /// </summary>
    public class DelayCallBack : MonoBehaviour
    {
        private Action m_Action;
        private float m_ExcuteTime;
        private float m_CurTime;
        private int m_CallTimes = 1;
        private bool m_IgnoreTimeScale;

        public void SetAction(Action action, float excuteTime, bool ignoreTimeScale = false)
        {
            m_Action = action;
            m_ExcuteTime = excuteTime;
            m_IgnoreTimeScale = ignoreTimeScale;
            m_CurTime = 0;
        }

        public void SetCallTimes(int callTimes)
        {
            m_CallTimes = callTimes;
        }

        private void Update()
        {
            m_CurTime += m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (m_CurTime < m_ExcuteTime)
            {
                return;
            }
            m_CurTime -= m_ExcuteTime;
            m_CallTimes--;
            if (m_CallTimes <= 0)
            {
                Destroy(this);
            }
            m_Action?.Invoke();
        }
    }
}
