/*
 * Defines numeric ids for the trigger event kinds that trigger items can respond to, plus a table
 * that maps each id to the message id a listener has to subscribe to. Several ids share one
 * message: 7, 16 and 31 all map to MsgIds.MonsterDead; 3 and 18 map to HeroDamageInjured; 6 and 21
 * to AddAIBuff; 5 and 23 to HeroFire; and 8 and 27 to MonsterOnHit. A handler that is reached
 * through the shared message therefore has to tell these ids apart by its own logic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Holds only static members. Some ids are const and the rest are mutable static int fields.
    /// TriggerEvent reads the static int fields while the type is initialised, and static
    /// initialisers run in textual order, so any new non-const id must be declared above the
    /// dictionary or its key will be read as 0. The collection initialiser uses Dictionary.Add, so
    /// two ids with the same value would throw when the type initialises. Reassigning a static id
    /// at runtime does not change keys already in the table.
    /// </summary>
    public class DYCiTiaoEventType
    {
        // 英雄武器换弹动作
        public static int HeroReloadGun = 1;

        // 弹夹最后一发子弹
        public static int LastBulletClip = 2;

        // 英雄受伤
        public static int HeroDamageInjured = 3;

        // 获取经验
        public static int GainExp = 4;

        // 英雄射击
        public static int HeroFire = 5;

        // 收到buff
        public static int AddAIBuff = 6;

        // 怪物死亡
        public static int MonsterDead = 7;

        // 伤害目标时事件，都会计算完成才发出
        public static int MonsterOnHit = 8;

        // 英雄召唤子弹
        public static int HeroSummonBullet = 9;

        // eventVal 英雄即将对怪物产生伤害,刚刚进入判定流程
        public static int MonsterOnHitByBuffBefor = 10;

        // evnetVal buff属性
        public static int MonsterOnHitDeadthByBuff = 11;

        // 怪物被英雄击死
        public static int MonsterOnHitDeadth = 12;
        // 怪物收到buff的时间，是在属性加成前触发。eventVal 被加的buff
        public static int TryAddAIBuff = 13;

        // 子弹装填时触发
        public static int AddBulletClip = 14;

        // 升级
        public static int ExpLvUp = 15;

        // 怪物死亡
        public static int MonsterDeadMathType = 16;

        // 英雄血量发生变化
        public static int HeroHpChange = 17;

        // 英雄受击后死亡
        public static int HeroDamageInjuredDeadth = 18;

        // 英雄发射一发子弹
        public static int HeroFireBullet = 19;

        // eventVal 英雄即将对怪物产生伤害,刚刚进入判定流程
        public static int MonsterOnPreHit = 20;

        // 收到buff
        public static int AddAIBuffOR = 21;

        // 怪物生成, eventVal 参数1怪物ID，参数2怪物位置。
        public static int MonsterBornMathType = 22;
        
        // 英雄发射N发子弹
        public static int HeroFireTimes = 23;

        // 英雄死亡但是没有死透
        public static int HeroDeathButNoDie = 24;

        // 英雄buff被驱散
        public static int RemoveHeroBuff = 25;
        
        // 英雄子弹运行轨迹改变
        public const int HeroPlayerBulletCurveChange = 26;
        // 怪物受击
        public const int MonsterOnHitRestrictBuffType = 27;
        // 怪物成组生成
        public const int MonsterGroupBorn = 28;
        
        // 英雄产生超级暴击
        public static int HeroSuperCrit = 29;
        // 英雄产生暴击
        public static int HeroCrit = 30;
        // 怪物死亡 需要死亡次数足够
        public const int MonsterDeadLimitCount = 31;

        // 触发事件的类型和需要响应的消息的映射
        public static Dictionary<int, int> TriggerEvent = new Dictionary<int, int>(){
        {HeroReloadGun, MsgIds.HeroReloadGun},
        {LastBulletClip, MsgIds.LastBulletClip},
        {HeroDamageInjured, MsgIds.HeroDamageInjured},
        {GainExp, MsgIds.GainExp},
        {HeroFire, MsgIds.HeroFire},
        {AddAIBuff, MsgIds.AddAIBuff},
        {MonsterDead, MsgIds.MonsterDead},
        {MonsterOnHit, MsgIds.MonsterOnHit},
        {HeroSummonBullet, MsgIds.HeroSummonBullet},
        {MonsterOnHitByBuffBefor, MsgIds.MonsterOnHitByBuffBefor},
        {MonsterOnHitDeadthByBuff, MsgIds.MonsterOnHitDeathByBuff},
        {MonsterOnHitDeadth, MsgIds.MonsterOnHitDeadth},
        {TryAddAIBuff, MsgIds.TryAddAIBuff},
        {AddBulletClip, MsgIds.AddBulletClip},
        {ExpLvUp, MsgIds.ExpLvUp},
        {MonsterDeadMathType, MsgIds.MonsterDead},
        {HeroHpChange, MsgIds.HeroHpChange},
        {HeroDamageInjuredDeadth, MsgIds.HeroDamageInjured},
        {HeroFireBullet, MsgIds.HeroFireBullet},
        {MonsterOnPreHit, MsgIds.MonsterOnPreHit},
        {AddAIBuffOR, MsgIds.AddAIBuff},
        {MonsterBornMathType, MsgIds.MonsterBorn},
        {HeroFireTimes, MsgIds.HeroFire},
        
        {HeroDeathButNoDie, MsgIds.HeroDeathButNoDie},
        {RemoveHeroBuff, MsgIds.RemoveHeroBuff},
        {HeroPlayerBulletCurveChange, MsgIds.HeroBulletCurveChange},
        {HeroSuperCrit, MsgIds.HeroSuperCrit},
        {HeroCrit, MsgIds.HeroCrit},
        {MonsterOnHitRestrictBuffType, MsgIds.MonsterOnHit},
        {MonsterGroupBorn, MsgIds.MonsterGroupBorn},
        {MonsterDeadLimitCount, MsgIds.MonsterDead}
        };

        /// <summary>
        /// Constructs an empty instance. Every member is static, so an instance carries no state.
        /// </summary>
        public DYCiTiaoEventType()
        {

        }
    }
}
