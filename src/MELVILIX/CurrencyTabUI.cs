/*
 * Int constants numbering screens from None at zero through thirteen; the comment above each names
 * its screen, such as equipment, main, weapon shop, shop, battle pass, robot, hero, campsite and
 * recharge welfare.
 */
namespace MELVILIX
{
    public class CurrencyTabUI
    {
        public const int None = 0;
        //装备界面
        public const int Equipment = 1;
        //主界面
        public const int Main = 2;
        //武器商店
        public const int Weapon = 3;
        //商店界面
        public const int Shop = 4;
        //战令
        public const int BattlePass = 5;
        //战争机器人
        public const int Robot = 6;
        //武器合成
        public const int WeaponResult = 7;
        //月卡
        public const int MonthCard = 8;
        //挑战关卡
        public const int Challenge = 9;
        //每日礼包
        public const int DailyPack = 10;
        //英雄界面
        public const int Hero = 11;
        //驻地
        public const int Campsite = 12;
        //充值福利界面
        public const int RechargeWelfare = 13;
    }
}
