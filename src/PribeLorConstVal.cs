using System.Collections.Generic;

public static class PribeLorConstVal
{
    public static string EmepyStr = string.Empty;

    public static string LVStr = "LV: {0}";
    public static string LVStr1 = "Lv >> {0}";

    /// <summary>
    /// Indexed by quality id (1-6 from QualityId), so slot 0 repeats white's key only as padding.
    /// Index 1 is white, and index 6 is red at 4107.
    /// </summary>
    public static int[] QuaTipsName = new int[]
    {
        4102,   // white
        4102,   // white
        4103, // green
        4104,  // blue
        4105, // purple
        4106, // orange
        4107, // red
    };

    public const int MainHeroId = 1001;	//主英雄id

    public const int WeaponLatticeMax = 5;  //英雄装备武器格子数量

    /// <summary>
    /// 挑战赛背景中的迷雾长度
    /// </summary>
    public static float ChallengeFogOffset = 2;
    public static int TrialRobotId = 1007;	//远古海妖 - 机器人体验id

    public static readonly List<int> UnFloatingRobotIds = new List<int>() { 1004, 1009 };    //浮空 - 隐藏角色id
}
