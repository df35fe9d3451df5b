/*
 * Compares the value from the pass manager's GetPassSimTt with condition[1], reading it live, so
 * FilterQuest ignores param. Both tips overloads return an empty string.
 */
using MELVILIX;
using UnityEngine;

public class DYEnterPassCountFilter : DYBaseFilter
{
    public override bool Filter(float[] condition)
    {
        // A valid condition needs at least three entries even though only condition[1] is read; a
        // shorter array logs an error and reports not met.
        if ( condition.Length > 2 )
        {
            return Global.gApp.gSystemMgr.gPassMgr.GetPassSimTt() >= condition[1];
        }
        else
        {
            Debug.LogError("配置出错" + condition);
            return false;
        }
    }

    public override bool FilterQuest(float[] condition, float[] param)
    {
        return Filter(condition);
    }

    public override void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData)
    {
        // Rendering does not repeat the length check and reads condition[1] directly.
        commonQuestData.CurCount = Global.gApp.gSystemMgr.gPassMgr.GetPassSimTt();
        commonQuestData.DstCount = EZMath.IDFloatToInt(condition[1]);
        commonQuestData.Progress = commonQuestData.CurCount / commonQuestData.DstCount;
    }

    public override string GetUnFinishTips(float[] condition, int tipsId)
    {
        return string.Empty;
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
