/*
 * Tracks turntable progress per activity in a dictionary keyed by the activity ID's decimal
 * string. Each entry counts how often each reward ID was hit, keeps a separate spin counter, and
 * holds a red-dot flag that starts at 1. AddCount and AddTurntableCount create the entry on
 * demand. SetRed does nothing when no entry exists, and the getters return 0 or false in that
 * case.
 */
using System.Collections.Generic;

public class DYActivityTurntableDTO : DYBaseDTO
{
    public Dictionary<string, DYActivityTurntableItemDTO> TurnData;

    public DYActivityTurntableDTO() : base()
    {
        TurnData = new Dictionary<string, DYActivityTurntableItemDTO>();
    }

    /// <summary>
    /// Creates an empty entry only when none exists, so calling it again keeps earlier counts; a
    /// null activityId throws on ToString.
    /// </summary>
    public void ActivityOpen(string activityId)
    {
        if (!TurnData.ContainsKey(activityId.ToString()))
        {
            TurnData.Add(activityId.ToString(), new DYActivityTurntableItemDTO());
        }
    }

    /// <summary>
    /// Increments the hit count for one reward. For example, two calls with (5, 3) leave
    /// RewardData["3"] at 2 under key "5" and do not touch TurntableCount.
    /// </summary>
    public void AddCount(int activityID, int turnid)
    {
        DYActivityTurntableItemDTO turntableItemDTO;

        if (!TryGetTurntableItemDTO(activityID, out turntableItemDTO))
        {
            turntableItemDTO = new DYActivityTurntableItemDTO();
            TurnData.Add(activityID.ToString(), turntableItemDTO);
        }

        turntableItemDTO.AddCount(turnid.ToString());
    }

    public void AddTurntableCount(int activityID)
    {
        DYActivityTurntableItemDTO turntableItemDTO;

        if (!TryGetTurntableItemDTO(activityID, out turntableItemDTO))
        {
            turntableItemDTO = new DYActivityTurntableItemDTO();
            TurnData.Add(activityID.ToString(), turntableItemDTO);
        }

        turntableItemDTO.AddTurntableCount();
    }

    public int GetCount(int activityID, int turnId)
    {
        DYActivityTurntableItemDTO turntableItemDTO;

        if (TryGetTurntableItemDTO(activityID, out turntableItemDTO))
        {
            return turntableItemDTO.GetCount(turnId.ToString());
        }

        return 0;
    }

    /// <summary>
    /// Returns the spin counter raised by AddTurntableCount, not the sum of the RewardData values.
    /// </summary>
    public int GetCountSum(int activityID)
    {
        DYActivityTurntableItemDTO turntableItemDTO;

        if (TryGetTurntableItemDTO(activityID, out turntableItemDTO))
        {
            return turntableItemDTO.GetCountSum();
        }

        return 0;
    }

    /// <summary>
    /// Only updates an existing entry and never creates one, so a red value set before the activity
    /// has data is lost.
    /// </summary>
    public void SetRed(int activityID, int red)
    {
        DYActivityTurntableItemDTO turntableItemDTO;

        if (TryGetTurntableItemDTO(activityID, out turntableItemDTO))
        {
            turntableItemDTO.SetRed(red);
        }
    }

    public bool IsRed(int activityID)
    {
        DYActivityTurntableItemDTO turntableItemDTO;

        return TryGetTurntableItemDTO(activityID, out turntableItemDTO) && turntableItemDTO.Red == 1;
    }

    bool TryGetTurntableItemDTO(int activityID, out DYActivityTurntableItemDTO dto)
    {
        if (TurnData.TryGetValue(activityID.ToString(), out dto))
        {
            return true;
        }

        return false;
    }
}

public class DYActivityTurntableItemDTO
{
    //奖励数据
    public Dictionary<string, int> RewardData;
    public int TurntableCount;

    public int Red;

    /// <summary>
    /// Red starts at 1, so a newly created entry reports IsRed true until SetRed changes it.
    /// </summary>
    public DYActivityTurntableItemDTO()
    {
        RewardData = new Dictionary<string, int>();

        Red = 1;
        TurntableCount = 0;
    }

    public void AddCount(string id)
    {
        int count;
        if (!RewardData.TryGetValue(id, out count))
        {
            count = 0;
        }

        count++;
        RewardData[id] = count;
    }

    public void AddTurntableCount()
    {
        TurntableCount++;
    }

    public int GetCount(string id)
    {
        if (RewardData.ContainsKey(id))
        {
            return RewardData[id];
        }
        return 0;
    }

    public int GetCountSum()
    {
        return TurntableCount;
    }

    public void SetRed(int red)
    {
        Red = red;
    }
}
