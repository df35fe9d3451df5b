/*
 * Maps string keys to pairs of start and end times, both starting at -1.
 */
using System.Collections.Generic;

public class DYTimeDTO : DYBaseDTO
{
    public Dictionary<string, DYTimeDTOItem> TimeFreshItems = new Dictionary<string, DYTimeDTOItem>();
}

public class DYTimeDTOItem
{
    public double StartTime = -1;
    public double EndTime = -1;
}
