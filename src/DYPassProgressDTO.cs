/*
 * Snapshots a pass in progress: string-keyed counters, chosen entries with five numeric
 * parameters, props with integer positions, and the hero's level, hp, experience, time and last
 * position. DYPassProgressDTO holds one such item per pass in PassInfo, keyed by the pass id's
 * decimal string.
 */
using System.Collections.Generic;
public class DYPassCitiaoDTOItem
{
    public int CitiaoId = -1;
    public double Param1 = 0;
    public double Param2 = 0;
    public double Param3 = 0;
    public double Param4 = 0;
    public double Param5 = 0;
}

public class DYPassPropDTOItem
{
    public int PropId = -1;
    public int PosX = 0;
    public int PosY = 0;
    public int PosZ = 0;
}

public class DYPassProgressDTOItem
{
    /// <summary>
    /// Each map and list is created empty for every item, so a new entry can be filled in without
    /// null checks.
    /// </summary>
    public Dictionary<string, int> DeathAI = new Dictionary<string, int>();
    public Dictionary<string, int> DeathWaveAI = new Dictionary<string, int>();
    public Dictionary<string, int> AllAIAddBuff = new Dictionary<string, int>();
    public Dictionary<string, int> AllDeathAIByDamageType = new Dictionary<string, int>();
    public Dictionary<string, double> GainItemProp = new Dictionary<string, double>();
    public List<DYPassCitiaoDTOItem> SelectCiItiaos = new List<DYPassCitiaoDTOItem>();
    public List<DYPassPropDTOItem> PropItems = new List<DYPassPropDTOItem>();
    public Dictionary<string, int> NomalData = new Dictionary<string, int>();
    public double CurHp;
    public int CurLv;
    public int ResurrectionNum;
    public double CurExp;
    public double TotalExp;
    public double CurTime;
    public List<int> EndWaves = new List<int>();
    /// <summary>
    /// 上次坐标x
    /// </summary>
    public int HeroPosX;
    /// <summary>
    /// 上次坐标y
    /// </summary>
    public int HeroPosY;
    /// <summary>
    /// 上次坐标z
    /// </summary>
    public int HeroPosZ;
}

public class DYPassProgressDTO : DYBaseDTO
{
    public Dictionary<string, DYPassProgressDTOItem> PassInfo = new Dictionary<string, DYPassProgressDTOItem>();

    /// <summary>
    /// Removes the entry keyed by passId's decimal string; nothing happens if the pass is absent. A
    /// key written in any other form is not found.
    /// </summary>
    public void ClearData(int passId)
    {
        this.PassInfo.Remove(passId.ToString());
    }
    /// <summary>
    /// 真实的关卡id
    /// </summary>
    public int CurBattleId = -1;
}
