/*
 * Never reports completion and renders zero progress. It only adds event Param1 values to the
 * stored progress and returns the tip text for tipsId without formatting.
 */
using MELVILIX;

public class DYBiweeklyTokenFilter : DYBaseFilter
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
        // The guard keeps Progress at 0 instead of the NaN that 0 divided by 0 gives for doubles.
        commonQuestData.Progress = commonQuestData.DstCount != 0 ? commonQuestData.CurCount / commonQuestData.DstCount : 0;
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
