namespace MELVILIX
{
    /// <summary>
    /// CommonUI menu tab that a guide starts on (CommonMenuEnum numbers). The weapon draw and equip
    /// draw guides lead to the shop tab, the weapon upgrade guides to the weapon tab, the equip and
    /// robot guides to the role tab, and the camp guide to the campsite tab.
    /// </summary>
    public enum DYCommonGuid
    {
        Weapon = CommonMenuEnum.Shop,
        WeaponUp = CommonMenuEnum.Weapon,
        Equip = CommonMenuEnum.Role,
        Robot = CommonMenuEnum.Role,
        CampGuid = CommonMenuEnum.Campsite
    }

    /// <summary>
    /// Guide steps of the weapon upgrade guide that NMainUi adds and removes after the weapon
    /// screen's steps (0 to 3).
    /// </summary>
    public enum DYWeaponUpGuid
    {
        WeaponUpSecond = 3,
        WeaponUp = 4
    }

    /// <summary>
    /// Guide steps of the weapon draw guide: step 2 is the reward screen's close button, step 3
    /// the shop tab, step 4 the shop's single-draw button.
    /// </summary>
    public enum DYWeaponDrawGuid
    {
        WeaponDrawSecond = 2,
        Weapon = 3
    }

    /// <summary>
    /// Guide steps used by WeaponUI: step 0 is the menu tab that started the guide, step 1 the
    /// first target on the weapon screen.
    /// </summary>
    public class GuideType
    {
        public const int Ui = 0;
        public const int MaskEnable = 1;
        public const int PlayEffect = 1;
    }

    /// <summary>
    /// Reward screen trigger for the guide system, passed where CommonGetItemUI takes its title.
    /// </summary>
    public enum DyGuideTriggerType
    {
        ExchangeSuccessButtonClose = 1
    }
}
