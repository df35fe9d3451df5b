using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Settings window from the main screen's function list: music, sound and vibration switches
    /// (the same pairs as the pause screen), the language and gift-code windows, and the player's
    /// id and the game version.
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

        [SerializeField]
        private RectTransform_Text_Container m_txt_uid;
        [SerializeField]
        private RectTransform_Text_Container m_txt_version;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
            FlushSoundState();
            m_txt_uid.text.text = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            m_txt_version.text.text = Application.version;
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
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
            var isMusicOne = Global.gApp.gAudioSource.BGMVolum == 1f;
            var isAudioOne = Global.gApp.gAudioSource.AudioVolum == 1f;
            var isVibeOne = Global.gApp.gAudioSource.Vibe == 1;

            m_BtnmusicOff.gameObject.SetActive(!isMusicOne);
            m_BtnmusicOn.gameObject.SetActive(isMusicOne);
            m_BtnvolOff.gameObject.SetActive(!isAudioOne);
            m_BtnvolOn.gameObject.SetActive(isAudioOne);
            m_BtnVibeOff.gameObject.SetActive(!isVibeOne);
            m_BtnVibeOn.gameObject.SetActive(isVibeOne);
        }

        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }
        public RectTransform_Button_Image_Container BtnmusicOff { get { return m_BtnmusicOff; } }
        public RectTransform_Button_Image_Container BtnmusicOn { get { return m_BtnmusicOn; } }
        public RectTransform_Button_Image_Container BtnvolOff { get { return m_BtnvolOff; } }
        public RectTransform_Button_Image_Container BtnvolOn { get { return m_BtnvolOn; } }
        public RectTransform_Button_Image_Container BtnVibeOff { get { return m_BtnVibeOff; } }
        public RectTransform_Button_Image_Container BtnVibeOn { get { return m_BtnVibeOn; } }
        public RectTransform_Button_Image_Container btn_language { get { return m_btn_language; } }
        public RectTransform_Button_Image_Container btn_giftCode { get { return m_btn_giftCode; } }
        public RectTransform_Text_Container txt_uid { get { return m_txt_uid; } }
        public RectTransform_Text_Container txt_version { get { return m_txt_version; } }
    }
}
