/*
 * Quest filter that sums Param2 for changes about the weapon whose id is condition[1], up to the
 * target in condition[2]. An optional nonzero condition[3] must also equal Param3. The unfinished
 * tip shows that weapon's name and the target.
 */
using MELVILIX;

public class DYWeaponGameWinCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    //condition[0]是类型，需要glue传递的类型参数
    //condition[1]是武器ID
    //condition[2]是累计要到的次数
    public override bool FilterQuest(float[] condition, float[] param)
    {
        return condition[2] <= param[0];
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = param[0];
        commonQuestData.DstCount = condition[2];

        // For example, 2 wins against a target of 5 gives 0.4.
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        var tips = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
        // condition[1] serves both as the filter key in UpdateQuestData and as the lookup key for
        // the weapon name here.
        var tmpItem = Global.gApp.gGameData.WeaponData.Get(condition[1].IDFloatToInt());

        return string.Format(tips, Global.gApp.gGameData.GetTipsInCurLanguage(tmpItem.name), condition[2].IDFloatToInt());
    }
    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        // A set condition[3] that differs from Param3 drops the change before the weapon id is
        // checked.
        if (condition.Length >= 4 && condition[3] != 0 && condition[3] != dataChange.Param3)
        {
            return oldValue;
        }
        else if (condition[1] != dataChange.Param1)
        {
            return oldValue;
        }

        // For example, a stored 2 plus Param2 1 gives 3.
        return oldValue + dataChange.Param2;
    }
}
