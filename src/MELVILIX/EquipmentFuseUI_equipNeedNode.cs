/*
 * Shows one required-material slot in the fuse screen. OnShow receives an EquipCostInfo. If a prop
 * already fills the slot it shows that prop's icon, and otherwise it shows a preview of the
 * required rank, icon, S mark and stars. Clicking a filled slot broadcasts the same prop-selection
 * message that a list cell sends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MELVILIX
{
    public class EquipmentFuseUI_equipNeedNode : DYBaseResUI
    {
        /// <summary>
        /// Created once in OnInit, and its click goes to OnClickItem.
        /// </summary>
        private ItemIconNode mIconNode;
        /// <summary>
        /// Created lazily the first time a cost needs stars, then reused.
        /// </summary>
        private ItemStar mItemStar;
        /// <summary>
        /// The prop filling the slot the last time it was drawn, or null if the slot was empty.
        /// </summary>
        private PropInfo mPropInfo;

        [SerializeField] private RectTransform_Container m_equipitempreview;
        [SerializeField] private RectTransform_Image_Container m_itempreviewQua;
        [SerializeField] private RectTransform_Image_Container m_itemicon;
        [SerializeField] private RectTransform_Image_Container m_s;
        [SerializeField] private RectTransform_Container m_equipitemN;
        [SerializeField] private RectTransform_Image_Container m_equipitemNnode;
        [SerializeField] private RectTransform_Container m_fx_xuanzhong;

        public RectTransform_Container equipitempreview { get { return m_equipitempreview; } }
        public RectTransform_Image_Container itempreviewQua { get { return m_itempreviewQua; } }
        public RectTransform_Image_Container itemicon { get { return m_itemicon; } }
        public RectTransform_Image_Container s { get { return m_s; } }
        public RectTransform_Container equipitemN { get { return m_equipitemN; } }
        public RectTransform_Image_Container equipitemNnode { get { return m_equipitemNnode; } }
        public RectTransform_Container fx_xuanzhong { get { return m_fx_xuanzhong; } }

        protected override void OnInit()
        {
            mIconNode = DYUIResCfg.GetItemIconNode(equipitemNnode.rectTransform);
            mIconNode.SetOnClick(OnClickItem);
            m_fx_xuanzhong.SetActive(false);
        }

        public void OnShow(EquipCostInfo costInfo)
        {
            // This must run before mPropInfo is overwritten. For example, going from null to a
            // prop plays the selection effect, while going from one prop to another, or to empty,
            // hides it.
            if (mPropInfo == null && costInfo.GetCostProp() != null)
            {
                UiTools.PlayEffect(m_fx_xuanzhong.gameObject);
            }
            else
            {
                m_fx_xuanzhong.SetActive(false);
            }
            mPropInfo = costInfo.GetCostProp();
            if (mPropInfo != null)
            {
                mIconNode.gameObject.SetActive(true);
                ViewHelper.UpdateProp(mIconNode, mPropInfo);
                mIconNode.ItemNum.SetActive(false);
                m_equipitempreview.SetActive(false);
            }
            else
            {
                mIconNode.gameObject.SetActive(false);
                m_equipitempreview.SetActive(true);
                m_itempreviewQua.SetSprite(LoadSprite(costInfo.GetRankBG()));
                m_s.SetActive(costInfo.IsNaturalS());
                m_itemicon.SetSprite(LoadSprite(costInfo.GetIcon()));
                UpdateStar(costInfo);
            }
        }

        private void UpdateStar(EquipCostInfo costInfo)
        {
            int rank = costInfo.GetRank();
            int starNum = costInfo.GetStarNum();
            if (starNum > 0)
            {
                if (mItemStar == null)
                {
                    mItemStar = ResId.GetStarNode(equipitempreview.rectTransform);
                    // Takes m_s's sibling index, which moves m_s one place after the stars.
                    mItemStar.transform.SetSiblingIndex(m_s.rectTransform.GetSiblingIndex());
                }
                mItemStar.gameObject.SetActive(true);
                // The arguments are rank and rank plus starNum, so rank 3 with 2 stars passes 3
                // and 5.
                ViewHelper.UpdateIconStar(mItemStar, rank, rank + starNum, false);
            }
            else
            {
                // A Unity object converts to false when it is null or destroyed, so this skips a
                // star node that was never created.
                if (mItemStar)
                {
                    mItemStar.gameObject.SetActive(false);
                }
            }
        }

        private void OnClickItem()
        {
            // Clicking an empty slot does nothing.
            if (mPropInfo != null)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipFuseEquipSelectProp, mPropInfo);
            }
        }

    }
}
