/*
 * Turns an item's configured expire-exchange entry into a target item id and count.
 * ExchangeItemInfo then reports that count, passing gold through the drop calculation and rounding
 * up.
 */
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
    public class ExchangeItemInfo
    {
        public int ItemID;
        public int ItemCount;
        //金币数量 向上取整
        public int HasGetGoldCount()
        {
            if(ItemID == DYSpecialItemIdConstVal.GOLD)
            {
                // The gold amount comes from DYDropMgr.DropGoldCount and is rounded up, so 12.1
                // becomes 13.
                return Mathf.CeilToInt((float)DYDropMgr.DropGoldCount(ItemID, ItemCount));
            }

            return ItemCount;
        }
        
        public string HasGetGoldCountStr()
        {
            return UiTools.FormateMoney(HasGetGoldCount());
        }
    }

    public class DYExchangeItemTool
    {
        //通过道具配置兑换过期道具
        public static bool TryExchangeItem(DYItemItem itemItem, float count, out ExchangeItemInfo exchangeItemInfo)
        {
            exchangeItemInfo = null;
            if (itemItem == null)
            {
                return false;
            }

            // expireExchange[0] holds the target item id and expireExchange[1] holds the rate per
            // source item.
            if (itemItem.expireExchange == null || itemItem.expireExchange.Length == 0)
            {
                return false;
            }

            exchangeItemInfo = new ExchangeItemInfo();
            exchangeItemInfo.ItemID = Mathf.FloorToInt(itemItem.expireExchange[0]);
            // The id is floored and count × rate is rounded up, so 3 × 0.5 = 1.5 gives 2.
            exchangeItemInfo.ItemCount = Mathf.CeilToInt(count * itemItem.expireExchange[1]);
            return true;
        }

        //通过道具配置兑换
        public static bool TryExchangeItem(int itemItemId, float count, out ExchangeItemInfo exchangeItemInfo)
        {
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(itemItemId);
            // When the config lookup finds no item, the overload it calls returns false with a
            // null result.
            return TryExchangeItem(itemItem, count, out exchangeItemInfo);
        }
    }
}
