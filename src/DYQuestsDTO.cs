/*
 * Tracks daily and weekly quests and reward boxes in two flat lists of DYQuestsItemDTO. Each item
 * is tagged with a Title and found by QuestID through a linear search. Quest progress lives in
 * Cur, box thresholds in BoxTarget, and activity totals in DailyActive and WeeklyActive.
 * RefreshBoxItemState moves boxes whose target is met from NONE to CanGet, and the Reset methods
 * put a title's entries back to NONE.
 */
using System.Collections.Generic;
/// <summary>
/// These are static ints, not constants, so they can't be used as case labels; CanGet is 0, the
/// default value of an int field.
/// </summary>
public class QuestState
{
    public static int CanGet = 0;
    public static int NONE = 1;
    public static int Lock = 2;
    public static int EndGet = 3;
}
public class QuestTitle
{
    /// <summary>
    /// All and None share the value 0, so a Title of 0 matches either name.
    /// </summary>
    public const int All = 0;
    /// <summary>
    /// No tab chosen yet; RefreshRed(None) refreshes both tabs' dots.
    /// </summary>
    public const int None = 0;
    public const int Daily = 1;
    public const int Week = 2;
}

public class DYQuestsDTO : DYBaseDTO
{
    public double OpenTime;
    public double DailyTime;
    public double WeeklyTime;
    public List<DYQuestsItemDTO> QuestItems;
    public List<DYQuestsItemDTO> BoxItems;

    public int DailyActive;
    public int WeeklyActive;

    public DYQuestsDTO()
    {
        OpenTime = -1;
        DailyTime = -1;
        WeeklyTime = -1;
        QuestItems = new List<DYQuestsItemDTO>();
        BoxItems = new List<DYQuestsItemDTO>();

        DailyActive = 0;
        WeeklyActive = 0;
    }

    /// <summary>
    /// The first match wins. An id not in the list reads as Lock, whereas an unknown box reads as
    /// NONE.
    /// </summary>
    public int GetQuestItemState(int taskID)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].QuestID == taskID)
            {
                return QuestItems[i].QuestState;
            }
        }
        return QuestState.Lock;
    }

    public int GetQuestBoxState(int boxID)
    {
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (BoxItems[i].QuestID == boxID)
            {
                return BoxItems[i].QuestState;
            }
        }
        return QuestState.NONE;
    }

    /// <summary>
    /// Returns the first match's Cur narrowed to float, or 0 for an unknown id.
    /// </summary>
    public float GetQuestItemCurCount(int taskID)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].QuestID == taskID)
            {
                return (float)QuestItems[i].Cur;
            }
        }
        return 0;
    }

    //完成任务
    public bool HasGetQuestItemReward(int taskId)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].QuestID == taskId)
            {
                return QuestItems[i].QuestState == QuestState.CanGet;
            }
        }
        return false;
    }

    public bool HasGetBoxItemReward(int questRewardId)
    {
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (BoxItems[i].QuestID == questRewardId)
            {
                return BoxItems[i].QuestState == QuestState.CanGet;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the getters, this updates every entry with the id, not just the first.
    /// </summary>
    public void ChangeQuestItemState(int taskId, int state)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].QuestID == taskId)
            {
                QuestItems[i].ChangeState(state);
            }
        }
    }

    /// <summary>
    /// Uses DailyActive or WeeklyActive depending on the title; any other title leaves the total at
    /// 0. Only boxes in NONE move to CanGet. For example, with DailyActive 40 and daily boxes in
    /// NONE targeting 20, 40 and 60, the first two become CanGet and the third stays NONE.
    /// </summary>
    public void RefreshBoxItemState(int questTitle)
    {
        int activeVal = 0;
        switch (questTitle)
        {
            case QuestTitle.Daily:
                activeVal = this.DailyActive;
                break;
            case QuestTitle.Week:
                activeVal = this.WeeklyActive;
                break;
        }

        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (BoxItems[i].Title == questTitle && activeVal >= BoxItems[i].BoxTarget)
            {
                if(BoxItems[i].QuestState == QuestState.NONE)
                   BoxItems[i].QuestState = QuestState.CanGet;
            }
        }
    }

    public void ChangeBoxItemsState(int taskId, int state)
    {
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (BoxItems[i].QuestID == taskId)
            {
                BoxItems[i].QuestState=state;
            }
        }
    }

    /// <summary>
    /// Locked quests of the title keep both their state and their count; all others go to NONE with
    /// Cur 0.
    /// </summary>
    public void ResetTasksItemsData(int questTitle)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].Title == questTitle && QuestItems[i].QuestState!= QuestState.Lock)
            {
                QuestItems[i].ResetData(QuestState.NONE, 0);
            }
        }
    }

    /// <summary>
    /// Moves every box of the title to NONE, locked or not, and leaves Cur unchanged.
    /// </summary>
    public void ResetBoxItemsData(int questTitle)
    {
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (BoxItems[i].Title == questTitle)
            {
                BoxItems[i].ChangeState(QuestState.NONE);
            }
        }
    }

    /// <summary>
    /// True if any quest or box of the title is in CanGet; quests are checked first.
    /// </summary>
    public bool CanGetReward(int title)
    {
        for (int i = 0; i < QuestItems.Count; i++)
        {
            if (QuestItems[i].Title == title && QuestItems[i].QuestState == QuestState.CanGet)
            {
                return true;
            }
        }
        for (int i = 0; i < BoxItems.Count; i++)
        {
            if (BoxItems[i].Title == title && BoxItems[i].QuestState == QuestState.CanGet)
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// Serves for both quests and boxes. The four-argument constructor leaves BoxTarget at 0, so until
/// SetBoxTarget runs, any non-negative activity total meets it.
/// </summary>
public class DYQuestsItemDTO
{
    public int QuestID;
    public int QuestState;
    public double Cur;
    public double BoxTarget;
    public int Title;
    public DYQuestsItemDTO()
    {
    }

    public DYQuestsItemDTO(int taskId, int state, double cur, int title)
    {
        QuestID = taskId;
        QuestState = state;
        Cur = cur;
        Title = title;
    }

    public void SetBoxTarget(double boxTarget)
    {
        BoxTarget = boxTarget;
    }

    public void ResetData(int state,int cur)
    {
        QuestState = state;
        Cur = cur;
    }

    public void AddCount(int count)
    {
        this.Cur += count;
    }

    public void ChangeState(int state)
    {
        QuestState = state;
    }
}
