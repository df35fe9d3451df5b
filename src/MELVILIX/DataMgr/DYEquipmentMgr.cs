/*
 * Holds the player's equipment in memory as EquipInfo objects grouped by slot position, and
 * persists it through the base data manager. Loading builds an item-id-to-slot map from rank
 * config, converts version 1 saves to version 2, and rebuilds equipment from v2 data. Each
 * EquipInfo gets a fresh guid from a running counter as it is added. Equip, unequip, fuse (rank up
 * by consuming matching equipment or plan items), quick fuse and rank down all change the slot
 * lists, save, and broadcast change messages. As an item factory strategy, it turns equipment item
 * ids into EquipInfo instances through cached templates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MELVILIX.SDK;
using LitJson;

namespace MELVILIX.DataMgr
{
    public class DYEquipmentMgr : DYBaseDataMgr<DYEquipmentDTO>, IItemFactoryStrategy
    {
        /// <summary>
        /// Guids are handed out above this base. The counter is reset on load and pre-incremented,
        /// so the first equipment gets 10000001.
        /// </summary>
        private int GUID_STAT = 10000000;
        private int mGuidNow = 0;

        private readonly EquipQuickFuseHelper _fuseHelper = new EquipQuickFuseHelper();
        /// <summary>
        /// Only the first SLOT_NUM cost items of each rank row are mapped to slot positions 1..5.
        /// </summary>
        private const int SLOT_NUM = 5;

        /// <summary>
        /// Slot position to every owned equipment for that slot, worn or not. At most one per slot
        /// is kept worn by EquipOn and InitVersionV2.
        /// </summary>
        private readonly Dictionary<int, List<EquipInfo>> mEquips = new Dictionary<int, List<EquipInfo>>();
        /// <summary>
        /// Plan item id to the slot position it belongs to, built in LoadLocalData from
        /// EquipRankData cost items.
        /// </summary>
        private readonly Dictionary<int, int> mItemIdToPosDic = new Dictionary<int, int>();
        /// <summary>
        /// Item id to a template EquipInfo holding only group id and rank. It stores only
        /// equipment-type items and is never cleared.
        /// </summary>
        private readonly Dictionary<int, EquipInfo> mCache = new Dictionary<int, EquipInfo>();

        public override void LoadLocalData()
        {
            mGuidNow = GUID_STAT;
            mEquips.Clear();
            mItemIdToPosDic.Clear();
            foreach (var item in Global.gApp.gGameData.EquipRankData.items)
            {
                for (int i = 0; i < item.CostItem.Length; i++)
                {
                    if (i >= SLOT_NUM)
                    {
                        continue;
                    }

                    int itemId = item.CostItem[i];
                    int pos = i + 1;
                    // Dictionary.Add throws if the same cost item id appears in more than one rank
                    // row or column.
                    mItemIdToPosDic.Add(itemId, pos);
                }
            }

            // Runs after the map is built, so equipment restored from the file can already be
            // filtered by slot.
            LoadFileImp("equipment");
        }

        protected override void ClearLocalDataImp()
        {
            mEquips.Clear();
            mItemIdToPosDic.Clear();
        }

        public override void InitDataImp()
        {
            mEquips.Clear();

            // Converts v1 data to v2 first, so the v2 branch below also covers saves that were
            // just converted.
            DataVersionConvert(DataVer.v1, DataVer.v2);

            if (GetDataVer() == DataVer.v2)
            {
                // Rebuilds the lists from v2 save data. NoticeConvertResult then re-announces
                // converted equipment while the PlayerPrefs flag is set.
                InitVersionV2();
                NoticeConvertResult();
            }
        }

        /// <summary>
        /// Expands each saved entry into info.count separate equipment, each with a new guid. When
        /// the save marks several entries worn for one slot, only the first one met is worn.
        /// </summary>
        private void InitVersionV2()
        {
            HashSet<int> wearEquipPosSet = new HashSet<int>();

            foreach (DYEquipDTO dto in m_GameData.DataV2.Values)
            {
                foreach (LocalEquipInfo info in dto.info.Values)
                {
                    for (int i = 0; i < info.count; i++)
                    {
                        EquipInfo equip = AddEquipFormLocal(dto.id, info);

                        if (info.wear == 1 && !wearEquipPosSet.Contains(equip.GetPos()))
                        {
                            wearEquipPosSet.Add(equip.GetPos());
                            equip.MarkWear(true);
                        }
                    }
                }
            }
        }

        protected override void SaveDataImpl()
        {
            if (GetDataVer() == DataVer.v2)
            {
                // DataV2 is cleared and fully rewritten from the in-memory lists, so removed
                // equipment drops out of the save.
                m_GameData.DataV2.Clear();
                foreach (List<EquipInfo> equips in mEquips.Values)
                {
                    foreach (EquipInfo equip in equips)
                    {
                        var dto = m_GameData.GetEquipDTOV2(equip.GetGroupId());
                        equip.ToLocalV2(dto);
                    }

                    // A second pass stores only the first worn equipment of each slot as the worn
                    // one.
                    foreach (EquipInfo equip in equips)
                    {
                        if (equip.IsWear())
                        {
                            var dto = m_GameData.GetEquipDTOV2(equip.GetGroupId());
                            equip.ToLocalV2Wear(dto);
                            break;
                        }
                    }
                }
            }
        }

        //**************** version convert to v2 start ***********************
        protected override void DataVersionConvertImpl(int version)
        {
            if (version == DataVer.v2)
            {
                VersionConvertToV2();
            }
        }

        /// <summary>
        /// Builds v2 equipment from v1 entries: rank is taken from the conversion row's rank array
        /// at index lv - 1, so lv 3 maps to rank[2]. Entries with no row or an out-of-range level
        /// are skipped. AddEquip saves and broadcasts for every converted piece.
        /// </summary>
        private void VersionConvertToV2()
        {
            EquipChangeEvent changeEvent = new EquipChangeEvent();
            mEquips.Clear();
            m_GameData.DataV2.Clear();

            foreach (DYEquipmentItemDTO dto in m_GameData.Datas.Values)
            {
                var row = Global.gApp.gGameData.EquipVerConvert.Get(dto.id);
                if (!row || dto.lv <= 0 || dto.lv-1 >= row.rank.Length)
                {
                    continue;
                }

                int rank = row.rank[dto.lv - 1];
                EquipInfo equip = AddEquip(dto.id, rank);
                // v1 kept wear state per role as values in RolesEquipDatas, so the group id is
                // searched there.
                equip.MarkWear(IsWearInV1(dto.id));
                changeEvent.PushEquip(equip);
                Debug.LogWarning(string.Format("id {0} convert to {1} lv = {2} rank = {3}", dto.id, row.newid, dto.lv, row.rank[dto.lv - 1]));
            }
            // The flag is stored in PlayerPrefs so the change notice can be repeated by
            // NoticeConvertResult on later starts.
            if (changeEvent.GetEquipInfos().Count > 0)
            {
                Global.gApp.gDelayEvent.PushEvent(changeEvent);
                MarkChangeFlag(true);
            }
        }

        // 通知 发生了装备数值发生了变化
        private void NoticeConvertResult()
        {
            if (GetChangeFlag())
            {
                EquipChangeEvent changeEvent = new EquipChangeEvent();

                foreach (DYEquipmentItemDTO dto in m_GameData.Datas.Values)
                {
                    var row = Global.gApp.gGameData.EquipVerConvert.Get(dto.id);
                    if (!row || dto.lv <= 0 || dto.lv-1 >= row.rank.Length)
                    {
                        continue;
                    }
                
                    int rank = row.rank[dto.lv - 1];
                    EquipInfo equip = new EquipInfo(dto.id, rank);
                    changeEvent.PushEquip(equip);
                }

                if (changeEvent.GetEquipInfos().Count > 0)
                {
                    Global.gApp.gDelayEvent.PushEvent(changeEvent);
                }
            }
        }
        
        /// <summary>
        /// PlayerPrefs.Save writes the flag to disk immediately instead of waiting for the
        /// application to quit.
        /// </summary>
        public void MarkChangeFlag(bool val)
        {
            PlayerPrefs.SetInt("equip_change_flag", val ? 1 : 0);
            PlayerPrefs.Save();
        }

        private bool GetChangeFlag()
        {
            return PlayerPrefs.GetInt("equip_change_flag", 0) == 1;
        }

        /// <summary>
        /// True if any role's v1 slot dictionary holds this group id as a value.
        /// </summary>
        private bool IsWearInV1(int equipGroupId)
        {
            foreach (Dictionary<string, int> equipData in m_GameData.RolesEquipDatas.Values)
            {
                foreach (KeyValuePair<string, int> keyValue in equipData)
                {
                    if (keyValue.Value == equipGroupId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //**************** version convert to v2 end ***********************

        //**************** plan相关 start ***********************
        public List<PropInfo> GetEquipPlan(int pos = 0, Comparison<PropInfo> sortFunc = null, bool split = false)
        {
            // Plan items come from the common item manager (item type 5001). Position 0 means
            // every slot; any other position keeps only items whose id maps to that slot.
            var ret = new List<PropInfo>();

            var planItems = Global.gApp.gSystemMgr.gCommonItemMgr.GetItemsByType(5001);
            if (pos == 0)
            {
                ret.AddRange(planItems);
            }
            else
            {
                foreach (PropInfo info in planItems)
                {
                    int itemId = info.GetItemId();
                    if (mItemIdToPosDic.TryGetValue(itemId, out int itemPos))
                    {
                        if (itemPos == pos)
                        {
                            ret.Add(info);
                        }
                    }
                }
            }

            // split turns each stack into single-count entries with a synthetic id of itemId *
            // 10000 + i. Item 301 with count 3 gives 3010000, 3010001 and 3010002, so each unit
            // can be selected on its own.
            if (split)
            {
                List<PropInfo> splitRet = new List<PropInfo>();
                foreach (PropInfo info in ret)
                {
                    for (int i = 0; i < info.GetCount(); i++)
                    {
                        PropInfo item = new PropInfo();
                        item.InitItem(info.GetItemId(), 1, info.GetItemId() * 10000 + i);
                        splitRet.Add(item);
                    }
                }
                
                
                if (sortFunc != null)
                {
                    splitRet.Sort(sortFunc);
                }

                return splitRet;
            }
            
            if (sortFunc != null)
            {
                ret.Sort(sortFunc);
            }

            return ret;
        }

        //**************** fuse相关 start ***********************
        //------ 强化 ------
        private EquipInfo GetEquipByGuid(int guid)
        {
            // Linear search over every slot; returns null when no equipment has the guid.
            foreach (var list in mEquips.Values)
            {
                foreach (var info in list)
                {
                    if (info.GetGuid() == guid)
                    {
                        return info;
                    }
                }
            }

            return null;
        }

        //------ 熔炼 ------
        public List<EquipInfo> GetEquipAll(int pos = 0, Comparison<EquipInfo> sortEquipFuse = null)
        {
            // Always returns a new list, so sorting never reorders the stored slot lists. Position
            // 0 gathers every slot.
            var ret = new List<EquipInfo>();

            if (pos == 0)
            {
                foreach (List<EquipInfo> list in mEquips.Values)
                {
                    ret.AddRange(list);
                }
            }
            else
            {
                if (mEquips.TryGetValue(pos, out var list))
                {
                    ret.AddRange(list);
                }
            }

            if (sortEquipFuse != null)
            {
                ret.Sort(sortEquipFuse);
            }

            return ret;
        }

        // 是否能熔炼
        public bool AbleToFuse(EquipInfo equipInfo)
        {
            if (equipInfo.IsRankMax())
            {
                return false;
            }

            // The number of cost entries needed to rank up, read from cost list 0.
            var costCount = equipInfo.GetFuseCostList(0).Count;

            double count = 0;
            // Counts the equipment in the same slot that MatchForFuse accepts as material.
            if (mEquips.TryGetValue(equipInfo.GetPos(), out var list))
            {
                foreach (EquipInfo covertToEquip in list)
                {
                    if (equipInfo.MatchForFuse(covertToEquip))
                    {
                        count++;
                    }
                }
            }

            // Plan items are added only when matching equipment alone falls short. For example, 3
            // required, 2 matches and 1 plan item gives 3, so fusing is possible.
            if (count < costCount)
            {
                count += equipInfo.GetCostPlanItemCount();
            }

            return count >= costCount;
        }

        // 是否拥有可以熔炼的装备
        public bool HasFuseEquip()
        {
            foreach (int pos in mEquips.Keys)
            {
                if (HasFuseEquipByPos(pos))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks only at equipment below Purple rank and counts matches within that set, without
        /// plan items. It stops as soon as one piece has enough materials.
        /// </summary>
        public bool HasQuickFuseEquip()
        {
            List<EquipInfo> fuseList = new List<EquipInfo>();
            foreach (List<EquipInfo> list in mEquips.Values)
            {
                foreach (EquipInfo info in list)
                {
                    if (info.GetRank() < RankId.Purple)
                    {
                        fuseList.Add(info);
                    }
                }
            }

            foreach (EquipInfo equipInfo in fuseList)
            {
                var costCount = equipInfo.GetFuseCostList(0).Count;

                var count = 0;
                foreach (EquipInfo covertToEquip in fuseList)
                {
                    if (equipInfo.MatchForFuse(covertToEquip))
                    {
                        count++;
                        if (count >= costCount)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // 是否拥有可以熔炼的装备
        public bool HasFuseEquipByPos(int pos)
        {
            if (mEquips.TryGetValue(pos, out var list))
            {
                foreach (EquipInfo equipInfo in list)
                {
                    if (AbleToFuse(equipInfo))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        //**************** fuse相关 end ***********************

        //**************** 装备操作 start ***********************
        // 推荐装备
        public EquipInfo GetRecommendEquip(int pos = 0)
        {
            // A positive pos checks that slot alone; otherwise slots 1 to 5 are tried in order and
            // the first recommendation wins.
            if (pos > 0)
            {
                return GetRecommendEquipByPos(pos);
            }

            var info = GetRecommendEquipByPos(1);
            if (info != null)
            {
                return info;
            }

            info = GetRecommendEquipByPos(2);
            if (info != null)
            {
                return info;
            }

            info = GetRecommendEquipByPos(3);
            if (info != null)
            {
                return info;
            }

            info = GetRecommendEquipByPos(4);
            if (info != null)
            {
                return info;
            }

            info = GetRecommendEquipByPos(5);
            if (info != null)
            {
                return info;
            }

            return null;
        }


        /// <summary>
        /// Picks the slot's equipment with the highest base attack, keeping the first on ties. If
        /// nothing is worn it is recommended outright, possibly null for an empty slot; otherwise
        /// only when its rank beats the worn one.
        /// </summary>
        private EquipInfo GetRecommendEquipByPos(int pos)
        {
            var wearedInfo = GetEquipByPos(pos);

            if (!mEquips.TryGetValue(pos, out var list))
            {
                return null;
            }
            EquipInfo equipInfo = null;
            foreach (EquipInfo info in list)
            {
                if (equipInfo == null || info.GetBaseAtkInt() > equipInfo.GetBaseAtkInt())
                {
                    equipInfo = info;
                }
            }
            
            if (wearedInfo == null)
            {
                return equipInfo;
            }
            
            if (equipInfo != null && equipInfo.GetRank() > wearedInfo.GetRank())
            {
                return equipInfo;
            }

            return null;
        }

        // 大于等于该品质的装备数量
        public int GetEquipmentCountGreaterThanOrEqualByQua(int qua)
        {
            int count = 0;
            foreach (List<EquipInfo> list in mEquips.Values)
            {
                foreach (EquipInfo equipInfo in list)
                {
                    if (equipInfo.GetRank() >= qua)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the first worn equipment in the slot, or null if the slot is empty or nothing is
        /// worn.
        /// </summary>
        public EquipInfo GetEquipByPos(int pos)
        {
            if (!mEquips.TryGetValue(pos, out var list))
            {
                return null;
            }

            foreach (EquipInfo equipInfo in list)
            {
                if (equipInfo.IsWear())
                {
                    return equipInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// 装备穿戴平均品质
        /// </summary>
        /// <returns></returns>
        public int GetWearEquipAverageRank()
        {
            int ret = 0;
            var infos = GetEquippedList();
            foreach (EquipInfo info in infos)
            {
                ret += info.GetRank();
            }
            // Always divides by five with integer division, so empty slots count as rank 0. Worn
            // ranks 3, 3 and 4 give 10 / 5 = 2.
            return ret / 5;
        }

        /// <summary>
        /// 装备总攻击力
        /// </summary>
        /// <returns></returns>
        public double GetWearEquipAtk()
        {
            double ret = 0;
            var infos = GetEquippedList();
            foreach (EquipInfo info in infos)
            {
                ret += info.GetBaseAtk();
            }
            return ret;
        }

        /// <summary>
        /// Takes the first worn equipment per slot, so the result has at most one entry per slot.
        /// </summary>
        public List<EquipInfo> GetEquippedList()
        {
            var result = new List<EquipInfo>();
            foreach (List<EquipInfo> list in mEquips.Values)
            {
                foreach (EquipInfo equipInfo in list)
                {
                    if (equipInfo.IsWear())
                    {
                        result.Add(equipInfo);
                        break;
                    }
                }
            }

            return result;
        }

        public bool IsUnlocked(bool withTips = false)
        {
            return  DYUnlockSystemUtils.IsUnlockSystem(200, withTips);
        }

        public override bool HasRedTips()
        {
            return HasFuseEquip();
        }

        /// <summary>
        /// Unwears the slot's current equipment before wearing the new one, so the
        /// one-worn-per-slot rule holds. Then it saves and broadcasts.
        /// </summary>
        public void EquipOn(EquipInfo equipInfo)
        {
            var wear = GetEquipByPos(equipInfo.GetPos());
            if (wear != null)
            {
                wear.MarkWear(false);
            }
            equipInfo.MarkWear(true);

            SaveLocalData();

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentOnOffChange, equipInfo.GetPos());
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentWearStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipChange);
        }

        public void EquipOff(EquipInfo equipInfo)
        {
            equipInfo.MarkWear(false);

            SaveLocalData();

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentOnOffChange, equipInfo.GetPos());
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentWearStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipChange);
        }

        /// <summary>
        /// Collects the citiao ids of the top-rank citiao skill of each worn equipment; ids from
        /// different equipment are not deduplicated.
        /// </summary>
        public List<int> GetWearingEquipCiTiaoList()
        {
            List<int> ciTiaoList = new List<int>();
            List<EquipInfo> equippedList = GetEquippedList();
            foreach (var equipInfo in equippedList)
            {
                var ciTiaoInfo = equipInfo.GetTopRankCiTiaoSkill();
                if (ciTiaoInfo != null)
                {
                    ciTiaoList.AddRange(ciTiaoInfo.GetCiTiaoIds());
                }
            }

            return ciTiaoList;
        }

        /// <summary>
        /// Sums attributes of the same type across all worn equipment.
        /// </summary>
        private Dictionary<AttrType, double> GetWearingEquipAttrs()
        {
            var ret = new Dictionary<AttrType, double>();
            List<EquipInfo> equipInfos = GetEquippedList();
            foreach (EquipInfo equipInfo in equipInfos)
            {
                EquipInfo info = equipInfo;
                Dictionary<AttrType, double> dic = info.GetAttrs();
                if (dic.Count == 0)
                {
                    continue;
                }

                foreach (KeyValuePair<AttrType, double> keyValuePair in dic)
                {
                    AttrType type = keyValuePair.Key;
                    if (ret.ContainsKey(type))
                    {
                        ret[type] += keyValuePair.Value;
                    }
                    else
                    {
                        ret.Add(type, keyValuePair.Value);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Fails without changes at minimum rank. Otherwise refundProps receives the refund list,
        /// the equipment is removed, and refunds are granted. Refunded equipment is re-added, and a
        /// refunded Purple piece is worn if the original was worn; other refunds go to the item
        /// factory with behavior 53.
        /// </summary>
        public bool RankDown(EquipInfo equip, ref List<PropInfo> refundProps)
        {
            if (equip.IsRankMin())
            {
                return false;
            }

            bool isWear = equip.IsWear();
            refundProps = equip.GetRankDownRefunds(true);
            RemoveEquip(equip);

            foreach (PropInfo info in refundProps)
            {
                if (info.IsEquip())
                {
                    EquipInfo refundEquip = AddEquip(info.GetEquipGroupId(), info.GetEquipRank());
                    if (isWear)
                    {
                        if (refundEquip.GetRank() == RankId.Purple)
                        {
                            refundEquip.MarkWear(true);
                        }
                    }
                }
                else
                {
                    var item = DYItemDTO.GetItemDto(info.GetItemId(), info.GetCount(), 53);
                    Global.gApp.gGameItemFactory.AddItem(item);
                }
            }

            SaveLocalData();

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentRankDown);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipChange);
            return true;
        }


        // 天赋S装备 判定 因为违反原则使用 借用natual属性区分类型 2代表S品质 此处为特殊情况 
        private bool HasNaturalS(List<EquipCostInfo> costInfos)
        {
            foreach (EquipCostInfo costInfo in costInfos)
            {
                var costProp = costInfo.GetCostProp();
                if (costProp == null)
                {
                    continue;
                }

                if (costProp.GetNatural() == 2)
                {
                    return true;
                }
            }

            return false;
        }

        // 根据分解用的道具熔炼
        public void FuseBySelect(EquipInfo equipRankUp, List<EquipCostInfo> costInfos)
        {
            if (equipRankUp == null || equipRankUp.IsRankMax())
            {
                return;
            }

            if (HasNaturalS(costInfos))
            {
                UiTools.Confirm(()=>OnConfirmFuse(equipRankUp, costInfos), null, 3185);
            }
            else
            {
                OnConfirmFuse(equipRankUp, costInfos);
            }
           
        }

        /// <summary>
        /// Deducts every cost in order: equipment is found by guid (missing ones are skipped),
        /// unworn and removed, and other items go through the item factory with behavior 54. A
        /// failed deduction returns at once without the rank up.
        /// </summary>
        private void OnConfirmFuse(EquipInfo equipRankUp, List<EquipCostInfo> costInfos)
        {
            foreach (EquipCostInfo costInfo in costInfos)
            {
                var costProp = costInfo.GetCostProp();
                if (costProp.IsEquip())
                {
                    var costEquip = GetEquipByGuid(costProp.GetGuid());
                    if (costEquip == null)
                    {
                        continue;
                    }

                    if (costEquip.IsWear())
                    {
                        costEquip.MarkWear(false);
                    }
                    if (!RemoveEquip(costEquip))
                    {
                        Debug.LogWarning("材料扣失败了");
                        return;
                    }
                }
                else
                {
                    var item = DYItemDTO.GetItemDto(costProp.GetItemId(), costProp.GetCount(), 54);
                    if (!Global.gApp.gGameItemFactory.ReduceItem(item))
                    {
                        Debug.LogWarning("材料扣失败了");
                        return;
                    }
                }
            }

            // Wear state is read before removal, because RemoveEquip clears it.
            bool isWear = equipRankUp.IsWear();
            if (!RemoveEquip(equipRankUp))
            {
                Debug.LogWarning("主材料扣失败了");
                return;
            }

            // The ranked-up piece is a new EquipInfo with a new guid at rank + 1, and it takes
            // over the old piece's wear state.
            int newRank = equipRankUp.GetRank() + 1;
            var newEquip = AddEquip(equipRankUp.GetGroupId(), newRank);
            if (isWear)
            {
                newEquip.MarkWear(true);
            }

            SaveLocalData();

            // 发送消息
            OnEquipFuse(newEquip);
        }

        /// <summary>
        /// Passes the live slot lists to the helper along with a callback. The callback removes the
        /// consumed equipment, adds the results as fresh copies, saves once and broadcasts the
        /// quick-fuse messages.
        /// </summary>
        public void QuickFuse()
        {
            _fuseHelper.Init(mEquips,
                (removeEquipInfos, resultEquipInfos, fuseCount) =>
                {
                    RemoveEquipList(removeEquipInfos);
                    AddEquipList(resultEquipInfos);
                    SaveLocalData();

                    // 发送消息
                    OnEquipFuseQuick(resultEquipInfos, fuseCount);
                });
        }

        /// <summary>
        /// Adds count copies of the item's template, then saves and broadcasts once for the whole
        /// batch.
        /// </summary>
        private void AddEquipByItemId(int itemId, int count)
        {
            var info = GetTempByItemId(itemId);
            for (int i = 0; i < count; i++)
            {
                var equipInfo = new EquipInfo(info.GetGroupId(), info.GetRank());
                AddEquipToDic(equipInfo);
            }

            SaveLocalData();
            OnEquipAdd();
        }

        /// <summary>
        /// Adds a single piece, then saves and broadcasts. Callers that add several pieces in a
        /// loop therefore save once per piece.
        /// </summary>
        private EquipInfo AddEquip(int groupId, int rank)
        {
            var equip = new EquipInfo(groupId, rank);
            AddEquipToDic(equip);

            SaveLocalData();
            OnEquipAdd();
            return equip;
        }

        /// <summary>
        /// Adds fresh copies so each result gets a new guid. It does not save; the quick-fuse
        /// callback saves afterwards.
        /// </summary>
        private void AddEquipList(List<EquipInfo> addList)
        {
            foreach (EquipInfo info in addList)
            {
                var equipInfo = new EquipInfo(info.GetGroupId(), info.GetRank());
                AddEquipToDic(equipInfo);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                    FilterDataChange.GetNewStruct(DYFilterTypeConstVal.EQUIP_TARGET_RANK_COUNT, 1, 0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Creates a slot's list on first use. Every path that adds equipment goes through here,
        /// which keeps guids unique within a session.
        /// </summary>
        private void AddEquipToDic(EquipInfo equipInfo)
        {
            int pos = equipInfo.GetPos();

            if (!mEquips.TryGetValue(pos, out var list))
            {
                list = new List<EquipInfo>();
                mEquips.Add(pos, list);
            }

            equipInfo.GenGuid(++mGuidNow);
            list.Add(equipInfo);
        }

        private EquipInfo AddEquipFormLocal(int groupId, LocalEquipInfo info)
        {
            var equipInfo = new EquipInfo(groupId, info.rank);
            AddEquipToDic(equipInfo);
            return equipInfo;
        }

        /// <summary>
        /// Clears wear even when the equipment is not found. A match needs group id, rank and guid.
        /// Returning right after List.Remove matters, because continuing a foreach over a modified
        /// list throws InvalidOperationException.
        /// </summary>
        private bool RemoveEquip(EquipInfo equipInfo)
        {
            equipInfo.MarkWear(false);
            if (mEquips.TryGetValue(equipInfo.GetPos(), out var list))
            {
                foreach (EquipInfo info in list)
                {
                    if (info.GetGroupId() == equipInfo.GetGroupId() &&
                        info.GetRank() == equipInfo.GetRank() &&
                        info.GetGuid() == equipInfo.GetGuid())
                    {
                        list.Remove(info);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentWearStateChange);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipChange);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on group id and rank only, so any one equipment with that pair is removed, and
        /// it sends no broadcasts. The break after Remove avoids changing the list while it is
        /// still being enumerated.
        /// </summary>
        private void RemoveEquipList(List<EquipInfo> removeList)
        {
            foreach (EquipInfo info in removeList)
            {
                info.MarkWear(false);
                if (!mEquips.TryGetValue(info.GetPos(), out var list))
                {
                    continue;
                }

                foreach (EquipInfo equip in list)
                {
                    if (equip.GetGroupId() == info.GetGroupId() && equip.GetRank() == info.GetRank())
                    {
                        list.Remove(equip);
                        break;
                    }
                }
            }
        }

        private void OnEquipFuse(EquipInfo equip)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.UP_EQUIP_RANK_UP_COUNT, 1);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentRankUp, equip);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentWearStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                FilterDataChange.GetNewStruct(DYFilterTypeConstVal.EQUIP_TARGET_RANK_COUNT, 1, 0, 0, 0, 0));
            DYThinkingLog.UpdateEquipRankUp(equip.GetGroupId(), equip.GetRank());
        }

        private void OnEquipFuseQuick(List<EquipInfo> result, int fuseCount)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentAutoRankUp, result);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentWearStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ReceiveEquipment);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.UP_EQUIP_RANK_UP_COUNT, fuseCount);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                FilterDataChange.GetNewStruct(DYFilterTypeConstVal.EQUIP_TARGET_RANK_COUNT, 1, 0, 0, 0, 0));

            foreach (EquipInfo info in result)
            {
                DYThinkingLog.UpdateEquipRankUp(info.GetGroupId(), info.GetRank());
            }
        }

        private void OnEquipAdd()
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ReceiveEquipment);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange,
                FilterDataChange.GetNewStruct(DYFilterTypeConstVal.EQUIP_TARGET_RANK_COUNT, 1, 0, 0, 0, 0));
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentWearStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipChange);
        }

        //**************** 装备操作 end ***********************

        //**************** Item功能实现 start ***********************
        public EquipInfo GetTempByItemId(int itemId)
        {
            if (!mCache.TryGetValue(itemId, out var result))
            {
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
                if (itemItem.showtype == DYItemTypeConstVal.Equipment)
                {
                    result = new EquipInfo(EZMath.IDFloatToInt(itemItem.param[0]), itemItem.qua);
                    mCache.Add(itemId, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Counts owned equipment whose group id and rank match the item's template. For example,
        /// three rank 2 pieces of the template's group give 3.
        /// </summary>
        public double GetItemCount(int itemId)
        {
            double count = 0;
            var temp = GetTempByItemId(itemId);
            if (temp == null)
            {
                return count;
            }

            foreach (List<EquipInfo> list in mEquips.Values)
            {
                foreach (EquipInfo equip in list)
                {
                    if (equip.GetGroupId() == temp.GetGroupId() && equip.GetRank() == temp.GetRank())
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// 未穿戴装备数量
        /// </summary>
        /// <returns></returns>
        public double GetUnEquipItemCount()
        {
            double count = 0;
            foreach (List<EquipInfo> list in mEquips.Values)
            {
                foreach (EquipInfo equipInfo in list)
                {
                    if (!equipInfo.IsWear())
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// The DTO amount is cast to int, dropping any fraction, and the call always reports
        /// success.
        /// </summary>
        public bool AddItem(DYItemDTO itemDTO)
        {
            AddEquipByItemId(itemDTO.itemId, (int) itemDTO.num);
            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            // Fails for unknown item ids or a non-positive amount; otherwise returns MarkReduce on
            // the cached template.
            EquipInfo equipInfo = GetTempByItemId(itemDTO.itemId);

            return equipInfo != null && itemDTO.num > 0 && equipInfo.MarkReduce(itemDTO.num);
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            return GetTempByItemId(itemDTO.itemId).GetCount() >= itemDTO.num;
        }

        //**************** Item功能实现 end ***********************

        /// <summary>
        /// 装备属性计算
        /// </summary>
        public static void CalcAttr(AttrAddition attrAddition)
        {
            attrAddition.Reset();
            float bonus = Global.gApp.gSystemMgr.gCampsiteMgr.GetEquipmentAttributeBonus();
            foreach (KeyValuePair<AttrType, double> keyValuePair in Global.gApp.gSystemMgr.gEquipMgr.GetWearingEquipAttrs())
            {
                attrAddition.PlusAttr(keyValuePair.Key, keyValuePair.Value * bonus);
            }
        }
    }
}
