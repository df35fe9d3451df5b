/*
 * Shows a popup for the robot pool activity. Init loads the effect, robot icon and background from
 * the current cycle config each time it runs. InitOnceInfo sets the title, the first
 * remaining-time text and the button handlers. Update keeps the timer current every frame. The
 * main button leaves through the system manager's DirectTo.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MELVILIX;

namespace MELVILIX
{
    public class RobotUpPoolTipsUI : DYBaseUI
    {
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            var activity = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.RobotUpPoolCycleItem;
            // Uses the first ShowEffect entry, so the config must have at least one.
            UiTools.GetEffect(activity.ShowEffect[0], m_bg.rectTransform);
            var imgPath = activity.ShowIcon;
            var spr = LoadSprite(imgPath, false);
            m_robotShowImg.SetSprite(spr, false);
            var imgPath1 = activity.ShowBg;
            m_bg.SetSprite(LoadSprite(imgPath1, false), false);
        }

        /// <summary>
        /// Rebuilds the layout after setting the texts, so the layout is sized to the new text.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_timeLeft.SetText(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetDt());
            m_titleTxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.RobotUpPoolCycleItem.ActivityTip));
            m_Btn.button.onClick.AddListener(OnClick);
            m_CloseBtn.SetOnClick(TouchClose);
            ChangeLanguage();
            UiTools.LayoutRebuild(transform.rectTransform());
        }
        /// <summary>
        /// Routes through DirectTo with id 10026 and false as the second argument.
        /// </summary>
        private void OnClick()
        {
            Global.gApp.gSystemMgr.DirectTo(10026, false);
        }

        /// <summary>
        /// Refreshes the remaining time each frame, as the draw-pool panel does.
        /// </summary>
        private void Update()
        {
            m_timeLeft.SetText(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetDt());
        }

        public RectTransform_Image_Container bg => m_bg;
        public RectTransform_Text_Container titleTxt => m_titleTxt;
        public RectTransform_Text_Container txt_timeLeft => m_txt_timeLeft;
        public RectTransform_Text_Container timeLeft => m_timeLeft;
        public RectTransform_Image_Container robotShowImg => m_robotShowImg;
        public RectTransform_Button_Image_Container Btn => m_Btn;
        public RectTransform_Button_Image_Container CloseBtn => m_CloseBtn;
        #region  Header Begin
        #region  Footer Begin
        [SerializeField]
        private RectTransform_Image_Container m_bg;
        [SerializeField]
        private RectTransform_Text_Container m_titleTxt;
        [SerializeField]
        private RectTransform_Text_Container m_txt_timeLeft;
        [SerializeField]
        private RectTransform_Text_Container m_timeLeft;
        [SerializeField]
        private RectTransform_Image_Container m_robotShowImg;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn;
        [SerializeField]
        private RectTransform_Button_Image_Container m_CloseBtn;
        protected override void OnReleaseList()
        {
        }
        #endregion  Footer End
        #endregion  Header End
    }
}
