/*
 * Shows the music, sound-effect and vibration settings as pairs of buttons and opens the language
 * and gift-code windows. Each settings click writes one value to Global.gApp.gAudioSource, then
 * FlushSoundState reads all three values back. The visible button of every pair therefore follows
 * the stored value, not the last click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Settings window from the main screen's function list: music, sound and vibration switches
    /// (the same pairs as the pause screen), the language and gift-code windows.
    /// </summary>
    public class GameConfigUI : DYBaseUI
    {
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;

        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnmusicOff;
        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnmusicOn;
        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnvolOff;
        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnvolOn;
        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnVibeOff;
        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnVibeOn;

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_language;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_giftCode;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
            // Runs on every Init, so the pairs match whatever gAudioSource holds now rather than
            // the values from the last time this window was open.
            FlushSoundState();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // The two buttons of each pair get opposite handlers, and only one of a pair is active
            // at a time, so a click always flips that setting.
            m_btn_close.button.onClick.AddListener(TouchClose);

            m_BtnmusicOff.button.onClick.AddListener(OnClickMusicOff);
            m_BtnmusicOn.button.onClick.AddListener(OnClickMusicOn);
            m_BtnvolOff.button.onClick.AddListener(OnClickAudioOff);
            m_BtnvolOn.button.onClick.AddListener(OnClickAudioOn);
            m_BtnVibeOff.button.onClick.AddListener(OnClickVibeOff);
            m_BtnVibeOn.button.onClick.AddListener(OnClickVibeOn);

            m_btn_language.button.onClick.AddListener(OnClickLanguage);
            m_btn_giftCode.button.onClick.AddListener(OnClickGiftCode);
        }

        private void OnClickLanguage()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.LanguageUI);
        }

        private void OnClickGiftCode()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.GiftCodeUI);
        }

        /// <summary>
        /// As on the pause screen, the "Off" button is shown while the value is not 1 and writes
        /// 1; the "On" button is shown while it is 1 and writes 0.
        /// </summary>
        private void OnClickMusicOff()
        {
            Global.gApp.gAudioSource.BGMVolum = 1f;
            FlushSoundState();
        }

        private void OnClickMusicOn()
        {
            // Writing 0 and refreshing brings back the button that writes 1, so the same two
            // buttons toggle the setting back and forth.
            Global.gApp.gAudioSource.BGMVolum = 0f;
            FlushSoundState();
        }

        private void OnClickAudioOff()
        {
            Global.gApp.gAudioSource.AudioVolum = 1f;
            FlushSoundState();
        }

        private void OnClickAudioOn()
        {
            Global.gApp.gAudioSource.AudioVolum = 0f;
            FlushSoundState();
        }

        private void OnClickVibeOff()
        {
            Global.gApp.gAudioSource.Vibe = 1;
            FlushSoundState();
        }

        private void OnClickVibeOn()
        {
            Global.gApp.gAudioSource.Vibe = 0;
            FlushSoundState();
        }

        private void FlushSoundState()
        {
            // The tests are exact: a volume of 0.5 is not 1, so it shows the Off button, and
            // clicking that sets the volume to exactly 1.
            var isMusicOne = Global.gApp.gAudioSource.BGMVolum == 1f;
            var isAudioOne = Global.gApp.gAudioSource.AudioVolum == 1f;
            var isVibeOne = Global.gApp.gAudioSource.Vibe == 1;

            // Each pair gets opposite states, so exactly one of its buttons is active; with
            // BGMVolum at 0, m_BtnmusicOff shows and m_BtnmusicOn hides.
            m_BtnmusicOff.gameObject.SetActive(!isMusicOne);
            m_BtnmusicOn.gameObject.SetActive(isMusicOne);
            m_BtnvolOff.gameObject.SetActive(!isAudioOne);
            m_BtnvolOn.gameObject.SetActive(isAudioOne);
            m_BtnVibeOff.gameObject.SetActive(!isVibeOne);
            m_BtnVibeOn.gameObject.SetActive(isVibeOne);
        }
    }
}
