/*
 * Holds the list of first-charge gift IDs already bought.
 */
using System.Collections.Generic;

public class DYFirstChargeGiftDTO : DYBaseDTO
{
    public List<int> PurchasedGift; //已购买的首充礼包
    public DYFirstChargeGiftDTO()
    {
        PurchasedGift = new List<int>();
    }
}
