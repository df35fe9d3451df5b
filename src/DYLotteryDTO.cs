/*
 * Holds lottery state: a string-to-count map, an end time starting at -1, a draw count starting at
 * zero, and IsRed starting at 1.
 */
using System.Collections.Generic;
public class DYLotteryDTO : DYBaseDTO
{
    public Dictionary<string, int> LotteryData;
    public double OverTime;
    public int DrawCount;
    public int IsRed; 
	public DYLotteryDTO()
	{
		LotteryData = new Dictionary<string, int>();
        OverTime = -1L;
        DrawCount = 0;
        IsRed = 1;
	}
}
