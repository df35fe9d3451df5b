/*
 * Completes once the total number of battles recorded by the pass manager reaches condition[1].
 * The count is read live, so FilterQuest ignores param, while UpdateQuestData still adds Param1 to
 * the stored progress. The parameterless tips overload uses tip id 5001.
 */
using MELVILIX;

public class DYBattleTimesFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        var battleTimes = Global.gApp.gSystemMgr.gPassMgr.GetTotalBattleTimes();
        // The length check makes a condition with no target entry report not met instead of
        // indexing past the end; a target of 10 passes at 10 battles.
        if (condition.Length > 1 && battleTimes >= EZMath.IDFloatToInt(condition[1]))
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
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gPassMgr.GetTotalBattleTimes();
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
