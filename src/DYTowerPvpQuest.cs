/*
 * Tracks a season's quests with Season, Stage, CurRankTag, a quest list and a last-reset time.
 * IsExistQuest treats any non-zero Season as active, and ClearData empties the list. DayResetData
 * zeroes progress without removing any quests. Items are found by a linear scan on ID.
 */
using System.Collections.Generic;

public class TowerPvpQuestState
{
    public static int UnFinished = 0;
    public static int Finished = 1;
    public static int Get = 2;
}

public class DYTowerPvpQuestItem
{
    public int ID;
    public int State;
    public int Cur;

    public DYTowerPvpQuestItem()
    {

    }

    public DYTowerPvpQuestItem(int id)
    {
        ID = id;
        State = TowerPvpQuestState.UnFinished;
        Cur = 0;
    }

    /// <summary>
    /// Replaces Cur with the given value rather than adding to it.
    /// </summary>
    public void UpdateCount(int count)
    {
        Cur = count;
    }

    public void ChangeState(int state)
    {
        State = state;
    }
}

public class DYTowerPvpQuest
{
    public int Season;
    public int Stage;
    public int CurRankTag;
    public List<DYTowerPvpQuestItem> QuestItems;


    public double LastResetTime;

    public DYTowerPvpQuest()
    {
        Season = 0;
        Stage = 0;
        CurRankTag = 0;

        QuestItems = new List<DYTowerPvpQuestItem>();
        LastResetTime = 0;
    }

    public bool IsExistQuest()
    {

        return Season != 0;
    }

    /// <summary>
    /// Resets the state and count of every quest, but leaves LastResetTime and the list itself
    /// unchanged.
    /// </summary>
    public void DayResetData()
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            QuestItems[i].State = TowerPvpQuestState.UnFinished;
            QuestItems[i].Cur = 0;
        }
    }

    /// <summary>
    /// Sets CurRankTag to 1, whereas the constructor starts it at 0, and leaves LastResetTime as it
    /// is.
    /// </summary>
    public void ClearData()
    {
        Season = 0;
        Stage = 0;
        CurRankTag = 1;
        QuestItems.Clear();
    }

    /// <summary>
    /// Appends without checking ids. A repeated id yields two entries: the getters then read the
    /// first, and ChangeQuestItemState changes both.
    /// </summary>
    public void AddQuest(int id)
    {
        this.QuestItems.Add(new DYTowerPvpQuestItem(id));
    }

    public int GetQuestItemState(int id)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].ID == id)
            {
                return QuestItems[i].State;
            }
        }
        return TowerPvpQuestState.UnFinished;
    }

    /// <summary>
    /// Returns the first match's int Cur as a double, or 0 for an unknown id.
    /// </summary>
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
    /// True only when the first match is Finished; an unknown id gives false.
    /// </summary>
    public bool HasGetQuestItemReward(int id)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].ID == id)
            {
                return QuestItems[i].State == TowerPvpQuestState.Finished;
            }
        }
        return false;
    }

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
    /// Returns null for an unknown id.
    /// </summary>
    public DYTowerPvpQuestItem GetQuestItemDTOById(int id)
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
