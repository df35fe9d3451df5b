/// <summary>
/// Names the integer codes for the kinds of condition that quests and filters count or check, such
/// as passes cleared, login days, draws, kills and per-match stats. Every member is a public static
/// int field rather than a const. The values can therefore be reassigned at run time and cannot be
/// used as case labels in a switch, so comparisons must use equality tests or if chains.
/// </summary>
public class DYFilterTypeConstVal
{
    /// <summary>
    /// Zero is also the default of an unset int field, so a record whose filter type was never
    /// assigned reads as NONE.
    /// </summary>
    public static int NONE = 0;                //无
    public static int PASS_INDEX = 1;          //通关指定的pass
    public static int SIGN_IN = 2;             // 当前签到了多少次
    public static int FIRST_CHARGE = 3;        //是否首充
    public static int WAR_MAKES = 4;           //战机数量
    public static int DAILYLOGIN = 5;           //连续登陆了多少天
    public static int ADDUPLIVE = 6;            //充值了多少钱
    public static int UPWEAPONLVCOUNT = 7;      //进行了装备等级的升级次数
    public static int UP_EQUIP_RANK_UP_COUNT = 8;//装备升阶的次数
    public static int OFFLINEEARNINGSCOUNT = 9;    //离线次数
    public static int OFFLINEEARNINGSCELERITYCOUNT = 10;    //离线经验加速历练次数
    public static int DRAWWEAPONUPGRADEPROPCOUNT = 11;    //抽取芯片碎片次数
    public static int DRAWEQUIPCOUNT = 12;//抽取装备次数
    public static int WATCHAD = 13;      //看广告次数
    public static int ENTERPASSCOUNT = 14;  //进入历练次数
    public static int DIAMONDBUY = 15;            //钻石次数
    public static int BATTLETIMES = 16;            //挑战时长
    public static int PASS_INDEXEEQUAL = 17;       //通关个数指定的pass
    public static int TOTAL_LOGIN_DAYS = 18;      // 总共登陆的天数
    public static int WEAPON_MAX_QUALITY = 19;     // 战机任意武器品阶
    public static int WEAPON_MAX_LVL = 20;          // 战机武器最高等级
    public static int EQUIP_TARGET_RANK_COUNT = 21;  //装备目标品阶的数量
    /// <summary>
    /// Numbering jumps from 21 to 24, and no member here has the value 22 or 23, so a range check
    /// over these codes must not assume they are contiguous.
    /// </summary>
    public static int KILL_ENEMY_COUNT = 24;        // 累计击杀怪物数量
    public static int TOTAL_GOLD_COUNT = 25;        // 金币总额
    public static int TOTAL_DIAMOND_COUNT = 26;     // 钻石总额
    public static int LOTTERY_COUNT = 27;           // 抽抽乐积分排名
    public static int SEVEN_QUEST = 28;             // 七日任务次数
    public static int CHALLENGE_PASS_TOTAL = 29;    // 挑战赛总次数
    public static int PET_GUID = 30;    //引导完成
    /// <summary>
    /// From here on some names are mixed case, but they share one integer space with the upper-case
    /// members, so a new code must not reuse any value listed above.
    /// </summary>
    public static int LotteryEvent = 31;    // 抽奖事件
    public static int WeaponPay = 32; // 射击鼠标点击
    public static int BattleCumulativeTime = 33; // 游戏总时长
    public static int BattlePassPlayTime = 34;    // 单局游戏时长.
    public static int BiweeklyToken = 35; // 战令天数
    public static int KILL_ASSIGN_ENEMY_COUNT = 36;       // 按ai逻辑类型击杀怪物数量
    public static int WEAPON_GAME_WIN_COUNT = 37;        // 按武器拥有打赢胜利的场景数（包含活动副本）
    public static int GAME_WIN_COUNT = 38;        // 打赢胜利的场景数（包含活动副本）
    public static int ASSIGN_WEAPON_LV = 39;        // 指定武器等级
    public static int TOTAL_KILL_BOSS_COUNT = 40;        // 击杀boss数量
    public static int SELECT_CITIAO_COUNT = 41;        // 选择词条
    public static int TOTAL_KILL_ENEMY_DAMAGE_TYPE_COUNT = 42;        // 击杀敌人个数（带触发类型）
    public static int SINGLE_KILL_ENEMY_DAMAGE_TYPE_COUNT = 43;        // 击杀敌人个数（一局游戏内）
    public static int TOTAL_ENEMY_ADD_BUFF_COUNT = 44;        // 获得负面buff（与TID_EnemyAddBuff匹配）个数
    public static int SINGLE_SHIELD_TOTAL_TIME = 45;        // （一局游戏内）护盾总时长
    public static int SINGLE_DANDOH_TOTAL_COUNT = 46;        // （一局游戏内）弹反总次数
    public static int SINGLE_CLIP_TOTAL_COUNT = 47;        // （一局游戏内）子弹替换次数
    public static int SINGLE_MAXHP_TOTAL_COUNT = 48;        // （一局游戏内）全血次数
    public static int SINGLE_RECOVERHP_TOTAL_COUNT = 49;        // （一局游戏内）回复累计次数
    public static int BATTLECUMULATIVETASKTIME = 50;    // 完成任务的时间
    public static int UNLOCK_HERODRAW = 51; // 解锁英雄卡池
    /// <summary>
    /// The value 52 is skipped between UNLOCK_HERODRAW and CAMPSITE_SUM_LEVEL.
    /// </summary>
    public static int CAMPSITE_SUM_LEVEL = 53;	//安置区建筑总等级
    public static int ITEMCOUNT = 54;	//任意道具数量
    public static int UNEQUIPEQUIPMENTCOUNT = 55;	//未装备装备数量
    public static int REGISTRATIONDAYS = 56;	//注册了多少天
    public static int LOGINDAYS = 57;//登陆了多少天  parent.localValue.login 登录奖励发放天数
    public static int WEAPONCOUNT = 58;	//拥有武器了多少
    public static int ENTERPASS = 59; //任意进入历练多少次
    public static int ENTERCHALLENGE = 60; //任意进入挑战赛多少次
    public static int DRAWROBOT = 61;//机器人抽取
    public static int FLYINGCHESS = 62; //打开飞行棋活动
    public static int PVP_RANK_COUNT = 63; // 竞技场排名

    /// <summary>
    /// A stored code is compared against the field's current value, so reassigning one of these
    /// static fields changes which stored codes match it.
    /// </summary>
    public static int ASSIGN_EVENT = 64;   // 触发指定事件的次数
    /// <summary>
    /// 999 stands well apart from the run ending at 64, so it stays distinct if further codes are
    /// added in sequence.
    /// </summary>
    public static int NoActionOnlyShow = 999;   // 只显示任务.用于游戏中 自身没有行为,
}
