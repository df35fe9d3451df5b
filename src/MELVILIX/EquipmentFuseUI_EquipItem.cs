/*
 * Draws one cell of the fuse selection list. UpdateElement gets either a PropInfo or an EquipInfo
 * and asks mParent for the equipment chosen for rank-up and whether the item fits it as material.
 * From that it decides whether the cell is selected, marked as material or locked. A click on an
 * unlocked cell broadcasts a selection message that depends on which kind of item the cell holds.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

namespace MELVILIX
{
    public class EquipmentFuseUI_EquipItem : DYBaseResUI, IVirtualElementView
    {
        private ItemIconNode mIconNode;
        /// <summary>
        /// Only one of mEquipInfo and mPropInfo is set at a time, and that decides which message
        /// OnClickItem broadcasts.
        /// </summary>
        private EquipInfo mEquipInfo;
        private PropInfo mPropInfo;
        /// <summary>
        /// The equipment currently chosen for rank-up, which can be null.
        /// </summary>
        private EquipInfo mEquipRankUp;
        private bool mIsSelect = false;
        private bool mIsLock = false;
        /// <summary>
        /// Not serialized, so it must be assigned in code before the first UpdateElement, because
        /// both show paths dereference it.
        /// </summary>
        [NonSerialized]
        public EquipmentFuseUI mParent;

        [SerializeField] private RectTransform_Button_Image_Container m_itemBG;
        [SerializeField] private RectTransform_Container m_equip_root;
        [SerializeField] private RectTransform_Button_Image_Container m_itemlock;
        [SerializeField] private RectTransform_Button_Image_Container m_itemselect;
        [SerializeField] private RectTransform_Button_Image_Container m_itemselectMaterial;

        public RectTransform_Button_Image_Container itemBG { get { return m_itemBG; } }
        public RectTransform_Container equip_root { get { return m_equip_root; } }
        public RectTransform_Button_Image_Container itemlock { get { return m_itemlock; } }
        public RectTransform_Button_Image_Container itemselect { get { return m_itemselect; } }
        public RectTransform_Button_Image_Container itemselectMaterial { get { return m_itemselectMaterial; } }

        protected override void OnInit()
        {
            mIconNode = DYUIResCfg.GetItemIconNode(m_equip_root.rectTransform);
            mIconNode.SetOnClick(OnClickItem);
        }

        private void OnShow(EquipInfo equip, EquipInfo rankUpEquip, bool isLocked)
        {
            mEquipRankUp = rankUpEquip;
            // The cell counts as selected only when it holds the very equipment chosen for
            // rank-up. A null target means no cell is selected.
            mIsSelect = rankUpEquip != null && equip.GetGuid() == rankUpEquip.GetGuid();
            mEquipInfo = equip;
            mPropInfo = null;

            ViewHelper.UpdateEquipIcon(mIconNode, equip);
            mIconNode.EquipNode.eq_apparel_flag.SetActive(equip.IsWear());
            // The red dot appears whenever the equipment manager reports that this piece can be
            // fused, whether or not it is selected.
            bool isRed = Global.gApp.gSystemMgr.gEquipMgr.AbleToFuse(equip);
            mIconNode.EquipNode.red.SetActive(isRed);
            m_itemselect.SetActive(mIsSelect);
            m_itemselectMaterial.SetActive(mParent.IsSelectMat(equip));

            //选择合成材料了，关闭锁
            if (isLocked && mParent.IsSelectMat(equip))
            {
                // This keeps OnClickItem from ignoring a cell that is already marked as material,
                // even when it does not match the target.
                isLocked = false;
            }
            mIsLock = isLocked;
            m_itemlock.SetActive(mIsLock);
        }

        private void OnShowProp(PropInfo prop, EquipInfo rankUpEquip, bool isLocked)
        {
            mEquipRankUp = rankUpEquip;
            mIsSelect = false;
            mPropInfo = prop;
            mEquipInfo = null;

            ViewHelper.UpdateProp(mIconNode, prop);
            mIconNode.ItemNum.SetActive(false);
            m_itemselectMaterial.SetActive(mParent.IsSelectMat(prop));
            m_itemselect.SetActive(false);

            //选择合成材料了，关闭锁
            if(isLocked && mParent.IsSelectMat(prop))
            {
                isLocked = false;
            }
            // The non-short-circuit | evaluates both sides, but the result is the same as ||. A
            // prop is locked whenever no rank-up equipment is chosen, so with a null target and
            // isLocked false the cell still comes out locked.
            mIsLock = mEquipRankUp == null | isLocked;
            m_itemlock.SetActive(mIsLock);
        }

        protected override void OnRelease()
        {
            mIconNode.ReleaseNode();
        }

        private void OnClickItem()
        {
            // Locked cells ignore clicks completely, and no message is sent.
            if(mIsLock)
            {
                return;
            }
            if (mEquipInfo != null)
            {
                // Equipment already at its top rank shows tip 3127 and is not broadcast as a
                // selection.
                if (mEquipInfo.IsRankMax())
                {
                    UiTools.Tips(3127);
                }
                else
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipFuseEquipSelect, mEquipInfo);
                }
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipFuseEquipSelectProp, mPropInfo);
            }
        }

        /// <summary>
        /// The PropInfo check comes first, and data that is neither type leaves the cell unchanged.
        /// </summary>
        public void UpdateElement(IVirtualElementData data)
        {
            {
                PropInfo propInfo = data as PropInfo;
                if (propInfo != null)
                {
                    // With no equipment chosen, onLock is false, although OnShowProp still locks
                    // the cell because the target is null.
                    bool onLock = mParent.mEquipSelect != null && !mParent.MatchForFuse(propInfo);
                    OnShowProp(propInfo, mParent.mEquipSelect, onLock);
                    return;
                }
            }

            {
                EquipInfo equipInfo = data as EquipInfo;
                if (equipInfo != null)
                {
                    if (mParent.mEquipSelect != null)
                    {
                        // The chosen equipment itself is never locked, whatever MatchForFuse would
                        // say about it.
                        if (mParent.mEquipSelect.GetGuid() == equipInfo.GetGuid())
                        {
                            OnShow(equipInfo, mParent.mEquipSelect, false);
                        }
                        else
                        {
                            OnShow(equipInfo, mParent.mEquipSelect, !mParent.MatchForFuse(equipInfo));
                        }
                    }
                    else
                    {
                        OnShow(equipInfo, mParent.mEquipSelect, false);
                    }
                    return;
                }
            }
        }
        public void SetElementActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public Transform GetElementTsf()
        {
            return transform;
        }
    }
}
