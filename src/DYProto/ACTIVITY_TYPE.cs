namespace DYProto
{
    /// <summary>
    /// DYEvent_EventList activity types under their protocol names, as int constants for
    /// DYActivityMgr.CheckOpenByType. The numbers are those of MELVILIX.DataMgr.ActivityType.
    /// </summary>
    public static class ACTIVITY_TYPE
    {
        /// <summary>
        /// The limited gift shop (PurchaseGiftUI), the recharge activity (ActivityType.Purchase).
        /// </summary>
        public const int ACTIVITYLIMITEDSHOP = 2;
    }
}
