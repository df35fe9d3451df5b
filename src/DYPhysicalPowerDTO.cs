/// <summary>
/// Holds a stamina value with a time stamp and two purchase counters. The value starts at -1, so
/// IsInitOnce stays true until SetPhysicalPower stores a non-negative number. DayFreshData zeroes
/// only the two counters and leaves the value and the time unchanged.
/// </summary>
public class DYPhysicalPowerDTO : DYBaseDTO
{
    public double Time;
    public int NowPhysicalPower;
    public int DiamondBuyCount;
    public int AdBuyCount;

    public DYPhysicalPowerDTO()
    {
        Time = 0;
        NowPhysicalPower = -1;
    }

    public bool IsInitOnce()
    {
        return (NowPhysicalPower < 0);
    }

    public double GetTime()
    {
        return Time;
    }

    public void SetTime(double dt)
    {
        Time = dt;
    }

    public void SetPhysicalPower(int physicalPower )
    {
        NowPhysicalPower = physicalPower;
    }

    /// <summary>
    /// Subtracts the amount as given with no bound; a result below zero makes IsInitOnce true
    /// again.
    /// </summary>
    public void ReducePhysicalPower(int physicalPower)
    {
        NowPhysicalPower -= physicalPower;
    }
    
    public int GetNowPhysicalPower()
    {
        return NowPhysicalPower;
    }

    public void AddDiamondBuyCount()
    {
        DiamondBuyCount += 1;
    }

    public int GetDiamondBuyCount()
    {
        return DiamondBuyCount;
    }

    public void AddAdBuyCount()
    {
        AdBuyCount += 1;
    }

    public int GetAdBuyCount()
    {
        return AdBuyCount;
    }

    public void DayFreshData()
    {
        DiamondBuyCount = 0;
        AdBuyCount = 0;
    }
}
