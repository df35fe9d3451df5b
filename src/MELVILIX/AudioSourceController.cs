/*
 * Runs game audio from one GameObject. InitAudio adds one AudioSource per common sound type, plus
 * a separate unpausable source and a BGM source, and builds the effect limiter and the BGM helper
 * around them. LoadData must run after InitAudio: it reads the saved volumes and pushes them
 * through the setters, which write to every channel and save the value again. One-shot sounds are
 * looked up by name through the resource manager and played on the channel for their type, and
 * they are skipped while the effect volume is zero. Music calls are passed to LHBGMAction, while
 * pause, resume and stop cover the common channels, the extra sources and the BGM source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace MELVILIX
{
    public class AudioSourceController : MonoBehaviour
    {
        /// <summary>
        /// One AudioSource per common DYAudioType, filled by InitAudio; DYUnPauseAudio has no entry
        /// here and is routed to m_UnPauseAudioSource instead.
        /// </summary>
        private Dictionary<DYAudioType, AudioSource> m_CommonAudioSource = new Dictionary<DYAudioType, AudioSource>(5);

        /// <summary>
        /// Plays DYUnPauseAudio sounds; ZMWave_Pause, ZMWave_Resume and ZMWave_Stop never touch it,
        /// so its sounds keep going while everything else is paused.
        /// </summary>
        private AudioSource m_UnPauseAudioSource = null;
        private AudioSource m_BGMAudioSource = null;

        private LHBGMAction m_BGMAction = null;

        private DYEfffectAction m_EfffectAction = null;

        /// <summary>
        /// Extra sources that follow the effect volume and pause, resume and stop with the common
        /// channels; DestroyLoopSource removes single entries and ZMWave_Stop clears the whole
        /// list.
        /// </summary>
        List<AudioSource> m_ExternAudio = new List<AudioSource>();

        private float audiovolum;
        private float bgmvolum;

        [Range(0, 1)]
        int mVibe = 1;

        public float AudioVolum
        {
            get { return audiovolum; }
            // Applies the value to every common channel, every extra source and the unpause
            // source, then saves it, so InitAudio must have run first or m_UnPauseAudioSource is
            // still null.
            set
            {
                audiovolum = value;

                foreach (var item in m_CommonAudioSource)
                {
                    item.Value.volume = value;
                }

                foreach (var item in m_ExternAudio)
                {
                    item.volume = value;
                }
                m_UnPauseAudioSource.volume = value;
                Global.gApp.gSystemMgr.gMiscMgr.SetFloatVal(GameConstVal.ZMWave_AudioVolum, value);
            } 
        }

        public float BGMVolum
        { 
            get { return bgmvolum; }
            // Writes the value straight to the BGM source, replacing the BGMVolum * audioScale
            // volume that LHBGMAction set when the track started, and saves it.
            set
            {
                bgmvolum = value;

                m_BGMAudioSource.volume = value;
                Global.gApp.gSystemMgr.gMiscMgr.SetFloatVal(GameConstVal.ZMWave_BGMVolum, value);
            }
        }

        public int Vibe
        {
            get
            {
                return mVibe;
            }
            set
            {
                mVibe = value;
                PlayerPrefs.SetInt("vibe_state", value);
            }
        }
        

        /// <summary>
        /// The body runs only while the map is empty, so a second call adds no duplicate
        /// components; the BGM helper and the fade code get the same BGM source that the pause and
        /// volume code use.
        /// </summary>
        public void InitAudio()
        {
            if (m_CommonAudioSource.Count == 0)
            {
                m_CommonAudioSource.Add(DYAudioType.DYGunAudio, gameObject.AddComponent<AudioSource>());
                m_CommonAudioSource.Add(DYAudioType.DYPropAudio, gameObject.AddComponent<AudioSource>());
                m_CommonAudioSource.Add(DYAudioType.DYUIAudio, gameObject.AddComponent<AudioSource>());
                m_CommonAudioSource.Add(DYAudioType.DYBulletAudio, gameObject.AddComponent<AudioSource>());
                m_CommonAudioSource.Add(DYAudioType.DYHitted, gameObject.AddComponent<AudioSource>());
                m_CommonAudioSource.Add(DYAudioType.DYEffect, gameObject.AddComponent<AudioSource>());

                m_UnPauseAudioSource = gameObject.AddComponent<AudioSource>();
                m_BGMAudioSource = gameObject.AddComponent<AudioSource>();
                // DYEfffectAction is a component on this object, and its clip map is only created
                // in Init, so Init has to follow AddComponent before any effect plays.
                m_EfffectAction = gameObject.AddComponent<DYEfffectAction>();
                m_EfffectAction.Init(this);
                m_BGMAction = new LHBGMAction(this, m_BGMAudioSource);
            }
        }

        /// <summary>
        /// Must follow InitAudio because the setters write to the channels. The reads pass 1 as
        /// the default, and the volume setters save the values straight back.
        /// </summary>
        public void LoadData()
        {
            AudioVolum = Global.gApp.gSystemMgr.gMiscMgr.GetFloatVal(GameConstVal.ZMWave_AudioVolum, 1f);
            BGMVolum = Global.gApp.gSystemMgr.gMiscMgr.GetFloatVal(GameConstVal.ZMWave_BGMVolum, 1f);
            // Assigned to the field rather than through Vibe, so loading does not write
            // PlayerPrefs again.
            mVibe = PlayerPrefs.GetInt("vibe_state", 1);
        }


        /// <summary>
        /// Plays on the channel chosen by audioType, with audioScale as the one-shot volume scale;
        /// a null clip or zero effect volume plays nothing.
        /// </summary>
        void ZMWave_PlayOneShot(AudioClip clip, DYAudioType audioType, float audioScale = 1f)
        {
            if (clip != null && AudioVolum > 0)
            {
                if (audioType != DYAudioType.DYUnPauseAudio)
                {
                    m_CommonAudioSource[audioType].PlayOneShot(clip, audioScale);
                }
                else 
                {
                    m_UnPauseAudioSource.PlayOneShot(clip, audioScale);
                }
            }
        }

        public void PlayReolad()
        {
            ZMWave_PlayOneShot(AudioConfig.GunReload, DYAudioType.DYGunAudio);
        }

        public void ZMWave_PlayOneShot(string clipName, DYAudioType audioType, float audioScale = 1f)
        {
            // The volume check comes before the load, so no clip is loaded while effects are
            // muted.
            if(AudioVolum > 0 && !string.IsNullOrEmpty(clipName))
            {
                AudioClip clip = Global.gApp.gResMgr.LoadAudioClip(clipName, true);
                ZMWave_PlayOneShot(clip, audioType, audioScale);
            }
        }

        /// <summary>
        /// Goes through DYEfffectAction, which caps how many copies of one clip may overlap; an
        /// allowed play ends up on the DYEffect channel through the string overload.
        /// </summary>
        public void ZMWave_PlayEffect(string clipName, float audioScale = 1f)
        {
            if (AudioVolum > 0 && !string.IsNullOrEmpty(clipName))
            {
                m_EfffectAction.PlayPlayOneShot(clipName, audioScale);
            }
        }

        public void ZMWave_PlayBGM(string bgnName, float fadeinTime = 0, float audioScale = 1)
        {
            m_BGMAction.ZMWave_PlayBGM(bgnName, fadeinTime, audioScale);
        }

        /// <summary>
        /// Starts the track with no fade, then attaches a DYAudoLoop to the BGM source's object
        /// through TryAddComponent and gives it the source and the track name.
        /// </summary>
        public void PlayBGMLoop(string bgnName, float audioScale = 1)
        {
            m_BGMAction.ZMWave_PlayBGM(bgnName, 0, audioScale);

            AudioSource audioSource = m_BGMAction.GetAudioSource();
            if (audioSource != null)
            {
                var audioLoop = audioSource.gameObject.TryAddComponent<DYAudoLoop>();
                audioLoop.Init(audioSource, bgnName);
            }
        }

        /// <summary>
        /// Fades the current track out and the new one in through DYBGMFade, unless BGM volume is
        /// near zero, in which case LHBGMAction switches at once.
        /// </summary>
        public void ZMWave_PlayBGM(string bgnName, float fadeOutTime, float fadeInTime, float audioScale = 1)
        {
            m_BGMAction.ZMWave_PlayBGM(bgnName, fadeOutTime, fadeInTime, audioScale);
        }

        public void StopBGM(float fadeOutTime = 0)
        {
            m_BGMAction.StopBGM(fadeOutTime);
        }

        /// <summary>
        /// A negative fadeSpeed, the default, stops and destroys the source at once; zero or more
        /// adds a DYAudioFadeOut that takes over the source. In both cases the source leaves
        /// m_ExternAudio, so later volume and pause calls skip it.
        /// </summary>
        public void DestroyLoopSource(AudioSource audioSource, float fadeSpeed = -1f)
        {
            if(audioSource != null)
            {
                if (fadeSpeed < 0)
                {
                    audioSource.Stop();
                    Global.gApp.gResMgr.DestroyObj(audioSource);
                }
                else 
                {
                    DYAudioFadeOut audioFadeOut = audioSource.gameObject.AddComponent<DYAudioFadeOut>();
                    audioFadeOut.SetAudio(audioSource, fadeSpeed);
                }

                m_ExternAudio.Remove(audioSource);
            }
        }

        public void CommonClickAutio()
        {
            ZMWave_PlayOneShot(AudioConfig.Main_Click, DYAudioType.DYUIAudio);
        }

        /// <summary>
        /// 切换背景音量
        /// </summary>
        public void RevertBGMVolum()
        {
            // Works on the global controller; anything above 0.2 counts as on and is muted, and
            // 0.2 or less goes to full, so 0.5 becomes 0 and 0.1 becomes 1.
            if(Global.gApp.gAudioSource.BGMVolum > 0.2f)
            {
                Global.gApp.gAudioSource.BGMVolum = 0f;
            }
            else
            {
                Global.gApp.gAudioSource.BGMVolum = 1f;
            }
        }

        /// <summary>
        /// 切换声音音量
        /// </summary>
        public void RevertAudioVolum()
        {
            // Uses the same 0.2 threshold as RevertBGMVolum, but for the effect volume.
            if (Global.gApp.gAudioSource.AudioVolum > 0.2f)
            {
                Global.gApp.gAudioSource.AudioVolum = 0f;
            }
            else
            {
                Global.gApp.gAudioSource.AudioVolum = 1f;
            }
        }

        #region 外部方法


        public void ZMWave_Pause(bool pauseBGM = true)
        {
            foreach (var item in m_CommonAudioSource)
            {
                if(item.Value != null) item.Value.Pause();
            }

            foreach (var item in m_ExternAudio)
            {
                if (item != null) item.Pause();
            }

            // With pauseBGM false the music keeps playing while effects are paused.
            if(pauseBGM) m_BGMAudioSource.Pause();
        }

        public void ZMWave_Resume()
        {
            foreach (var item in m_CommonAudioSource)
            {
                if (item.Value != null) item.Value.UnPause();
            }

            foreach (var item in m_ExternAudio)
            {
                if (item != null) item.UnPause();
            }

            // Unpauses the BGM source whether or not ZMWave_Pause paused it.
            m_BGMAudioSource.UnPause();
        }

        public void ZMWave_Stop()
        {
            foreach (var item in m_CommonAudioSource)
            {
                if (item.Value != null) item.Value.Stop();
            }

            foreach (var item in m_ExternAudio)
            {
                if (item != null) item.Stop();
            }

            m_BGMAudioSource.Stop();
            // Cleared after stopping, so the stopped extra sources no longer follow volume or
            // pause calls.
            m_ExternAudio.Clear();
        }

        #endregion

    }
}
