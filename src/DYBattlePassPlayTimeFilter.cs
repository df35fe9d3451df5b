/*
 * Reads a play-time value from the pass manager for the entry named by condition[1] and compares
 * it with condition[2]. FilterQuest reuses Filter and ignores param, and both tips overloads show
 * condition[2] as the target.
 */
using MELVILIX;

public class DYBattlePassPlayTimeFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        var passCfgId = Global.gApp.gSystemMgr.gPassMgr.GetPassPlayTime(EZMath.IDFloatToInt(condition[1]));
        var dbPassCfgId = EZMath.IDFloatToInt(condition[2]);
        // The test is strict: with condition[2] 3, a value of 3 fails and 4 passes.
        if (passCfgId > dbPassCfgId)
        {
            return true;
        }
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        // Uses the same lookup and the same target as Filter, so the displayed numbers match what
        // is tested.
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gPassMgr.GetPassPlayTime(EZMath.IDFloatToInt(condition[1]));
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[2]);
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(tipsId), EZMath.IDFloatToInt(condition[2]));
    }

    public override string GetUnFinishTips(float[] condition)
    {
        return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5001), EZMath.IDFloatToInt(condition[2]));
    }

    public override int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange)
    {
        return oldValue + dataChange.Param1;
    }
}
