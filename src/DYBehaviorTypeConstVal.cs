/// <summary>
/// <para>行为类型的值</para>
/// </summary>
public class DYBehaviorTypeConstVal
{
    /// <summary>
	/// 测试
	/// </summary>
    public const int DEBUG = 1;

    /// <summary>
    /// 武器升级
    /// </summary>
    public const int Weapon_Lvl_Up = 2;

    /// <summary>
    /// 战斗进度-战斗通关发放
    /// </summary>
    public const int BattleClear = 3;

    /// <summary>
    /// 商店购买金币
    /// </summary>
    public const int Shop_BuyGold = 4;

    /// <summary>
    /// 武器升阶
    /// </summary>
    public const int Weapon_Quality_Lvl_Up = 5;

    /// <summary>
    /// Codes are not declared in numeric order: 9 to 12 follow 15, 60 sits among the 30s, and 61 to
    /// 66 come last. Scan the whole class before picking a new value.
    /// </summary>
    public const int SignIn = 6;

    /// <summary>
	/// 钻石兑换道具
	/// </summary>
    public const int DIAMONDS_FOR_ITEMS = 7;

    /// <summary>
    /// 过关奖励
    /// </summary>
    public const int PASS_REWARDS = 8;

    /// <summary>
    /// Static, not const: it cannot be a switch case label and can be reassigned at runtime.
    /// </summary>
    public static int Battle_Pass_Reward_Free = 13;

    public static int Battle_Pass_Reward_Paid = 14;

    public static int Trigger_Gift_Pack = 15;

    /// <summary>
    /// 商店抽装备
    /// </summary>
    public const int Shop_DrawEquip = 9;

    /// <summary>
    /// 商店武器升级道具钻石抽取
    /// </summary>
    public const int Shop_DrawWeaponUpgradePropDiamond = 10;

    public const int Pass_Gift_Item = 11;

    public const int First_Charge_Gift = 12;
    /// <summary>
    /// These four are static fields too, with the same limits as the ones above.
    /// </summary>
    public static int Activity_Drop_Reward = 21;
    public static int Fast_Buy_Consume = 22;
    public static int Fast_Buy_Rewards = 23;
    public static int Shop_Dimond = 24;

    // equip
    public const int EquipmentUpgrade = 17;
    /// <summary>
    /// 背包中领取免费货币
    /// </summary>
    public const int GetFreeCurrency = 16;

    /// <summary>
	/// 任务
	/// </summary>
    public const int Quest = 18;

    /// <summary>
    /// 英雄解除死亡状态
    /// </summary>
    public const int Hero_Resurrection = 19;

    /// <summary>
	/// 战斗通关后看广告获得双倍奖励
	/// </summary>
    public const int BattleClearAD = 20;

    /// <summary>
	/// 黑市购买
	/// </summary>
    public const int Weapon_Buy = 25;

    /// <summary>
    /// 首次进游戏
    /// </summary>
    public const int First_Enter_Game = 26;

    // 七日任务
    public const int SevenDayQuests = 27;

    //活动（七日任务）活跃度奖励
    public const int SevenDayActiveReward = 28;

    //领取普通月卡购买奖励
    public const int CommonMonthCardBuyRewards = 29;

    //领取超级月卡购买奖励
    public const int SuperMonthCardBuyRewards = 30;

    //领取普通月卡每日奖励
    public const int CommonMonthCardDailyRewards = 31;

    //领取超级月卡每日奖励
    public const int SuperMonthCardDailyRewards = 32;

    //领取每日礼包奖励
    public const int DailyPack = 33;

    //领取挑战赛奖励
    public const int ChallengeFirstWin = 34;

    //领取购买武器
    public const int WeaponPay = 35;

    /// <summary>
    /// Also static. It is declared here although its value is above every neighbour.
    /// </summary>
    public static int GiftCode = 60;

    //领取武器抽卡奖品
    public const int LotteryReward = 36;

    //补偿领取
    public const int CompensationOfVersion = 37;

    //领取降落伞个人奖励
    public const int ParachuteReward = 38;

    //领取通行证循环奖励
    public const int BattlePassCycleReward = 39;

