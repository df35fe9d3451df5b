/*
 * Keeps hero draw quest progress grouped by day: the outer map goes from a day key to a map from
 * quest id string to a HeroDrawQuestItemDTO holding count and state. NowDay is a day cursor
 * bounded by the number of day buckets. Lookups and updates return defaults or do nothing when a
 * day or quest is missing, so callers must pass the same key strings used when the quest was
 * added.
 */
using System.Collections.Generic;

public class HeroDrawQuestItemDTO
{
    public int QuestID;
    public int Day;
    public int NowCount;
    //0表示已完成，1未完成
    public int State;

    public HeroDrawQuestItemDTO()
    {
    }

    /// <summary>
    /// Every quest built through this constructor starts with a count of 0.
    /// </summary>
    public HeroDrawQuestItemDTO(int questID, int day, int state)
    {
        QuestID = questID;
        Day = day;
        SetSate(state);
        SetCount(0);
    }

    public void AddCount(int count)
    {
        NowCount += count;
    }

    public void SetCount(int count)
    {
        NowCount = count;
    }

    public void SetSate(int state)
    {
        State = state;
    }

    public int GetSate()
    {
        return State;
    }

    public int GetNowCount()
    {
        return NowCount;
    }
}

public class HeroDrawQuestDTO : DYBaseDTO
{
    public int NowDay;

    ///<summary> key:天数 value: key:QuestID value:任务具体信息</summary>
    public Dictionary<string, Dictionary<string, HeroDrawQuestItemDTO>> HeroDrawQuestMap;

    public HeroDrawQuestDTO()
    {
        NowDay = 0;
        HeroDrawQuestMap = new Dictionary<string, Dictionary<string, HeroDrawQuestItemDTO>>();
    }

    /// <summary>
    /// 添加任务
    /// </summary>
    /// <param name="dayKey">天数key</param>
    /// <param name="questId">任务id</param>
    /// <param name="day">天数</param>
    /// <param name="state">状态</param>
    public bool AddHeroDrawQuestMap(string dayKey, int questId, int day, int state)
    {
        // The day bucket is created on first use, so quests can be added under any day key without
        // setup.
        if (HeroDrawQuestMap.ContainsKey(dayKey) == false)
        {
            HeroDrawQuestMap.Add(dayKey, new Dictionary<string, HeroDrawQuestItemDTO>());
        }

        var questIdString = questId.ToString();
        // A quest that already exists is left untouched, keeping its count and state, and the call
        // returns false.
        if (HeroDrawQuestMap[dayKey].ContainsKey(questIdString) == false)
        {
            var heroDrawQuestItemDTO = new HeroDrawQuestItemDTO(questId, day, state);
            HeroDrawQuestMap[dayKey].Add(questIdString, heroDrawQuestItemDTO);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 添加任务进度
    /// </summary>
    public bool AddQuestProgress(string dayKey, int count, string questIdKey)
    {
        // Adds to the stored count; a missing day or quest returns false and changes nothing.
        if (HeroDrawQuestMap.ContainsKey(dayKey))
        {
            if (HeroDrawQuestMap[dayKey].ContainsKey(questIdKey))
            {
                HeroDrawQuestMap[dayKey][questIdKey].AddCount(count);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Puts every quest of the day back to count 0 with the given state; an unknown day is ignored.
    /// </summary>
    public void ResetData(string dayKey, int state)
    {
        if (HeroDrawQuestMap.ContainsKey(dayKey))
        {
            foreach (var kv in HeroDrawQuestMap[dayKey])
            {
                kv.Value.SetCount(0);
                kv.Value.SetSate(state);
            }
        }
    }

    public int GetNowDay()
    {
        // Clamps the cursor to the number of days: NowDay 5 with 3 day buckets reads as 3.
        if (NowDay > HeroDrawQuestMap.Count)
        {
            return HeroDrawQuestMap.Count;
        }

        return NowDay;
    }

    public void AddNowDay()
    {
        // Stops advancing once the cursor equals the day count, so three buckets allow at most
        // three increments from 0.
        if (NowDay < HeroDrawQuestMap.Count)
        {
            NowDay++;
        }
    }

    public int GetNowCount(string dayKey, string questIdKey)
    {
        if (HeroDrawQuestMap.ContainsKey(dayKey))
        {
            if (HeroDrawQuestMap[dayKey].ContainsKey(questIdKey))
            {
                return HeroDrawQuestMap[dayKey][questIdKey].GetNowCount();
            }
        }

        return 0;
    }

    public void SetState(string dayKey, string questIdKey, int state)
    {
        if (HeroDrawQuestMap.ContainsKey(dayKey))
        {
            if (HeroDrawQuestMap[dayKey].ContainsKey(questIdKey))
            {
                HeroDrawQuestMap[dayKey][questIdKey].SetSate(state);
            }
        }
    }

    public int GetState(string dayKey, string questIdKey)
    {
        if (HeroDrawQuestMap.ContainsKey(dayKey))
        {
            if (HeroDrawQuestMap[dayKey].ContainsKey(questIdKey))
            {
                return HeroDrawQuestMap[dayKey][questIdKey].GetSate();
            }
        }

        // A missing quest reads as state 1, which the State field marks as unfinished.
        return 1;
    }

    /// <summary>
    /// True when at least one quest of the day has the given state: with states 0 and 1, asking for
    /// 1 returns true. An unknown or empty day returns false.
    /// </summary>
    public bool CompareStateEquality(string dayKey, int state)
    {
        if (HeroDrawQuestMap.ContainsKey(dayKey))
        {
            foreach (var kv in HeroDrawQuestMap[dayKey])
            {
                if (kv.Value.State == state)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public int GetHeroDrawQuestMapCount()
    {
        return HeroDrawQuestMap.Count;
    }
}
