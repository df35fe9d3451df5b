/*
 * Implements the individual quest and unlock conditions that the filter factory dispatches to by
 * type id. Each class overrides the same six DYBaseFilter members. Filter tests live game state.
 * FilterQuest either reuses Filter or, in counter classes, compares the caller's progress in
 * param[0] with the target in condition[1]. GenerateQuestRenderInfo writes current, target and
 * ratio into a shared CommonQuestData, the two GetUnFinishTips overloads build localized hint
 * text, and UpdateQuestData adds an event's Param1 to a stored count when the event matches.
 */
using System;
using MELVILIX;
using UnityEngine;

/// <summary>
/// Met once the first-charge gift manager reports a charge; Filter reads nothing from the
/// condition, and with no count to show the render data is zeroed.
/// </summary>
public class DYFirstChargeFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return Global.gApp.gSystemMgr.gFirstChargeGiftMgr.IsCharged();
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        // Ignores param and rechecks the live charge state.
        return Filter(condition);
    }
    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = 0;
        commonQuestData.DstCount = 0;
        // Guarded ratio shared by all the zeroed filters: with DstCount set to 0 the branch yields
        // progress 0 instead of dividing.
        commonQuestData.Progress = commonQuestData.DstCount != 0 ? commonQuestData.CurCount/commonQuestData.DstCount : 0;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        // The tips text is formatted with an empty string, so a {0} placeholder in it renders as
        // nothing.
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), string.Empty);
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // Adds Param1 from every event without checking it against the condition.
        return oldValue + dataChange.Param1;
    }
    
}

/// <summary>
/// Counter for the GAME_WIN_COUNT type: Filter is never met outside quests, and quest completion
/// depends only on the progress passed in param[0].
/// </summary>
public class PribeLorWinCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        // Met when progress reaches the target; e.g. target 10 is met by param[0] 10 but not by 9.
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        // Progress is the plain ratio: 4 of 10 gives 0.4, and progress past the target gives more
        // than 1.
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), MELVILIX.EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // An optional third slot narrows which events count: if it is absent or 0, every event
        // counts; otherwise it must equal Param2. E.g. condition {id, 10, 3} ignores an event with
        // Param2 5 and adds Param1 for one with Param2 3.
        if (condition.Length >= 3 && condition[2] != 0 && condition[2] != dataChange.Param2)
            return oldValue;
        
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Shared counter filter registered for many type ids; it never looks at game state and counts
/// every event's Param1.
/// </summary>
public class DYGeneralCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        // Condition and progress compare as floats, so a target of 5 is met by progress 5 or more.
        if (condition[1] <= param[0])
        {
            return true;
        }
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), MELVILIX.EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Never met through either test; it only supplies unformatted tips text and zeroed render data.
/// </summary>
public class DYHeroDrawEventFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = 0;
        commonQuestData.DstCount = 0;
        commonQuestData.Progress = commonQuestData.DstCount != 0 ? commonQuestData.CurCount/commonQuestData.DstCount : 0;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        // Returned without string.Format, so any placeholders in the text stay literal.
        return MELVILIX.Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Checks the inventory: condition[1] is an item id and condition[2] the required count, read from
/// the item factory on each call rather than from param.
/// </summary>
public class DYItemFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        double curCount = Global.gApp.gGameItemFactory.GetItemCount(EZMath.IDFloatToInt(condition[1]));
        // E.g. a required count of 5 is met by a stored count of 7 but not by 4. condition[2] is
        // read whenever the length exceeds 1, so the array needs at least three elements.
        if (condition.Length > 1  && curCount >= condition[2])
        {
            return true;
        }
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gGameItemFactory.GetItemCount(EZMath.IDFloatToInt(condition[1]));
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[2]);
        // Progress is the current item count over the required count, e.g. 7 of 5 gives 1.4.
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[2]));;
    }

    public override string GetUnFinishTips(float[] condition)
    {
        // Without a tips id, the fixed tips entry 5001 is formatted with the required count.
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5001), EZMath.IDFloatToInt(condition[2]));;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
         return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Counts kills of one monster: condition[1] is the target, condition[2] the monster id, and an
/// optional condition[3] is matched against Param3.
/// </summary>
public class DYKillAssignEnemyCountFilter : DYBaseFilter
{
    
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        string Des = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
        DYMonsterItem monsterItem = Global.gApp.gGameData.MonsterN.Get(EZMath.IDFloatToInt(condition[2]));
        // Looks up the monster by condition[2] to put its localized name and the target count into
        // the tips text, so condition[2] must be an id that MonsterN holds.
        return string.Format(Des,UiTools.Localize(monsterItem.nameID),EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // An absent or 0 fourth slot accepts any Param3; a nonzero one must match it exactly.
        if (condition.Length >= 4 && condition[3] != 0 && condition[3] != dataChange.Param3)
            return oldValue;

        // The monster id is always compared, so condition needs at least three elements. E.g. with
        // condition {id, 20, 7}, an event with Param2 7 and Param1 2 turns 5 into 7, while one
        // with Param2 8 leaves 5.
        if (condition[2] != dataChange.Param2)
            return oldValue;
        
        return oldValue + dataChange.Param1;
    }

}

