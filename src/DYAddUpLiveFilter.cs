/*
 * Tracks a count built up from events. UpdateQuestData adds each event's Param1 to the stored
 * value, and FilterQuest and GenerateQuestRenderInfo compare that stored value, passed in as
 * param[0], with the target in condition[1].
 */
using MELVILIX;

public class DYAddUpLiveFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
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
        // A nonzero condition[2] counts only events whose Param2 matches it; zero, or a two-entry
        // condition, counts every event. Example: old value 5, condition[2] 4, Param1 2: Param2 4
        // gives 7, Param2 3 keeps 5.
        if (condition.Length >= 3)
        {
            if (condition[2] != 0 && condition[2] != dataChange.Param2)
            {
                return oldValue;
            }
        }
        return oldValue + dataChange.Param1;
    }
}
