/*
 * Holds one record per robot, keyed by robot id as a string, plus two lists of ints and a
 * TrialTimes count. A lookup creates any missing record.
 */
using System.Collections.Generic;

public class DYRobotDTO : DYBaseDTO
{
    public Dictionary<string, DYRobotItemDTO> Datas;
    public List<int> MaskCiTiaoGroup;
    public List<int> RobotSlotsStateList;
    public int TrialTimes;

    public DYRobotDTO()
    {
        Datas = new Dictionary<string, DYRobotItemDTO>();
        RobotSlotsStateList = new List<int>();
        MaskCiTiaoGroup = new List<int>();
    }

    public DYRobotItemDTO GetRobotItemDTO(int robotId)
    {
        DYRobotItemDTO item;
        if (!this.Datas.TryGetValue(robotId.ToString(), out item))
        {
            item = new DYRobotItemDTO();
            item.id = robotId;
            this.Datas.Add(robotId.ToString(), item);
        }
        return item;
    }

    /// <summary>
    /// Returns 1 when the robot's state is non-zero and 0 otherwise. Asking about an unknown id
    /// adds a default record as a side effect.
    /// </summary>
    public int GetRobotCount(int robotId)
    {
        DYRobotItemDTO item = GetRobotItemDTO(robotId);
        return (item.state != 0) ? 1 : 0;
    }
}

public class DYRobotItemDTO
{
    public int id;
    public int state;
    public int isNew;
    public int buffIndex;
    public int slotIndex;
    public int rank;
    public int level;
    /// <summary>
    /// A new record starts at level 1, White rank and slot index -1, with zero for the rest.
    /// </summary>
    public DYRobotItemDTO()
    {
        id = 0;
        state = 0;
        isNew = 0;
        buffIndex = 0;
        slotIndex = -1;
        level = 1;
        rank = (int)RankId.White;
    }
}
