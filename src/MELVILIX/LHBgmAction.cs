/*
 * Plays and stops background music on one AudioSource and leaves fades to DYBGMFade. Empty track
 * names are ignored. When BGM volume is near zero or no fade time is given, the track switches at
 * once instead of fading. PlayBGMImp loads the clip by name, loops it and sets the volume to
 * BGMVolum times the scale. StopBGMImp releases the clip through Addressables before clearing it
 * and stopping the source.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace MELVILIX
{
    public class LHBGMAction
    {
        AudioSource m_BGMAudioSource = null;
        AudioSourceController m_AudioSourceController = null;
        DYBGMFade m_BGMFade = null;

        public LHBGMAction(AudioSourceController ctroller, AudioSource audioSource)
        {
            m_AudioSourceController = ctroller;
            m_BGMAudioSource = audioSource;

            m_BGMFade = new DYBGMFade(audioSource);
        }

        public AudioSource GetAudioSource()
        {
            return m_BGMAudioSource;
        }

        public void ZMWave_PlayBGM(string bgmName, float fadeOutTime, float fadeInTime, float audioScale = 1f)
        {
            if (string.IsNullOrEmpty(bgmName)) return;
            // With BGM muted a fade would be silent anyway, so the track is switched at once.
            if(m_AudioSourceController.BGMVolum <= 0.001f)
            {
                PlayBGMImp(bgmName, audioScale);
                return;
            }

            m_BGMFade.FadeOutIn(fadeOutTime, fadeInTime, bgmName, PlayBGMImp);
        }

        public void ZMWave_PlayBGM(string bgmName, float fadeInTime, float audioScale)
        {
            if (string.IsNullOrEmpty(bgmName)) return;
            if (fadeInTime < 0.001f || m_AudioSourceController.BGMVolum <= 0.001f)
            {
                PlayBGMImp(bgmName, audioScale);
            }
            else
            {
                // Starts at volume 0 so FadeIn has the full range to raise.
                PlayBGMImp(bgmName, 0);
                m_BGMFade.FadeIn(fadeInTime);
            }     
        }

        public void StopBGM(float fadeOutTime)
        {
            // Stops at once when the fade time is tiny, BGM is muted or nothing is playing;
            // otherwise it only fades out, and that path does not call StopBGMImp or release the
            // clip.
            if(fadeOutTime <= 0.001f || m_AudioSourceController.BGMVolum < 0.001f || !m_BGMAudioSource.isPlaying)
            {
                StopBGMImp();
                return;
            }

            m_BGMFade.FadeOutIn(fadeOutTime);
        }

        private void PlayBGMImp(string bgnName, float audioScale)
        {
            m_BGMAudioSource.clip = Global.gApp.gResMgr.LoadAudioClip(bgnName, false);
            m_BGMAudioSource.loop = true;
            m_BGMAudioSource.volume = m_AudioSourceController.BGMVolum * audioScale;
            m_BGMAudioSource.Play();
        }

        private void StopBGMImp()
        {
            if (m_BGMAudioSource.clip != null)
            {
                // The clip loaded by PlayBGMImp is released through Addressables before the
                // reference is dropped.
                Addressables.Release(m_BGMAudioSource.clip);
            }
            m_BGMAudioSource.clip = null;
            m_BGMAudioSource.Stop();
        }
    }
}
