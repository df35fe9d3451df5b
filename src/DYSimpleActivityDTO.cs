/// <summary>
/// Holds a drop-receive time, fast buy, free and ad counts, a fast-buy reset time and a
/// first-rewards flag, all starting at zero.
/// </summary>
public class DYSimpleActivityDTO : DYBaseDTO
{
    public double m_ReceiveDropTime;
    public int m_FastBuyCount;
    public int m_FastFreeCount;
    public int m_FastAdCount;
    public double m_FastBuyResetTime;
    public int m_IsFirstRewards;
    public DYSimpleActivityDTO()
	{
        m_ReceiveDropTime = 0;
        m_FastBuyCount = 0;
        m_FastFreeCount = 0;
        m_FastAdCount = 0;
        m_FastBuyResetTime = 0;
        m_IsFirstRewards = 0;

    }
}
