/*
 * Tracks a board activity per activity ID string: the current grid, a round count, a draw count
 * and a red-dot flag, plus a separate list of round rewards already claimed. SetTheCurrentGrid is
 * the only call that creates the board entry, so AddRound, AddCount and SetRed do nothing until it
 * has run. Getters fall back to defaults when no entry exists, and the round-reward checks read
 * both maps together.
 */
using System.Collections.Generic;


public class DYFlyingChessDTO : DYBaseDTO
{
    public Dictionary<string, DYFlyingChessItemDTO> GridDataMap; //格子数据
    public Dictionary<string, List<DYFlyingChessRoundDTO>> GridRoundDataMap; //圈数数据
    
    public DYFlyingChessDTO()
    {
        GridDataMap = new Dictionary<string, DYFlyingChessItemDTO>();
        GridRoundDataMap = new Dictionary<string, List<DYFlyingChessRoundDTO>>();
    }

    /// <summary>
    /// Creates the entry on first use, with Round 0 and Red 1, and then sets the grid, so after
    /// this call a new activity never keeps GridID at its default of 0.
    /// </summary>
    public void SetTheCurrentGrid(int activityID,int gridId)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;
        if (!TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            GridDataMap.Add(activityID.ToString(), new DYFlyingChessItemDTO());
            flyingChessItemDTO = GridDataMap[activityID.ToString()];
        }

        flyingChessItemDTO.SetTheCurrentGrid(gridId);
    }

    public void AddRound(int activityID)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;
        if (TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            flyingChessItemDTO.AddRound();
        }
    }

    public void AddCount(int activityID)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;
        if (TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            flyingChessItemDTO.AddCount();
        }
    }

    public bool GridDataMapContainsKey(int activityID)
    {
        string activityIDStr = activityID.ToString();
        return GridDataMap.ContainsKey(activityIDStr);
    }

    /// <summary>
    /// An activity with no entry reports grid 1. GetRound also reports 1 for a missing entry, while
    /// a freshly created entry reports 0 until AddRound runs.
    /// </summary>
    public int GetGirdID(int activityID)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;
        if (TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            return flyingChessItemDTO.GridID;
        }

        return 1;
    }
    
    
    public int GetRound(int activityID)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;
        if (TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            return flyingChessItemDTO.Round;
        }

        return 1;
    }
    
    public int GetCount(int activityID)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;
        if (TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            return flyingChessItemDTO.Count;
        }

        return 0;
    }

    /// <summary>
    /// Appends a claim record and creates the list on the first claim; the same roundID can be
    /// recorded more than once.
    /// </summary>
    public void GetRoundRewad(int activityID,int roundID)
    {
        List<DYFlyingChessRoundDTO> flyingChessRoundDTOs;
        if (!TryGetGridRoundDataValue(activityID, out flyingChessRoundDTOs))
        {
            GridRoundDataMap.Add(activityID.ToString(), flyingChessRoundDTOs = new List<DYFlyingChessRoundDTO>());
        }
        
        flyingChessRoundDTOs.Add(new DYFlyingChessRoundDTO()
        {
            RoundId = roundID
        });
    }

    /// <summary>
    /// Returns true only when the board entry exists, roundID is not yet claimed, and Round has
    /// reached needRound. For example, with Round 3 and needRound 2, an unclaimed round gives true;
    /// after GetRoundRewad for that round, it gives false.
    /// </summary>
    public bool HasGetRoundReward(int activityID, int roundID,int needRound)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;
        if (TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            List<DYFlyingChessRoundDTO> roundDtos;
            if (TryGetGridRoundDataValue(activityID, out roundDtos))
            {
                if (roundDtos.Find(x => x.RoundId == roundID) == null)
                {
                    return flyingChessItemDTO.Round>=needRound;
                }
            }
            else
            {
                // No claim list yet means nothing has been claimed, so only the round count
                // decides.
                return flyingChessItemDTO.Round>=needRound;
            }
        }

        return false;
    }

    //是否拥有该轮数奖励
    public bool WhetherGetRoundReward(int activityID, int roundID)
    {
        // True only when a claim for roundID was recorded; it ignores Round and the board entry.
        List<DYFlyingChessRoundDTO> flyingChessRoundDTOs;
        if (TryGetGridRoundDataValue(activityID, out flyingChessRoundDTOs))
        {
            return flyingChessRoundDTOs.Find(x => x.RoundId == roundID) != null;
        }

        return false;
    }

    /// <summary>
    /// Performs the same check as GridDataMapContainsKey.
    /// </summary>
    public bool ContainsKeyGridDataMap(int activityID)
    {
        return  GridDataMap.ContainsKey(activityID.ToString());
    }
    
    public void SetRed(int activityID, int red)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;

        if (TryGetGridDataValue(activityID, out flyingChessItemDTO))
        {
            flyingChessItemDTO.Red = red;
        }
    }

    /// <summary>
    /// False when no entry exists; a new entry starts red because Red defaults to 1.
    /// </summary>
    public bool IsRed(int activityID)
    {
        DYFlyingChessItemDTO flyingChessItemDTO;

        return TryGetGridDataValue(activityID, out flyingChessItemDTO) && flyingChessItemDTO.Red == 1;
    }

    bool TryGetGridRoundDataValue(int activityID, out List<DYFlyingChessRoundDTO> flyingChessRoundDTOs)
    {
        string activityIDStr = activityID.ToString();
        return GridRoundDataMap.TryGetValue(activityIDStr, out flyingChessRoundDTOs);
    }

    bool TryGetGridDataValue(int activityID, out DYFlyingChessItemDTO flyingChessItemDTO)
    {
        string activityIDStr = activityID.ToString();
        return GridDataMap.TryGetValue(activityIDStr, out flyingChessItemDTO);
    }
}

public class DYFlyingChessItemDTO
{
    public int GridID; //当前格子
    public int Round; //抽奖的轮数
    public int Count; //抽奖次数
    public int Red; //活动红点

    public DYFlyingChessItemDTO()
    {
        Round = 0;
        Red = 1;
    }
    
    public void SetTheCurrentGrid(int gridId)
    {
        GridID = gridId;
    }

    public void AddRound()
    {
        Round++;
    }

    public void AddCount()
    {
        Count++;
    }
}

public class DYFlyingChessRoundDTO
{
    public int RoundId; //抽奖的轮数
}
