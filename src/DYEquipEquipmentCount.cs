/*
 * Compares the count from the equipment manager's GetUnEquipItemCount with the target in
 * condition[1], reading it live so FilterQuest ignores param. Tips show condition[1] as the
 * number, and the parameterless overload uses tip id 5001.
 */
using MELVILIX;

public class DYEquipEquipmentCount : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        var tCondition = condition;
        double mainPassIndex = Global.gApp.gSystemMgr.gEquipMgr.GetUnEquipItemCount();
        // The length guard makes a one-entry condition report not met; otherwise a count of 4
        // against a target of 4 passes.
        if (tCondition.Length > 1 && mainPassIndex >= tCondition[1])
        {
            return true;
        }
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gEquipMgr.GetUnEquipItemCount();
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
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
