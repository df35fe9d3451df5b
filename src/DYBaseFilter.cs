/// <summary>
/// Defines the contract shared by quest condition filters. Subclasses of DYBaseFilter decide
/// completion from a float condition array, fill a CommonQuestData with current and target counts
/// for display, build unfinished tips, and fold FilterDataChange events into a stored integer
/// progress value. CommonQuestData clamps what it shows, and FilterDataChange bundles an event type
/// with up to five integer parameters.
/// </summary>
public class CommonQuestData
{
    public double CurCount;
    public double DstCount;
    public double Progress;

    public string GetProgressStr()
    {
        // The shown current count is capped at the target, so 7 of 5 prints as "5/5".
        return string.Format("{0}/{1}", CurCount > DstCount ? DstCount : CurCount, DstCount);
    }

    public double GetProgress()
    {
        // Progress above 1 is reported as 1; smaller values pass through unchanged.
        return Progress > 1 ? 1 : Progress;
    }
}

public struct FilterDataChange
{
    public int ChangeType;
    public int Param1;
    public int Param2;
    public int Param3;
    public int Param4;
    public int Param5;


    /// <summary>
    /// Any parameter left out stays 0.
    /// </summary>
    public static FilterDataChange GetNewStruct(int changeType, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0, int param5 = 0)
    {
        var fileterDataChange = new FilterDataChange();
        fileterDataChange.ChangeType = changeType;
        fileterDataChange.Param1 = param1;
        fileterDataChange.Param2 = param2;
        fileterDataChange.Param3 = param3;
        fileterDataChange.Param4 = param4;
        fileterDataChange.Param5 = param5;
        
        return fileterDataChange;
    }
}

public abstract class DYBaseFilter
{
    public abstract bool Filter(float[] condition);
    public abstract bool FilterQuest(float[] condition, float[] param);
    public abstract void GenerateQuestRenderInfo(float[] condition, float[] param, CommonQuestData commonQuestData);
    public abstract string GetUnFinishTips(float[] condition, int tipsId);
    public abstract string GetUnFinishTips(float[] condition);
    /// <summary>
    /// Returns the new stored progress given the old one; the filters here that read live state
    /// return 0.
    /// </summary>
    public abstract int UpdateQuestData(float[] condition, int oldValue, FilterDataChange dataChange);
}
