/*
 * Provides the shared formula for composite attributes and the table naming each composite's four
 * component types; only Attack is listed, and DYPlayerAttrMgr consults it when resolving values.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace MELVILIX.DataMgr
{
public class AttrCalcUtils
{
    /// <summary>
    /// 普通属性计算 (value1 * (1 + value2) + value3) * (1 + value4)
    /// </summary>
    /// <param name="value1"></param>
    /// <param name="value2"></param>
    /// <param name="value3"></param>
    /// <param name="value4"></param>
    public static double CommonAttrCalculate(double value1, double value2, double value3, double value4)
    {
        // Example: 100, 0.2, 10, 0.5 gives (120 + 10) * 1.5 = 195.
        return (value1 * (1 + value2) + value3) * (1 + value4);
    }

    public static Dictionary<AttrType,DYAttrInfo> AttrLinkCfg;

    static AttrCalcUtils()
    {
        AttrLinkCfg = new Dictionary<AttrType, DYAttrInfo>()
        {
            {
                AttrType.Attack,new DYAttrInfo(AttrType.AttackBase,AttrType.AttackBaseRatio,AttrType.AttackExtra,AttrType.AttackRatio)
            }
        };
    }
}
}
