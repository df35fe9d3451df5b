/*
 * Integer constants naming currency kinds, kept in a class of const ints rather than an enum so
 * they compare and pass directly as int values, with None as zero.
 */
namespace MELVILIX
{
    public class CommonCurrencyEnum
    {
        public const int None = 0;
        //体力
        public const int Energy = 1;
        //金币
        public const int Gold = 2;
        //钻石
        public const int Diamond = 3;
        //时空魔方
        public const int STesseract = 4;
        //武器之魂
	    public const int WeaponChip = 6;
        //木材
        public const int Wood = 7;
        //铁
        public const int Iron = 8;
        //液态核心
        public const int SkillCoreY = 9;
        //固态核心
        public const int SkillCoreB = 10;
    }
}
