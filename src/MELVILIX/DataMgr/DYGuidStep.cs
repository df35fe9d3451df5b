namespace MELVILIX.DataMgr
{
    /// <summary>
    /// Steps of the WeaponUp guide, passed to AddGuide / RemoveGuide as the step argument.
    /// </summary>
    public enum DYWeaponUpGuid
    {
        WeaponUp = 1,        //点击开始游戏
        WeaponUpSecond = 2,
    }

    /// <summary>
    /// Steps of the WeaponDraw guide.
    /// </summary>
    public enum DYWeaponDrawGuid
    {
        Weapon = 1,          //点击武器菜单
        WeaponDrawSecond = 2,
    }

    /// <summary>
    /// Steps of the camp guide after the camp tab: the building, the upgrade confirm button, then
    /// the speed-up button.
    /// </summary>
    public enum DYCampGuidStep
    {
        ClickUpgradeBuilding = 1,
        ClickUpgradeConfirm = 2,
        ClickSpeed = 3,
    }
}
