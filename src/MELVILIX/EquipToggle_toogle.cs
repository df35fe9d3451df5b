/*
 * A single item toggle with an item icon. When clicked, or selected by its owner, it raises and
 * enlarges itself and shows that item's equipment in the detail window. It then reports itself to
 * its owner, which lowers the others.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace MELVILIX
{
    public class EquipToggle_toogle : DYBaseResUI
    {
        public int ItemID;
        [SerializeField]
        private RectTransform_Container m_node;
        ItemIconNode m_ItemIconNode;
        EquipmentDetailUI m_EquipmentDetailUI;
        Action<EquipToggle_toogle> m_OnClickAction;

        public RectTransform_Container node => m_node;

        /// <summary>
        /// The icon is created under m_node, and its click handler is SelcetUI.
        /// </summary>
        public void Init(int itemId, EquipmentDetailUI equipmentDetailUI, Action<EquipToggle_toogle> action)
        {
            ItemID = itemId;
            m_EquipmentDetailUI = equipmentDetailUI;
            m_OnClickAction = action;
            m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_node.rectTransform);
            m_ItemIconNode.Init(ItemID);
            m_ItemIconNode.SetOnClick(SelcetUI);
        }

        /// <summary>
        /// Tweens over 0.1s to local Y 20 and scale 1.2, and CancelSelcetUI tweens back to 0 and 1.
        /// The callback runs last, after the detail window is updated.
        /// </summary>
        public void SelcetUI()
        {
            m_node.rectTransform.DOLocalMoveY(20, 0.1f);
            m_node.rectTransform.DOScale(1.2f, 0.1f);
            var temp = Global.gApp.gSystemMgr.gEquipMgr.GetTempByItemId(ItemID);
            m_EquipmentDetailUI.UpdateEquip(temp, false);
            m_OnClickAction?.Invoke(this);
        }

        public void CancelSelcetUI()
        {
            m_node.rectTransform.DOLocalMoveY(0, 0.1f);
            m_node.rectTransform.DOScale(1f, 0.1f);
        }

    }
}
