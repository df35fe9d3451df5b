/*
 * Models one piece of equipment at a given rank, and the skills that its rank unlocks. Both are
 * built from the equipment base row for a group id and the item row that row points to. EquipInfo
 * derives stats, icons, colours, fuse costs, refunds and neighbouring-rank copies from the current
 * rank through the rank table. Each EquipSkillInfo unpacks one float array from the base row into
 * either an attribute bonus or a list of CiTiao ids. EquipInfo asks its four skills for their
 * quality to decide which ones apply. ToLocalV2 and ToLocalV2Wear write the equipment into a
 * per-rank entry of a save DTO.
 */
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
    public class EquipInfo : IVirtualElementData
    {
        /// <summary>
        /// Stays 0 until GenGuid is called, so a freshly constructed copy, such as one from
        /// GetAfterRankUp, has no guid.
        /// </summary>
        private int mGuid;
        private readonly DYEquip_BaseItem m_tab;
        private readonly DYItemItem m_ItemTab;
        private bool mIsWear;
        private int mItemCount;
        private readonly int mRank;
        /// <summary>
        /// Reused by GetAttrs, which clears and refills this instance on every call.
        /// </summary>
        private readonly Dictionary<AttrType, double> mAttrs = new Dictionary<AttrType, double>();
        /// <summary>
        /// Filled once in the constructor with one skill per base quality, in ascending order from
        /// Blue to Red.
        /// </summary>
        private readonly List<EquipSkillInfo> mSkillList = new List<EquipSkillInfo>(); // 装备技能
        
        /// <summary>
        /// Looks up the base row by group id, then the item row through the base row's sameItem.
        /// The skills are built from the base row, so both lookups must succeed before
        /// InitEquipSkills runs.
        /// </summary>
        public EquipInfo(int equipGroupId, int rank)
        {
            mGuid = 0;
            m_tab = Global.gApp.gGameData.EquipBase.Get(equipGroupId);
            mItemCount = 0;
            m_ItemTab = Global.gApp.gGameData.ItemDataN.Get(m_tab.sameItem);
            mRank = rank;
            InitEquipSkills();
        }

        public void GenGuid(int guid)
        {
            mGuid = guid;
        }

        private void InitEquipSkills()
        {
            // Clearing makes the method safe to repeat without duplicating the four skills.
            mSkillList.Clear();
            mSkillList.Add(new EquipSkillInfo(m_tab.skillqua3, RankId.Blue, m_tab.skillqua3Tips));
            mSkillList.Add(new EquipSkillInfo(m_tab.skillqua4, RankId.Purple, m_tab.skillqua4Tips));
            mSkillList.Add(new EquipSkillInfo(m_tab.skillqua5, RankId.Orange, m_tab.skillqua5Tips));
            mSkillList.Add(new EquipSkillInfo(m_tab.skillqua6, RankId.Red, m_tab.skillqua6Tips));
        }

        //转换成本地存储
        public void ToLocalV2(DYEquipDTO dto)
        {
            // Entries are keyed by the rank as a string. All equipment of the same rank shares one
            // entry, and count tracks how many there are: two rank-R pieces serialised in turn
            // leave entry "R" with count 2.
            if(!dto.info.TryGetValue(mRank.ToString(), out var local))
            {
                local = new LocalEquipInfo();
                dto.info.Add(mRank.ToString(), local);
            }

            local.rank = mRank;
            local.count++;
            // Every call resets wear. Calling ToLocalV2 after ToLocalV2Wear for the same rank
            // therefore clears the worn flag again.
            local.wear = 0;
        }
        
        public void ToLocalV2Wear(DYEquipDTO dto)
        {
            // Creates the entry when absent, so a worn piece is recorded even if ToLocalV2 was
            // never called for its rank. In that case count stays at its default.
            if(!dto.info.TryGetValue(mRank.ToString(), out var local))
            {
                local = new LocalEquipInfo();
                dto.info.Add(mRank.ToString(), local);
            }
            local.wear = 1;
        }

        public int GetGuid()
        {
            return mGuid;
        }
        
        public int GetGroupId()
        {
            return m_tab.id;
        }
        
        public int GetItemId()
        {
            return m_tab.sameItem;
        }

        public DYEquip_BaseItem GetEquipItem()
        {
            return m_tab;
        }

        public string GetNameFormat()
        {
            // Appends star information for the current rank to the localised item name.
            return UiTools.GetNameStarPostfix(Global.gApp.gGameData.GetTipsInCurLanguage(m_ItemTab.name), GetRank());
        }

        public int GetCount()
        {
            return mItemCount;
        }
        
        public int GetNatural()
        {
            return m_ItemTab.rank;
        }

        public string GetIcon()
        {
            return m_ItemTab.image_grow;
        }

        public int GetRank()
        {
            return mRank;
        }

        public int GetRankMax()
        {
            // A single cap shared by all equipment, independent of this piece's item row.
            return RankId.RankMaxEquip;
        }

        private int GetRankBase()
        {
            return RankId.GetBaseRank(mRank);
        }
        
        public int GetBaseRank()
        {
            // Converts the rank to its base rank, then to a quality value used for backgrounds and
            // name colours.
            return RankId.ToQuality(GetRankBase());
        }

        public List<EquipSkillInfo> GetEquipSkills()
        {
            return mSkillList;
        }

        /// <summary>
        /// Reduces the requested rank to its base rank and returns the skill whose quality equals
        /// it. Returns null when no skill matches.
        /// </summary>
        public EquipSkillInfo GetSkillInfo(int rank)
        {
            int baseRank = RankId.GetBaseRank(rank);
            foreach (var temp in mSkillList)
            {
                if (temp.GetQuality() == baseRank)
                {
                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// Among CiTiao skills whose quality is at or below the current rank, keeps the highest
        /// quality. Ties keep the earlier skill in the list, and the result is null when none
        /// qualifies.
        /// </summary>
        public EquipSkillInfo GetTopRankCiTiaoSkill()
        {
            EquipSkillInfo rt = null;
            int len = mSkillList.Count;
            for (int i = 0; i < len; ++i)
            {
                EquipSkillInfo temp = mSkillList[i];
                if (GetRank() >= temp.GetQuality() && temp.IsCiTiao())
                {
                    if (rt == null)
                    {
                        rt = temp;
                    }
                    else if (temp.GetQuality() > rt.GetQuality())
                    {
                        rt = temp;
                    }
                }
            }
            return rt;
        }

        public string GetQualityBG()
        {
            return DYUIResCfg.GetItemIconNodeBg(GetBaseRank());
        }
        
        public int GetStarNum()
        {
            // The number of steps the rank sits above its base rank.
            return GetRank() - GetRankBase();
        }
        
        public Color GetNameColor()
        {
            return DYColorUtil.GetQualityColor(GetBaseRank());
        }

        public int GetPos()
        {
            return m_tab.pos;
        }

        /// <summary>
        /// Base attack is always present under AttackBase. Each attribute skill unlocked by the
        /// current rank adds its parameter, so two unlocked skills with the same attribute sum into
        /// one entry. The returned dictionary is the shared field, and the next call overwrites it.
        /// </summary>
        public Dictionary<AttrType, double> GetAttrs()
        {
            mAttrs.Clear();
            mAttrs.Add(AttrType.AttackBase, GetBaseAtk());
            foreach (var skillInfo in mSkillList)
            {
                if (skillInfo.IsAttr() && GetRank() >= skillInfo.GetQuality())
                {
                    if (mAttrs.ContainsKey(skillInfo.GetAttrId()))
                    {
                        mAttrs[skillInfo.GetAttrId()] += skillInfo.GetAttrParam();
                    }
                    else
                    {
                        mAttrs.Add(skillInfo.GetAttrId(), skillInfo.GetAttrParam());
                    }
                }
            }
            return mAttrs;
        }   

        /// <summary>
        /// The rank row holds a normal and an S column per slot. Items whose row rank is at least 2
        /// take the S column. Slots 1 to 5 each map to one column pair, and any other slot yields
        /// 0.
        /// </summary>
        public double GetBaseAtk()
        {
            int rank = GetRank();
            int pos = GetPos();
            bool isNatural = GetNatural() >= 2;
            DYEquip_RankItem tab = Global.gApp.gGameData.EquipRankData.Get(rank);
            switch (pos)
            {
                case 1:
                    return isNatural ? tab.weaponPropertyS : tab.weaponProperty;
                case 2:
                    return isNatural ? tab.armorPropertyS : tab.armorProperty;
                case 3:
                    return isNatural ? tab.legplatesPropertyS : tab.legplatesProperty;
                case 4:
                    return isNatural ? tab.bootsPropertyS : tab.bootsProperty;
                case 5:
                    return isNatural ? tab.energyringPropertyS : tab.energyringProperty;
            }
            return 0;
        }

        public int GetBaseAtkInt()
        {
            // Integer form of GetBaseAtk, for display.
            return EZMath.IDDoubleToInt(GetBaseAtk());
        }
        
        public bool IsWear()
        {
            return mIsWear;
        }

        public bool IsRankMax()
        {
            return GetRank() >= RankId.RankMaxEquip;
        }

        public bool IsRankMin()
        {
            // The minimum is the quality in the item row, so different items can bottom out at
            // different ranks.
            return GetRank() <= m_ItemTab.qua;
        }
        
        /// <summary>
        /// True only when the rank is exactly one of the four base ranks, that is, it carries no
        /// stars above its base.
        /// </summary>
        public bool IsRanBase()
        {
            return GetRank() == RankId.Red 
                   || GetRank() == RankId.Orange 
                   || GetRank() == RankId.Purple
                   || GetRank() == RankId.Blue;
        }

        public void MarkWear(bool isWear)
        {
            mIsWear = isWear;
        }

        /// <summary>
        /// Compares against the full double but subtracts the truncated value. With a held count of
        /// 2 and a request of 1.5, the call succeeds and removes 1.
        /// </summary>
        public bool MarkReduce(double count)
        {
            if (mItemCount >= count)
            {
                mItemCount -= (int)count;
                return true;
            }
            return false;
        }

        public PropInfo GetPropInfo()
        {
            PropInfo propInfo = new PropInfo();
            propInfo.InitEquip(GetItemId(), GetRank(), GetGuid());
            return propInfo;
        }

        /// <summary>
        /// Walks every rank from Purple up to, but not including, the current rank and collects
        /// each rank's fuse-cost refunds. A non-equipment refund whose item id is already listed
        /// raises that entry by 1 instead of adding a row. Equipment refunds are always appended
        /// separately. When includeSelf is set, the piece itself is appended as a Purple-rank
        /// equipment prop with guid 0.
        /// </summary>
        public List<PropInfo> GetRankDownRefunds(bool includeSelf = true)
        {
            List<PropInfo> rt = new List<PropInfo>();
            for (int i = RankId.Purple; i < GetRank(); ++i)
            {
                var fuseCost = GetFuseCostList(i);
                int len = fuseCost.Count;
                for (int j = 0; j < len; ++j)
                {
                    PropInfo prop = fuseCost[j].GetRefundProp();
                    if (!prop.IsEquip())
                    {
                        bool isPileUp = false;
                        foreach (var temp in rt)
                        {
                            if (temp.GetItemId() == prop.GetItemId())
                            {
                                temp.IncreaseCount(1);
                                isPileUp = true;
                                break;
                            }
                        }
                        if (!isPileUp)
                        {
                            rt.Add(fuseCost[j].GetRefundProp());
                        }
                    }
                    else
                    {
                        rt.Add(fuseCost[j].GetRefundProp());
                    }
                }
            }

            if (includeSelf)
            {
                PropInfo propInfo = new PropInfo();
                propInfo.InitEquip(GetItemId(), RankId.Purple, 0);
                rt.Add(propInfo);
            }

            return rt;
        }

        public EquipInfo GetAfterRankDown()
        {
            if(IsRankMin())
            {
                return null;
            }
            // Ranking down always lands on Purple, not on the previous rank.
            return new EquipInfo(GetGroupId(), RankId.Purple);
        }

        /// <summary>
        /// A rank of 0 means this piece's own rank. The rank row's Cost array is read in triplets
        /// of material type, quality or group, and count, and each triplet expands into count
        /// separate cost entries. For example, one triplet with a count of 3 adds three entries,
        /// which are then sorted with the default cost order.
        /// </summary>
        public List<EquipCostInfo> GetFuseCostList(int rank = 0)
        {
            List<EquipCostInfo> rt = new List<EquipCostInfo>();
            if (rank == 0)
            {
                rank = mRank;
            }
            DYEquip_RankItem tab = Global.gApp.gGameData.EquipRankData.Get(rank);
            for (int i = 0; i < tab.Cost.Length; i += 3)
            {
                int matType = tab.Cost[i];
                int matQualityOrGroup = tab.Cost[i + 1];
                int matCount = tab.Cost[i + 2];
                for (int j = 0; j < matCount; ++j)
                {
                    EquipCostInfo tcost = new EquipCostInfo(matType, matQualityOrGroup, this);
                    rt.Add(tcost);
                }
            }
            rt.Sort(SortFunc.EquipCostInfoDefault);

            return rt;
        }

        public bool IsQuickFuseMax()
        {
            return mRank >= RankId.Purple;
        }

        /// <summary>
        /// Matches against the cost list of the current rank. True as soon as any single cost entry
        /// accepts the material.
        /// </summary>
        public bool MatchForFuse(EquipInfo matEquipInfo)
        {
            var costList = GetFuseCostList();
            foreach (var costInfo in costList)
            {
                if (costInfo.MatchEquip(matEquipInfo))
                {
                    return true;
                }
            }

            return false;
        }
    
        public bool MatchForFuse(PropInfo propInfo)
        {
            var costList = GetFuseCostList();
            foreach (var costInfo in costList)
            {
                if (costInfo.MatchProp(propInfo))
                {
                    return true;
                }
            }
        
            return false;
        }

        /// <summary>
        /// Picks the cost item for this piece's slot from the given rank's row. Slots 1 to 5 each
        /// take one array position, and rows with fewer than 4 entries or unmatched slots give 0.
        /// </summary>
        public int GetCostItem(int rank)
        {
            DYEquip_RankItem rankData = Global.gApp.gGameData.EquipRankData.Get(rank);
            if (rankData.CostItem.Length < 4)
            {
                return 0;
            }

            switch (GetPos())
            {
                case 1:
                    return rankData.CostItem[0];
                case 2:
                    return rankData.CostItem[1];
                case 3:
                    return rankData.CostItem[2];
                case 4:
                    return rankData.CostItem[3];
                case 5:
                    return rankData.CostItem[4];
            }
            return 0;
        }

        public int GetCostPlanItemCount()
        {
            int itemId = GetCostPlanItemId();
            if (itemId > 0)
            {
                // The held count is read as a double and truncated to int.
                return (int)Global.gApp.gGameItemFactory.GetItemCount(itemId);
            }

            return 0;
        }

        /// <summary>
        /// Takes the second value of the current rank's first cost triplet and uses it as the rank
        /// for GetCostItem. Rows with fewer than 3 cost values give 0.
        /// </summary>
        private int GetCostPlanItemId()
        {
            DYEquip_RankItem rankData = Global.gApp.gGameData.EquipRankData.Get(mRank);
            if (rankData.Cost.Length < 3)
            {
                return 0;
            }

            return GetCostItem(rankData.Cost[1]);
        }

        public EquipInfo GetBeforeRankUp()
        {
            if(IsRankMin())
            {
                return null;
            }
            // A new, unguided copy one rank lower, or null at the item's minimum rank.
            int rankId = GetRank() - 1;
            return new EquipInfo(GetGroupId(), rankId);
        }
        
        public EquipInfo GetAfterRankUp()
        {
            if(IsRankMax())
            {
                return null;
            }
            // A new copy one rank higher, or null at the shared maximum rank.
            int rankId = GetRank() + 1;
            return new EquipInfo(GetGroupId(), rankId);
        }
    }
    
    public class EquipSkillInfo
    {
        private class SkillType
        {
            public const int Attr = 1;
            public const int CiTiao = 2;
        }
        private readonly int mSkillType;
        private readonly int mQuality;
        private readonly int mCiTiaoTips;
        
        //Attr
        private readonly AttrType mAttrType;
        private readonly double mAttrParam;
        
        //CiTiao
        private readonly List<int> mCiTiaoIds = new List<int>();
        
        /// <summary>
        /// A null array or one with fewer than 2 values leaves every field at its default,
        /// including a quality of 0, so the skill is neither Attr nor CiTiao. An Attr skill needs
        /// at least 3 values: type, attribute id and parameter. A CiTiao skill treats every value
        /// after the type as an id, and only CiTiao skills keep their tips id. An Attr-typed array
        /// of length 2 keeps only its type and quality.
        /// </summary>
        public EquipSkillInfo(float[] skillParam, int quality, int ciTiaoTips = 0)
        {
            if(skillParam == null || skillParam.Length < 2) 
                return;

            mQuality = quality;
            mSkillType = EZMath.IDFloatToInt(skillParam[0]);
            if (skillParam.Length > 2 && mSkillType == SkillType.Attr)
            {
                mAttrType = (AttrType)EZMath.IDFloatToInt(skillParam[1]);
                mAttrParam = skillParam[2];
            }
            else if (skillParam.Length > 1 && mSkillType == SkillType.CiTiao)
            {
                mCiTiaoIds.Clear();
                mCiTiaoTips = ciTiaoTips;
                for (int i = 1; i < skillParam.Length; ++i)
                {
                    mCiTiaoIds.Add(EZMath.IDFloatToInt(skillParam[i]));
                }
            }

        }

        public bool IsCiTiao()
        {
            return mSkillType == SkillType.CiTiao;
        }

        public bool IsAttr()
        {
            return mSkillType == SkillType.Attr;
        }

        public AttrType GetAttrId()
        {
            return mAttrType;
        }

        public double GetAttrParam()
        {
            return mAttrParam;
        }

        public List<int> GetCiTiaoIds()
        {
            return mCiTiaoIds;
        }
        
        public int GetQuality()
        {
            return mQuality;
        }

        private int GetRankBase()
        {
            return RankId.ToQuality(mQuality);
        }
        
        public string GetQualityIcon()
        {
            return DYUIResCfg.GetWeaponSkillRank(GetRankBase());
        }

        public string GetLockIcon()
        {
            // Builds the lock icon path from the base quality that GetRankBase derives from this
            // skill's quality.
            return string.Format("UI/Icon/Weapon/weapon_bskilllock_{0}", GetRankBase());
        }

        /// <summary>
        /// Attribute rows of type 1 show the raw parameter. Other rows show the parameter times 100
        /// as an integer, so 0.15 is passed as 15. A missing attribute row, or a CiTiao skill
        /// without a tips id, gives an empty string.
        /// </summary>
        public string GetSkillDesc()
        {
            if (IsAttr())
            {
                DYAttrItem tab = Global.gApp.gGameData.AttrTips.Get((int)mAttrType);
                if (tab)
                {
                    if (tab.type == 1)
                    {
                        return UiTools.Localize(tab.des, mAttrParam);
                    }
                    else
                    {
                        return UiTools.Localize(tab.des, EZMath.IDDoubleToInt(mAttrParam * 100));
                    }
                }
            }
            else if (IsCiTiao())
            {
                if (mCiTiaoTips > 0)
                {
                    return UiTools.Localize(mCiTiaoTips);
                }
            }
            return string.Empty;
        }
    }
}
