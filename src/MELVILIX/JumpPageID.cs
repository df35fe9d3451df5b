/*
 * Integer page ids in the 10000 range that the game uses to jump to specific screens.
 */
namespace MELVILIX
{
    public class JumpPageID
    {
        public const int WeaponUPLv = 10002;//武器升级
        public const int EquipUPLv = 10003;//装备升级
        public const int AddGold = 10011;//获取金币
        public const int AddDiamond = 10012;//获取钻石
        public const int EquipUpPool = 10025;//装备神秘召唤
        public const int RobotUpPool = 10026;//机器人超级传送
        public const int Robot = 10030;//召唤机器人
    }
}
