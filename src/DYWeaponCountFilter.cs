/*
 * Quest filter judged from live weapon state instead of stored progress. Filter compares the
 * weapon manager's open-weapon count with condition[1], and FilterQuest defers to it and ignores
 * param. The render info shows that count against the target. UpdateQuestData returns 0, so the
 * stored value plays no part.
 */
using MELVILIX;

public class DYWeaponCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return Global.gApp.gSystemMgr.gWeaponMgr.GetOpenWeaponCount() >= condition[1];
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return this.Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gWeaponMgr.GetOpenWeaponCount();
        commonQuestData.DstCount = condition[1].IDFloatToInt();

        // For example, 4 open weapons against a target of 6 gives about 0.67.
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        var tips = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
        // condition[1] is also used as a weapon id to look up a name; a missing entry gives an
        // empty name in the tip.
        var tmpItem = Global.gApp.gGameData.WeaponData.Get(condition[1].IDFloatToInt());

        return string.Format(tips, tmpItem != null ? Global.gApp.gGameData.GetTipsInCurLanguage(tmpItem.name) : string.Empty, condition[1].IDFloatToInt());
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
