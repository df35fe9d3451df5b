/*
 * Award row that fetches its item icon node once in OnInit, refills it from the given prop on each
 * OnShow, and frees that node on release.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentRankDown_AwardItem : DYBaseResUI
    {
        private ItemIconNode mItemNode;

        protected override void OnInit()
        {
            mItemNode = DYUIResCfg.GetItemIconNode(transform);
        }

        public void OnShow(PropInfo prop)
        {
            ViewHelper.UpdateProp(mItemNode, prop);
        }

        protected override void OnRelease()
        {
            mItemNode.ReleaseNode();
        }
    }
}
