/// <summary>
/// Stores end and daily time values for a common and a super month card, an ad-experience end time
/// and two int totals, all starting at zero.
/// </summary>
public class DYMonthCardDTO : DYBaseDTO
{
    public double CommonMonthCardEndTime;
    public double CommonMonthCardDailyTime;

    public double SuperMonthCardEndTime;
    public double SuperMonthCardDailyTime;
    public double AdExperienceEndTime;
    public int TotalPassTime;
    public int TotalHangTime;
    public DYMonthCardDTO()
    {
        CommonMonthCardEndTime = 0;
        CommonMonthCardDailyTime = 0;
        SuperMonthCardEndTime = 0;
        SuperMonthCardDailyTime = 0;
        AdExperienceEndTime = 0;
        TotalPassTime = 0;
        TotalHangTime = 0;
    }
}
