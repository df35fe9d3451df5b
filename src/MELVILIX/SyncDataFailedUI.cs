/*
 * Shows the dialog for a failed data sync. Retry closes the dialog and asks the system manager to
 * sync again, and Exit closes it and quits the game. The nested container classes hold references
 * assigned in the Unity inspector and expose them through read-only properties. The close
 * container is exposed through the Close property, but this class binds no handler to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
    public class SyncDataFailedUI : DYBaseUI
    {
        [SerializeField] private RectTransform_Button_Image_Container m_Close;   //关闭容器
        [SerializeField] private RectTransform_Text_Container m_confirmtxt;    //label文本
        [SerializeField] private RectTransform_Button_Image_Container m_ExitBtn;   //退出按钮容器
        [SerializeField] private RectTransform_Button_Image_Container m_RetryBtn;   //重试按钮容器

        //重写初始化
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            Global.Log("LoginFailed Retry ======");
            //绑定重试和退出按钮
            m_RetryBtn.button.onClick.AddListener(OnRetry);
            m_ExitBtn.button.onClick.AddListener(OnExit);
            base.ChangeLanguage();
        }

        //点击重试按钮
        private void OnRetry()
        {
            // The dialog closes before the sync request is sent again.
            TouchClose();
            //再次调用请求玩家数据协议
            Global.gApp.gSystemMgr.ReySyncData();
        }
        //点击退出按钮
        private void OnExit()
        {
            TouchClose();
            // As with Retry, the dialog is closed before quitting.
            Global.QuitGame();
        }


        /// <summary>
        /// These read-only properties return the serialized fields and never create or look up
        /// anything.
        /// </summary>
        public RectTransform_Button_Image_Container Close
        {
            get
            {
                return m_Close;
            }
        }
        public RectTransform_Text_Container confirmtxt
        {
            get
            {
                return m_confirmtxt;
            }
        }
        public RectTransform_Button_Image_Container ExitBtn
        {
            get
            {
                return m_ExitBtn;
            }
        }
        public RectTransform_Button_Image_Container RetryBtn
        {
            get
            {
                return m_RetryBtn;
            }
        }

        /// <summary>
        /// Marked Serializable so Unity stores these private fields with the prefab and shows them
        /// in the inspector.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Button m_button;
            [SerializeField] private Image m_image;

            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }
            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }
            public Button button
            {
                get
                {
                    return m_button;
                }
            }
            public Image image
            {
                get
                {
                    return m_image;
                }
            }
        }

        /// <summary>
        /// Same pattern as the button container, but holding a Text instead of a Button and an
        /// Image.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Text m_text;

            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }
            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }
            public Text text
            {
                get
                {
                    return m_text;
                }
            }
        }
    }
}
