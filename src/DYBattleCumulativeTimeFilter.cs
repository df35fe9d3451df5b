/*
 * Judges completion from the cumulative battle time held by the pass manager, compared with the
 * target in condition[1]. FilterQuest ignores param and reads the same live value. The
 * parameterless tips overload uses the fixed tip id 5001 as its template.
 */
using MELVILIX;

public class DYBattleCumulativeTimeFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        // The comparison uses the raw float target, while the rendered target goes through
        // IDFloatToInt.
        return Global.gApp.gSystemMgr.gPassMgr.BattleCumulativeTime() >= condition[1];
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gPassMgr.BattleCumulativeTime();
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5001), EZMath.IDFloatToInt(condition[1]));
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}
