/*
 * Draws one cell of the multi-fuse result grid. The virtual list passes data to UpdateElement,
 * which shows the equipment icon, a rank-specific effect and a tween only when the data is an
 * EquipInfo. Any other data is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentFuseResultMultiUI_AwardItem : DYBaseResUI, IVirtualElementView
    {
        private ItemIconNode mItemNode;

        protected override void OnInit()
        {
            mItemNode = DYUIResCfg.GetItemIconNode(transform);
        }

        public void OnShow(EquipInfo equip)
        {
            ViewHelper.UpdateEquipIcon(mItemNode, equip);
            // The base rank fills the {0} slot in the effect path, so each base rank loads its own
            // effect prefab.
            PlayEffect("PrefabsN/Effect/UI/UI_zhuangbeihecheng{0}", transform, equip.GetBaseRank());
            UiTools.PlayDOTweenAnim(gameObject, 0f);
        }

        protected override void OnRelease()
        {
            mItemNode.ReleaseNode();
        }

        public void UpdateElement(IVirtualElementData data)
        {
            EquipInfo equipInfo = data as EquipInfo;
            if (equipInfo != null)
            {
                OnShow(equipInfo);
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
