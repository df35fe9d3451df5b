/*
 * Holds the main pass id and battle counters, a score record per pass keyed by the pass id as a
 * string, and a list of ints.
 */
using System.Collections.Generic;

public class DYPassDTO : DYBaseDTO
{
    public int MainPassId;
    public int BattleTimes;
    public int BattleWinTimes;
    public int BattleLoseTimes;
    public int BattleCumulativeTime;
    public Dictionary<string, DYPassItemDTO> Data;
    public List<int> CiTiaoTips;

    public DYPassDTO()
    {
        MainPassId = -1;
        BattleTimes = 0;
        Data = new Dictionary<string, DYPassItemDTO>();
        CiTiaoTips = new List<int>();
        BattleCumulativeTime = 0;
    }

    /// <summary>
    /// Works as get-or-create by pass id; a new record starts with every score and the play time at
    /// zero.
    /// </summary>
    public DYPassItemDTO GetPassItemDTO(int passId)
    {
        DYPassItemDTO item;
        if (!this.Data.TryGetValue(passId.ToString(), out item))
        {
            item = new DYPassItemDTO();
            this.Data.Add(passId.ToString(), item);
        }

        return item;
    }

    /// <summary>
    /// Sums Tt over every stored pass. For example, two passes with Tt 120 and 80 give 200, and an
    /// empty map gives 0.
    /// </summary>
    public int GetPassSimTt()
    {
        int tt = 0;
        foreach (var item in Data)
        {
            tt += item.Value.Tt;
        }
        return tt;
    }
}
