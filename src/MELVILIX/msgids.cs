using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Listeners tell messages apart only by these integer values, so two names holding the same
    /// value reach the same handlers. Members declared static int are read at run time and can be
    /// reassigned. Members declared const are compiled into each caller and can serve as switch
    /// case labels.
    /// </summary>
    public class MsgIds
    {
        /*
         ? begin 游戏内消息
         */
        /// <summary>
        /// 引导波次结束
        /// </summary>
        public static int WaveEnded = 1001;
        public static int Language = 1002;

        /// <summary>
        /// 通过提示图片ID显示提示
        /// </summary>
        public static int ShowGameTipsByID = 1003;
        /// <summary>
        /// 通过提示图片ID及其参数显示提示
        /// </summary>
        public static int ShowGameTipsByIDAndParam = 1004;
        /// <summary>
        /// 通过文字显示提示
        /// </summary>
        public static int ShowGameTipsByStr = 1005;
        
        
    	//怪物死亡
    	public const int PropItemFly = 100618;
        /// <summary>
        /// The monster ids 100600–100619 are this value 1006 followed by two digits. For example,
        /// 1006 followed by 01 gives 100601 for MonsterOnHit.
        /// </summary>
        public static int MonsterDead = 1006;
        public static int MonsterOnPreHit = 100600;
        //怪物受击
        public static int MonsterOnHit = 100601;
        //怪物受击死亡
        public static int MonsterOnHitDeadth = 100602;
        //怪物受buff击
        public static int MonsterOnHitByBuffBefor = 100603;
        //怪物受buff击死亡
        public static int MonsterOnHitDeathByBuff = 100604;
        //怪物受击掉血
        public static int MonsterOnHitDamage = 100605;
        
        //Boss出现
        public static int MonsterBossAppear = 100607;
        //怪物扣血
        public static int MonsterRemoveHp = 100608;
        //怪物血量变化
        public static int MonsterHpChanged = 100609;
        //怪物斩杀击杀
        public static int MonsterBeheadedKill = 100610;
        
        public static int AddNormalHP = 100611;
        public static int MonsterHpVisible = 100612;
        /// <summary>
        /// 更新小怪物箭头显示状态
        /// </summary>
        public static int UpdatePropArrowState = 100613;

        /// <summary>
        /// 更新小怪物箭头的旋转角度
        /// </summary>
        public static int UpdatePointArrowAngle = 100614;

        /// <summary>
        /// 怪物出生
        /// </summary>
        public static int MonsterBorn = 100615;
        /// <summary>
        /// 怪物群出生
        /// </summary>
        public static int MonsterGroupBorn = 100616;
        /// <summary>
        /// 道具出现
        /// </summary>
        public static int PropItemAdd = 100617;
        
        /// <summary>
        /// This follows PropItemFly 100618, which is declared as a const just above MonsterDead, so
        /// the next monster id after this one is 100620.
        /// </summary>
        public static int MonsterGroupBornUpdate = 100619;

        //Buff相关
        public const int HeroBulletCurveChange = 20074;

        #region 冲击波

        /// <summary>
        /// 触发冲击波
        /// </summary>
        public static int ShockWaveTrigger = 200001;

        /// <summary>
        /// 进入载具状态
        /// </summary>
        public static int ShockEnterCarState = 200002;
        /// <summary>
        /// 退出载具状态
        /// </summary>
        public static int ShockExitCarState = 200003;
        /// <summary>
        /// 冲击波分数变更
        /// </summary>
        public static int ShockScoreChange = 200004;
        /// <summary>
        /// 当前载具移动进度
        /// </summary>
        public static int ShockCurCarMoveProgress = 200005;
        /// <summary>
        /// 退出冲击波触发流程
        /// </summary>
        public static int ShockExitTriggerProcess = 200006;

        #endregion

        /// <summary>
        /// This resumes the four-digit 10xx run that stopped at MonsterDead 1006. The 2000xx
        /// shock-wave ids declared in between are not part of that run.
        /// </summary>
        public static int BattleCountDown = 1007;
        /// <summary>
        /// 武器弹夹切换比例
        /// </summary>
        public static int ReloadGunClipRatio = 1008;
        /// <summary>
        /// 游戏里天刷新
        /// </summary>
        public static int DayRefresh = 1009;
        //技能枪速增加
        /// <summary>
        /// 技能枪速增加
        /// </summary>
        public static int AddBulletClip = 1010;
        //神圣新星技能减cd
        public static int ReduceHolyCd = 1011;
        /// <summary>
        /// 任务变更
        /// </summary>
        public static int QuestChange = 1013;
        /// <summary>
        /// 广告变更
        /// </summary>
        public static int AdStateChange = 1014;
        /// <summary>
        /// Quest, shop and seven-day quest state ids are separate values from QuestChange 1013. A
        /// listener has to register for each id it cares about.
        /// </summary>
        public static int QuestStateChange = 1015;
        public static int ShopStateChange = 1016;
        public static int SevenDayQuestsStateChange = 1017;
        /// <summary>
        /// 游戏过滤数据
        /// </summary>
        public static int FilterDataChange = 1018;
        /// <summary>
        /// 获得玩家测试数据
        /// </summary>
        public static int ChallengeChange = 1019;
        /// <summary>
        /// 加载进度
        /// </summary>
        public static int LoginProgress = 1020;

        /// <summary>
        /// 直充礼包购买状态改变
        /// </summary>
        public static int DailyPackStateChange = 1021;
        public static int TryRecordProgress = 1022;

        public static int ChallengeTipPassReward = 1023;
        /*
         ? end 游戏内消息
         ?####################################################################
         ? begin 战斗消息+战斗内使用的消息
         */
        //战斗英雄通知
        /// <summary>
        /// 添加英雄buf
        /// </summary>
        public static int AddHeroBuff = 2001;
        /// <summary>
        /// The AI and pet variants append one digit to AddHeroBuff's 2001: a 1 gives 20011 and a 3
        /// gives 20013. They are distinct values, so a listener on AddHeroBuff alone does not
        /// receive them.
        /// </summary>
        public static int AddAIBuff = 20011;
        public static int TryAddAIBuff = 20012;
        public static int AddPetBuff = 20013;
        /// <summary>
        /// 移除英雄buf
        /// </summary>
        public static int RemoveHeroBuff = 2002;
        /// <summary>
        /// This uses the same scheme from RemoveHeroBuff 2002, giving 20021 for AI and 20022 for
        /// pet.
        /// </summary>
        public static int RemoveAIBuff = 20021;
        public static int RemovePetBuff = 20022;
        /// <summary>
        /// 英雄装载弹夹
        /// </summary>
        public static int HeroReloadGun = 2003;
        /// <summary>
        /// 英雄最后一次装弹夹
        /// </summary>
        public static int LastBulletClip = 2004;
        /// <summary>
        /// 英雄受伤
        /// </summary>
        public static int HeroDamageInjured = 2005;
        /* 当前子弹击中英雄*/
        public static int HeroHittedByBullet = 20051;
        /// <summary>
        /// 英雄已死亡但游戏中真没死
        /// </summary>
        public static int HeroDeathButNoDie = 20052;
        /// <summary>
        /// 英雄拾取道具
        /// </summary>
        public static int PickProp = 2006;
        /// <summary>
        /// 英雄开火
        /// </summary>
        public static int HeroFire = 2007;
        /// <summary>
        /// The children of HeroFire 2007 take 20071 upward, in the same one-digit suffix scheme.
        /// </summary>
        public static int HeroFireBullet = 20071;
        public static int HeroSummonBullet = 20072;
        /// <summary>
        /// 20074 is already held by the const HeroBulletCurveChange, which is declared before the
        /// shock-wave region. The next free child of 2007 is therefore 20075.
        /// </summary>
        public static int HeroAddBullet = 20073;

        /// <summary>
        /// 获得经验
        /// </summary>
        public static int GainExp = 2008;
        /// <summary>
        /// These are children of GainExp 2008, giving 20081 and 20082.
        /// </summary>
        public static int ExpLvUp = 20081;
        public static int DropExp = 20082;
        /// <summary>
        /// 子弹回收
        /// </summary>
        public static int BulletRecycle = 2009;
        
        //英雄战斗内属性变化通知
        /// <summary>
        /// 英雄生命值上限改变
        /// </summary>
        public static int HeroMaxHpChange = 3001;
        /// <summary>
        /// 英雄生命值变化
        /// </summary>
        public static int HeroHpChange = 3002;
        /// <summary>
        /// 武器弹夹数量变化
        /// </summary>
        public static int WeaponClipChanged = 3003;
        public static int GainProp = 3004;    //获取道具   
        /// <summary>
        /// The crit ids continue the 300x run of in-battle hero attribute changes that starts at
        /// HeroMaxHpChange 3001.
        /// </summary>
        public static int HeroSuperCrit = 3005;
        public static int HeroCrit = 3006;
        /* 
         ? end 战斗消息+战斗内使用的消息
         ?####################################################################
         ? begin 通知UI消息
         */
        //玩家资源变化
        /// <summary>
        /// 金币变化
        /// </summary>
        public static int GoldChanged = 5000;
        /// <summary>
        /// 钻石变化
        /// </summary>
        public static int DiamondChanged = 5001;
        /// <summary>
        /// 装备券变化
        /// </summary>
        public static int EquipTicketsChanged = 5002;
        /// <summary>
        /// 武器升级道具券变化
        /// </summary>
        public static int WeaponUpgradePropTicketsChanged = 5003;
        /// <summary>
        /// 英雄抽卡券变化
        /// </summary>
        public static int HeroDrawTicketsChanged = 5004;
        /// <summary>
        /// 能量变化
        /// </summary>
        public static int EnergyChanged = 5005;
        /// <summary>
        /// 副官券变化
        /// </summary>
        public static int RobotTicketChanged = 5006;

        /// <summary>
        /// 更新角色武器
        /// </summary>
        public static int EquipWeaponChanged = 6000;
        /// <summary>
        /// 通知武器已升级
        /// 通知UI刷新武器信息
        /// </summary>
        public static int WeaponLvUp = 6001;

        public static int WeaponQualityLvUp = 6002;
        /// <summary>
        /// 武器数据变化
        /// </summary>
        public static int WeaponDataChange = 6003;
        /// <summary>
        /// 刷新大厅
        /// </summary>
        public static int FreshMainUi = 6004;
        /// <summary>
        /// 通行证
        /// </summary>
        public static int CheckPassRewardRed = 6005;

        /// <summary>
        /// 显示奖励获得特效
        /// </summary>
        public static int ShowRewardGetEffect = 6006;

        /// <summary>
        /// 直购礼包
        /// </summary>
        public static int BuyChapterGiftPackProductSucess = 6007;
        /// <summary>
        /// 首冲礼包
        /// </summary>
        public static int BuyFirstChargeGiftProductSucess = 6008;
        /// <summary>
        /// 通行证礼包
        /// </summary>
        public static int BuyPassRewardTokenProductSucess = 6009;
        /// <summary>
        /// 触发礼包
        /// </summary>
        public static int BuyTriggerGiftPackProductSucess = 6010;
        /// <summary>
        /// 购买钻石
        /// </summary>
        public static int BuyDimond = 6011;
        /// <summary>
        /// 签到红点刷新
        /// </summary>
        public static int SigninRedFresh = 6012;

        /// <summary>
        /// 新手大厅切换视角
        /// </summary>
        public static int BattleCameraPosChange = 6013;

        /// <summary>
        /// 月卡相关
        /// </summary>
        public static int BuyMonthCardSucess = 6014;

        /// <summary>
        /// 直购礼包
        /// </summary>
        public static int BuyDailyPack = 6015;
        /// <summary>
        /// 月卡状态改变通知
        /// </summary>
        public static int MonthCardStateUpdate = 6016;

        /// <summary>
        /// 免广告状态改变通知
        /// </summary>
        public static int FreeAdStateUpdate = 6017;

        /// <summary>
        /// 通行证等级购买，等级改变
        /// </summary>
        public static int BuyWeaponPay = 6018;

        /// <summary>
        /// 火焰电梯，幸运抽奖
        /// </summary>
        public static int CheckLotteryOver = 6019;
        public static int BuyLotteryEventProductSucess = 6020;

        /// <summary>
        /// 武器被动
        /// </summary>
        public static int WeaponPayState = 6021;

        /// <summary>
        /// 武器被动
        /// </summary>
        public static int WeaponPayTimeOver = 6022;

        /// <summary>
        /// 通行证等级
        /// </summary>
        public static int CheckBiweeklyTokenRewardRed = 6023;
        
        /// <summary>
        /// 降落伞
        /// </summary>
        public static int ParachuteState = 6024;
        public static int BuyBiweeklyTokenProductSucess = 6025;

        /// <summary>
        /// 双周重置数据
        /// </summary>
        public static int BiweeklyTokenDataReset = 6026;
        
        /// <summary>
        /// From here to 6049 the 60xx ids have no summary. They ascend in declaration order, so a
        /// new one belongs after BuyHeroProductSucessOver 6049.
        /// </summary>
        public static int HeroDataChange = 6027;
        
        public static int OfflineEarningsTimeChange = 6028;
        
        public static int HeroInBattleChange = 6029;

        public static int BuyHeroTicketsProductSucess = 6030;
        
        public static int HeroDrawRedState = 6031;
        public static int HeroDrawOver = 6032;
        public static int ShopDrawUpPool = 6033;
        public static int ShopDrawUpPoolState = 6034;
        public static int BuyLimitedTimeGiftPackProductSucess = 6035;

        public static int ActivityRobatPoolItem = 6036;
        public static int ActivityQuest = 6037;
        public static int ActivityFlyChess = 6038;

        public static int CampsiteQuestsStateChange = 6040;
        public static int CampsiteBuildingStateChange = 6041;
        public static int MailRedTipesFresh = 6042;
        public static int ActivityOpen = 6043;
        public static int ActivityInActive = 6044;
        public static int ActivityClosed = 6045;
        public static int ActivityPurchaseBuySuccess = 6046;
        public static int BagRedTipesFresh = 6047;
        public static int BuyHeroProductSucess = 6048;
        public static int BuyHeroProductSucessOver = 6049;

        /// <summary>
        /// 通关
        /// </summary>
        public static int PassedMainPass = 7000;
        /// <summary>
        /// 引导波次结束
        /// </summary>
        public static int GameBattleEnd = 7001;

        public static int BattleCumulativeTimeChange = 7002;
        
        /// <summary>
        /// 改名
        /// </summary>
        public static int PlayerChangeName = 7010;
        /// <summary>
        /// 竞技场数据变更
        /// </summary>
        public static int TowerPvpDataChange = 7011;
        public static int TowerPvpQuestsStateChange = 7012;

        /// <summary>
        /// This general purchase-success id is a different value from the per-product success ids
        /// in the 60xx block, such as 6007–6010, 6020, 6025, 6030, 6035 and 6048. Publishing one
        /// does not reach listeners of the others.
        /// </summary>
        public static int BuyProductSucess = 7020;
        public static int ProductActivitDataChange = 7021;

        /// <summary>
        /// 物品改变
        /// </summary>
        public static int ItemChanged = 1999;

        /// <summary>
        /// 副官信息变化
        /// </summary>
        public static int RobotInfoChange = 9001;
        /// <summary>
        /// 副官弹窗领取弹窗
        /// </summary>
        public static int RobotTrialPop = 9002;
        /// <summary>
        /// 副官购买
        /// </summary>
        public static int RobotBuy = 9003;
        /// <summary>
        /// 副官装备
        /// </summary>
        public static int RobotEquip = 9004;
        /// <summary>
        /// 副官取消装备
        /// </summary>
        public static int RobotUnEquip = 9005;
        /// <summary>
        /// 副官升级
        /// </summary>
        public static int RobotLevelUp = 9006;

        /// <summary>
        /// 赛博朋克存钱罐购买成功
        /// </summary>
        public static int PiggyBankPaySuccess = 9501;
        /// <summary>
        /// 赛博朋克存钱罐等级改变
        /// </summary>
        public static int PiggyBankStateChange = 9502;
        
        /// <summary>
        /// 赛博朋克存钱罐累计充值值更改
        /// </summary>
        public static int PiggyBankChargeValueChange = 9503;
        /// <summary>
        /// 赛博朋克存钱罐支付成功回调
        /// </summary>
        public static int PiggyBankPaySuccessCallbackForUI = 9504;
        
        /// <summary>
        /// 装备相关
        /// </summary>
        public const int ReceiveEquipment = 8000;

        /// <summary>
        /// 装备相关
        /// </summary>
        public const int EquipmentAutoRankUp = 8001;

        /// <summary>
        /// The equipment ids 8000–8011 are const, so each value is copied into every assembly that
        /// uses it at compile time. Changing one takes effect in an assembly only after that
        /// assembly is rebuilt.
        /// </summary>
        public const int EquipmentChange = 8002;

        public const int EquipmentOnOffChange = 8004;
        public const int EquipmentWearStateChange = 8005;
        public const int EquipFuseEquipSelect = 8006;
        public const int EquipmentRankUp = 8007;
        public const int EquipmentRankDown = 8008;
        public const int EquipFuseEquipSelectProp = 8009;
        public const int EquipChange = 8010;
        public const int RolePowerChangeNotice = 8011;
    }
}
