/*
 * Tracks quest progress per activity and quest id in a two-level dictionary keyed by the ids'
 * decimal strings. Each entry holds a running count and a 0/1 received flag. AddQuestData creates
 * entries on demand, while the reads go through TryGetQuestItemDTO and report 0 or false for a
 * missing entry.
 */
using System.Collections.Generic;

public class DYActivityQuestDTO : DYBaseDTO
{
    // <activityId, Dictionary(id, DYActivityQuestItemDTO)>
    public Dictionary<string, Dictionary<string, DYActivityQuestItemDTO>> ActivityQuestItemDTOMap;

    public DYActivityQuestDTO()
    {
        ActivityQuestItemDTOMap = new Dictionary<string, Dictionary<string, DYActivityQuestItemDTO>>();
    }

    public void AddActivityId(int activityId)
    {
        var str = activityId.ToString();
        if (!ActivityQuestItemDTOMap.ContainsKey(str))
            ActivityQuestItemDTOMap.Add(str, new Dictionary<string, DYActivityQuestItemDTO>());
    }

    /// <summary>
    /// param is added as given, so a negative value lowers the count; a new entry starts from 0, so
    /// a first call with 3 leaves NowCount at 3.
    /// </summary>
    public void AddQuestData(int activityId, int ID, int param)
    {
        var str = activityId.ToString();
        var strKey = ID.ToString();
        if (!ActivityQuestItemDTOMap.ContainsKey(str))
            ActivityQuestItemDTOMap.Add(str, new Dictionary<string, DYActivityQuestItemDTO>());

        if (!ActivityQuestItemDTOMap[str].ContainsKey(strKey))
        {
            var itemDto = new DYActivityQuestItemDTO { NowCount = 0, Received = 0, };
            ActivityQuestItemDTOMap[str].Add(strKey, itemDto);
        }

        ActivityQuestItemDTOMap[str][strKey].NowCount = ActivityQuestItemDTOMap[str][strKey].NowCount + param;
    }

    /// <summary>
    /// Sets Received only when the count has reached needCount; it does not check Received first,
    /// so repeated calls just leave the flag at 1.
    /// </summary>
    public void GetQuestReward(int activityId, int ID, float needCount)
    {
        if(HasGetQuestReward(activityId, ID, needCount))
        {
            if (TryGetQuestItemDTO(activityId, ID, out var val))
            {
                val.Received = 1;
            }
        }
    }

    /// <summary>
    /// Tests whether the goal is met, not the claim flag. The int count is compared as a float, so
    /// NowCount 5 against needCount 5.0 returns true, and a missing entry returns false.
    /// </summary>
    public bool HasGetQuestReward(int activityId, int ID, float needCount)
    {
        if (TryGetQuestItemDTO(activityId, ID, out var val) && val.NowCount >= needCount)
        {
            return true;
        }

        return false;
    }

    public bool HasActivity(int activityId)
    {
        var str = activityId.ToString();
        return ActivityQuestItemDTOMap.ContainsKey(str);
    }

    public bool HasReceived(int activityId, int ID)
    {
        if (TryGetQuestItemDTO(activityId, ID, out var val) && val.Received == 1)
            return true;
        return false;
    }

    public int GetQuestItemCurCount(int activityId, int ID)
    {
        if (TryGetQuestItemDTO(activityId, ID, out var val))
            return val.NowCount;
        return 0;
    }

    private bool TryGetQuestItemDTO(int activityId, int ID, out DYActivityQuestItemDTO questItemDTO)
    {
        questItemDTO = null;
        var str = activityId.ToString();
        if (ActivityQuestItemDTOMap.ContainsKey(str) && ActivityQuestItemDTOMap[str].ContainsKey(ID.ToString()))
        {
            questItemDTO = ActivityQuestItemDTOMap[str][ID.ToString()];
            return true;
        }

        return false;

    }
}

public class DYActivityQuestItemDTO
{
    public int NowCount;    //当前计数
    public int Received; // 是否领取. 

    public DYActivityQuestItemDTO()
    {
        Received = 0;
    }
}
