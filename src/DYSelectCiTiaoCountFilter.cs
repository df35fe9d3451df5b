/*
 * Quest filter that counts occurrences of any entry in a set of citiao ids. UpdateQuestData adds
 * Param2 to the stored count when Param1 matches one of the ids listed from condition[2] onward.
 * FilterQuest compares the count in param[0] with the target in condition[1], and the render info
 * turns the two into a progress ratio. Filter on its own always returns false.
 */
using MELVILIX;

public class DYSelectCiTiaoCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    //condition[0]是类型，需要glue传递的类型参数
    //condition[1]是累计要到的次数
    //condition[2~x]是要搜集的词条
    public override bool FilterQuest(float[] condition, float[] param)
    {
        return condition[1] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[1];

        // For example, 3 collected against a target of 5 gives 0.6.
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        var tips = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
        // Only the first listed entry supplies the name shown in the tip.
        var tmpItem = Global.gApp.gGameData.CitiaoDataN.Get(condition[2].IDFloatToInt());

        return string.Format(tips, Global.gApp.gGameData.GetTipsInCurLanguage(tmpItem.citiaoTips), condition[1].IDFloatToInt());
    }
    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }
	
    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // The first match returns at once, so a change is counted at most once even if an id
        // repeats in the list.
        for (var tmpI = 2; tmpI < condition.Length; tmpI++)
        {
            if (condition[tmpI] == dataChange.Param1)
            {
                return oldValue + dataChange.Param2;
            }
        }

        return oldValue;
    }
}
