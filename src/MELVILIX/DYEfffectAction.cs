/*
 * Caps how many copies of one effect clip may play at once. DYEfffectAction keeps one ClipInfo per
 * clip name. Each play adds a DtInfo that counts down the clip length minus 0.1 s, and a play is
 * skipped while MaxCount of them are still counting. Update advances every ClipInfo by
 * BaseScene.GetDtTime. When a ClipInfo's last DtInfo ends, its callback removes the name from the
 * map, so the next play of that clip builds a new ClipInfo and loads the clip again.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 特殊音效表现队列
    /// </summary>
    class ClipInfo : IDYUpdate
    {
        public System.Action<string> OverAction = null;
        public DYSafeList<DtInfo> DtList;
        private float m_ClipLength = 0;
        private string m_ClipName = "";

        public int Count { get { return DtList.ZMWave_Count; } }

        public ClipInfo(float clipLength, string clipName, System.Action<string> action)
        {
            m_ClipLength = clipLength;
            m_ClipName = clipName;
            DtList = new DYSafeList<DtInfo>();
            OverAction = action;
        }

        private void RemoveKey(DtInfo dtInfo)
        {
            DtList.ZMWave_Remove(dtInfo);

            // When the last running copy finishes, the owner removes this clip's entry.
            if(Count <= 0)
            {
                OverAction?.Invoke(m_ClipName);
            }
        }

        public void AddClip()
        {
            // 0.1 s is taken off, so a 1.0 s clip frees its slot after 0.9 s.
            DtList.ZMWave_Add(new DtInfo() { OverAction = RemoveKey, Length = m_ClipLength - 0.1f });
        }

        public void DUpdate(float dt)
        {
            DtList.DUpdate(dt);
        }
    }

    class DtInfo : IDYUpdate
    {
        double m_CurTime = 0;
        public double Length = 0;
        public System.Action<DtInfo> OverAction = null;
        public void DUpdate(float dt)
        {
            m_CurTime += dt;

            // Fires on the tick that reaches Length and hands itself to the owner, which removes
            // it from the list.
            if (m_CurTime >= Length)
            {
                OverAction?.Invoke(this);
            }
        }
    }

    /// <summary>
    /// 音源控制脚本(主要是提供给无暂停音频类型的音频使用)
    /// </summary>
    public class DYEfffectAction : MonoBehaviour
    {
        /// <summary>
        /// Default limit of 3 overlapping copies per clip name.
        /// </summary>
        public int MaxCount = 3;

        private AudioSourceController m_Ctroller = null;

        DYSafeMap<string, ClipInfo> AudioMap = null;

        public void Init(AudioSourceController ctroller)
        {
            AudioMap = new DYSafeMap<string, ClipInfo>();
            m_Ctroller = ctroller;
        }

        public void PlayPlayOneShot(string clipName, float audioScale = 1)
        {
            try
            {
                // The clip is loaded here only to read its length for the ClipInfo; if loading
                // fails, no entry is made and the error below is logged.
                if (!AudioMap.ZMWave_ContainsKey(clipName))
                {
                    var clip = Global.gApp.gResMgr.LoadAudioClip(clipName, true);
                    if (clip != null)
                    {
                        ClipInfo info = new ClipInfo(clip.length, clipName, RemoveKey);
                        AudioMap.Add(clipName, info);
                    }
                }

                if (AudioMap.ZMWave_ContainsKey(clipName))
                {
                    // At the limit the play is dropped, not queued.
                    if (AudioMap[clipName].Count < MaxCount)
                    {
                        AudioMap[clipName].AddClip();
                        // Plays through the controller by name, which loads the clip again and
                        // checks the effect volume again.
                        m_Ctroller.ZMWave_PlayOneShot(clipName, DYAudioType.DYEffect);
                    }
                }
                else
                {
                    Debug.LogError(" PlayPlayOneShot  error ");
                }
            }
            catch (System.Exception ee)
            {
                Debug.LogError(" PlayPlayOneShot  error ee " + ee.Message);
            }
        }

        void RemoveKey(string clipName)
        {
            AudioMap.ZMWave_Remove(clipName);
        }

        void Update()
        {
            // AudioMap is created in Init, so Init must have run before the first Update.
            AudioMap.DUpdate(BaseScene.GetDtTime());
        }
    }
}
