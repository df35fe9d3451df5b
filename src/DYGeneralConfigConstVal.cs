/// <summary>
/// Names the integer keys of general config entries. They cover draw costs and counts, drop and
/// idle rewards, piggy bank, month card, lottery, hero draw, stamina, campsite, ranked tower and
/// robot pool settings, plus a gift code id pair. Members mix const with public static int. The
/// const ones are fixed at compile time and can be switch labels; the static ones are ordinary
/// fields that can change at run time. The values are all distinct, but they are not declared in
/// numeric order and leave gaps such as 1034, 1042, 1071, 1072, 1076, 1083, 1084, 1103, 1104, 1110
/// and 1113.
/// </summary>
public class DYGeneralConfigConstVal
{
    //1004 - 支持语言列表
    public const int LANGUAGE_LIST = 1004;

    //1005 - 品系配色
    public const int QUALITY_COLOR = 1005;

    /// <summary>
    /// Keys 1006 through 1016 form one unbroken run of consts; the keys from 1017 onward switch
    /// between static fields and consts.
    /// </summary>
    public const int ONCEDRAWWEAPONUPGRADEPROPDIAMOND = 1006;
    public const int TENDRAWWEAPONUPGRADEPROPDIAMOND = 1007;
    public const int ONCEDRAWEQUIPDIAMOND = 1008;
    public const int TENDRAWEQUIPDIAMOND = 1009;
    public const int ADONCEDRAWWEAPONUPGRADEPROPCOUNT = 1010;
    public const int DIAMONDONCEDRAWWEAPONNUPGRADEPROPCOUNT = 1011;
    public const int ADONCEDRAWEQUIPCOUNT = 1012;
    public const int DIAMONDONCEDRAWEQUIPCOUNT = 1013;
    public const int ADDRAWEQUIPGUARANTEESCOUNT = 1014;
    public const int DIAMONDRAWEQUIPGUARANTEESCFG = 1015;
    public const int REWARDCOEFFICIENT = 1016;

    // 1017掉落宝箱 -	掉落宝箱持续时间(单位s)
    public static int DROP_ACTIVITY_TIME = 1017;
    // 1018掉落宝箱 -	掉落宝箱金币加成
    public static int DROP_ACTIVITY_GOLD = 1018;

    // 1019initres初始化 - 	新账号默认资源
    public const int INITRES = 1019;

    // 1020 - FAST_DROP_REWARD
    public static int FAST_DROP_REWARD_ID = 1020;

    // 1021 - 双倍掉落、战令……快捷栏数量 -9
    public static int DROP_ACTIVITY_RED_TIME = 1021;

    // 1022 - 协助机消耗
    public static int FAST_ONHOOK_CONSUME = 1022;

    // 1023 - 协助机奖励，每隔多少秒掉落资源
    public static int FAST_ONHOOK_REWARDS_TIME = 1023;

    // 1024 - 机器人槽位解锁
    public static int ROBOT_SLOTS_UNLOCK = 1024;

    // 1025 - 复活界面显示复活金额 -	整数
    public const int RESURRECTIONDIAMOND = 1025;
    // 1026 - 广告抽取芯片cd - 单位s
    public const int ADDRAWWEAPONNUPGRADEPROPCD = 1026;
    // 1027 - 广告抽取芯片每日数量
    public const int ADDRAWWEAPONNUPGRADEPROPDAILYCOUNT = 1027;
    // 1028 - 广告抽取装备cd - 单位s
    public const int ADDRAWEQUIPCD = 1028;
    // 1029 - 广告抽取装备每日数量
    public const int ADDRAWEQUIPDAILYCOUNT = 1029;
    // 1030 - 每日惊喜刷新时间点(10:00); {number}
    public const int ADDAILYSHOP = 1030;
    // 1031 - 广告金币多倍礼包；{dataType:DYRewardData}
    public const int ADSHOPGOLD = 1031;
    // 1032 - 相机移动相关参数
    public const int CAMERA_ATK_RANGE = 1032;
    public const int RECLIP_NODE_Y = 1033;

    /// <summary>
    /// No key has the value 1034; the run continues at 1035 and goes on to 1037.
    /// </summary>
    public const int PIGGY_BANK_COUNT_DONW_DAYS = 1035;
    public const int PIGGY_BANK_CD_DAYS = 1036;
    public const int PIGGY_BANK_CHARGE_MIN = 1037;

