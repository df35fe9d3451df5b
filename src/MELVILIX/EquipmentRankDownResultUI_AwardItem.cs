/*
 * Award row that fetches its item icon node on every OnShow, fills it from the prop, and releases
 * the last fetched node on release.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentRankDownResultUI_AwardItem : DYBaseResUI
    {
        private ItemIconNode mItemNode;

        public void OnShow(PropInfo prop)
        {
            mItemNode = DYUIResCfg.GetItemIconNode(transform);
            ViewHelper.UpdateProp(mItemNode, prop);
        }

        protected override void OnRelease()
        {
            mItemNode.ReleaseNode();
        }
    }
}
