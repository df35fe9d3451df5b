/*
 * One reward cell in a gift row. OnInitUi creates the item icon under this transform on first use,
 * shows the item with a DropGoldCount-adjusted count, enables details and moves the cell last.
 */
using UnityEngine;

namespace MELVILIX
{
    public class PurchaseGiftUI_task_giftItemNode : DYBaseResUI
    {
        ItemIconNode iconNode;

        /// <summary>
        /// 初始化物品节点
        /// </summary>
        public void OnInitUi(int itemId, double itemCount)
        {
            if (iconNode == null)
            {
                iconNode = DYUIResCfg.GetItemIconNode(transform);
            }
            var newitemCount = DataMgr.DYDropMgr.DropGoldCount(itemId, itemCount);
            iconNode.Init(itemId, newitemCount);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            iconNode.SetShowDetails(true);
        }
    }
}
