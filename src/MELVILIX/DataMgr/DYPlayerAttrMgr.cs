/*
 * Combines the player's attributes from several sources: each source owns an AttrAddition that a
 * static CalcAttr callback of its manager fills, and UpdateAttachment clears the totals, refills
 * every registered source and sums all additions into m_PlayerAttrs. Reads then go through
 * GetAttrValue, which builds composite types such as Attack from their components via
 * AttrCalcUtils.AttrLinkCfg. Until UpdateAttachment runs, every value reads as 0.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MELVILIX.DataMgr;
using DYProto;
using UnityEngine;

namespace MELVILIX.DataMgr
{
public class DYPlayerAttrMgr
{
    private Dictionary<AttrType, double> m_PlayerAttrs;
    private Dictionary<AttrSource,AttrAddition> m_AttrAdditions;

    private Dictionary<AttrSource,Action<AttrAddition>> m_AttrSourceFun;

    public DYPlayerAttrMgr()
    {
        // Seeding every AttrType with 0 lets step 3 use += without a missing-key exception.
        m_PlayerAttrs = new Dictionary<AttrType, double>();
        //第一个为属性类型，第二个为属性值
        foreach (AttrType value in Enum.GetValues(typeof(AttrType)))
        {
            m_PlayerAttrs.Add(value,0);
        }
        m_AttrAdditions = new Dictionary<AttrSource, AttrAddition>();
        foreach (AttrSource eSource in Enum.GetValues(typeof(AttrSource)))
        {
            // Sources without a callback below are not reset in UpdateAttachment, so values
            // written into their AttrAddition through GetAttrAddition persist and are still
            // summed.
            m_AttrAdditions.Add(eSource,new AttrAddition());
        }
        m_AttrSourceFun = new Dictionary<AttrSource, Action<AttrAddition>>();
        m_AttrSourceFun.Add(AttrSource.Hero,DYHeroMgr.CalcAttr);
        m_AttrSourceFun.Add(AttrSource.Weapon,DYWeaponMgr.CalcAttr);
        m_AttrSourceFun.Add(AttrSource.Equipment,DYEquipmentMgr.CalcAttr);
        m_AttrSourceFun.Add(AttrSource.Campsite,DYCampsiteMgr.CalcAttr);
        m_AttrSourceFun.Add(AttrSource.Robot,DYRobotMgr.CalcAttr);
    }

    public AttrAddition GetAttrAddition(AttrSource attrSource)
    {
        return m_AttrAdditions[attrSource];
    }

    /// <summary>
    /// Composite types recurse into their four components, so AttrLinkCfg must not link a type back
    /// to itself. Example: Attack with base 100, base ratio 0.2, extra 10 and ratio 0.5 reads 195.
    /// </summary>
    public double GetAttrValue(AttrType attrType)
    {
        DYAttrInfo attr;
        if (AttrCalcUtils.AttrLinkCfg.TryGetValue(attrType, out attr))
        {
            //说明是有复合计算的属性
            var linkBase = GetAttrValue(attr.LinkBase);
            var linkBaseRatio = GetAttrValue(attr.LinkBaseRatio);
            var linkExtra = GetAttrValue(attr.LinkExtra);
            var linkRatio = GetAttrValue(attr.LinkRatio);
            return AttrCalcUtils.CommonAttrCalculate(linkBase, linkBaseRatio, linkExtra, linkRatio);
        }
        if (m_PlayerAttrs.ContainsKey(attrType))
        {
            return m_PlayerAttrs[attrType];
        }
        return 0;
    }

    public double GetAttrBaseValue(AttrType attrType)
    {
        DYAttrInfo attr;
        // Only the base component is used, with ratios and extra set to 0, so the same example
        // gives 100.
        if (AttrCalcUtils.AttrLinkCfg.TryGetValue(attrType, out attr))
        {
            //说明是有复合计算的属性
            var linkBase = GetAttrValue(attr.LinkBase);
            return AttrCalcUtils.CommonAttrCalculate(linkBase, 0, 0, 0);
        }
        if (m_PlayerAttrs.ContainsKey(attrType))
        {
            return m_PlayerAttrs[attrType];
        }
        return 0;
    }

    public void UpdateAttachment()
    {
        //Step1先重置属性
        foreach (AttrType axtValue in Enum.GetValues(typeof(AttrType)))
        {
            m_PlayerAttrs[axtValue] = 0;
        }
        //Step2通过每个属性来源加成获取每个属性的值
        foreach (var sourceFun in m_AttrSourceFun)
        {
            var fun = sourceFun.Value;
            AttrAddition attrAddition;
            m_AttrAdditions.TryGetValue(sourceFun.Key, out attrAddition);
            // Each source's addition is cleared before its callback refills it, so values from the
            // previous call do not pile up.
            if (fun != null && attrAddition != null)
            {
                attrAddition.Reset();
                fun(attrAddition);
            }
        }
        //Step3将所有的属性 进行加和
        foreach (var attrAddition in m_AttrAdditions)
        {
            foreach (var attr in attrAddition.Value.Attrs)
            {
                var attrType = attr.Key;
                var value = attr.Value;
                 m_PlayerAttrs[attrType] += value;
            }
        }
        Global.Log("Hp " + GetAttrValue(AttrType.Hp));
        Global.Log("Attack " + GetAttrValue(AttrType.Attack));
        Global.Log("FireSpeed " + GetAttrValue(AttrType.FireSpeed));
        Global.Log("Reload " + GetAttrValue(AttrType.Reload));
        Global.Log("Exp " + GetAttrValue(AttrType.Exp));
    }

    /// <summary>
    /// 携带的装备和宝物 比原始战力高的攻击力加成比例 [0,~)
    /// </summary>
    /// <returns></returns>
    public double GetAtkAdditionRate()
    {
        double atk = GetAttrValue(AttrType.Attack);
        double originAtk = GetAttrBaseValue(AttrType.Attack);
        if (originAtk > 0) {
            // The result is a percentage: attack 195 over base 100 returns 95.
            return (atk - originAtk) * 100.0f / originAtk;
        }
        return 0f;
    }
}
}
