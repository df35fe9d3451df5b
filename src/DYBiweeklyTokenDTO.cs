/*
 * Plain save data for a biweekly token pass. The constructor starts CurCycle at 1 and every other
 * number at 0, and creates empty claim lists and an empty PastReward map.
 */
using System.Collections.Generic;

public class DYBiweeklyTokenDTO : DYBaseDTO
{
    public int CurCycle;
    public int IsStart;
    public double StartTime;
    public int IsBuyToken;//0免费，1付费
    public int TokenRewardsSelect;
    public int BattleCumulativeTime;
    public List<int> FreeReceives;
    public List<int> TokenReceives;
    public Dictionary<string, int> PastReward;

    public DYBiweeklyTokenDTO()
    {
        CurCycle = 1;
        IsStart = 0;
        StartTime = 0;
        IsBuyToken = 0;
        TokenRewardsSelect = 0;
        BattleCumulativeTime = 0;
        FreeReceives = new List<int>();
        TokenReceives = new List<int>();
        PastReward = new Dictionary<string, int>();
    }
}
