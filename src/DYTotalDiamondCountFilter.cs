/*
 * Quest filter for a running diamond total. UpdateQuestData adds positive Param1 amounts, and
 * FilterQuest succeeds when param[0] reaches condition[1]. The render info shows the total against
 * the target converted through IDFloatToInt.
 */
using MELVILIX;

public class DYTotalDiamondCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    //condition[0]是类型，需要glue传递的类型参数
    //condition[1]是累计要到的次数
    public override bool FilterQuest(float[] condition, float[] param)
    {
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1].IDFloatToInt();

        // For example, 300 against a target of 1000 gives 0.3.
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), condition[1].IDFloatToInt());
    }
    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // Zero or negative changes are ignored, so the total only grows. For example, a stored 50
        // with Param1 -20 stays 50.
        if (dataChange.Param1 <= 0)
        {
            return oldValue;
        }
        return oldValue + dataChange.Param1;
    }
}
