/*
 * Never reports completion through Filter or FilterQuest and always shows zero progress toward
 * condition[1]. It only accumulates event Param1 values in UpdateQuestData.
 */
using MELVILIX;

public class DYDiamondBuyFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        // With CurCount fixed at 0, Progress is 0 for any nonzero target.
        commonQuestData.CurCount = 0;
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        // The template is filled with an empty string, so any placeholder in it shows blank.
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), string.Empty);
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
