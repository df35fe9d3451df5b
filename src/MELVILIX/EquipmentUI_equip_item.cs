/*
 * Serves as one cell of a virtualized equipment list: UpdateElement casts the list data to
 * EquipInfo and passes it to OnShow. OnShow refreshes the icon, the worn flag and the
 * recommendation marker. A click opens the equipment detail UI with the last shown item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentUI_equip_item : DYBaseResUI, IVirtualElementView
    {
        private ItemIconNode mItemNode;
        private EquipInfo mEquipInfo;
        protected override void OnInit()
        {
            mItemNode = DYUIResCfg.GetItemIconNode(transform);
            mItemNode.SetOnClick(OnClickItem);
        }

        public void OnShow(EquipInfo equip)
        {
            mEquipInfo = equip;
            ViewHelper.UpdateEquipIcon(mItemNode, equip);
            mItemNode.EquipNode.eq_apparel_flag.SetActive(equip.IsWear());
            var recommend = Global.gApp.gSystemMgr.gEquipMgr.GetRecommendEquip(equip.GetPos());
            // The marker compares rank only: if the recommended item for this position has rank 3
            // and this item also has rank 3, the marker shows, even when the two items differ.
            var isShow = recommend!=null && recommend.GetRank() == equip.GetRank();
            mItemNode.EquipNode.equipment.SetActive(isShow);
        }

        protected override void OnRelease()
        {
            mItemNode.ReleaseNode();
        }

        private void OnClickItem()
        {
            Global.gApp.gUiMgr.OpenUI<EquipInfo>(DYUICfg.EquipmentDetailUI,mEquipInfo);
        }

        /// <summary>
        /// Reads the item stored by OnShow, so it assumes OnShow has already run.
        /// </summary>
        public bool IsCanEquip()
        {
            return !mEquipInfo.IsWear();
        }

        public RectTransform GetTsf()
        {
            return mItemNode.rectTransform();
        }

        public void UpdateElement(IVirtualElementData data)
        {
            // The data must be an EquipInfo, because OnShow dereferences the value it gets from
            // the cast.
            this.OnShow(data as EquipInfo);
        }

        public void SetElementActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        public Transform GetElementTsf()
        {
            return this.transform;
        }
    }
}
