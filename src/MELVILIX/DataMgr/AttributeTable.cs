/*
 * Attribute source and type codes, plus 0/1 constant pairs for weapon bought and lock-over flags.
 */
namespace MELVILIX.DataMgr
{
    public enum AttrSource
    {
        Hero = 1,
        Weapon = 2,
        Equipment = 3,
        Campsite = 4,
        Robot = 5
    }

    /// <summary>
    /// Attack is 110, and its base, base ratio, extra and ratio variants follow at 111 to 114.
    /// </summary>
    public enum AttrType
    {
        None = 0,
        Hp = 0x65,
        Attack = 110,
        AttackBase = 0x6f,
        AttackBaseRatio = 0x70,
        AttackExtra = 0x71,
        AttackRatio = 0x72,
        FireSpeed = 0x79,
        Reload = 0x83,
        Exp = 0x8d
    }
}

public struct DYWeaponBuyState
{
    public const int Buy = 1;
    public const int UnBuy = 0;
}

public struct DYWeaponLockState
{
    public const int Over = 1;
    public const int NoOver = 0;
}
