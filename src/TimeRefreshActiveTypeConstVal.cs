/// <summary>
/// Integer ids for timed refreshes such as free shop draws, lottery, parachute, token, campsite,
/// hero draw, stamina and season days, all as const values. The fixed ids are 1001 and 20001 to
/// 20012, well below ActivityTimerIdAdd, so none of them can equal an id at or above 100000.
/// </summary>
public class TimeRefreshActiveTypeConstVal
{
    public const int ActivityTimerIdAdd = 100000;   // Activity活动计时Id偏移
    public const int BlasterWeaponPay = 1001;
    public const int ShopADGold = 20001;    // 商店免费黄金
    public const int ShopADDaily = 20002;   // 商店免费每日惊喜
    public const int ShopADDrawEquip = 20003;
    public const int ShopADDrawWeaponUpgradeProp = 20004;
    public const int Lottery = 20005;	// 抽抽乐免费抽奖
    public const int Parachute = 20006;	// 跳伞章节
    public const int BiweeklyToken = 20007;	// 战令刷新
    public const int CampsiteBuildingLvlUp = 20008; //厢房
    public const int HeroDraw = 20009;  // 角色抽卡免费
    public const int PhysicalPower = 20010; // 体力刷新
    public const int TowerPvpSeasonDayFresh = 20011; //排位赛赛季天数.
    public const int LotteryDraw_Over = 20012; // 抽抽乐活动结束
}
