/*
 * Compares the summed campsite level from the campsite manager with the target in condition[1],
 * reading the sum live on each call. For that reason FilterQuest ignores param, and
 * UpdateQuestData keeps no count and returns 0.
 */
using MELVILIX;

/// <summary>
/// 图腾等级完成任务条件.
/// </summary>
public class DYCampsiteSumLevelFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        // Reaching the target exactly passes: a sum of 12 against a target of 12 is done.
        return condition[1] <= Global.gApp.gSystemMgr.gCampsiteMgr.GetCampsiteSumLevel();
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gCampsiteMgr.GetCampsiteSumLevel();
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        // Floating division: a sum of 6 toward a target of 12 shows 0.5.
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[1]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Empty;
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return 0;
    }
}
