/*
 * Tracks daily pack purchases as a list of per-pack counters found by pack ID, plus an open time
 * and a gather time and day that use -1 for unset. Packs must be registered with AddDailyPackItem
 * before BuyDailyPack counts anything, and ResetData zeroes every counter.
 */
using System.Collections.Generic;


public class DYDailyPackDTO : DYBaseDTO
{
    public List<DYDailyPackItemDTO> DailyPackItemList;
    public double OpenTime;
    public double BuyrPackGatherTime;//购买礼包领取时间
    public int PackGatherDay;//购买礼包领取时间

    public DYDailyPackDTO()
    {
        DailyPackItemList = new List<DYDailyPackItemDTO>();
        OpenTime = -1;
        BuyrPackGatherTime = -1;
        PackGatherDay = -1;
    }

   private DYDailyPackItemDTO FindDailyPackItem(int dailyPackID)
    {
        // List.Find returns the first pack with the ID, or null when none matches.
        return DailyPackItemList.Find(pack => pack.DailyPackID == dailyPackID);
    }

    public void BuyDailyPack(int dailyPackID)
    {
        DYDailyPackItemDTO dailyPackItemDTO = FindDailyPackItem(dailyPackID);
        if (dailyPackItemDTO != null)
        {
            dailyPackItemDTO.AddCount();
        }
    }
    
    /// <summary>
    /// Every call zeroes BuyCount for every pack; the gather time and day go back to -1 only when
    /// the flag is true.
    /// </summary>
    public void ResetData(bool isResetBuyrPackGatherTime)
    {
        if (isResetBuyrPackGatherTime)
        {
            BuyrPackGatherTime = -1;
            PackGatherDay = -1;
        }
        for (int i = 0; i < DailyPackItemList.Count; i++)
        {
            DailyPackItemList[i].ResetCount();
        }
    }
    
    public void AddDailyPackItem(int dailyPackItemID)
    {
        if (DailyPackItemList == null)
        {
            DailyPackItemList = new List<DYDailyPackItemDTO>();
        }
        // The duplicate check keeps one counter per pack ID, so registering a pack again does not
        // reset its BuyCount.
        if (FindDailyPackItem(dailyPackItemID) == null)
        {
            DailyPackItemList.Add(new  DYDailyPackItemDTO(dailyPackItemID));
        }
    }

    public int GetBuyCount(int dailyPackID)
    {
        DYDailyPackItemDTO dailyPack = FindDailyPackItem(dailyPackID);
        if (dailyPack != null)
        {
            return dailyPack.BuyCount;
        }

        return 0;
    }
}

public class DYDailyPackItemDTO
{
    public int DailyPackID;
    public int BuyCount;

    public DYDailyPackItemDTO()
    {

    }

    public DYDailyPackItemDTO(int dailyPackID)
    {
        DailyPackID = dailyPackID;
        BuyCount = 0;
    }

    public void AddCount()
    {
        BuyCount++;
    }

    public void ResetCount()
    {
        BuyCount = 0;
    }
}
