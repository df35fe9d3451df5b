/// <summary>
/// Integer item type codes, all const, grouped by their thousands digit: items and units,
/// currencies and tickets, quality, 3001, 4001, boxes and general. Also provides a check for
/// whether a type stacks.
/// </summary>
public class DYItemTypeConstVal
{
    public const int Weapon         = 1001;
    public const int Equipment      = 1002;
    public const int Robot          = 1003;
    public const int Hero           = 1004;
    public const int RobotShred     = 1008;
    public const int RobotItem      = 1009;

    public const int Gold                   = 1101;
    public const int Diamond                = 1102;
    public const int WeaponUpgradePropTickets  = 1103;
    public const int EquipTickets               = 1104;
    public const int HeroDrawTickets        = 1105;
    public const int HeroChip               = 1106;
    public const int Energy                 = 1107;
    public const int ChipBox                = 1108;
    public const int RobotTickets           = 1109;

    public const int WeaponQuality          = 2001;

    public const int ADFree = 3001;

    /// <summary>
    /// 厢房时间减少
    /// </summary>
    public const int Campsite               = 4001;

    public const int EquipPlan              = 5001; //选项宝箱 - 装备方案宝箱
    public const int OptionalBox    = 5002; //选项宝箱 - 宝箱宝箱

    public const int GoldBox                = 6001;

    public const int ChargeItem             = 9998;
    public const int General                = 9999;     //通用物品

    //是否叠加
    public static bool IsStack(int itemType)
    {
        // Only Equipment (1002) and General (9999) do not stack. Any other value, including codes
        // not declared here, falls through to true, so IsStack(1101) returns true.
        if (itemType == Equipment || itemType == General)
            return false;

        return true;
    }
}
