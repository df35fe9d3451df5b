/*
 * Counts how many times each exchange item has been exchanged, per activity. The counts sit in a
 * two-level dictionary keyed by the decimal strings of the int ids. The Add methods create missing
 * levels on demand. The query methods go through TryGetActivityExchangeItemDTO and treat a missing
 * entry as a count of zero.
 */
using System.Collections.Generic;

public class DYActivityExchangeItemDTO : DYBaseDTO
{
    // <activityId, Dictionary(id, DYActivityExchangeItemItemDTO)>
    public Dictionary<string, Dictionary<string, DYActivityExchangeItemItemDTO>> ActivityExchangeItemDTOMaps;
    
    public DYActivityExchangeItemDTO()
    {
        ActivityExchangeItemDTOMaps = new Dictionary<string, Dictionary<string, DYActivityExchangeItemItemDTO>>();
    }

    public void AddActivityId(int activityId)
    {
        var str = activityId.ToString();
        if (!ActivityExchangeItemDTOMaps.ContainsKey(str))
            ActivityExchangeItemDTOMaps.Add(str, new Dictionary<string, DYActivityExchangeItemItemDTO>());
    }

    /// <summary>
    /// Creates the activity map and the item entry if they are absent, then adds one, so the first
    /// call for a pair leaves NowCount at 1.
    /// </summary>
    public void AddActivityExchangeItemData(int activityId, int id)
    {
        var str = activityId.ToString();
        var strKey = id.ToString();
        if (!ActivityExchangeItemDTOMaps.ContainsKey(str))
            ActivityExchangeItemDTOMaps.Add(str, new Dictionary<string, DYActivityExchangeItemItemDTO>());

        if (!ActivityExchangeItemDTOMaps[str].ContainsKey(strKey))
            ActivityExchangeItemDTOMaps[str].Add(strKey, new DYActivityExchangeItemItemDTO { NowCount = 0, });

        ActivityExchangeItemDTOMaps[str][strKey].NowCount++;
    }

    /// <summary>
    /// True means another exchange is allowed: either there is no record yet or NowCount is below
    /// maxCount. With maxCount 3 it returns false once the count reaches 3; a missing record
    /// returns true even when maxCount is 0.
    /// </summary>
    public bool HsaExchangeMaxCount(int activityId, int id, int maxCount)
    {
        if (!TryGetActivityExchangeItemDTO(activityId, id, out var val))
            return true;
        return val.NowCount < maxCount;
    }

    public int GetExchangeCount(int activityId, int id)
    {
        if (TryGetActivityExchangeItemDTO(activityId, id, out var val))
        {
            return val.NowCount;
        }

        return 0;
    }

    public bool HasActivityID(int activityId)
    {
        var str = activityId.ToString();
        return ActivityExchangeItemDTOMaps.ContainsKey(str);
    }

    private bool TryGetActivityExchangeItemDTO(int activityId, int ID, out DYActivityExchangeItemItemDTO exchangeDTO)
    {
        exchangeDTO = null;
        var str = activityId.ToString();
        if (ActivityExchangeItemDTOMaps.ContainsKey(str) && ActivityExchangeItemDTOMaps[str].ContainsKey(ID.ToString()))
        {
            exchangeDTO = ActivityExchangeItemDTOMaps[str][ID.ToString()];
            return true;
        }

        return false;
    }
}

public class DYActivityExchangeItemItemDTO
{
    public int NowCount;    //当前数量
}