/// <summary>
/// Counts kills in general; unlike the assigned-enemy filter, the match in condition[2] is
/// optional.
/// </summary>
public class DYKillEnemyCountFilter : DYBaseFilter
{
    
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId),EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // With no third slot or a 0 there, every kill event counts; otherwise only events whose
        // Param2 equals it.
        if (condition.Length >= 3 && condition[2] != 0 && condition[2] != dataChange.Param2)
            return oldValue;
        
        return oldValue + dataChange.Param1;
    }

}

/// <summary>
/// Compares the sign-in manager's login day with condition[1]; FilterQuest ignores param and reads
/// the same live value.
/// </summary>
public class DYLoginDaysFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        int curCount = Global.gApp.gSystemMgr.gSignInMgr.GetLoginDay();
        // A login day of -1 never meets the condition, whatever the target.
        if (curCount == -1)
            return false;
        if (condition.Length > 1 && curCount >= EZMath.IDFloatToInt(condition[1]))
        {
            return true;
        }
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        // Render data uses the caller's param[0] rather than the login day Filter reads, so the
        // shown progress and the met test can differ.
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Empty;
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Plain counter like DYGeneralCountFilter, with the target formatted into the tips text as an int.
/// </summary>
public class DYLotteryCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
       return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Never met; supplies zeroed render data and the raw tips text.
/// </summary>
public class DYLotteryEventFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = 0;
        commonQuestData.DstCount = 0;
        commonQuestData.Progress = commonQuestData.DstCount != 0 ? commonQuestData.CurCount/commonQuestData.DstCount : 0;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}


/// <summary>
/// Display-only condition: never met, and progress never builds up.
/// </summary>
public class DYNoActionOnlyShowFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = 0;
        commonQuestData.DstCount = 0;
        commonQuestData.Progress = commonQuestData.DstCount != 0 ? commonQuestData.CurCount/commonQuestData.DstCount : 0;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // Always 0, discarding oldValue and the event, so a stored count resets on every update.
        return 0;
    }
}

/// <summary>
/// Condition that is always met, registered for the NONE type; render data is zeroed and both tips
/// are empty.
/// </summary>
public class DYNoneFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return true;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = 0;
        commonQuestData.DstCount = 0;
        commonQuestData.Progress = commonQuestData.DstCount != 0 ? commonQuestData.CurCount/commonQuestData.DstCount : 0;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Empty;
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Met only while the main pass index equals condition[1] exactly, whereas DYPassIndexFilter
/// accepts any index at or past the target.
/// </summary>
public class DYPassIndexEqualFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        int curCount = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
        // E.g. target 5 is met at index 5 and not at 4 or 6.
        if (condition.Length > 1 && curCount == EZMath.IDFloatToInt(condition[1]))
        {
            return true;
        }
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        // Progress is index over target, so 3 of 5 gives 0.6, and moving past the target goes
        // above 1 even though the condition is then no longer met.
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[1]));;
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5001), EZMath.IDFloatToInt(condition[1]));;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Met once the main pass index reaches condition[1]; e.g. target 12 is met at index 12 and stays
/// met afterwards.
/// </summary>
public class DYPassIndexFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        int curCount = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
        if (condition.Length > 1 && curCount >= EZMath.IDFloatToInt(condition[1]))
        {
            return true;
        }
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[1]));;
    }

    public override string GetUnFinishTips(float[] condition)
    {
        // Without a tips id, the fixed entry 5001 is formatted with the target index.
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5001), EZMath.IDFloatToInt(condition[1]));;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Met when the robot manager has a robot for fight; Filter reads no condition values.
/// </summary>
public class DYPetGuidFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return Global.gApp.gSystemMgr.gRobotMgr.HasRobotForFight();
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        // Render data and tips still use the main pass index and condition[1], independent of the
        // robot test.
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[1]));;
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5001), EZMath.IDFloatToInt(condition[1]));;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}

/// <summary>
/// Counter whose progress comes from param[0]; Filter on its own is never met.
/// </summary>
public class DYPvpRankCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId),EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }

}

/// <summary>
/// Compares the day count from gAFEventMgr.GetDay with condition[1]; e.g. target 3 is met from day
/// 3 on.
/// </summary>
public class DYRegistrationDaysFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        int curCount = MELVILIX.Global.gApp.gSystemMgr.gAFEventMgr.GetDay();
        if (condition.Length > 1 && curCount >= EZMath.IDFloatToInt(condition[1]))
        {
            return true;
        }
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        // As with login days, render data comes from param[0], not from the day count that Filter
        // reads.
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount/commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Empty;
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}
