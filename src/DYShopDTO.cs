/*
 * Holds two lists of shop sale entries, daily and gold, and two int ad-state fields. Each entry
 * has an id, a sale state of 0 or 1, and a count.
 */
using System.Collections.Generic;

public class DyShopDTO : DYBaseDTO
{
    public  List<DYShopSaleItemDTO> ShopDailyItemDTOs;
    public  List<DYShopSaleItemDTO> ShopGoldItemDTOs;
    public int AdGoldCdState;
    public int AdDailyCdState;

    public DyShopDTO()
    {
        ShopDailyItemDTOs = new List<DYShopSaleItemDTO>();
        ShopGoldItemDTOs = new List<DYShopSaleItemDTO>();
    }
}

public class ShopSaleState
{
    public static int UnSale = 0;
    public static int Sale = 1;

}

public class DYShopSaleItemDTO
{
    public int ID;
    public int SaleState;
    public int Count;

    public DYShopSaleItemDTO()
    {
    }

    public DYShopSaleItemDTO(int iD, int saleState)
    {
        ID = iD;
        SaleState = saleState;
        Count = 0;
    }

    /// <summary>
    /// Increments Count; no upper limit is checked here.
    /// </summary>
    public void AddCount()
    {
        this.Count++;
    }
}
