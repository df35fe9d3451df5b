/*
 * Shows a dialog whose only bound action is Exit, which closes it and quits the game. Its nested
 * container classes repeat those in SyncDataFailedUI but are separate nested types, so the two
 * cannot be swapped. The close container and the label are exposed through properties, and this
 * class binds no handler to the close container.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
    public class UpAppUI : DYBaseUI
    {
        [SerializeField] private RectTransform_Button_Image_Container m_Close;   //关闭容器
        [SerializeField] private RectTransform_Text_Container m_confirmtxt;    //label文本
        [SerializeField] private RectTransform_Button_Image_Container m_ExitBtn;   //退出按钮容器

        //重写初始化
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            Global.Log("LoginFailed Retry ======");
            //绑定退出按钮
            m_ExitBtn.button.onClick.AddListener(OnExit);
            // The language pass runs after the base initialisation and the button binding.
            base.ChangeLanguage();
        }
        //点击退出按钮
        private void OnExit()
        {
            // The dialog closes before Global.QuitGame is called.
            TouchClose();
            Global.QuitGame();
        }


        /// <summary>
        /// These properties return the inspector-assigned references as they are, and may be null
        /// if the prefab leaves them unset.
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

        /// <summary>
        /// Marked Serializable so the private fields are saved with the prefab and can be filled in
        /// the Unity inspector.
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
        /// Groups a label's GameObject, RectTransform and Text so the dialog can reach all three
        /// through one serialized field.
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
