/*
 * Confirmation dialog for lowering an equipment rank or resetting a robot. ShowEquip and ShowRobot
 * first clear both modes, then store the current item and its preview target and fill the refund
 * list from the pooled award items. OnClickRankDown acts on whichever mode is set, checking
 * equipment first. It closes this dialog and the matching detail UI, and for equipment it also
 * opens the result UI with the refunds collected in mPropsCache.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentRankDown : DYBaseUI
    {
        private ItemIconNode mEquipNodeNow;
        private ItemIconNode mEquipNodeTarget;
        private EquipInfo mEquipNow;
        /// <summary>
        /// Preview only. The real change is made by the equipment or robot manager when the button
        /// is pressed.
        /// </summary>
        private EquipInfo mEquipTarget;
        private RobotInfo mRobotNow;
        private RobotInfo mRobotTarget;
        /// <summary>
        /// Reused on every click. It is cleared, passed by ref to RankDown to be filled, then
        /// handed to the result UI.
        /// </summary>
        private List<PropInfo> mPropsCache = new List<PropInfo>();

        [SerializeField] private RectTransform_Text_Container m_txt_title;
        [SerializeField] private RectTransform_Text_Container m_txt_tips;
        [SerializeField] private RectTransform_Button_Image_Container m_Close;
        [SerializeField] private RectTransform_Container m_equipnode;
        [SerializeField] private RectTransform_Container m_equipitme;
        [SerializeField] private RectTransform_Container m_equipitmeNew;
        [SerializeField] private RectTransform_Container m_Center;
        [SerializeField] private RectTransform_Container m_ScrollNode;
        [SerializeField] private RectTransform_Container m_Content;
        [SerializeField] private EquipmentRankDown.RectTransform_EquipmentRankDown_AwardItem_Container m_AwardItem;
        [SerializeField] private RectTransform_Button_Image_Container m_btnDowngrade;
        [SerializeField] private RectTransform_Text_Container m_txt_Downgrade;

        public RectTransform_Text_Container txt_title { get { return m_txt_title; } }
        public RectTransform_Text_Container txt_tips { get { return m_txt_tips; } }
        public RectTransform_Button_Image_Container Close { get { return m_Close; } }
        public RectTransform_Container equipnode { get { return m_equipnode; } }
        public RectTransform_Container equipitme { get { return m_equipitme; } }
        public RectTransform_Container equipitmeNew { get { return m_equipitmeNew; } }
        public RectTransform_Container Center { get { return m_Center; } }
        public RectTransform_Container ScrollNode { get { return m_ScrollNode; } }
        public RectTransform_Container Content { get { return m_Content; } }
        public EquipmentRankDown.RectTransform_EquipmentRankDown_AwardItem_Container AwardItem { get { return m_AwardItem; } }
        public RectTransform_Button_Image_Container btnDowngrade { get { return m_btnDowngrade; } }
        public RectTransform_Text_Container txt_Downgrade { get { return m_txt_Downgrade; } }

        protected override void OnInit()
        {
            mEquipNodeNow = DYUIResCfg.GetItemIconNode(m_equipitme.rectTransform);
            mEquipNodeTarget = DYUIResCfg.GetItemIconNode(m_equipitmeNew.rectTransform);
            m_btnDowngrade.SetOnClick(OnClickRankDown);
            m_Close.SetOnClick(base.TouchClose);
        }

        /// <summary>
        /// Clearing both modes matters because OnClickRankDown checks equipment first. Without it,
        /// a robot shown after an equipment would still trigger the equipment rank-down.
        /// </summary>
        private void OnBeforeShow()
        {
            mEquipNow = null;
            mEquipTarget = null;
            mRobotNow = null;
            mRobotTarget = null;
        }

        public void ShowEquip(EquipInfo equipInfo)
        {
            OnBeforeShow();
            mEquipNow = equipInfo;
            mEquipTarget = mEquipNow.GetAfterRankDown();

            UpdateViewEquip();
        }

        public void ShowRobot(RobotInfo robotInfo)
        {
            OnBeforeShow();
            mRobotNow = robotInfo;
            mRobotTarget = robotInfo.GetAfterReset();

            UpdateViewRobot();
        }

        private void UpdateViewEquip()
        {
            // Each mode sets its own title, tip and button text.
            m_txt_title.SetTips(3116);
            m_txt_tips.SetTips(3117);
            m_txt_Downgrade.SetTips(3118);

            ViewHelper.UpdateEquipIcon(mEquipNodeNow, mEquipNow);
            ViewHelper.UpdateEquipIcon(mEquipNodeTarget, mEquipTarget);
            // Sorts the returned list in place.
            List<PropInfo> props = mEquipNow.GetRankDownRefunds();
            props.Sort(SortFunc.PropEquipResetDefault);
            // Earlier refund views go back to the pool first, so GetInstance reuses them instead
            // of cloning more.
            m_AwardItem.CacheInstanceList();
            foreach (PropInfo prop in props)
            {
                // With ignoreSibling left false, each view is inserted right after the template,
                // so the children end up in reverse list order. Props A, B, C are laid out as C,
                // B, A.
                m_AwardItem.GetInstance().OnShow(prop);
            }
        }

        private void UpdateViewRobot()
        {
            m_txt_title.SetTips(3151);
            m_txt_tips.SetTips(3152);
            m_txt_Downgrade.SetTips(1278);

            ViewHelper.UpdateRobot(mEquipNodeNow, mRobotNow);
            ViewHelper.UpdateRobot(mEquipNodeTarget, mRobotTarget);
            // Robot refunds are shown in the order returned, with no sort.
            List<PropInfo> props = mRobotNow.GetResetRefund().GetProps();
            m_AwardItem.CacheInstanceList();
            foreach (PropInfo prop in props)
            {
                m_AwardItem.GetInstance().OnShow(prop);
            }
        }

        private void OnClickRankDown()
        {
            mPropsCache.Clear();
            if (mEquipNow != null)
            {
                // RankDown runs before any UI changes, so mPropsCache is already filled when the
                // result UI opens with it.
                Global.gApp.gSystemMgr.gEquipMgr.RankDown(mEquipNow, ref mPropsCache);
                base.TouchClose();
                Global.gApp.gUiMgr.CloseUI(DYUICfg.EquipmentDetailUI);
                Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentRankDownResult, mPropsCache);
            }
            else if(mRobotNow != null)
            {
                // The robot path opens no result UI and collects no refunds.
                Global.gApp.gSystemMgr.gRobotMgr.HandleReset(mRobotNow);
                base.TouchClose();
                Global.gApp.gUiMgr.CloseUI(DYUICfg.RobotDetailUI);
            }
        }

        /// <summary>
        /// Both icon nodes come from OnInit, so OnRelease assumes OnInit has run.
        /// </summary>
        protected override void OnRelease()
        {
            mEquipNodeNow.ReleaseNode();
            mEquipNodeTarget.ReleaseNode();
        }

        protected override void OnReleaseList()
        {
            AwardItem.ReleaseList();
        }

        #region Item

        /// <summary>
        /// Works the same way as the award-item pool in EquipmentFuseResultMultiUI, apart from the
        /// public handed-out list and the null check in ReleaseList.
        /// </summary>
        [Serializable]
        public class RectTransform_EquipmentRankDown_AwardItem_Container
        {
            /// <summary>
            /// Public but not serialized, so Unity never saves it with the object and it starts
            /// empty.
            /// </summary>
            [NonSerialized]
            public List<EquipmentRankDown_AwardItem> mCachedList = new List<EquipmentRankDown_AwardItem>();
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [UnityEngine.SerializeField]
            private EquipmentRankDown_AwardItem m_AwardItem;

            private Queue<EquipmentRankDown_AwardItem> mCachedInstances;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public EquipmentRankDown_AwardItem AwardItem { get { return m_AwardItem; } }

            public EquipmentRankDown_AwardItem GetInstance(bool ignoreSibling = false)
            {
                EquipmentRankDown_AwardItem value = null;
                if (mCachedInstances != null)
                {
                    while ((value == null || value.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        value = mCachedInstances.Dequeue();
                    }
                }

                if (value == null || value.Equals(null))
                {
                    value = GameObject.Instantiate(m_AwardItem);
                    value.InternalInit();
                }

                Transform template = m_AwardItem.transform;
                Transform trans = value.transform;
                trans.SetParent(template.parent);
                trans.localPosition = template.localPosition;
                trans.localRotation = template.localRotation;
                trans.localScale = template.localScale;
                if (!ignoreSibling)
                {
                    trans.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }
                else
                {
                    trans.SetAsLastSibling();
                }
                value.gameObject.SetActive(true);
                mCachedList.Add(value);
                return value;
            }

            public bool CacheInstance(EquipmentRankDown_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<EquipmentRankDown_AwardItem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<EquipmentRankDown_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (EquipmentRankDown_AwardItem instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (EquipmentRankDown_AwardItem instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                foreach (EquipmentRankDown_AwardItem instance in mCachedList)
                {
                    // Unity's != null also rejects destroyed objects, so entries destroyed
                    // elsewhere are skipped rather than released twice.
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        #endregion
    }
}
