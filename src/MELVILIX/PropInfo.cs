/*
 * Describes a quantity of one item or one piece of equipment, for display, purchase and cost
 * checks. InitItem or InitEquip sets the kind, id and count. The other methods read the item
 * table, the shop and the player's holdings on each call. Scarce and purchase values compare the
 * required count with the held count, and gold is priced through the shop.
 */
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
    public class PropInfo  : IVirtualElementData
    {
        public PropInfo()
        {
            
        }
        private int mItemType;
        private int mItemId;
        private double mCount;
        private int mEquipRank;
        private int mGuid;

        public void InitItem(int itemId, double count, int guid = 0)
        {
            // Plain items keep equip rank at its default of 0.
            mItemType = DYItemTypeConstVal.General;
            mItemId = itemId;
            mCount = count;
            mGuid = guid;
        }

        public void InitEquip(int equipItemId, int rank, int guid = 0)
        {
            mItemType = DYItemTypeConstVal.Equipment;
            mItemId = equipItemId;
            mEquipRank = rank;
            mGuid = guid;
            // Equipment is always a single unit.
            mCount = 1;
        }

        public bool IsEquip()
        {
            return mItemType == DYItemTypeConstVal.Equipment;
        }

        /// <summary>
        /// Gold is always purchasable. Other items are purchasable when one unit has a positive
        /// diamond price.
        /// </summary>
        public bool IsPurchase()
        {
            if(mItemId == DYSpecialItemIdConstVal.GOLD)
            {
                return true;
            }
            return GetPurchasePrice() > 0;
        }
        
        // count 是物品数量
        public int GetPurchasePrice(double count = 1)
        {
            if (IsGold())
            {
                // Gold uses the first price value the shop returns.
                Global.gApp.gSystemMgr.gShopMgr.GetGoldPrice(count, out var cost, out var _);
                return (int)cost;
            }

            var tab = Global.gApp.gGameData.ItemDataN.Get(mItemId);
            // The diamond price times the count, truncated: a price of 3 for 2.5 units gives 7.
            return (int)(tab.diamond_exchange * count);
        }

        public bool IsGold()
        {
            return mItemId == DYSpecialItemIdConstVal.GOLD;
        }

        public int GetScarceCount()
        {
            // Required minus held, truncated to int. Needing 10 while holding 3.5 gives 6, and
            // holding more than needed gives a negative value.
            return (int)(GetCount() - GetHaveCount());
        }

        public int GetPurchasedCount()
        {
            int scarceCount = GetScarceCount();
            if (IsGold())
            {
                // For gold, the shop is asked about the scarce count and its second output value
                // is returned. Other items return the scarce count itself, which may be negative.
                Global.gApp.gSystemMgr.gShopMgr.GetGoldPrice(scarceCount, out double _, out double cost);
                return (int)cost;
            }

            return scarceCount;
        }

        public int GetPurchaseForScarce()
        {
            int scarceCount = GetScarceCount();
            // Returns 0 rather than a negative price when nothing is missing.
            if (scarceCount <= 0)
            {
                return 0;
            }

            return GetPurchasePrice(scarceCount);
        }
        
        public int GetItemType()
        {
            return mItemType;
        }
        
        public int GetRank()
        {
            DYItemItem tab = Global.gApp.gGameData.ItemDataN.Get(mItemId);
            // Reads the item row's quality, not the rank passed to InitEquip. GetEquipRank returns
            // that rank.
            return tab.qua;
        }

        public int GetNatural()
        {
            DYItemItem tab = Global.gApp.gGameData.ItemDataN.Get(mItemId);
            return tab.rank;
        }
        
        public int GetGuid()
        {
            return mGuid;
        }
        
        public int GetItemId()
        {
            return mItemId;
        }

        public string GetName()
        {
            var tab = Global.gApp.gGameData.ItemDataN.Get(mItemId);
            return UiTools.Localize(tab.name);
        }

        public string GetIcon()
        {
            var tab = Global.gApp.gGameData.ItemDataN.Get(mItemId);
            return tab.image_grow;
        }

        public double GetCount()
        {
            return mCount;
        }

        public string GetCountFormat()
        {
            return UiTools.FormateMoney(GetCount());
        }
        
        public double GetHaveCount()
        {
            return Global.gApp.gGameItemFactory.GetItemCount(GetItemId());
        }
        
        public string GetHaveCountFormat()
        {
            return UiTools.FormateMoney(Global.gApp.gGameItemFactory.GetItemCount(GetItemId()));
        }

        public string GetCostFormat()
        {
            var have = GetHaveCountFormat();
            // The held amount turns red when it is below the required count. Both values are
            // passed to localisation entry 5004.
            if (GetHaveCount() < GetCount())
            {
                have = DYColorUtil.FormatColor(have, DYColorUtil.HtmlColorRed);
            }

            return UiTools.Localize(5004, have, GetCountFormat());
        }
        
        public void IncreaseCount(double count)
        {
            mCount += count;
        }

        public void DecreaseCount(double removeCount)
        {
            // Never goes below zero: removing 5 from 2 leaves 0.
            double dCount = mCount - removeCount;
            if (dCount < 0)
            {
                dCount = 0;
            }
            mCount = dCount;
        }
        
        /// <summary>
        /// Reverses EquipInfo's sameItem lookup with a linear scan of the base table. It returns
        /// the first group whose sameItem equals this id, or 0 when none does.
        /// </summary>
        public int GetEquipGroupId()
        {
            foreach (var baseItem in Global.gApp.gGameData.EquipBase.items)
            {
                if (baseItem.sameItem == mItemId)
                {
                    return baseItem.id;
                }
            }
            
            return 0;
        }
        
        public int GetEquipRank()
        {
            return mEquipRank;
        }
    }
}
