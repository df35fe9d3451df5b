/*
 * Supplies named UI colors, quality-based colors and rich-text color tags, turning hex strings
 * into Color values through one parse cache. Each color property calls GetColor on every read, so
 * the first read parses the string and later reads hit m_ColorMap. Quality lookups take a 1-based
 * quality and use quality minus one as the index, either into a general config item's contents or
 * into the fixed ColorScheme1 table. The rich-text helpers wrap text in color tags built from raw
 * hex strings.
 */
using System.Collections.Generic;
using MELVILIX;
using UnityEngine;

/// <summary>
/// 颜色
/// </summary>
public static class DYColorUtil
{
    /// <summary>
    /// 默认颜色
    /// </summary>
    public static Color DefaultColor
    {
        get { return GetColor("#FFFFFFFF"); }
    }

    /// <summary>
    /// 半透明的颜色
    /// </summary>
    public static Color HalfColor
    {
        get { return GetColor("#FFFFFF80"); }
    }

    /// <summary>
    /// 黑色
    /// </summary>
    public static Color BlackColor
    {
        get { return GetColor("#000000A0"); }
    }

    /// <summary>
    /// 白灰色
    /// </summary>
    public static Color WhiteColor
    {
        get { return GetColor("#8D8D8DA0"); }
    }

    /// <summary>
    /// 偏黄色
    /// </summary>
    public static Color YellowColor
    {
        get { return GetColor("#FFE96DFF"); }
    }

    /// <summary>
    /// 简介描述的灰色
    /// </summary>
    public static Color GreyColor
    {
        get { return GetColor("#26262680"); }
    }

    /// <summary>
    /// 红色
    /// </summary>
    public static Color RedColor
    {
        get { return GetColor("#FF0000FF"); }
    }

    /// <summary>
    /// 绿色
    /// </summary>
    public static Color GreenColor
    {
        get { return GetColor("#00FF00FF"); }
    }

    /// <summary>
    /// 简单的灰色（灰色字时）
    /// </summary>
    public static Color SimpleGreyColor
    {
        get { return GetColor("#B0B0B0FF"); }
    }

    /// <summary>
    /// 通用
    /// </summary>
    public static Color Common
    {
        get { return GetColor("#FFFFFFFF"); }
    }

    /// <summary>
    /// 公用文本button字体
    /// </summary>
    public static Color CommonBtnColor
    {
        get { return GetColor("#FFFFFFFF"); }
    }

    /// <summary>
    /// 按钮上的文本、通用
    /// </summary>
    public static Color C853200FF
    {
        get { return GetColor("#FFFFFFFF"); }
    }


    /// <summary>
    /// 偏黄色
    /// </summary>
    public static Color YellowColor2
    {
        // This string has no alpha digits, and Unity's HTML parser treats a missing alpha as fully
        // opaque.
        get { return GetColor("#FFF225"); }
    }

    /// <summary>
    /// 绿色
    /// </summary>
    public static Color C24b471FF
    {
        get { return GetColor("#24b471FF"); }
    }

    /// <summary>
    /// 偏蓝色
    /// </summary>
    public static Color C8BA3D1FF
    {
        get { return GetColor("#8BA3D1FF"); }
    }

    /// <summary>
    /// 灰色
    /// </summary>
    public static Color C42536B
    {
        get { return GetColor("#42536B"); }
    }

    /// <summary>
    /// 海蓝色  特性名
    /// </summary>
    public static Color C47D8FF
    {
        get { return GetColor("#47D8FF"); }
    }

    /// <summary>
    /// 灰色  特性描述
    /// </summary>
    public static Color CB5C3D9
    {
        get { return GetColor("#B5C3D9"); }
    }

    /// <summary>
    /// 墨绿色 特性
    /// </summary> 
    public static Color C3FFFDF
    {
        get { return GetColor("#3FFFDF"); }
    }

    /// <summary>
    /// 黄色 公用
    /// </summary>
    public static Color CFFE341
    {
        get { return GetColor("#FFE341"); }
    }


    /// <summary>
    /// 战力黄色
    /// </summary>
    public static Color CFFE443
    {
        get { return GetColor("#FFE443"); }
    }

    /// <summary>
    /// 鲜蓝色 升级
    /// </summary>
    public static Color C48D7FF
    {
        get { return GetColor("#48D7FF"); }
    }

    /// <summary>
    /// The damage colors also omit alpha, so they come out opaque.
    /// </summary>
    public static Color DamageNormal
    {
        get { return GetColor("#FF5050"); }
    }

