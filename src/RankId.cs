/*
 * Converts between item ranks and quality tiers and splits a rank into a base tier plus stars.
 * Ranks 1 to 3 are one tier each, Purple covers 4 to 7, Orange 8 to 12 and Red 13 upward.
 * GetBaseRank, ToQuality and GetStarMax all use the same descending threshold checks.
 */
using MELVILIX;

public static class RankId
{
    /// <summary>
    /// 白绿蓝紫橙红
    /// </summary>
    public static int White = 1, Green = 2, Blue = 3, Purple = 4, Orange = 8, Red = 13, Max = 18;

    public static int RankMaxNormal { get { return Red; } } //普通 - 13红
    public static int RankMaxRobot { get { return Red; } }   //机器人
    /// <summary>
    /// Red + 5 gives 18, the same as Max.
    /// </summary>
    public static int RankMaxEquip { get { return Red + 5; } }   //装备 - 目标品级红+5 = 18红5
    
    public static int GetBaseRank(int rank)
    {
        // Checks run from the highest tier down, so the first threshold reached wins: rank 10
        // returns Orange (8), and any rank below 2, including 0 or a negative, returns White.
        if (rank >= Red)
        {
            return Red;
        }
        else if (rank >= Orange)
        {
            return Orange;
        }
        else if (rank >= Purple)
        {
            return Purple;
        }
        else if (rank >= Blue)
        {
            return Blue;
        }
        else if (rank >= Green)
        {
            return Green;
        }
        return White;
    }

    /// <summary>
    /// GetStarMax up to the highest rank, Max.
    /// </summary>
    public static int GetStarMax(int rank)
    {
        return GetStarMax(rank, Max);
    }

    public static int GetStarMax(int rank, int max)
    {
        // Each later if overwrites starMax, leaving the width of the rank's tier; the result is
        // that width minus 1 because stars count from 0. Rank 10 gives 5, returned as 4. For Red
        // the width is max + 1 - 13, so Max 18 returns 5, and White returns 0.
        int starMax = 0;
        if (rank >= Green)
        {
            starMax = Blue - Green;
        }
        if (rank >= Blue)
        {
            starMax = Purple - Blue;
        }
        if (rank >= Purple)
        {
            starMax = Orange - Purple;
        }
        if (rank >= Orange)
        {
            starMax = Red - Orange;
        }
        if (rank >= Red)
        {
            starMax = max + 1 - Red;
        }
        if (starMax <= 0)
        {
            return 0;
        }
        return starMax - 1;
    }

    //名字 - "白级绿级蓝级紫级橙级红级"
    public static string GetRankName(int rank)
    {
        int quality = ToQuality(rank);
        int nameKey = 0;
        string color = DYColorUtil.HtmlColorWhite;
        switch (quality)
        {
            case QualityId.white:
                {
                    nameKey = 4102;   // 白级 生鸡蛋   [白]
                    color = DYColorUtil.HtmlColorWhite;
                    break;
                }
            case QualityId.green:
                {
                    nameKey = 4103;   // 绿级 煎鸡蛋   [绿]
                    color = DYColorUtil.HtmlColorGreen;
                    break;
                }
            case QualityId.blue:
                {
                    nameKey = 4104;   // 蓝级 炒鸡蛋   [蓝]
                    color = DYColorUtil.HtmlColorBlue;
                    break;
                }
            case QualityId.purple:
                {
                    nameKey = 4105;   // 紫级 醉鸡蛋   [紫]
                    color = DYColorUtil.HtmlColorPurple;
                    break;
                }
            case QualityId.orange:
                {
                    nameKey = 4106;   // 橙级 茶叶蛋   [橙]
                    color = DYColorUtil.HtmlColorOrange;
                    break;
                }
            case QualityId.red:
                {
                    nameKey = 4107;   // 红级 松花蛋   [红]
                    color = DYColorUtil.HtmlColorRed;
                    break;
                }
        }
        // The localized name gets a star postfix derived from the rank and is then wrapped in the
        // tier color; the switch has no default, but ToQuality only returns 1 to 6.
        return DYColorUtil.FormatColor(UiTools.GetNameStarPostfix(UiTools.Localize(nameKey), rank), color);
    }

    public static int GetStarNum(int rank)
    {
        // Stars are the offset from the tier start, so rank 15 gives 15 - 13 = 2.
        return rank - GetBaseRank(rank);
    }

    //品级转换 - 品质(1-6)转品级
    public static int FromQuality(int quality)
    {
        //红级
        if (quality == QualityId.red)
            return Red;
        //橙级
        if (quality == QualityId.orange)
            return Orange;
        //紫级
        if (quality == QualityId.purple)
            return Purple;
        //蓝级
        if (quality == QualityId.blue)
            return Blue;
        //绿级
        if (quality == QualityId.green)
            return Green;
        //白级
        return White;
    }

    //品级转换 - 品级转品质(1-6)
    public static int ToQuality(this int rank)
    {
        // Extension on int, so rank 9 can be written 9.ToQuality() and gives orange (5).
        // FromQuality maps back only to the tier start, so stars are lost:
        // FromQuality(ToQuality(10)) is 8.
        if (rank >= Red)
        {
            return QualityId.red;
        }
        else if (rank >= Orange)
        {
            return QualityId.orange;
        }
        else if (rank >= Purple)
        {
            return QualityId.purple;
        }
        else if (rank >= Blue)
        {
            return QualityId.blue;
        }
        else if (rank >= Green)
        {
            return QualityId.green;
        }
        return QualityId.white;
    }
}
