/*
 * Login progress bar: values broadcast on the LoginProgress message set a target, and each frame
 * the shown fraction and percent text ease toward it. The bar's background stays hidden from setup
 * until the first progress value arrives. RegEvent adds or removes the message handler, so the bar
 * follows progress only while registered.
 */
using UnityEngine.UI;
using UnityEngine;

namespace MELVILIX
{
    public class LoginUI : DYBaseUI
    {
        /// <summary>
        /// Fraction shown on screen, moved toward m_DstProgress every frame. It is expected in 0 to
        /// 1, since the text multiplies it by 100.
        /// </summary>
        float m_CurProgress;
        float m_DstProgress;

        #region 需要在Unity编辑器中挂载的变量
        [SerializeField]
        RectTransform_Image_Container m_LVprogress_bg;
        [SerializeField]
        RectTransform_Image_Container m_LvProgressadvance;
        [SerializeField]
        RectTransform_Image_Container m_LvProgress;
        [SerializeField]
        RectTransform_Text_Container m_progress;

        #endregion

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            m_LVprogress_bg.gameObject.SetActive(false);
            
            ChangeLanguage();
        }

        void Update()
        {
            // Each frame covers 10 × deltaTime of the remaining gap. At 60 fps that is about a
            // sixth, so going from 0 toward 1 the bar reads about 0.17 after one frame. Mathf.Lerp
            // clamps that factor to 1, so a frame of 0.1 s or longer jumps straight to the target.
            m_CurProgress = Mathf.Lerp(m_CurProgress, m_DstProgress, 10f * Time.deltaTime);

            m_progress.text.text = EZMath.IDFloatToInt(m_CurProgress*100.0f).ToString()+"%";
            m_LvProgress.image.fillAmount = m_CurProgress;
        }

        void FressProgress(float progress)
        {
            // Showing the background here, not in Init, keeps the bar out of sight until progress
            // is first reported.
            m_LVprogress_bg.gameObject.SetActive(true);

            m_DstProgress = progress;
        }

        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            // The same call adds or removes the handler depending on addListener.
            Global.gApp.gMsgDispatcher.RegEvent<float>(MsgIds.LoginProgress, FressProgress, addListener);
        }

        #region 需要在Unity编辑器中绑定的成员

        /// <summary> 控件，容器 </summary>
        public RectTransform_Image_Container LVprogress_bg { get { return m_LVprogress_bg; } }
        /// <summary> 控件，进度条 </summary>
        public RectTransform_Image_Container LvProgressadvance { get { return m_LvProgressadvance; } }
        /// <summary> 控件，进度条 </summary>
        public RectTransform_Image_Container LvProgress { get { return m_LvProgress; } }
        /// <summary> 控件，进度条 </summary>
        public RectTransform_Text_Container progress { get { return m_progress; } }

        #endregion

        #region 实现脚本携带的内部类

        [System.Serializable]
        public class RectTransform_Image_Container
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
            Image m_image;
            /// <summary> 控件Image组件 </summary>
            public Image image { get { return m_image; } }

        }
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
