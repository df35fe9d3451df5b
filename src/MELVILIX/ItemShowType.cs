namespace MELVILIX
{
    /// <summary>
    /// DYItem showtype values under the names the item screens use; the numbers are the item type
    /// ids of DYItemTypeConstVal. The two skin types have no entry there and take the free ids
    /// after Hero.
    /// </summary>
    public enum ItemShowType
    {
        Weapon = DYItemTypeConstVal.Weapon,
        Robot = DYItemTypeConstVal.Robot,
        HEROSKIN = 1005,
        WeaponSkin = 1006,
        RobotChip = DYItemTypeConstVal.RobotShred,
        FreeCard = DYItemTypeConstVal.ADFree,
        GoldBoxPackage = DYItemTypeConstVal.GoldBox
    }

    /// <summary>
    /// Turntable results. General (2) and ItemRewards (3) are DYEvent_TurntableItem slot types;
    /// NewHero, NewWP and NewRobot are the showtypes whose prize opens an unlock screen.
    /// </summary>
    public enum EReward
    {
        General = 2,
        ItemRewards = 3,
        NewWP = DYItemTypeConstVal.Weapon,
        NewRobot = DYItemTypeConstVal.Robot,
        NewHero = DYItemTypeConstVal.Hero
    }

    /// <summary>
    /// Item showtype whose bag icon shows the star row.
    /// </summary>
    public class eBagType
    {
        public const int Star = DYItemTypeConstVal.Weapon;
    }

    /// <summary>
    /// DYItem redpoint values: 1 badges on every gain, Once (2) only the first time.
    /// </summary>
    public enum DYItemRedTipsState
    {
        Once = 2
    }

    /// <summary>
    /// DYDrop type of a random shard pack. Types 0 to 2 are the drop rules of DYDropMgr; 3 is
    /// handled by the bag, which lets the player pick the shard.
    /// </summary>
    public enum DropType
    {
        RandomShard = 3
    }

    /// <summary>
    /// CommonUI menu tab that obtained items fly to: package items to the main tab, materials and
    /// equipment to the role tab's bag.
    /// </summary>
    public enum eCommonMenus
    {
        pack = CommonMenuEnum.Main,
        bag = CommonMenuEnum.Role
    }

    /// <summary>
    /// Robot nature, the rank column of its pet config: 2 is the floating kind.
    /// </summary>
    public enum RobotNature
    {
        RobotNatural_Floating = 2
    }
}
