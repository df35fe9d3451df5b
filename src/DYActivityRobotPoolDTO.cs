/*
 * Stores three things per activity id string: the total robot pool draws, the list of draw
 * milestones whose rewards were claimed, and a tip flag. GetRewardState combines the first two. It
 * compares the draw total with a milestone, then looks for a claimed record with that exact count.
 * ShowTip must run for an activity before SetTip can change its flag.
 */
using System.Collections.Generic;

public class DYActivityRobotPoolDTO : DYBaseDTO
{
    // 活动id - 抽取次数
    public Dictionary<string, DYActivityRobotPoolItemDTO> ActivityRobotDTOMaps;
    // 活动id - 领取奖励的次数
    public Dictionary<string, List<DYActivityRobotPoolItemRewardDTO>> ActivityRobotRewardMaps;
    // 活动id - 提示状态
    public Dictionary<string, int> ActivityTip;

    public DYActivityRobotPoolDTO()
    {
        ActivityRobotDTOMaps = new Dictionary<string, DYActivityRobotPoolItemDTO>();
        ActivityRobotRewardMaps = new Dictionary<string, List<DYActivityRobotPoolItemRewardDTO>>();
        ActivityTip = new Dictionary<string, int>();
    }

    public void AddActivityRobotPoolItemData(int activityId, int count)
    {
        var str = activityId.ToString();
        if (!ActivityRobotDTOMaps.ContainsKey(str))
            ActivityRobotDTOMaps.Add(str, new DYActivityRobotPoolItemDTO());

        ActivityRobotDTOMaps[str].Count += count;
    }

    public int GetActivityRobotPoolCount(int activityId)
    {
        if (TryGetActivityRobotPoolItemDTO(activityId, out var val))
            return val.Count;

        return 0;
    }

    private bool TryGetActivityRobotPoolItemDTO(int activityId, out DYActivityRobotPoolItemDTO robotDTO)
    {
        robotDTO = null;
        var str = activityId.ToString();
        if (ActivityRobotDTOMaps.ContainsKey(str))
        {
            robotDTO = ActivityRobotDTOMaps[str];
            return true;
        }

        return false;
    }

    /// <summary>
    /// Appends a record on each call without checking for one with the same count, so the list can
    /// hold duplicates; Find still matches the first one.
    /// </summary>
    public void AddActivityRobotPoolRewardData(int activityId, int count)
    {
        var str = activityId.ToString();
        if (!ActivityRobotRewardMaps.ContainsKey(str))
            ActivityRobotRewardMaps.Add(str, new List<DYActivityRobotPoolItemRewardDTO>());

        ActivityRobotRewardMaps[str].Add(new DYActivityRobotPoolItemRewardDTO { Count = count, });
    }

    public bool HasActivityRobotKey(int activityId)
    {
        var str = activityId.ToString();
        return ActivityRobotDTOMaps.ContainsKey(str);
    }

    /// <summary>
    /// Returns 0 while the draw total is below count, 2 if a claimed record for count exists, and 1
    /// otherwise. With 12 draws and claims [5], count 10 gives 1, count 5 gives 2 and count 20
    /// gives 0.
    /// </summary>
    public int GetRewardState(int activityId, int count)
    {
        var str = activityId.ToString();
        if (GetActivityRobotPoolCount(activityId) >= count)
        {
            if (ActivityRobotRewardMaps.ContainsKey(str))
            {
                var dto = ActivityRobotRewardMaps[str].Find(x => x.Count == count);
                if (dto != null)
                {
                    return 2;   // received
                }

                return 1;    //can dop
            }
            return 1;    //can dop
        }

        return 0;
    }

    /// <summary>
    /// Inserts 0 for an activity not seen before, so the tip shows until SetTip stores a nonzero
    /// value.
    /// </summary>
    public bool ShowTip(int activityID)
    {
        var str = activityID.ToString();
        if (!ActivityTip.ContainsKey(str))
            ActivityTip.Add(str, 0);

        return ActivityTip[str] == 0;
    }

    public void SetTip(int activityID, int tip)
    {
        var str = activityID.ToString();
        if (ActivityTip.ContainsKey(str))
        {
            ActivityTip[str] = tip;
        }
    }
}

public class DYActivityRobotPoolItemDTO
{
    public int Count;
}

public class DYActivityRobotPoolItemRewardDTO
{
    public int Count;
}
