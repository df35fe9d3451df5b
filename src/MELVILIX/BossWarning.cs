/*
 * Pauses the battle and plays the warning sound when opened, then shows either the warning banner
 * or the boss closeup. Update hides the banner after 1.8 s and closes the window once the closeup
 * animation's length has elapsed. CloseUI resumes the battle.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MELVILIX
{
    public class BossWarning : DYBaseUI
    {
        /// <summary>
        /// Time since the window started updating; it only drives hiding the warning banner.
        /// </summary>
        float m_Time;
        float m_ShowTime;
        float m_ShowEndTime;

        [SerializeField] RectTransform_Container m_warning;
        [SerializeField] RectTransform_Container m_closeup;
        [SerializeField] RectTransform_Image_Container m_icon;
        [SerializeField] RectTransform_Text_Container m_bossName;

        public RectTransform_Container warning { get { return m_warning; } }
        public RectTransform_Container closeup { get { return m_closeup; } }
        public RectTransform_Image_Container icon { get { return m_icon; } }
        public RectTransform_Text_Container bossName { get { return m_bossName; } }

        /// <summary>
        /// The battle stays paused until CloseUI resumes it.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
            m_closeup.SetActive(false);

            AddTouchMask();

            Global.gApp.CurBattleScene.Pause();
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Warning_Clip, DYAudioType.DYUnPauseAudio, 1f);
        }
        public void ShowWaning()
        {
            warning.SetActive(true);
            closeup.SetActive(false);
        }
        /// <summary>
        /// Must be called before the first Update: until then m_ShowEndTime is 0, so the first
        /// frame closes the window. It restarts the close timer with the closeup clip's length and
        /// fills in the boss name and icon.
        /// </summary>
        public void ShowMonsterInfo(DYAIMonster monster)
        {
            m_ShowTime = 0f;
            m_ShowEndTime = GetAnimDuration();
            warning.SetActive(false);
            closeup.SetActive(true);
            bossName.SetText(UiTools.Localize(monster.MonsterItem.nameID));
            icon.SetSprite(LoadSprite(monster.MonsterItem.icon), false);
        }

        private void Update()
        {
            m_Time += Time.deltaTime;
            m_ShowTime += Time.deltaTime;
            // Runs every frame after 1.8 s, but hiding an already hidden banner changes nothing.
            if (m_Time >= 1.8f)
            {
                warning.SetActive(false);
            }
            if (m_ShowTime >= m_ShowEndTime)
            {
                TouchClose();
                // Resetting the elapsed time prevents TouchClose from firing on every following
                // frame.
                m_ShowTime = 0f;
            }
        }

        protected override void CloseUI()
        {
            base.CloseUI();
            Global.gApp.CurBattleScene.Resume();
        }

        protected override void OnReleaseList()
        {
        }

        /// <summary>
        /// Returns the length of the closeup's Animation clip, or 0 when the closeup has no
        /// Animation component, in which case the window closes on the next Update.
        /// </summary>
        private float GetAnimDuration()
        {
            var clip = m_closeup.gameObject.GetComponent<Animation>();
            if (clip != null)
            {
                return clip.clip.length;
            }
            return 0f;
        }
    }
}
