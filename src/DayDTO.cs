/// <summary>
/// Records registration once: Init sets RegisterTime and zeroes LastFreshTime only while
/// RegisterTime is still non-positive, which it is at first (-1).
/// </summary>
public class DayDTO : DYBaseDTO
{
    /// <summary>
    /// 注册时间
    /// </summary>
    public double RegisterTime = -1;

    /// <summary>
    /// 每日第一次刷新时间
    /// </summary>
    public double LastFreshTime;

    public void Init(double curTime)
    {
        if (RegisterTime <= 0)
        {
            RegisterTime = curTime;
            this.LastFreshTime = 0;
        }
    }
}
