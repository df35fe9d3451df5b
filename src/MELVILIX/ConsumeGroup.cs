/*
 * Collects item costs keyed by item id and checks them against, or deducts them from, the player's
 * inventory. PushAndCombine and CombineByOther build the cost set. GetItemDTOs turns each entry
 * into a DTO tagged with a reason. CanConsumeProps and ConsumeProps pass those DTOs to the global
 * item factory. The purchase helpers look only at entries that can be bought and are short of what
 * is owned, and sum their prices or test whether gold is the only shortfall.
 */
using System.Collections.Generic;
using MELVILIX;
using MELVILIX.SDK;
using Spine;
using UnityEngine;

namespace MELVILIX
{
    public class ConsumeGroup
    {
        /// <summary>
        /// One PropInfo per item id; duplicates are merged into the existing entry's count instead
        /// of being added again.
        /// </summary>
        private readonly Dictionary<int, PropInfo> mProps = new Dictionary<int, PropInfo>();
        /// <summary>
        /// Reused buffer for GetProps, rebuilt from mProps on every call.
        /// </summary>
        private readonly List<PropInfo> mPropList = new List<PropInfo>();

        /// <summary>
        /// Resolved on each access, so it always uses the current global factory.
        /// </summary>
        private PribeLorItemFactory itemFactory => Global.gApp.gGameItemFactory;
        
        /// <summary>
        /// 增加消耗物品或资源.
        /// Caution: 会自动合并相同物品.
        /// </summary>
        public void PushAndCombine(int itemId, double count)
        {
            // Zero or negative amounts and ids with no item data row are dropped silently.
            if (count <= 0) return;
            if (!Global.gApp.gGameData.ItemDataN.Get(itemId)) return;

            // Merges into the existing entry; for example, pushing 100 and then 50 of the same id
            // leaves one entry of 150.
            if (mProps.TryGetValue(itemId, out PropInfo prop))
            {
                prop.IncreaseCount(count);
                return;
            }

            prop = new PropInfo();
            prop.InitItem(itemId, count, default);
            mProps.Add(itemId, prop);
        }

        /// <summary>
        /// 通过其他消耗把登记的消耗物品加上或减去消耗.
        /// </summary>
        public void CombineByOther(ConsumeGroup consume, bool isAdd)
        {
            // Adding routes through PushAndCombine, so it gets the same filters and merging.
            // Subtracting only touches ids this group already holds.
            foreach (PropInfo prop in consume.GetProps())
            {
                if (isAdd)
                    this.PushAndCombine(prop.GetItemId(), prop.GetCount());
                else
                    this.DecreaseProp(prop);
            }
        }
        
        /// <summary>
        /// 获取道具消耗
        /// </summary>
        public List<PropInfo> GetProps()
        {
            // The same list instance is returned each time, so a later call replaces what an
            // earlier caller is holding.
            mPropList.Clear();
            mPropList.AddRange(mProps.Values);
            return mPropList;
        }

        public List<DYItemDTO> GetItemDTOs(int reason)
        {
            List<DYItemDTO> itemDTOs = new List<DYItemDTO>();
            // New DTOs are created on every call, so checks and deductions never share state
            // between calls.
            foreach (var prop in mProps.Values)
            {
                var item = DYItemDTO.GetItemDto(prop.GetItemId(), prop.GetCount(), reason);
                itemDTOs.Add(item);
            }

            return itemDTOs;
        }

        private void DecreaseProp(PropInfo prop)
        {
            // An item this group does not hold is ignored instead of being added with a negative
            // count.
            if (!mProps.TryGetValue(prop.GetItemId(), out PropInfo value))
                return;

            value.DecreaseCount(prop.GetCount());
        }
        
        /// <summary>
        /// 能否消耗道具
        /// </summary>
        public bool CanConsumeProps(int reason = 0)
        {
            // True only if the factory accepts every DTO; an empty group gives true.
            List<DYItemDTO> dtos = GetItemDTOs(reason);
            foreach (var dto in dtos)
            {
                if (!itemFactory.CanReduceItem(dto))
                    return false;
            }

            return true;
        }
        public bool ConsumeProps(int reason)
        {
            // Checks every DTO before reducing any, so one short item stops the whole deduction
            // and nothing is taken.
            List<DYItemDTO> dtos = GetItemDTOs(reason);
            foreach (var dto in dtos)
            {
                if (!itemFactory.CanReduceItem(dto))
                    return false;
            }
            // Reduction runs only after every check has passed; the return values of ReduceItem
            // are not inspected.
            foreach (var dto in dtos)
            {
                itemFactory.ReduceItem(dto);
            }

            return true;
        }
        
        /// <summary>
        /// 获得不足的可以购买的道具列表
        /// </summary>
        public List<PropInfo> GetPurchaseProps()
        {
            List<PropInfo> result = new List<PropInfo>();
            foreach (var prop in mProps.Values)
            {
                // Only entries that are purchasable and whose owned count is below the needed
                // count are included.
                if (prop.IsPurchase() && prop.GetHaveCount() < prop.GetCount())
                {
                    result.Add(prop);
                }
            }

            return result;
        }
        
        /// <summary>
        /// 获得不足的可以购买的道具总价格
        /// </summary>
        public int GetPurchaseFoScarcePriceTotal()
        {
            int result = 0;
            foreach (PropInfo prop in GetPurchaseProps())
            {
                result += prop.GetPurchaseForScarce();
            }
            return result;
        }

        /// <summary>
        /// 是否仅兑换的资源类型为原石
        /// </summary>
        public bool IsScarceGoldOnly()
        {
            List<PropInfo> props = GetPurchaseProps();
            // With nothing to buy, the result is false, not true.
            if (props.Count == 0)
                return false;
            foreach (PropInfo prop in props)
            {
                if (prop.GetItemId() != DYSpecialItemIdConstVal.GOLD)
                    return false;
            }
            return true;
        }

        public int GetScarceGoldCount()
        {
            // Keys are item ids, so at most one entry can be gold; without one, 0 is returned.
            foreach (PropInfo prop in mProps.Values)
            {
                if (prop.GetItemId() == DYSpecialItemIdConstVal.GOLD)
                    return prop.GetScarceCount();
            }

            return 0;
        }

        public void Clear()
        {
            // Empties the cost set; mPropList is rebuilt on the next GetProps, so it needs no
            // clearing here.
            mProps.Clear();
        }
    }
}
