/*
 * Represents one material slot in equipment decomposition or forging. The slot is tied to a source
 * equipment, a required rank and a consume type, where type 1 needs only the same position and
 * type 2 needs the same group id. Candidates are checked by MatchEquip or MatchProp. The TrySet
 * methods fill an empty slot, and the TryDel methods empty it only for the item whose guid
 * matches. The icon and the refund prop depend on the consume type.
 */
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// 用于分解，锻造材料占位
    /// </summary>
    public class EquipCostInfo
    {
        /// <summary>
        /// A consume type equal to neither constant makes both IsBySamePos and IsBySameId false.
        /// </summary>
        private const int CONSUME_BY_SAME_POS = 1;
        private const int CONSUME_BY_SAME_ID = 2;
        
        /// <summary>
        /// 分解消耗类型，是否必须和分解装备同id
        /// </summary>
        private readonly int _consume_type;

        /// <summary>
        /// 消耗品阶
        /// </summary>
        private readonly int _rank;
        /// <summary>
        /// 需要分解的目标装备
        /// </summary>
        private readonly EquipInfo _src;
        /// <summary>
        /// 已经设置到当前栏位的物品
        /// </summary>
        private PropInfo _prop;
        
        public EquipCostInfo(int type,int rank,EquipInfo src)
        {
            _consume_type = type;
            _rank = rank;
            _src = src;
        }
        public PropInfo GetCostProp()
        {
            return _prop;
        }
        public PropInfo GetRefundProp()
        {
            // A same-position slot refunds one of the source equipment's cost item for this rank.
            // Every other type refunds the source equipment itself at the slot's rank.
            if (IsBySamePos())
            {
                int itemId = _src.GetCostItem(GetRank());
                PropInfo prop = new PropInfo();
                prop.InitItem(itemId, 1d, default);
                return prop;
            }
            PropInfo prop2 = new PropInfo();
            prop2.InitEquip(_src.GetItemId(), GetRank(), default);
            return prop2;
        }
        public void ClearCostProp()
        {
            _prop = null;
        }
        public bool MatchEquip(EquipInfo equipInfo)
        {
            // Candidates must share the source's position and the slot's rank.
            if (_src.GetPos() != equipInfo.GetPos())
            {
                return false;
            }
            if (GetRank() != equipInfo.GetRank())
            {
                return false;
            }
            // A source with a positive guid cannot fill its own slot.
            if (_src.GetGuid() > 0 && _src.GetGuid() == equipInfo.GetGuid())
            {
                return false;
            }
            // Only same-id slots also require a matching group id.
            if(IsBySameId() && _src.GetGroupId() != equipInfo.GetGroupId())
            {
                return false;
            }
            return true;
        }
        public bool MatchProp(PropInfo propInfo)
        {
            // Props are checked for rank, and for group id in same-id slots; position is not
            // compared.
            if (GetRank() != propInfo.GetRank())
            {
                return false;
            }
            if(IsBySameId() && _src.GetGroupId() != propInfo.GetEquipGroupId())
            {
                return false;
            }
            return true;
        }
        public bool TrySetCostEquip(EquipInfo equipInfo)
        {
            // A slot holds one item; it must be cleared before another can be set.
            if (_prop != null)
            {
                return false;
            }
            if (!MatchEquip(equipInfo))
            {
                return false;
            }
            // The slot stores the equipment's PropInfo, so the TryDel methods later compare it by
            // guid.
            _prop = equipInfo.GetPropInfo();
            return true;
        }
        public bool TrySetCostProp(PropInfo propInfo)
        {
            if (_prop != null)
            {
                return false;
            }
            if (!MatchProp(propInfo))
            {
                return false;
            }
            _prop = propInfo;
            return true;
        }
        public bool TryDelCostEquip(EquipInfo equipInfo)
        {
            if (_prop == null)
            {
                return false;
            }
            // Removal only succeeds for the item that was set, matched by guid.
            if (_prop.GetGuid() != equipInfo.GetGuid())
            {
                return false;
            }
            _prop = null;
            return true;
        }
        public bool TryDelCostProp(PropInfo propInfo)
        {
            if (_prop == null)
            {
                return false;
            }
            if (_prop.GetGuid() != propInfo.GetGuid())
            {
                return false;
            }
            _prop = null;
            return true;
        }
        public int GetRank()
        {
            return _rank;
        }
        public string GetRankBG()
        {
            return DYUIResCfg.GetItemIconNodeBg(RankId.ToQuality(this._rank));
        }
        public string GetIcon()
        {
            // Same-id slots show the source equipment's icon; all others show the outline for its
            // position.
            if (this.IsBySameId())
            {
                return _src.GetIcon();
            }
            else
            {
                return GetPosBG(_src.GetPos());
            }
        }
        public int GetStarNum()
        {
            return RankId.GetStarNum(GetRank());
        }
        public bool IsBySamePos()
        {
            return _consume_type == CONSUME_BY_SAME_POS;
        }
        public bool IsBySameId()
        {
            return _consume_type == CONSUME_BY_SAME_ID;
        }

        /// <summary>
        /// 是否要同名s级自然才能达成任务
        /// </summary>
        public bool IsNaturalS()
        {
            // Needs a same-id slot whose source has a natural value of 2 or more.
            return IsBySameId() && _src.GetNatural() >= 2;
        }
        
        string GetPosBG(int pos)
        {
            // Positions 1 to 5 have outline icons; any other position gives an empty string.
            switch (pos)
            {
                case 1:
                    return "UI/Icon/Equip/eq_glove_light";
                case 2:
                    return "UI/Icon/Equip/eq_back_light";
                case 3:
                    return "UI/Icon/Equip/eq_pant_light";
                case 4:
                    return "UI/Icon/Equip/eq_boot_light";
                case 5:
                    return "UI/Icon/Equip/eq_armband_light";
            }
            return string.Empty;
        }
    }
}
