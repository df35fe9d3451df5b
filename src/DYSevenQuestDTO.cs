/*
 * Tracks quest progress with a start time, a current day, an activity value, the quest list, the
 * ids of claimed activity rewards and two int flags. Each quest item holds an id, a state and a
 * double count, and every lookup scans the list by ID.
 */
using System.Collections.Generic;
public class SevenQuestState
{
    public static int UnFinished = 0;
    public static int Finished = 1;
    public static int Get = 2;
}

public class DYSevenQuestDTO : DYBaseDTO
{
    public double StartTime;
    public int CurDay;

    public int ActiveValue;
    public List<DYSevenQuestItemDTO> QuestItems;
    public List<int> ActiveRewards;//已领取活跃度奖励的任务
    public int IsEnd;
    public int IsEndShow;

    public DYSevenQuestDTO()
    {
        CurDay = 0;
        StartTime = -1;
        ActiveValue = 0;
        IsEnd = 0;
        IsEndShow = 0;
        QuestItems = new List<DYSevenQuestItemDTO>();
        ActiveRewards = new List<int>();
    }

    /// <summary>
    /// Returns the first match's state, or UnFinished when the id is absent.
    /// </summary>
    public int GetQuestItemState(int id)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].ID == id)
            {
                return QuestItems[i].State;
            }
        }
        return SevenQuestState.UnFinished;
    }

    public double GetQuestItemCurCount(int id)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].ID == id)
            {
                return QuestItems[i].Cur;
            }
        }
        return 0;
    }

    /// <summary>
    /// True only in Finished, not in Get or UnFinished; an unknown id gives false.
    /// </summary>
    public bool HasGetQuestItemReward(int id)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].ID == id)
            {
                return QuestItems[i].State == SevenQuestState.Finished;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the state on every entry with this id.
    /// </summary>
    public void ChangeQuestItemState(int id, int state)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].ID == id)
            {
                QuestItems[i].ChangeState(state);
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown id, so callers must check before use.
    /// </summary>
    public DYSevenQuestItemDTO GetQuestItemDTOById(int id)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].ID == id)
            {
                return QuestItems[i];
            }
        }
        return null;
    }
}

public class DYSevenQuestItemDTO
{
    public int ID;
    public int State;
    public double Cur;

    public DYSevenQuestItemDTO()
    {
    }


    public DYSevenQuestItemDTO(int id, int state, double cur)
    {
        ID = id;
        State = state;
        Cur = cur;
    }

    public void ResetData(int state, int cur)
    {
        State = state;
        Cur = cur;
    }

    /// <summary>
    /// Adds an int count to the double Cur; ResetData likewise takes its count as an int.
    /// </summary>
    public void AddCount(int count)
    {
        this.Cur += count;
    }

    public void ChangeState(int state)
    {
        State = state;
    }
}
