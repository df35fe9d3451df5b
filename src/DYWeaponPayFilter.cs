/*
 * Quest filter that never reports completion itself, since Filter and FilterQuest return false and
 * the render info is always zero of zero. UpdateQuestData still adds Param1 of each change to the
 * stored value.
 */
using MELVILIX;

public class DYWeaponPayFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        return false;
    }

    //condition[0]是类型，需要glue传递的类型参数
    public override bool FilterQuest(float[] condition, float[] param)
    {
        return false;
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        commonQuestData.CurCount = 0;
        commonQuestData.DstCount = 0;

        // The zero check keeps Progress at 0 instead of dividing by the zero target.
        commonQuestData.Progress = commonQuestData.DstCount != 0 ? commonQuestData.CurCount / commonQuestData.DstCount : 0;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        // The tip is returned as is, with no values filled in.
        return Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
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
