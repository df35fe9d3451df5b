/*
 * Guide categories with explicit numeric codes; None is 0 and the members are listed out of
 * numeric order.
 */
namespace MELVILIX.DataMgr
{
    public enum DYGuidType
    {
        BattleProp = 1,
        CampGuid = 0x1b59,
        Challenge = 0xfa1,
        Equip = 0xbb9,
        EquipDraw = 0xc1d,
        None = 0,
        Robot = 0x1389,
        WeaponDraw = 0x17d5,
        WeaponExchange = 0x835,
        WeaponLvBack = 0x7d1,
        WeaponRankUp = 0x1771,
        WeaponUp = 0x3e9
    }
}
