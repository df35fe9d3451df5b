namespace MELVILIX
{
    /// <summary>
    /// State of a pass time chest (DYPassRewardsItemDTO.state): 0 not reached, 1 reached and not
    /// claimed, 2 claimed.
    /// </summary>
    public enum DYPassRewardsState
    {
        Lock = 0,
        UnClaim = 1
    }
}