    public static Color DamageIncical
    {
        get { return GetColor("#FFCC00"); }
    }

    public static Color DamageCritical
    {
        get { return GetColor("#FF1900"); }
    }

    public static Color DamageBeheaded
    {
        get { return GetColor("#FFF77A"); }
    }

    /// <summary>
    /// These stay as raw strings so they can go straight into rich-text tags. ColorScheme1 copies
    /// their values when the class initializes, so reassigning a field later does not change the
    /// table.
    /// </summary>
    public static string HtmlColorWhite = "#FFFFFF";
    public static string HtmlColorGreen = "#39ED27";
    public static string HtmlColorBlue = "#54B7FF";
    public static string HtmlColorPurple = "#E569FF";
    public static string HtmlColorOrange = "#FF8A00";
    public static string HtmlColorRed = "#FF4868";
    public static string HFF6962 = "#FF6962";

    /// <summary>
    /// Keys 0 to 5 are quality minus one, so quality 1 maps to HtmlColorWhite and quality 6 to
    /// HtmlColorRed.
    /// </summary>
    static readonly Dictionary<int, string> ColorScheme1 = new Dictionary<int, string>()
    {
        { 0, HtmlColorWhite },
        { 1, HtmlColorGreen },
        { 2, HtmlColorBlue },
        { 3, HtmlColorPurple },
        { 4, HtmlColorOrange },
        { 5, HtmlColorRed },
    };

    /// <summary>
    /// Same RGB in both colors; only the alpha differs, 0 versus 1.
    /// </summary>
    public static Color Lucency = new Color(1, 1, 1, 0);
    public static Color OnLucency = new Color(1, 1, 1, 1);
    /// <summary>
    /// The cache gains one entry per distinct string and is never cleared, so it should be fed a
    /// bounded set of strings.
    /// </summary>
    private static readonly Dictionary<string, Color> m_ColorMap = new Dictionary<string, Color>();

    public static Color GetColor(string colorStr)
    {
        Color color;
        if (!m_ColorMap.TryGetValue(colorStr, out color))
        {
            // The parse result is ignored, so whatever color comes out for an invalid string is
            // cached too, and that string is never parsed again.
            ColorUtility.TryParseHtmlString(colorStr, out color);
            // Add cannot hit a duplicate key here, because it runs only after TryGetValue has
            // missed.
            m_ColorMap.Add(colorStr, color);
        }

        return color;
    }

    /// <summary>
    /// 高亮
    /// </summary>
    /// <param name="isSpecial"></param>
    /// <param name="redColor"></param>
    /// <returns></returns>
    public static Color GetSpecialColor(bool isSpecial, string redColor = "#FFF225FF")
    {
        // When isSpecial is false the colorStr argument is ignored; the default argument is the
        // YellowColor2 hex with explicit full alpha.
        return isSpecial ? GetColor(redColor) : DefaultColor;
    }

    public static Color GetHalfA(Color color)
    {
        // Only alpha is halved; for example, alpha 1 becomes 0.5 and RGB is unchanged.
        return new Color(color.r, color.g, color.b, color.a / 2);
    }

    public static Color GetQualityColor(int quality)
    {
        // Reads the general config entry with id 1005 and uses its contents as hex strings indexed
        // by quality minus one.
        DYGeneralConfigItem configItem = Global.gApp.gGameData.GeneralConfigData.Get(1005);
        var index = quality - 1;
        // A quality past the array length falls back to DefaultColor; for example, with 5 entries
        // quality 5 uses index 4, while quality 6 returns DefaultColor.
        if (index < configItem.contents.Length)
        {
            return GetColor(configItem.contents[index]);
        }

        return DefaultColor;
    }

    public static Color GetQualityScheme1(int quality)
    {
        // Qualities 1 to 6 match; any other value, including 0, falls back to DefaultColor.
        if (ColorScheme1.TryGetValue(quality - 1, out var val))
        {
            return GetColor(val);
        }

        return DefaultColor;
    }

    public static string GetQualityColorRichText(int quality, string name)
    {
        if (ColorScheme1.TryGetValue(quality - 1, out var val))
        {
            // For example, quality 2 and name "Gun" give "<color=#39ED27>Gun</color>".
            return string.Format("<color=" + val + ">{0}</color>", name);
        }

        // An unknown quality returns an empty string, so the name itself is dropped as well.
        return string.Empty;
    }

    public static string FormatColor(string str, string colorStr)
    {
        // Builds the same tag form as GetQualityColorRichText, but with any caller-supplied color
        // string.
        return string.Format("<color=" + colorStr + ">{0}</color>", str);
    }
}