    /// <summary>
    /// 1053 is declared ahead of 1038, out of numeric order; its neighbours 1054 and 1055 appear
    /// further down.
    /// </summary>
    public static int BIWEEKLY_TOKEN_DURATION = 1053;
    /** 1038 - 至尊月卡持续天数	{number} 单位：天 */
    public static int MONTH_CARD_DAY_NUM = 1038;
    /** 1039 - 至尊月卡离线收益 {key:value}*/
    public static int MONTH_CARD_GOLD_HANG = 1039;
    /** 1040 - 至尊月卡历练收益 {key:value} */
    public static int MONTH_CARD_GOLD_PASS = 1040;
    /** 1041 - 每日惊喜礼包；金币选项个数=(3*3+5+i)(个);金币选项随机权重档数={3};广告选项个数=3(个);广告选项随机权重档数={1}; */
    public static int DAILYPACK_SELECT_REWARD = 1041;
    /** 购买商店武器最终价格 */
    public static int SEVEN_DAY_QUESTS_BUY_WEAPON_DIAMOND = 1043;
    /**  首通奖励 DYBaseRewardData */
    public static int FIRST_PASS_REWARD = 1044;


    /** 离线首次奖励时间 单位分钟  如果时间需求少于当前时间 收益做加倍处理   */
    public static int OFFLINE_FIRST_REWARD_TIME = 1045;


    /** 抽抽乐 次数导致的 报时奖励*/
    public static int LOTTERY_TIME = 1046;

    /** 抽抽乐 抽奖奖励 */
    public static int LOTTERY_REWARD = 1047;
    /** 抽抽乐 抽奖付费奖励 */
    public static int LOTTERY_REWARD_PAY_BUY = 1048;

    /** 历练 主词条加威力 */
    public static int PASS_CITIAO_NEW_WEIGHT_INC = 1049;
    /** 补偿 */
    public static int COMPENSATION_OF_VERSION = 1050;
    /** 跳伞章节的最大进入次数 */
    public static int PARACHUTEDAYMAXCOUNT = 1051;
    /** 跳伞章节的CD时间*/
    public static int PARACHUTEDT = 1052;

    /// <summary>
    /// Pairs with 1053 above; a search for the key by value has to look in both places.
    /// </summary>
    public static int BIWEEKLY_TOKEN_BUY_EXP = 1054;
    /** 战令直购 */
    public static int BIWEEKLY_TOKEN_HERO_DIAMOND = 1055;

    /** 广告一次抽芯片 DYBaseRewardData */
    public static int ONCEDRAWADWEAPUPGRADEPROPREWARD = 1056;

    /** 钻石一次抽芯片 DYBaseRewardData */
    public static int ONCEDRAWWEAPUPGRADEPROPREWARD = 1057;

    /** 钻石一次抽装备 DYBaseRewardData */
    public static int ONCEDRAWEQUIPREWARD = 1058;

    /** 1059 - 角色抽卡概率;英雄# */
    public static int HERODRAWROLERICE1 = 1059;
    /** 1060 - 角色抽卡概率;额外奖励# */
    public static int HERODRAWROLEEXTRAREWARD = 1060;
    /** 1061 - 角色抽卡子项信息; # */
    public static int HERODRAWFLOORCOUNTANDREWARD1 = 1061;
    /** 1062 - 角色抽卡概率;大奖 {iid:number;count:number}并概率 */
    public static int HERODRAWJACKPOTDIAMOND1 = 1062;
    /** 1063 - 角色抽卡初次钻石抽数;参数57 */
    public static int HERODRAWINITIADIAMONDLCOUNT1 = 1063;
    /// <summary>
    /// 1064 has no description of its own; it sits inside the unbroken run 1059 to 1070.
    /// </summary>
    public static int HERODRAWDAYLIMTCOUNT = 1064;
    /** 1065 - 角色抽卡获取结束图片;# */
    public static int HERODRAWOVER = 1065;
    /** 1066 - 角色抽卡幸运提示与概率; # */
    public static int HERODRAW777PRO = 1066;
    /** 1067 - 角色抽卡兑换消耗;# */
    public static int HERODRAWEXCHANGECOUNT = 1067;
    /** 1068 - 角色抽卡奖励倍数;# */
    public static int HERODRAWREWARDRATIO1 = 1068;
    /** 1069 - 角色抽卡消息; */
    public static int HERODRAWHEROMSG1 = 1069;
    /** 1070 - 角色抽卡十连标题图片;# */
    public static int HERODRAWLOTTERYICON7 = 1070;
    /**  1073 建筑标签顺序;参数79# **/
    public static int BUILDINGTAGUPGRADESEQUENCE = 1073;
    /** 1074 boss掉落嗑药上限. 为 0 时不生效;参数85* */
    public static int BOSSDROPTIMES = 1074;
    /** 1075 修建升级加速花费钻石数量;参数86* */
    public static int BUILDINGSPEEDUPDIAMOND = 1075;
    /** 1077 - 跳过抽卡需要总次数;# */
    public static int HERODRAWSKIPNEEDCOUNT = 1077;
    /** 1078 - 物理体力初始数值;参数89 */
    public static int PHYSICALPOWER = 1078;
    /** 1079 - 进入副本消耗体力;参数89 */
    public static int ENTERPASSPHYSICALPOWER = 1079;
    /** 1080 - 物理体力恢复时间和恢复数值;参数90 DYBasePhysicalPowerData */
    public static int PHYSICALPOWERDTANDPHYSICALPOWERCOUNT = 1080;
    /** 1081 - 钻石购买体力;参数91 */
    public static int DIAMONDBUYPHYSICALPOWER = 1081;
    /** 1082 - 广告购买体力;参数91 */
    public static int ADBUYPHYSICALPOWER = 1082;
    /** 1085 - 厢房品级服务器数值显示低一级;参数94 */
    public static int QUALITY_TO_NEWQUALITY = 1085;
    /** 1086 - 厢房品系服务器数值基底;参数95? */
    public static int RANK_BASE = 1086;
    /** 1087 - 武器抽取技能过渡;参数96 */
    public static int WEAPON_ITEM_TRANSITION = 1087;