    //花钻石购买通行证经验
    public const int BattlePassCycleBuyExp = 40;
    public const int Hero_Buy = 41;

    //钻石兑换金币
    public const int Diamonds_For_Gold = 42;

    //武器钻石兑换道具
    public const int Weapon_Diamonds_For_Item = 43;

    //装备钻石兑换道具
    public const int Equipment_Diamonds_For_Item = 44;

    //英雄抽卡奖品
    public const int HeroDraw_Reward = 45;

    /// <summary>
    /// 营地建筑升级
    /// </summary>
    public const int CampsiteBuildingLvlUp = 46;

    /// <summary>
    /// 营地天赋解锁升级
    /// </summary>
    public const int CampsiteUnLockTalent = 47;

    /// <summary>
    /// 营地钻石兑换道具
    /// </summary>
    public const int Campsitet_Building_Diamonds_For_Item = 48;

    /// <summary>
    /// 营地建筑升级立即完成
    /// </summary>
    public const int CampsiteBuildingSpeedUp = 49;

    /// <summary>
    /// 营地天赋钻石兑换道具
    /// </summary>
    public const int Campsitet_Talent_Diamonds_For_Item = 50;

    public const int BuyPhysicalPower = 51;

    public const int CampsiteBuildingDiamondLvUp = 52;

    /// <summary>
    /// 装备升阶降阶返还
    /// </summary>
    public const int EquipRankDownRefund = 53;

    public const int EquipRankUpCost = 54;

    /// <summary>
	/// 武器转化道具
	/// </summary>
    public const int WeaponItemTransition = 55;

    /// <summary>
    /// 领取邮箱附件奖励
    /// </summary>
    public const int MailReward = 56;

    /// <summary>
    /// 营地看广告获得
    /// </summary>
    public const int CampsiteAD = 57;

    /// <summary>
    /// 武器重置返还道具
    /// </summary>
    public const int WeaponResetReturnItems = 58;

    /// <summary>
    /// 飞行棋
    /// </summary>
    public const int FlyingChess = 59;

    /// <summary>
	/// 机器人升级
	/// </summary>
    public const int RobotLevelUp = 103;

    /// <summary>
	/// 机器人重置
	/// </summary>
    public const int RobotReset = 104;

    /// <summary>
	/// 机器人升阶
	/// </summary>
    public const int RobotRankUp = 105;

    /// <summary>
	/// 机器人拆分
	/// </summary>
    public const int RobotSplit = 106;

    /// <summary>
	/// 机器人融合
	/// </summary>
    public const int RobotFuse = 107;

    /// <summary>
    /// The Eevent_ codes are static fields and can change at runtime.
    /// </summary>
    public static int Eevent_Quest = 67; //硬件大赛任务
    public static int Eevent_ExchangeItem = 67;  //硬件大赛兑换

    public static int Eevent_RobotPool = 68; //权力的游戏，硬件补充，机器人

    public static int Eevent_FlyChess = 69;  //飞行棋活动

    public static int Eevent_Turntable = 70; //硬件转盘
    
    /// <summary>
    /// Static as well. 71 and 72 are the highest codes below 100.
    /// </summary>
    public static int ContinuousRecharge = 71;  //连续充值

    public static int CumulativeRecharge = 72;  //累计充值

    //机器人面板解锁
    public static int Robot_Detail_UI_Unlock = 100;

    //小猪存钱钻石支付
    public static int PiggyBank_Diamond_Pay = 101;

    /// <summary>
    /// 100 to 102 are static, while the robot codes 103 to 107 above are const.
    /// </summary>
    public static int RobotBuy = 102;

    /// <summary>
    /// 64 to 66 and 61 to 63 are static and sit after the 100s in source order.
    /// </summary>
    public static int BagExchange = 64;//直接兑换枪的物品

    public static int ReceiveTowerPvpQuestRewards = 65;//领取tower推荐任务奖励

    public static int BagChipExchange = 66;//背包芯片兑换

    public static int ShopDrawUpPool = 61;
    public static int ActivityPurchase = 62;  //活动礼包购买
    public static int ReName = 63;   //改名
}
