/*
 * Robot detail window that hosts only a RobotLevelUp view under PanelRoot. ShowRobot creates,
 * initializes and shows that view for the given robot, and CloseUI releases it before the base
 * close.
 */
using UnityEngine;
using MELVILIX.DataMgr;
using UnityEngine.UI;

namespace MELVILIX
{
	public class ItemRobotDetailUI : DYBaseUI
	{

		private RobotInfo mRobot;
		private RobotLevelUp mViewLevelUp;

		[SerializeField]
		private RectTransform_Button_Image_Container m_MaskBg;
		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_close;
		[SerializeField]
		private RectTransform_Container m_PanelRoot;

		protected override void OnInit()
		{
			m_btn_close.SetOnClick(ClickClose);
		}

		public void ShowRobot(RobotInfo robot)
		{
			mRobot = robot;
			// A new view is created on each ShowRobot call, and OnNodeShow here gets an extra true
			// argument that RobotDetailUI does not pass.
			mViewLevelUp = MELVILIX.ResId.GetRobotLevelUp(m_PanelRoot.rectTransform);
			mViewLevelUp.OnNodeInit();
			mViewLevelUp.OnNodeShow(mRobot, true);
			LayoutRebuild();
		}

        protected override void CloseUI()
        {
			// Skipped when ShowRobot was never called.
			if (mViewLevelUp != null)
			{
				mViewLevelUp.OnNodeRelease();
			}
			base.CloseUI();
        }

        private void ClickClose()
		{
			TouchClose();	
		}

		public RectTransform_Button_Image_Container MaskBg { get { return m_MaskBg; } }

		public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }

		public RectTransform_Container PanelRoot { get { return m_PanelRoot; } }

        protected override void OnReleaseList()
        {

        }
    }
}
