/// <summary>
/// Holds one campsite quest's Id, State and progress in Cur; UpdateCount overwrites Cur with the
/// given value rather than adding to it.
/// </summary>
public class DYCampsiteQuest
{
    public int Id;
    public int State;//0 未接收 1接收了未完成 2接受完成了
    public int Cur;
    
    public DYCampsiteQuest()
    {

    }
    
    public DYCampsiteQuest(int id,int state,int cur)
    {
        Id = id;
        State = state;
        Cur = cur;
    }
    
    public void UpdateCount(int count)
    {
        Cur = count;
    }

    public void ChangeState(int state)
    {
        State = state;
    }
}
