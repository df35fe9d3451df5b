/// <summary>
/// Fixed item ids for special items such as chips, currencies, tickets, stamina and building
/// materials, declared as const ints. These ids are a separate number space from the type codes in
/// DYItemTypeConstVal. The same number can appear in both, as 3001 and 4001 do, so a value must be
/// read against the right table.
/// </summary>
public class DYSpecialItemIdConstVal
{
    /// <summary>
    /// None is 0, the same as the default of any int id field that was never set.
    /// </summary>
    public const int None                                               = 0;
    public const int STesseract                                         = 2103;
    public const int Tesseract                                          = 2102;
    public const int WeaponChip                                         = 2101;
    /// <summary>
    /// 金币，购买道具消耗道具
    /// </summary>
    public const int GOLD                                               = 7001;
    /// <summary>
    /// 钻石
    /// </summary>
    public const int Diamond                                            = 7002;
    /// <summary>
    ///  武器升级道具券
    /// </summary>
    public const int WeaponUpgradePropTickets                            = 7003;
    /// <summary>
    /// 装备券
    /// </summary>
    public const int EquipTickets                                       = 7004;
    /// <summary>
    ///  体力
    /// </summary>
    public const int Energy                                             = 7006;
    /// <summary>
    /// 木头
    /// </summary>
    public const int Wood                                               = 4001;
    /// <summary>
    /// 钢铁
    /// </summary>
    public const int Iron                                               = 4002;
    /// <summary>
    /// 核心金
    /// </summary>
    public const int SkillCoreYellow                                    = 4003;
    /// <summary>
    /// 核心蓝
    /// </summary>
    public const int SkillCoreBlue                                      = 4004;

    /// <summary>
    /// Shares both its name and the value 3001 with DYItemTypeConstVal.ADFree, whereas 4001 is Wood
    /// here but Campsite in the type table.
    /// </summary>
    public const int ADFree													     = 3001;
    
}
