namespace MELVILIX
{
    /// <summary>
    /// Robot pool tip flag kept per activity: 0 the tip still shows, Close (1) it has been shown.
    /// </summary>
    public enum DYRobotUpPoolState
    {
        Close = 1
    }

    /// <summary>
    /// DYLottery_content ids with a meaning of their own: the god-tier orange weapon prize.
    /// </summary>
    public enum DYLottery_contentTypeVal
    {
        god_orange_weapon = 1
    }
}
