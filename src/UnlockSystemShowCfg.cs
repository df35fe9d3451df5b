/// <summary>
/// Ids of systems whose unlock is shown; static ints that can be changed at run time.
/// </summary>
public class UnlockSystemShowCfg
{
    public static int ShopSys = 1001;
    public static int WeaponSys = 1002; // 武器
    public static int EquipSys = 1003;  // 装备
    public static int RobotSys = 1004;  // 机器人
}
