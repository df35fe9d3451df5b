/*
 * Holds sign-in state: open and login times starting at -1, a login day count, a Week starting at
 * 1, an auto-open count, and lists of per-day entries keyed by string.
 */
using System.Collections.Generic;

public class DYSignInDTO : DYBaseDTO
{
    public double OpenTime;
    public double LoginTime;
    public int  LoginDay;
    public int Week;
    public int AutoOpenSignCount;

    public Dictionary<string, List<DYSignInItemDTO>> SigninData;

    public DYSignInDTO()
    {
        OpenTime = -1;
        LoginTime = -1;
        LoginDay = 0;
        Week = 1;
        AutoOpenSignCount = 0;
        SigninData = new Dictionary<string, List<DYSignInItemDTO>>();
	}
}

public class DYSignInItemDTO
{
    //天数
    public int DayId;
    public int TotalDay;
    public int AdTimes;
    public int State;
    public int Day;
    public double Reward = -1;

    /// <summary>
    /// The DayId parameter has the same name as the field, so this. is needed to assign the field.
    /// Reward starts at -1 and AdTimes at 0.
    /// </summary>
    public DYSignInItemDTO(int DayId, int day, int totalDay, int state)
    {
        Day = day;
        this.DayId = DayId;
        TotalDay = totalDay;
        this.State = state;
        this.Reward = -1;
        this.AdTimes = 0;
    }

    public DYSignInItemDTO()
    {

    }
}
