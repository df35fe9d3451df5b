/*
 * One tab button in RobotDetailUI's tab strip. OnShow stores the tab id and callback, toggles the
 * selected and unselected visuals against the current tab, and sets the name tip and the red
 * marker from the robot's level-up or rank-up availability. A click reports the stored id back
 * through the callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class RobotDetailUI_tab_node : DYBaseResUI
	{
		private int mTabId;
		private System.Action<int> mOnClickCallback;
		private RobotInfo mRobotInfo;

		[SerializeField]
		private RectTransform_Button_Image_Container m_selected;
		[SerializeField]
		private RectTransform_Image_Container m_Unselected;
		[SerializeField]
		private RectTransform_Text_Container m_tabName;
		[SerializeField]
		private RectTransform_Image_Container m_Red;

		protected override void OnInit()
		{
			// The listener is added only if a Button sits on this node's own transform.
			var button = transform.GetComponent<Button>();
			if (button)
			{
				button.AddOnClick(OnClickItem);
			}
		}

		public void OnShow(int tabId, int tabNow, RobotInfo robotInfo, System.Action<int> onClickCallback)
		{
			mTabId = tabId;
			mOnClickCallback = onClickCallback;
			mRobotInfo = robotInfo;
			m_selected.SetActive(tabId == tabNow);
			m_Unselected.SetActive(tabId != tabNow);
			// Ids other than LevelUp and RankUp leave the name and the red marker as they were.
			if (mTabId == RobotDetailUI.Tab.LevelUp)
			{
				m_tabName.SetTips(3032);
			}
			else if (mTabId == RobotDetailUI.Tab.RankUp)
			{
				m_tabName.SetTips(3040);
			}

			if (mTabId == RobotDetailUI.Tab.LevelUp)
			{
				m_Red.SetActive(mRobotInfo.IsAbleToLevelUp());
			}
			else if (mTabId == RobotDetailUI.Tab.RankUp)
			{
				m_Red.SetActive(mRobotInfo.IsAbleToRankUp());
			}		
		}

		private void OnClickItem()
		{
			// RobotDetailUI passes OnTabClick here, so a click switches to this tab.
			mOnClickCallback.Invoke(mTabId);
		}

		public RectTransform_Button_Image_Container selected { get { return m_selected; } }

		public RectTransform_Image_Container Unselected { get { return m_Unselected; } }

		public RectTransform_Text_Container tabName { get { return m_tabName; } }

		public RectTransform_Image_Container Red { get { return m_Red; } }
	}
}
