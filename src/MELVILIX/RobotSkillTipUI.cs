/*
 * Shows a robot skill's CiTiao group in one of two modes that share a single group node.
 * ShowMaskRobotSkill shows the skill's maskable group with all five slots active and the lock
 * button, and holding a slot pops up a tip. ShowGetImmediatelyRobotSkill searches the game data
 * for the group holding the skill's CiTiao, activates only that slot, and shows the selected
 * CiTiao's name and description in a fixed panel. Each mode moves the shared node under its own
 * container and toggles the matching panel. The lock button passes the skill's mask state to the
 * robot manager and redraws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class RobotSkillTipUI : DYBaseUI
    {
        /// <summary>
        /// Created once in OnInit; both show methods reparent it, so the one called last decides
        /// where it is drawn.
        /// </summary>
        private CiTiaoGroupNode mCiTiaoGroupNode;
        
        private RobotSkillInfo mSkillInfo;
        private CiTiaoGroup mCiTiaoGroup;

        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;
        [SerializeField]
        private RectTransform_Container m_citiao1;
        [SerializeField]
        private RectTransform_Container m_citiaoGroup;
        [SerializeField]
        private RectTransform_Container m_SkillTipsNode;
        [SerializeField]
        private RectTransform_Image_Container m_SkillTipsLockNode;
        [SerializeField]
        private RectTransform_Text_Container m_BuffTipsTitle;
        [SerializeField]
        private RectTransform_Text_Container m_BuffTipsDec;
        [SerializeField]
        private RectTransform_Button_Image_Container m_bg_btn;
        [SerializeField]
        private RectTransform_Image_Container m_bg_btnunlock;
        [SerializeField]
        private RectTransform_Text_Container m_btntip;
        [SerializeField]
        private RectTransform_Button_Image_Container m_lockicon;
        [SerializeField]
        private RectTransform_Image_Container m_unlockicon;
        [SerializeField]
        private RectTransform_Container m_citiao2;
        [SerializeField]
        private RectTransform_Text_Container m_citiaoTitle;
        [SerializeField]
        private RectTransform_Text_Container m_citiaoDec;
        [SerializeField]
        private RectTransform_Container m_citiao_group;

        protected override void OnInit()
        {
            mCiTiaoGroup = new CiTiaoGroup();
            
            mCiTiaoGroupNode = ResId.GetCiTiaoGroupNode(this.m_citiaoGroup.rectTransform);
            
            this.m_Close.SetOnClick(this.TouchClose);
            this.m_bg_btn.SetOnClick(OnClickLock);
            
            // The pop-up tip stays hidden until a slot is pressed in mask mode.
            m_SkillTipsNode.SetActive(false);
        }

        // 显示可屏蔽的自定义机器人技能
        public void ShowMaskRobotSkill(RobotSkillInfo robotSkillInfo)
        {
            // Both show methods rely on OnInit having created mCiTiaoGroup and the group node.
            mSkillInfo = robotSkillInfo;
            
            mCiTiaoGroup.Init(mSkillInfo.GetMaskCiTiaoGroupId());
            
            m_citiao1.SetActive(true);
            m_citiao2.SetActive(false);
            m_bg_btn.SetActive(true);
            // Passing false keeps the node's local layout, not its world position, when it moves
            // between the two containers.
            mCiTiaoGroupNode.transform.SetParent(m_citiaoGroup.rectTransform, false);
            
            UpdateCiTiaoMaskView();
        }
        
        // 显示立刻激活的技能
        public void ShowGetImmediatelyRobotSkill(RobotSkillInfo robotSkillInfo)
        {
            mSkillInfo = robotSkillInfo;
            
            int ciTiaoId = mSkillInfo.GetCiTiaoId();
            // Stays 0 if no group qualifies, and mCiTiaoGroup is then initialized with 0.
            int citiaoGroupId = 0;
            var allGroupItem = Global.gApp.gGameData.CitiaoGroupDataN.items;
            // Every group is scanned without stopping early, so if several qualify the last one in
            // data order wins: if groups A then B both list the skill's CiTiao id and neither has
            // a logo item, citiaoGroupId ends as B's id.
            foreach (var groupItem in allGroupItem)
            {
                bool hasCustomSkill = false;
                // A group containing any existing CiTiao item with logo > 0 is never chosen, even
                // if it lists the skill's CiTiao id.
                foreach (var itemId in groupItem.citiaoitems)
                {
                    var citiaoItem = Global.gApp.gGameData.CitiaoDataN.Get(itemId);
                    if (citiaoItem && citiaoItem.logo > 0)
                    {
                        hasCustomSkill = true;
                        break;
                    }
                }
                
                foreach (var itemId in groupItem.citiaoitems)
                {
                    if (itemId == ciTiaoId && !hasCustomSkill)
                    {
                        citiaoGroupId = groupItem.id;
                        break;
                    }
                }
            }
            
            mCiTiaoGroup.Init(citiaoGroupId);
            
            m_citiao1.SetActive(false);
            m_citiao2.SetActive(true);
            m_bg_btn.SetActive(false);
            mCiTiaoGroupNode.transform.SetParent(m_citiao_group.rectTransform, false);
            
            UpdateCiTiaoGetImmediately();
        }
        
        private void UpdateCiTiaoGetImmediately()
        {
            ViewHelper.UpdateCiTiaoGroup(mCiTiaoGroupNode, mCiTiaoGroup);
            mCiTiaoGroupNode.SetOnClickCiTiao(OnClickCiTiao);
            
            // Only the slot of the skill's own CiTiao is active, and it starts selected, so the
            // panel opens on that CiTiao's text.
            int index = mCiTiaoGroup.GetIndex(mSkillInfo.GetCiTiaoId());
            mCiTiaoGroupNode.SetActive(mCiTiaoGroup, new List<int>{ index });
            UpdateCiTiaoInfo(index);
        }
        
        private void UpdateCiTiaoMaskView()
        {
            // IsMask is true when the CiTiao id is absent from the manager's mask list; then the
            // unlock icon and its background show, the lock icon hides and the button text
            // switches.
            bool isMask = IsMask(mSkillInfo);
            this.m_lockicon.SetActive(!isMask);
            this.m_unlockicon.SetActive(isMask);
            this.m_bg_btnunlock.SetActive(isMask);
            
            ViewHelper.UpdateCiTiaoGroup(mCiTiaoGroupNode, mCiTiaoGroup);
            // Here slots respond to press and release, showing the pop-up tip only while a slot is
            // held.
            mCiTiaoGroupNode.SetActive(mCiTiaoGroup, new List<int>{ 0, 1, 2, 3, 4 });
            mCiTiaoGroupNode.SetOnPressCiTiao(OnPressCiTiaoStart, OnPressCiTiaoEnd);
            
            this.m_btntip.SetTips(isMask ? 3163 : 3162);
        }

        private void OnClickCiTiao(int index)
        {
            UpdateCiTiaoInfo(index);
        }

        private void OnPressCiTiaoStart(int index)
        {
            CiTiaoIconNode node = mCiTiaoGroupNode.GetNode(index);
            
            m_SkillTipsNode.SetActive(true);
            // The tip is moved to the pressed slot's world position before its text is filled.
            m_SkillTipsNode.rectTransform.position = node.transform.position;

            CiTiaoInfo tiaoInfo = mCiTiaoGroup.GetCiTiao(index);
            m_BuffTipsTitle.SetText(tiaoInfo.GetNameFormat());
            m_BuffTipsDec.SetText(tiaoInfo.GetDesc());
            
            // Rebuilds the description's layout right after its text changes, so the tip's size
            // follows the new text.
            UiTools.LayoutRebuild(m_BuffTipsDec.rectTransform);
        }

        private void OnPressCiTiaoEnd()
        {
            m_SkillTipsNode.SetActive(false);
        }
        
        private void UpdateCiTiaoInfo(int index)
        {
            mCiTiaoGroupNode.SetSelect(index);
            
            CiTiaoInfo tiaoInfo = mCiTiaoGroup.GetCiTiao(index);
            // A null CiTiao for the index leaves the previous title and description in place,
            // though the selection still moves.
            if (tiaoInfo != null)
            {
                m_citiaoTitle.SetText(tiaoInfo.GetNameFormat());
                m_citiaoDec.SetText(tiaoInfo.GetDesc());
            }
        }
        
        private void OnClickLock()
        {
            // Without a maskable group the click changes nothing but still redraws; otherwise
            // HandleCiTiaoMask receives the state read before the click, and the redraw below
            // reads the state from the manager again.
            if (mSkillInfo.IsMaskCiTiaoGroup())
            {
                bool isMask = IsMask(mSkillInfo);
                UiTools.Tips(isMask ? 3173 : 3174);
                Global.gApp.gSystemMgr.gRobotMgr.HandleCiTiaoMask(mSkillInfo.GetCiTiaoId(), isMask);
            }

            UpdateCiTiaoMaskView();
        }
        
        private bool IsMask(RobotSkillInfo skillInfo)
        {
            int ciTiaoId = skillInfo.GetCiTiaoId();
            // Reads the manager's list on every call, so the view reflects its latest state.
            return !Global.gApp.gSystemMgr.gRobotMgr.GetMaskCiTiaoGroup().Contains(ciTiaoId);
        }

        public RectTransform_Button_Image_Container Close
        {
            get { return m_Close; }
        }

        public RectTransform_Container citiao1
        {
            get { return m_citiao1; }
        }

        public RectTransform_Container citiaoGroup
        {
            get { return m_citiaoGroup; }
        }

        public RectTransform_Container SkillTipsNode
        {
            get { return m_SkillTipsNode; }
        }

        public RectTransform_Image_Container SkillTipsLockNode
        {
            get { return m_SkillTipsLockNode; }
        }

        public RectTransform_Text_Container BuffTipsTitle
        {
            get { return m_BuffTipsTitle; }
        }

        public RectTransform_Text_Container BuffTipsDec
        {
            get { return m_BuffTipsDec; }
        }

        public RectTransform_Button_Image_Container bg_btn
        {
            get { return m_bg_btn; }
        }

        public RectTransform_Image_Container bg_btnunlock
        {
            get { return m_bg_btnunlock; }
        }

        public RectTransform_Text_Container btntip
        {
            get { return m_btntip; }
        }

        public RectTransform_Button_Image_Container lockicon
        {
            get { return m_lockicon; }
        }

        public RectTransform_Image_Container unlockicon
        {
            get { return m_unlockicon; }
        }

        public RectTransform_Container citiao2
        {
            get { return m_citiao2; }
        }

        public RectTransform_Text_Container citiaoTitle
        {
            get { return m_citiaoTitle; }
        }

        public RectTransform_Text_Container citiaoDec
        {
            get { return m_citiaoDec; }
        }

        public RectTransform_Container citiao_group
        {
            get { return m_citiao_group; }
        }

        /// <summary>
        /// Nothing is pooled in this UI, so there is nothing to release.
        /// </summary>
        protected override void OnReleaseList()
        {
        }
    }
}
