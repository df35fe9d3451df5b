/*
 * DYAttrInfo records which four attribute types feed a composite value, in the argument order of
 * CommonAttrCalculate, while AttrAddition is one source's bag of per-type values that the source
 * either overwrites with UpdateAttr or accumulates with PlusAttr.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MELVILIX.DataMgr;
using DYProto;

namespace MELVILIX.DataMgr
{
public class DYAttrInfo
{
    public AttrType LinkBase;
    public AttrType LinkBaseRatio;
    public AttrType LinkExtra;
    public AttrType LinkRatio;

    public DYAttrInfo(AttrType linkBase, AttrType linkBaseRatio, AttrType linkExtra, AttrType linkRatio)
    {
        LinkBase = linkBase;
        LinkBaseRatio = linkBaseRatio;
        LinkExtra = linkExtra;
        LinkRatio = linkRatio;
    }
}

public class AttrAddition
{
    public Dictionary<AttrType,double> Attrs;

    public AttrAddition()
    {
        Attrs = new Dictionary<AttrType, double>();
    }

    public void Reset()
    {
        Attrs.Clear();
    }

    public void UpdateAttr(double []attr)
    {
        // The array must hold at least two entries: a type id stored as a double at index 0 and
        // the value at index 1.
        var attrType = (AttrType)EZMath.IDDoubleToInt(attr[0]);
        var value = attr[1];
        UpdateAttr(attrType, value);
    }

    public void PlusAttr(double[] attr)
    {
        var attrType = (AttrType) EZMath.IDDoubleToInt(attr[0]);
        var value = (double)attr[1];
        PlusAttr(attrType, value);
    }

    public void UpdateAttr(AttrType attrType,double value)
    {
        double oldValue;
        if(Attrs.TryGetValue(attrType,out oldValue))
        {
            Attrs[attrType] = value;
        }
        else
        {
            Attrs.Add(attrType,value);
        }
    }

    public void PlusAttr(AttrType attrType, double value)
    {
        double oldValue;
        if (Attrs.TryGetValue(attrType, out oldValue))
        {
            // Example: 5 stored plus 3 gives 8; a type not yet present starts at the given value.
            Attrs[attrType] = oldValue + value;
        }
        else
        {
            Attrs.Add(attrType, value);
        }
    }
}
}
