/*
 * Completes when the number of passed challenges reported by the challenge manager reaches
 * condition[1]. The count is read live, so FilterQuest ignores param. Tips fill their template
 * with the target, and the parameterless overload uses tip id 5001.
 */
using MELVILIX;

public class DYChallengePassTotalFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        var passCount = Global.gApp.gSystemMgr.gChallengeMgr.GetPassedCount();
        // The length guard makes a condition without a target entry report not met rather than
        // index out of range; 5 passed against a target of 5 returns true.
        if (condition.Length > 1 && passCount >= EZMath.IDFloatToInt(condition[1]))
        {
            return true;
        }
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gChallengeMgr.GetPassedCount();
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
