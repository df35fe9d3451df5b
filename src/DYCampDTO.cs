/*
 * Stores campsite state: a list of buildings found by Tag, a list of talents found by Id, and two
 * ad counters keyed by the item ID's decimal string. Lookups scan the lists linearly and return
 * the first match or null. Because of this, the create and add methods check for an existing entry
 * before appending, which keeps tags and talent Ids unique. The ad methods rebuild a dictionary
 * that is null before using it.
 */
using System.Collections.Generic;

public class DYCampsiteBuilding
{
    public int Tag;//1宿营地，3商人 5胡映巷
    public int Lv;
    public int State;//状态 0：空闲 1：研究中 2：研究完成 3：升级中 4 升级完成
    public double StartTime;
    public int IsNew;
    public List<DYCampsiteQuest> Condition;
    
    public DYCampsiteBuilding()
    {
        Tag = 0;
        Lv = 0;
        State = 0;
        StartTime = 0;
        IsNew = 0;
        Condition = new List<DYCampsiteQuest>();
    }
}

public class DYCampsiteDTO : DYBaseDTO
{
    public List<DYCampsiteBuilding> CampsiteBuildings;
    public int TargetBuildingTag;
    public int TargetBuildingLv;
    public List<DYCampsiteTalent> CampsiteTalents;
    public Dictionary<string, int> CampsiteADData;
    public Dictionary<string, int> CampsiteFreeADData;

    public DYCampsiteDTO() : base()
    {
        CampsiteBuildings = new List<DYCampsiteBuilding>();
        TargetBuildingTag = 0;
        TargetBuildingLv = 0;
        CampsiteTalents = new List<DYCampsiteTalent>();
        CampsiteADData = new Dictionary<string, int>();
        CampsiteFreeADData = new Dictionary<string, int>();
    }

    public DYCampsiteBuilding GetBuildingDataByTag(int tag)
    {
        for (int i = 0; i < CampsiteBuildings.Count; i++)
        {
            if (CampsiteBuildings[i].Tag == tag)
            {
                return CampsiteBuildings[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the existing building for the tag, or appends a new one with Lv, State and StartTime
    /// at 0, so repeated calls never add a second building with the same tag.
    /// </summary>
    public DYCampsiteBuilding CreateBuildingDataByTag(int tag)
    {
        DYCampsiteBuilding campBuildingData = GetBuildingDataByTag(tag);
        if (campBuildingData == null)
        {
            campBuildingData = new DYCampsiteBuilding();
            campBuildingData.Tag = tag;
            CampsiteBuildings.Add(campBuildingData);
        }

        return campBuildingData;
    }
    
    /// <summary>
    /// Removes only the first building with the tag and then stops; nothing happens when no
    /// building matches.
    /// </summary>
    public void RemoveBuildingDataByTag(int tag)
    {
        for (int i = 0; i < CampsiteBuildings.Count; i++)
        {
            if (CampsiteBuildings[i].Tag == tag)
            {
                CampsiteBuildings.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// 通过ID获取天赋信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public DYCampsiteTalent GetCampsiteTalentById(int id)
    {
        for (int i = 0; i < CampsiteTalents.Count; i++)
        {
            if (CampsiteTalents[i].Id == id)
            {
                return CampsiteTalents[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 增加新的天赋
    /// </summary>
    /// <param name="newTalent"></param>
    public void AddNewCampsiteTalent(DYCampsiteTalent newTalent)
    {
        // A talent whose Id is already present is ignored, so the list holds at most one talent
        // per Id; a null argument throws on newTalent.Id.
        if (GetCampsiteTalentById(newTalent.Id) != null)
        {
            return;
        }
        
        CampsiteTalents.Add(newTalent);
    }
    
    /// <summary>
    /// Returns 0 for an item with no recorded views; the null check recreates the dictionary as a
    /// side effect of reading.
    /// </summary>
    public int GetADCountByItemID(int itemID)
    {
        string itemIDStr = itemID.ToString();

        if (CampsiteADData == null)
        {
            CampsiteADData = new Dictionary<string, int>();
        }
        
        if (CampsiteADData.ContainsKey(itemIDStr))
        {
            return CampsiteADData[itemIDStr];
        }

        return 0;
    }

    public int GetFreeADCountByItemID(int itemID)
    {
        string itemIDStr = itemID.ToString();
        if (CampsiteFreeADData == null)
        {
            CampsiteFreeADData = new Dictionary<string, int>();
        }
        if (CampsiteFreeADData.ContainsKey(itemIDStr))
        {
            return CampsiteFreeADData[itemIDStr];
        }

        return 0;
    }

    /// <summary>
    /// Seeds a missing key with 0 before incrementing. For example, two calls with item 101 leave
    /// CampsiteADData["101"] at 2, which GetADCountByItemID(101) then returns.
    /// </summary>
    public void WatchOnceAD(int itemID)
    {
        string itemIDStr = itemID.ToString();
        if (CampsiteADData == null)
        {
            CampsiteADData = new Dictionary<string, int>();
        }
        
        if (!CampsiteADData.ContainsKey(itemIDStr))
        {
            CampsiteADData[itemIDStr] = 0;
        }

        CampsiteADData[itemIDStr]++;
    }

    public void ReceiveOnceFreeAD(int itemID)
    {
        string itemIDStr = itemID.ToString();
        if (CampsiteFreeADData == null)
        {
            CampsiteFreeADData = new Dictionary<string, int>();
        }

        if (!CampsiteFreeADData.ContainsKey(itemIDStr))
        {
            CampsiteFreeADData[itemIDStr] = 0;
        }

        CampsiteFreeADData[itemIDStr]++;
    }

    /// <summary>
    /// Both counters are cleared only when CampsiteADData is non-null; inside that branch,
    /// CampsiteFreeADData is null-checked on its own.
    /// </summary>
    public void ClearADData()
    {
        if (CampsiteADData != null)
        {
            CampsiteADData.Clear();
            CampsiteFreeADData?.Clear();
        }
    }
}
