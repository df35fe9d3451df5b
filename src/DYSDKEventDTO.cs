/*
 * Holds event counters: a string-keyed UpEvent map, an ad count, four Day-prefixed string-keyed
 * maps (DayCharge holds doubles), and an install time starting at -1.
 */
using System.Collections.Generic;

public class DYSDKEventDTO : DYBaseDTO
{
    public Dictionary<string,int> UpEvent = new Dictionary<string, int>();
    public int AdTimes;
    public Dictionary<string, int> DayMaxPass = new Dictionary<string, int>();
    public Dictionary<string, int> DayChargeTimes = new Dictionary<string, int>();
    public Dictionary<string, double> DayCharge = new Dictionary<string, double>();
    public Dictionary<string, int> DayAdTimes = new Dictionary<string, int>();

	public double InstallTime = -1;

}
