/*
 * Holds tower PvP season state: stage, rank tag, score, challenge counters and a leaderboard of
 * DYTowerPvpRankItem entries, plus settlement and quest sub-objects. The leaderboard's list order
 * serves as the ranking, so the lookup methods derive a 1-based rank from an entry's position
 * rather than from its stored rank field.
 */
using System;
using System.Collections.Generic;

public class DYTowerPvpRankItem : ICloneable
{
    public string uid;
    public string name;
    public int rank;
    public int score;
    public long power;
    public int roleId;
    public int weaponId;
    public int PlayerType;
    public int InitialValue;
    public int FinalValue;

    /// <summary>
    /// rank, roleId and weaponId keep the int default of 0.
    /// </summary>
    public DYTowerPvpRankItem()
    {
        name = string.Empty;
        uid = string.Empty;
        score = 0;
        power = 0;
        InitialValue = 0;
        FinalValue = 0;
        PlayerType = 0;
    }

    /// <summary>
    /// A memberwise copy is independent here because every field is a value type or an immutable
    /// string.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}

public class DYTowerPvpSeasonDTO : DYBaseDTO
{
    public int IsSeason;
    public int Season;
    public int Stage;
    public int CurRankTag;
    public int Score;
    public int RankNum;
    public long StageStartTime;
    public long StageEndTime;
    public double LastUpdateLocalRankTime;
    //防御塔的排行榜列表
    public List<DYTowerPvpRankItem> RankListData;
    //在线PVP赛季信息
    public DYTowerPvpSettlement PvpSettlement;
    //在线PVP赛季子任务领取信息
    public DYTowerPvpQuest TowerPvpQuest;
    //日挑战次数
    public int DayChallengerCount;
    public double DayChallengerResetTime;
    //阶段挑战计数
    public int StageChallengerCount;
    //是否弹出通知消息
    public List<int> NewSeasonRemind;
    /// <summary>
    /// CurRankTag starts at 1 while the other counters start at 0, and every collection and
    /// sub-object is created, so a new object has no null members.
    /// </summary>
    public DYTowerPvpSeasonDTO()
    {
        Season = 0;
        Stage = 0;
        CurRankTag = 1;
        Score = 0;
        RankNum = 0;
        
        DayChallengerCount = 0;
        DayChallengerResetTime = 0;
        StageChallengerCount = 0;

        RankListData = new List<DYTowerPvpRankItem>();
        PvpSettlement = new DYTowerPvpSettlement();
        TowerPvpQuest = new DYTowerPvpQuest();
        NewSeasonRemind = new List<int>();
    }

    public void CleanRankList()
    {
        RankListData.Clear();
    }

    /// <summary>
    /// Returns the 1-based position of the first entry with that uid, so the third entry yields 3,
    /// or 0 when the uid is absent.
    /// </summary>
    public int GetRankByUID(string findUID)
    {
        for (int i = 0; i < RankListData.Count; i++)
        {
            if (RankListData[i].uid.Equals(findUID))
            {
                return ( i  + 1 );
            }
        }
        return 0;
    }

    public DYTowerPvpRankItem GetRankItemByUID(string findUID)
    {
        for( int i = 0; i < RankListData.Count; i++ )
        {
            if( RankListData[i].uid.Equals( findUID ) )
            {
                // Writes the position into the entry before returning it, so the returned rank
                // matches its list slot.
                RankListData[i].rank = i+ 1;
                return RankListData[i];
            }
        }
        return null;
    }
}
public class DYTowerPvpSettlement
{
    public bool IsSettlement;
    public int SeasonId;
    public int SeasonStage;
    public int OldRankTag;
    public int NewRankTag;
    public int RankNum;
    public int Score;

    public DYTowerPvpSettlement()
    {
        IsSettlement = false;
    }
}
