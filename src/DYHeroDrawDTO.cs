/*
 * Tracks hero draw progress in a list addressed by position index, with a first-day value and an
 * end time that starts at -1. Most methods index HeroList directly, so callers must check
 * DataIsNull before using an index that may not exist.
 */
using System.Collections.Generic;

public class DYHeroDrawDTO : DYBaseDTO
{
    public List<DYHeroDrawItemDTO> HeroList; //角色列表
    public int FirstDay; //第一天
    public double OverTime; //结束时间

    public  DYHeroDrawDTO()
    {
        HeroList = new List<DYHeroDrawItemDTO>();
        FirstDay = 1;
        OverTime = -1;
    }

    public double GetOverTime() {
        return OverTime;
    }

    public void SetOverTime(double overTime) {
        OverTime = overTime;
    }

    /// <summary>
    /// Appends at the end rather than at heroIndex. With two entries, AddData(id, 2) lands at index
    /// 2, but AddData(id, 5) also lands at index 2, so positions match only when heroes are added
    /// in order.
    /// </summary>
    public bool AddData(int heroID , int heroIndex)
    {
        if (DataIsNull(heroIndex))
        {
            HeroList.Add(new DYHeroDrawItemDTO(heroID));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Zeroes only the daily count; TotalLotteryCount, DiamondCount and the flags stay as they are.
    /// </summary>
    public void ResetTodayLotteryCount()
    {
        for (int i = 0; i < HeroList.Count; i++)
        {
            HeroList[i].TodayLotteryCount = 0;
        }
    }

    /// <summary>
    /// True while today's draws are below the limit; with count 3, two draws give true and three
    /// give false.
    /// </summary>
    public bool HasCountLimit(int heroIndex , int count)
    {
        return HeroList[heroIndex].TodayLotteryCount < count;
    }

    public void AddLotteryCount(int heroIndex)
    {
        // The first draw flips IsFirst from 0 to 1, so IsFirst(heroIndex) is true only before any
        // draw has been counted.
        if (IsFirst(heroIndex))
        {
            HeroList[heroIndex].IsFirst = 1;
        }
        
        HeroList[heroIndex].TodayLotteryCount++;
        HeroList[heroIndex].TotalLotteryCount++;
    }

    public int GetFirstDay()
    {
        return FirstDay;
    }

    public void SetFirstDay(int firestDay)
    {
        FirstDay = firestDay;
    }

    public bool DataIsNull(int heroIndex)
    {
        // True for any index at or past the end of the list, or for a null slot; a negative index
        // throws from the indexer.
        if(HeroList.Count > heroIndex && HeroList[heroIndex] != null)
        {
            return false;
        }
        return true;
    }

    public bool IsFirst(int heroIndex)
    {
        return HeroList[heroIndex].IsFirst == 0;
    }

    public bool IsExchange(int heroIndex)
    {
        return HeroList[heroIndex].IsExchange == 1;
    }

    public void SetExchange(int heroIndex)
    {
        HeroList[heroIndex].IsExchange = 1;
    }

    public int GetTotalLotteryCount(int heroIndex)
    {
        return HeroList[heroIndex].TotalLotteryCount;
    }

    public double GetDiamondCount(int heroIndex)
    {
        return HeroList[heroIndex].DiamondCount;
    }

    public void AddDiamondCount(int heroIndex, double count)
    {
        HeroList[heroIndex].DiamondCount += count;
    }

    public void SetDiamondCount(int heroIndex, double count)
    {
        HeroList[heroIndex].DiamondCount = count;
    }

    public void SetAniSkip(int heroIndex, int skip) {
        HeroList[heroIndex].IsAniSkip = skip;
    }

    public bool IsSkip(int heroIndex)
    {
        return HeroList[heroIndex].IsAniSkip == 1;
    }
    
}

public class DYHeroDrawItemDTO
{
    public int HeroId;//卡牌ID
    public int IsExchange; //是否兑换
    public int IsFirst; //是否第一次
    public int TodayLotteryCount; //今日已抽取次数
    public int TotalLotteryCount; //总共已抽取次数
    public double DiamondCount; //消耗钻石数
    public int IsOnLock;
    public int IsAniSkip;
    public  DYHeroDrawItemDTO()
    {
        HeroId = 0;
        IsExchange = 0;
        IsFirst = 0;
        TodayLotteryCount = 0;
        TotalLotteryCount = 0;
        DiamondCount = 0;
        IsOnLock = 0;
        IsAniSkip = 0;
    }

    public DYHeroDrawItemDTO(int heroID)
    {
        HeroId = heroID;
        IsExchange = 0;
        IsFirst = 0;
        TodayLotteryCount = 0;
        TotalLotteryCount = 0;
        DiamondCount = 0;
        IsOnLock = 0;
    }
}
