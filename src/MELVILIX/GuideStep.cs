namespace MELVILIX
{
    /// <summary>
    /// Battle guides, finished through DYGuideMgr.GuidFinished by their number. KillingWeak is the
    /// first pass's exp guide (kill, pick up exp, level up), the same number DYPassInfo finishes.
    /// </summary>
    public enum GuideStep
    {
        KillingWeak = 1,
    }
}
