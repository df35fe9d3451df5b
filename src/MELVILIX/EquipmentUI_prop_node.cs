/*
 * Shows one prop icon with its count and opens the item description UI for that prop on click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentUI_prop_node : DYBaseResUI
    {
        private PropInfo _prop;
        private ItemIconNode mItemNode;
        protected override void OnInit()
        {
            mItemNode = DYUIResCfg.GetItemIconNode(transform);
            mItemNode.SetOnClick(OnClickItem);
        }

        public void OnShow(PropInfo prop)
        {
            _prop = prop;
            ViewHelper.UpdateProp(mItemNode, prop);
            // The count label appears only for counts above 1; a single prop shows no number.
            mItemNode.ItemNum.SetActive(prop.GetCount() > 1);
        }

        protected override void OnRelease()
        {
            mItemNode.ReleaseNode();
        }

        private void OnClickItem()
        {
            Global.gApp.gUiMgr.OpenUI<PropInfo>(DYUICfg.ItemDescUI,_prop);
        }
    }
}
