/*
 * Counts the equipment whose quality is at or above condition[1] and treats the quest as done when
 * that count reaches condition[2]. The count is read live, so FilterQuest ignores param. The
 * unfinished tip shows the quality name for condition[1] and the required count.
 */
using MELVILIX;

public class DYEquipTargetRankFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        int equipmentCount = Global.gApp.gSystemMgr.gEquipMgr.GetEquipmentCountGreaterThanOrEqualByQua(EZMath.IDFloatToInt(condition[1]));
        // With condition[1] 3 and condition[2] 2, owning two items of quality 3 or higher passes
        // and owning one does not.
        if (condition[2] <= equipmentCount)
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
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gEquipMgr.GetEquipmentCountGreaterThanOrEqualByQua(EZMath.IDFloatToInt(condition[1]));
        // The target is taken as the raw float here, while the tip shows the IDFloatToInt value.
        commonQuestData.DstCount = condition[2];
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        var tipsTemplate = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
        var equipementType = RankId.RankMaxEquip;
        return string.Format(tipsTemplate, DYUIResCfg.GetQualityString(EZMath.IDFloatToInt(condition[1]), equipementType), EZMath.IDFloatToInt(condition[2]));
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
