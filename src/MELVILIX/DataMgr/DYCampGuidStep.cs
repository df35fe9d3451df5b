namespace MELVILIX.DataMgr
{
    /// <summary>
    /// Steps of the camp guide after the camp tab: the building, the upgrade confirm button, then
    /// the speed-up button. Passed to AddGuide / RemoveGuide as the step argument.
    /// </summary>
    public enum DYCampGuidStep
    {
        ClickUpgradeBuilding = 1,
        ClickUpgradeConfirm = 2,
        ClickSpeed = 3,
    }
}
