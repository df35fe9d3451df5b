/// <summary>
/// Keeps a count that AddCount raises by one and ResetCount sets to zero, plus a Cd value set by
/// SetCd and cleared by ResetCd. DYParachuteItemDTO pairs an item id with a count.
/// </summary>
public class DYParachuteDTO : DYBaseDTO
{
    public int DayCount;
    public double Cd;

    public DYParachuteDTO()
    {
        DayCount = 0;
        Cd = 0;
    }

    public void AddCount()
    {
        DayCount += 1;
    }

    public void ResetCount()
    {
        DayCount = 0;
    }

    public void SetCd(double cd)
    {
        Cd = cd;
    }

    public void ResetCd()
    {
        Cd = 0;
    }
}

public class DYParachuteItemDTO
{
    public int ItemId;
    public double ItemCount;
}
