namespace MELVILIX
{
    /// <summary>
    /// UI levels for DYUiMgr.ClossAllUI: StandardPage is the level of ordinary panels (the
    /// DYBaseUI.UILevel default, 2).
    /// </summary>
    public class DYUIShowType
    {
        public const int StandardPage = 2;
    }

    /// <summary>
    /// Sorting orders of effects on UI panels; FX is the order the reveal screens give their
    /// quality effects.
    /// </summary>
    public enum EDYLayer
    {
        FX = 81
    }

    /// <summary>
    /// Tips ids (DYTips) shown by the data managers.
    /// </summary>
    public enum DYTipsIdType
    {
        /// <summary>
        /// The piggy bank can only be bought once it is full.
        /// </summary>
        PiggyBank = 5101
    }

    /// <summary>
    /// Tips ids (DYTips) with a {0} days {1} hours layout, for GetTimeLongInCurLanguageDay.
    /// </summary>
    public enum TimeConstVal
    {
        ONLYONEDAY = 3306
    }
}
