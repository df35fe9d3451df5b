/*
 * Fades the volume of one BGM AudioSource with a repeating timer from the global timer manager
 * that ticks every m_Timer seconds. Each tick moves the volume by m_Timer divided by the fade
 * duration, and starting any fade first removes the timer that is running. FadeOutIn stores the
 * next track, its fade-in time and a play callback. When the fade-out timer ends, it plays that
 * track at scale 0 and fades it in.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 背景声音渐变
    /// </summary>
    public class DYBGMFade
    {
        AudioSource m_BGMAudioSource = null;
        string m_NextBGM = null;
        float m_FadeInTime = 0;

        float m_ScaleTimer = 0;
        private int m_TimerId = -1;
        float m_Timer = 0.016f;

        Action<string, float> m_PlayAction = null;

        public DYBGMFade(AudioSource audioSource)
        {
            m_BGMAudioSource = audioSource;
        }

        /// <summary>
        /// 单纯渐变
        /// </summary>
        /// <param name="fadeOutTime"></param>
        public void ZMWave_FadeOut(float fadeOutTime)
        {
            m_ScaleTimer = fadeOutTime;
            Global.gApp.gTimerMgr.ZMWave_RemoveTimer(m_TimerId);
            // For example, 0.5 s gives CeilToInt(0.5 / 0.016) = CeilToInt(31.25) = 32 ticks, each
            // lowering the volume by 0.016 / 0.5 = 0.032.
            int count = Mathf.CeilToInt(fadeOutTime / m_Timer);
            m_TimerId = Global.gApp.gTimerMgr.AddTimer(m_Timer, count, FadeOutCallBack);
        }

        /// <summary>
        /// 单纯渐显
        /// </summary>
        /// <param name="fadeInTime"></param>
        public void FadeIn(float fadeInTime)
        { 
            m_ScaleTimer = fadeInTime;
            Global.gApp.gTimerMgr.ZMWave_RemoveTimer(m_TimerId);
            int count = Mathf.CeilToInt(fadeInTime / m_Timer);
            m_TimerId = Global.gApp.gTimerMgr.AddTimer(m_Timer, count, FadeInCallBack);
        }

        void FadeOutCallBack(float dt, bool end)
        {
            if (end)
            {
                m_ScaleTimer = 0;
                // A next track starts only when FadeOutIn was given a fade-in time above 0.001; a
                // plain fade-out, as StopBGM uses, only stops changing the volume and leaves the
                // source as it is.
                if (m_FadeInTime > 0.001f)
                {
                    // The callback gets scale 0, so the new track starts silent and FadeIn raises
                    // it.
                    m_PlayAction?.Invoke(m_NextBGM, 0);
                    FadeIn(m_FadeInTime);
                }
            }
            else 
            {
                m_BGMAudioSource.volume -= m_Timer / m_ScaleTimer;
            }
        }

        void FadeInCallBack(float dt, bool end)
        {
            if (end)
            {
                m_ScaleTimer = 0;
                // Clearing the stored fade-in time means a later plain fade-out will not restart a
                // track.
                m_FadeInTime = 0;
            }
            else 
            {
                // Rises by the same step each tick until the timer ends; AudioSource keeps the
                // volume at or below 1.
                m_BGMAudioSource.volume += m_Timer / m_ScaleTimer;
            }
        }

        public void FadeOutIn(float fadeOutTime, float fadeInTime = 0,string bgmName = "", Action<string, float> action = null)
        {
            m_NextBGM = bgmName;
            m_FadeInTime = fadeInTime;
            m_PlayAction = action;
            ZMWave_FadeOut(fadeOutTime);
        }
    }
}
