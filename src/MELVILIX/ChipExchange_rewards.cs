/*
 * Reward row: OnInit finds the ItemIconNode under its own transform, and OnShow passes an item id
 * and count to that icon.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 对应预制件ChipExchange_rewards.prefab，暂不纳入UdpMgr管理
    /// </summary>
    public class ChipExchange_rewards : DYBaseResUI
    {
        private ItemIconNode mIcon;
        protected override void OnInit()
        {
            mIcon = DYUIResCfg.GetItemIconNode(this.transform);
        }

        public void OnShow(int itemId, double count)
        {
            mIcon.Init(itemId, count);
        }
    }
}
