/*
 * Item handler for charge items, where granting starts a store purchase instead of raising a
 * count. AddItem requires the item's showtype to be the charge type; then for each unit of num and
 * each float param it converts the param to a product id and asks the charge SDK to buy it when
 * the pay config has that product, logging an error otherwise. It holds no count, so counting and
 * reducing report 0 or false.
 */
namespace MELVILIX.DataMgr
{
    public class DYChargeItemMgr:IItemFactoryStrategy
    {

        public bool AddItem(DYItemDTO itemDTO)
        {
            DYItemItem dyItemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
            if ( dyItemItem != null && dyItemItem.showtype == DYItemTypeConstVal.ChargeItem)
            {
                for (int i = 0; i < itemDTO.num; i++)
                {
                    foreach (float param in dyItemItem.param)
                    {
                        int productId = EZMath.IDFloatToInt(param);
                        if (Global.gApp.gGameData.FF_PayData.Get(productId) != null)
                        {
                            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProductByItem(productId);
                        }else
                        {
                            UnityEngine.Debug.LogError(" charget Item productId wrong "  + productId);
                        }
                    }
                }
            }else
            {
                UnityEngine.Debug.LogError(" charget Item wrong "  + itemDTO.itemId);
            }
            // Returns false even after purchases were started.
            return false;
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            return false;
        }

        public double GetItemCount(int itemId)
        {
            return 0;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
           return false;
        }
    }
}
