/*
 * Plays a wall's destruction by swapping the intact model for the destroyed one, optionally
 * shaking the camera and playing a sound, then reporting completion through a callback.
 * PlayDestoryAni stores the callback before anything else, so every path, including the early
 * exits, ends in OnComplete invoking that stored callback. GetDestoryNode gives the destroyed
 * model's transform, or null when none is assigned.
 */
using System;
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    public class DYShockExitWallProgress : DYShockExitWall
    {
        [SerializeField] private GameObject m_Normal;
        [SerializeField] private GameObject m_Destory;
        [SerializeField] private string m_AniName;
        [SerializeField] private float m_AniTime;
        [SerializeField] private bool m_DontPlayShake;
        [SerializeField] private string m_DestoryAudio;
        [SerializeField] private float m_ShakeDelayTime;
        [SerializeField] private float m_ShakeTime = 0.5f;
        [SerializeField] private float m_ShakeAmp = 0.6f;

        /// <summary>
        /// Set by each PlayDestoryAni call; a later call replaces it, and a still-pending delay
        /// then fires the newer callback.
        /// </summary>
        private Action m_Callback;


        public void PlayDestoryAni(Action callback)
        {
            m_Callback = callback;

            // Without both models there is nothing to swap, so completion is reported at once
            // rather than leaving the caller waiting.
            if (m_Normal == null || m_Destory == null)
            {
                OnComplete();
                return;
            }

            m_Normal.SetActive(false);
            m_Destory.SetActive(true);

            if (!m_DontPlayShake)
            {
                Global.gApp.gShakeCompt.StartShake(m_ShakeDelayTime, m_ShakeTime, m_ShakeAmp);
            }

            var anim = m_Destory.GetComponentInChildren<Animator>();
            if (anim != null)
            {
                anim.Play(m_AniName);
                if (!string.IsNullOrEmpty(m_DestoryAudio))
                {
                    Global.gApp.gAudioSource.ZMWave_PlayOneShot(m_DestoryAudio, DYAudioType.DYEffect, 1f);
                }
                
                // Completion waits a fixed m_AniTime seconds on a component added to this object;
                // it does not watch the Animator, so timing depends only on that field.
                var delayCallBack = gameObject.AddComponent<DelayCallBack>();
                delayCallBack.SetAction(OnAniOver, m_AniTime, true);
            }
            else
            {
                // No Animator under the destroyed model: neither the animation nor the sound
                // plays, and completion fires immediately.
                OnComplete();
            }
        }


        public Transform GetDestoryNode()
        {
            if (m_Destory == null)
            {
                return null;
            }
            return m_Destory.transform;
        }


        private void OnAniOver()
        {
            OnComplete();
        }


        private void OnComplete()
        {
            m_Callback?.Invoke();
        }
    }
}
