/*
 * One language option in the picker: it shows a language name in that language's font. When
 * clicked, it sets that language as current, broadcasts the change and closes the owning window.
 */
using UnityEngine.UI;
using UnityEngine;

namespace MELVILIX
{
    /// <summary> UI对象脚本：界面:LanguageUI，按钮，语言选项 </summary>
    public class LanguageUI_btn_Lan : DYBaseResUI
    {
        #region 需要在Unity编辑器中挂载的变量
        string m_LanguageKey;
        LanguageUI m_LanguageUI;
        [SerializeField]
        RectTransform_Text_Container m_txt_lan;

        #endregion

        /// <summary>
        /// Called by LanguageUI for each pooled or new clone. Owner, key, text, font and click
        /// handler are all overwritten, so a reused clone shows only the new entry.
        /// </summary>
        public void InitUi(LanguageUI languageUI, string languageName, string languageKey)
        {
            m_LanguageUI = languageUI;
            m_LanguageKey = languageKey;
            m_txt_lan.text.text = languageName;
            m_txt_lan.text.font = Global.gApp.gGameData.GetFont(languageKey);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            // Clearing runtime listeners first stops a reused clone from firing its old handler
            // along with the new one.
            gameObject.GetComponent<Button>()?.onClick.RemoveAllListeners();
            gameObject.GetComponent<Button>()?.onClick.AddListener(OnLanguageBtn);
        }

        void OnLanguageBtn()
        {
            // The language is stored before the broadcast so listeners reading it see the new
            // value. The window closes last.
            Global.gApp.gSystemMgr.gMiscMgr.Language = m_LanguageKey;
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.Language);
            m_LanguageUI.TouchClose();
        }

        #region 需要在Unity编辑器中绑定的成员

        /// <summary> 控件，语言文本 </summary>
        public RectTransform_Text_Container txt_lan { get { return m_txt_lan; } }
        #endregion

        #region 实现脚本携带的内部类

        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            GameObject m_GameObject;
            /// <summary> 控件所挂载物体 </summary>
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            RectTransform m_rectTransform;
            /// <summary> 控件RectTransform组件 </summary>
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            Text m_text;
            /// <summary> 控件Text组件 </summary>
            public Text text { get { return m_text; } }

        }

        #endregion
    }
}
