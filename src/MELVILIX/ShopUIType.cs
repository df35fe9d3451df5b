using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 抽卡界面的UI类型
    /// </summary>
    public class ShopUIType
    {
        /// <summary>
        /// 机甲碎片抽卡
        /// </summary>
        public const int WeaponnChipDraw = 1;
        /// <summary>
        /// 装备抽卡
        /// </summary>
        public const int EquipDraw = 2;
        /// <summary>
        /// 钻石特买
        /// </summary>
        public const int DiamondsSale = 3;
        /// <summary>
        /// 金币特卖
        /// </summary>
        public const int GoldSale = 4;
        /// <summary>
        /// 每日商店
        /// </summary>
        public const int DailyShop = 5;
        /// <summary>
        /// 通行证礼包
        /// </summary>
        public const int PassGift = 6;
        /// <summary>
        /// 装备UP池
        /// </summary>
        public const int EquipUpPool = 7;
        /// <summary>
        /// 武器UP池
        /// </summary>
        public const int RobotUpPool = 8;
    }
}