    /** 1088 - 芯片抽卡动画 */
    public static int SHOPDRAWCHIPANI = 1088;
    /** 1089 - 装备按钮列表 */
    public static int EQUIPTOOGGLEIDS = 1089;
    /** 1090 - 广告抽取装备预览 */
    public static int ADONCEDRAWEQUIPREWARD = 1090;
    /** 1091 - 战斗前可抽取物 */
    public static int PREWAR_ORIGIN_WEAPON = 1091;
    /** 1092 - 战斗前可抽取物 */
    public static int PREWAR_ORIGIN_EQUIP = 1092;
    /** 1093 - 厢房免费加速次数 */
    public static int CAMPSITE_AD_FREE_TIMES = 1093;
    /** 1094 - 厢房广告加速次数 */
    public static int CAMPSITE_AD_TIMES = 1094;
    /** 1095 - 每日礼包礼物选择;参数100 */
    public static int DAILYPACKPACKGATHER = 1095;
    /** 1096 - 每日礼包city_gather_item;参数100 */
    public static int DAILYPACKPACKGATHERITEM = 1096;
    /** 1097 - 芯片抽卡保底卡池;参数101 */
    public static int SHOPDRAWCHIPGUARANTEESCFG = 1097;
    /** 1098 - 每日游戏得分; */
    public static int GAMESCORE = 1098;
    // 1099 - 怪物血量算法参数;
    public static int WAVEHPPARAM = 1099;
    /// <summary>
    /// 1100 to 1102 carry straight on from 1099; nothing here is assigned 1103 or 1104.
    /// </summary>
    public static int EQUIPUPPOOL = 1100;	//装备升级代币获得渠道
    public static int PASSGOLDCOEFFICIENT = 1101;//临时修复"最后一波金币奖励系数 波次等不满足时的处理。0表示不放奖，1表示原始都完成的奖励，大于1就是放大奖。
    public static int RENAMEPRICE = 1102;//重命名价格


    /** 1105 - 排位赛军衔名称***;参数105 军衔名称 和表:渲染_排位军衔 的军衔区分不同。 */
    public static int TowerPvpRankTagName = 1105;
    /** 1112 - 排位赛攻击玩家的玩家/阵容参数;参数112 */
    public static int TowerPvpChallengerData = 1112;
    /** 1114 - 排位赛攻击玩家的机器人参数;参数114 */
    public static int TowerPvpHeadRoleId = 1114;
    /** 1115 - 排位赛被攻击玩家的机器人参数;参数115 */
    public static int TowerPvpTailRoleId = 1115;
    /// <summary>
    /// These four consts, 1106 to 1109, fall numerically between the static keys 1105 and 1112,
    /// although they are declared after 1115.
    /// </summary>
    public const int ActivityRobotPool = 1106; // 机器人时装奖池活动基础参数
    public const int ActivityRobotPoolReward = 1107; // 机器人时装每日抽取次数奖励配置
    public const int ActivityRobotPoolItemCost = 1108; // 机器人时装碎片消耗
    public const int ActivityRobotPoolTickCost = 1109; // 机器人时装卷消耗
    /// <summary>
    /// 1111 fills the gap between 1109 and 1112, leaving 1110 and 1113 unassigned in this class.
    /// </summary>
    public const int ShopDrawSkip = 1111;  //抽芯片物品等再次抽取结果派发的时间单位

    /// <summary>
    /// 9000 and 9100 lie far above the config keys, which run from 1004 to 1115, so the gift code
    /// pair cannot clash with any of them.
    /// </summary>
    public static int GIFTCODE_START = 9000;
     public static int GIFTCODE_END = 9100;//礼品码限制数量
}
