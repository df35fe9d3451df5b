/*
 * Quest filter checked against live weapon state. Filter succeeds once the weapon manager's
 * GetMaxLevelWeaponToInt reaches condition[1], and FilterQuest and the render info use that same
 * value, ignoring param. UpdateQuestData sums Param1, but the shown checks never read the stored
 * value.
 */
using MELVILIX;

public class DYWeaponMaxLvlFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return condition[1] <= Global.gApp.gSystemMgr.gWeaponMgr.GetMaxLevelWeaponToInt();
    }

    //condition[0]是类型，需要glue传递的类型参数
    //condition[1]是累计要到的次数

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gWeaponMgr.GetMaxLevelWeaponToInt();
        commonQuestData.DstCount = condition[1].IDFloatToInt();

        // For example, a level of 6 against a target of 10 gives 0.6.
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
        return oldValue + dataChange.Param1;
    }
}
