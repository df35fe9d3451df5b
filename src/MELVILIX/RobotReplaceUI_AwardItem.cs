/*
 * Shows one selectable robot entry in the replace list. OnShow stores the robot and the selection
 * callback, draws the robot into an icon node built on this entry's own transform, and turns on
 * the selected mark when the robot's item id equals the selected robot's. Clicking either the icon
 * or the select button reports this entry's robot through the callback, which RobotReplaceUI
 * answers by redrawing the whole list.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class RobotReplaceUI_AwardItem : DYBaseResUI
    {
        private ItemIconNode mIconNode;
        
        private RobotInfo mRobotInfo;
        private Action<RobotInfo> mOnSelectCallback;

        [SerializeField]
        private RectTransform_Container m_robotitemicon;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_select;
        [SerializeField]
        private RectTransform_Button_Image_Container m_select;
        
        protected override void OnInit()
        {
            mIconNode = DYUIResCfg.GetItemIconNode(this.transform);
            
            this.mIconNode.SetOnClick(OnClickItem);
            this.m_btn_select.SetOnClick(OnClickItem);
        }
        
        public void OnShow(RobotInfo robotInfo, Action<RobotInfo> onSelectCallback, RobotInfo selectRobot)
        {
            mRobotInfo = robotInfo;
            mOnSelectCallback = onSelectCallback;
            
            UpdateView();
            
            // selectRobot must be non-null here; robots are matched by item id, not by reference.
            this.m_select.SetActive(robotInfo.GetItemId() == selectRobot.GetItemId());
        }
        
        private void UpdateView()
        {
            ViewHelper.UpdateRobot(mIconNode, mRobotInfo);
        }

        private void OnClickItem()
        {
            mOnSelectCallback?.Invoke(mRobotInfo);
        }

        public RectTransform_Container robotitemicon
        {
            get { return m_robotitemicon; }
        }

        public RectTransform_Button_Image_Container btn_select
        {
            get { return m_btn_select; }
        }

        public RectTransform_Button_Image_Container select
        {
            get { return m_select; }
        }
    }
}
