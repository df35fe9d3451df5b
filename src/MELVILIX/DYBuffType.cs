/*
 * Integer ids for buff types, compared against DYBuffItem.type and used as keys for buff value
 * lookups. Hero buffs sit in the 100s and 200s, with some four-digit ids beside a related
 * three-digit id, and further ids occupy the 300s. Pet ids start at 20001, a dark-mode id sits at
 * 30001, and AI buffs use 10001 to 10005 plus a damage range of 100020 to 100029. Most are static
 * fields that can be reassigned at run time; only the four pet skill ids are const.
 */
namespace MELVILIX
{
    public class DYBuffType
    {
        //防止受伤一次 防止受伤时间内  仅销毁monster的子弹
        public static int AvoidInjury = 101;
        public static int Invincible = 102;
        /// <summary>
        /// The factory creates DYAvoidInjuryForBuff for this type when the source is 1.
        /// </summary>
        public static int AvoidInjuryForBuff = 103;
        //英雄 子弹拐弯 架设次数
        public static int BulletCurveBaseTimes = 200;
        //英雄 子弹数量 
        public static int BulletCount = 201;
        //英雄 子弹拐弯
        public static int BulletCurve = 202;
        public static int BulletCurveIncByBuffCount = 2021;
        //英雄子弹伤害
        public static int BulletDamageInc = 203;
        //英雄子弹击退
        public static int BulletBeatBack = 204;
        //英雄子弹尺寸
        public static int BulletScale = 205;
        //英雄 枪 射击速度
        public static int FireSpeed = 206;
        //英雄子弹穿透力
        public static int BulletPenetrate = 207;
        public static int UnCalcPenetrate = 2071;
        //英雄枪 装弹速度
        public static int ReloadSpeed = 208;
        //英雄枪支 最大弹夹容量：
        public static int GunMaxClip = 209;
        public static int GunMaxClipTimes = 2091;
        //英雄子弹拐弯角度
        public static int BulletCurveAngle = 210;
        //英雄子弹射击时飞行速度：
        public static int BulletSpeed = 211;
        //斩杀怪物血量低于多少直接秒
        public static int HpBeheadedKill = 212;
        //英雄枪 使用子弹不消费弹夹
        public static int UnConsumeClip = 213;
        //英雄 移动速度
        public static int MoveSpeed = 214;
        //英雄  子弹拾取范围
        public static int PickUpRange = 215;
        //英雄 金钟罩(防止受伤免疫)
        public static int HolyShield = 216;
        public static int HolyShieldCd = 2161;
        //当英雄被监测时触发AI的Buff
        public static int AIHittedTriggerAIBuff = 217;
        //源生道具 惊奇盒子(射击范围增加)
        public static int AtkRange = 218;
        //源生道具 时运(所有debuff及对应的英雄buff增益持续时间降低)
        public static int MisfortuneTime = 219;
        public static int MisfortuneDamage = 2191;
        //源生道具 噩梦诅咒(debuff叠加上限持续时间）
        public static int Withered = 220;
        public static int CurseDamageInce = 2201;
        //源生道具 英雄之心(当可以触发诅咒此Buff消失）
        public static int HolyHeart = 221;
        //源生道具  愤怒的眼睛（有一定几率增加伤害）
        public static int AngerEyesDamage = 222;
        public static int AngerEyesDamageFireSpeed = 223;
        //源生道具 弹跳（激光撞墙反射）bullet
        public static int BulletBounce = 224;
        //单级道具 奥术护符魔眼（角色处于移动状态时自动增加一定的射速）
        public static int MagicEyes = 225;
        //源生道具 神器（针对最后一发子弹）
        public static int ChangeLastBullet = 226;
        //源生道具 寒冰奥义（自动触发一个冰封效果）
        public static int IceFrozen = 227;
        public static int SuperCrit = 228;
        public static int CurIncDamage = 229;
        //源生道具 婴儿护盾（被击中时免疫伤害百分())
        public static int BabyShield = 230;
        //源生道具 红内裤（诅咒伤害提升）
        public static int PantsRed = 231;
        /// <summary>
        /// Read by DYAICurseDamageBuff, which adds its hero value to curse damage only while the
        /// monster also has AIDamageBuffFire.
        /// </summary>
        public static int PantsOriange = 232;
        public static int Crit = 233;
        public static int CritIncVal = 234;
        public static int TrackingBulletExtraCount = 235;
        public static int CritAddClip = 236;
        public static int CritAddBuff = 237;
        //AI Buff
        public static int BuffDamageType1 = 301;
        /// <summary>
        /// These 300s ids lie outside the 100020 to 100029 range, so with a nonzero targetType the
        /// factory gives them DYAINormalBuff.
        /// </summary>
        public static int BuffDamageType2 = 302;
        public static int BuffDamageCold = 303;
        public static int BuffDamageType4 = 304;
        public static int BuffDamageType5 = 305;
        public static int BuffDamageType6 = 306;
        public static int BuffDamageType7 = 307;
        public static int BuffDamageType8 = 308;
        public static int BuffDamageType9 = 309;
        public static int BuffDamageType10 = 310;
        public static int BuffDamageType11 = 311;
        public static int Buff_312 = 312;
        public static int Buff_313 = 313;

        public static int PetGhostBulletCurve = 20001;
        public static int PetFireSpeed = 20002;
        public static int DragonFireSpeed = 20003;
        public static int DragonDamageInc = 20004;
        public static int MagicCrystalAddBounce = 20005;
        public static int MaticCrystalHitBuff = 20006;
        public static int MaticCrystalInc = 20007;
        public static int PetScaleInc = 20008;
        public static int IceBuffIncDamage = 20009;
        /// <summary>
        /// Unlike the others, these four are const and cannot be reassigned.
        /// </summary>
        public const int PetSkillCooldownAcceleration = 20010;
        public const int PetSkillDurationInc = 20011;
        public const int PetSkillCooldownImmediately = 20012;
        public const int PetSkillBeheadTimeInc = 20013;

        public static int DarkModeViewRangeInc = 30001;

        /// <summary>
        /// The factory maps this type to DYAIIceBuff, which pauses the monster.
        /// </summary>
        public static int AIIceBuff = 10001;
        public static int AIDamageBuffStart = 100020;
        /// <summary>
        /// Shares 100020 with AIDamageBuffStart, so the first type in the damage range is also the
        /// one the curse buff checks for fire.
        /// </summary>
        public static int AIDamageBuffFire = 100020;
        /// <summary>
        /// Inclusive upper bound of the range the factory maps to DYAIDamageBuff.
        /// </summary>
        public static int AIDamageBuffEnd = 100029;
        public static int AIMoveSpeed = 10003;
        public static int AIAvoidInjury = 10004;
        /// <summary>
        /// The factory maps this type to DYAICurseDamageBuff.
        /// </summary>
        public static int AICurseBuff = 10005;
    }
}
