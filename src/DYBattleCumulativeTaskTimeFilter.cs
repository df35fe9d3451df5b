/*
 * Accumulates a time value from events by adding each Param1 to the stored progress. It treats the
 * quest as done once that total, supplied as param[0], reaches condition[1]. Filter alone never
 * reports completion.
 */
using MELVILIX;

public class DYBattleCumulativeTaskTimeFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        // Equality counts as done: a target of 60 with 60 accumulated passes.
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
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
