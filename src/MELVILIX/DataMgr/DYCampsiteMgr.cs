/*
 * Keeps the camp's saved state in m_GameData and covers three features: daily ad rewards, building
 * upgrades and talents. Ad rewards are read from two general config entries as item-keyed daily
 * limits, and the counts reset through the day-refresh callback. A building upgrade runs as a
 * cycle: UpdateNewBuildingTarge picks a target, InitCurBuildingData builds its quest conditions,
 * QuestChange or CheckQuestData completes them, and BuildingLvlUp spends items and starts a timer.
 * The timer callback, BuildingSpeedUp or BuildingDiamondLvUp then raise the level, clear the
 * target and pick the next one. Unlocked talents are queried by type code for attribute and drop
 * bonuses. InitDataImp walks the static BuildingTagUpgradeSequence, so LoadLocalData has to fill
 * that list before it runs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// 营地
/// </summary>
namespace MELVILIX.DataMgr
{
    public class DYCampsiteMgr : DYBaseDataMgr<DYCampsiteDTO>
    {
        /// <summary>
        /// Diamonds charged per whole minute of remaining build time. LoadLocalData overwrites it
        /// from config, and until then it stays 0, which makes GetBuildingSpeedUpDiamond return 0
        /// and lets BuildingSpeedUp finish a build for free.
        /// </summary>
        public static int BuildingSpeedUpDiamond = 0;
        /// <summary>
        /// Talent type codes that are matched against the type field of CampsiteTalentCfg entries.
        /// They are public static and not readonly, so assigning any of them changes which talents
        /// the lookup methods below return.
        /// </summary>
        public static int ExternCiTiao = 1001;
        public static int ExternBuffNum = 1002;
        public static int AttrExtern = 1003;
        public static int FreshCiTiao = 1004;
        public static int Exp = 1005;
        public static int BattleDrop = 2001;
        public static int OnHookDrop = 2002;
        public static int OnQuickHookDrop = 2003;
        public static int PassExtraRewards = 2004;

        /// <summary>
        /// Both maps are keyed by the reward item ID and stay null until LoadCampsiteADData runs,
        /// which is why every reader below checks for null first.
        /// </summary>
        private Dictionary<int, CampsiteADConfig> m_FreeADData;
        private Dictionary<int, CampsiteADConfig> m_ADData;
        public Dictionary<int, CampsiteADConfig> FreeADData
        {
            get
            {
                return m_FreeADData;
            }
            private set
            {
                m_FreeADData = value;
            }
        }
        public Dictionary<int, CampsiteADConfig> ADData
        {
            get
            {
                return m_ADData;
            }
           private set
            {
                m_ADData = value;
            }
        }
        /// <summary>
        /// Builds the free and paid ad tables from config and hooks DayFresh into the daily
        /// refresh. The UnRegister before Register lets InitDataImp call this again without
        /// stacking a second DayFresh handler.
        /// </summary>
        private void LoadCampsiteADData()
        {
            var freeData = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.CAMPSITE_AD_FREE_TIMES).contents;
            m_FreeADData = FormatADData(freeData);
            var adData = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.CAMPSITE_AD_TIMES).contents;
            m_ADData = FormatADData(adData);
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);
        }
        /// <summary>
        /// Parses a flat string array in triples of daily count, item ID and item count. For
        /// example, ["3","101","50","1","102","5"] gives {101: 3 per day of 50, 102: 1 per day of
        /// 5}. A length that is not a multiple of 3 logs an error and returns an empty map, so no
        /// ads are offered. The map is keyed by ItemID, so two triples with the same item ID make
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<int, CampsiteADConfig> FormatADData(string[] data)
        {
            Dictionary<int, CampsiteADConfig> result = new Dictionary<int, CampsiteADConfig>();
            if(data.Length%3 != 0)
            {
                Global.LogError("营地广告数据配置错误");
                return result;
            }
            int count = data.Length / 3;
            int index = 0;
            for (int i = 0; i < count; ++i)
            {
                CampsiteADConfig tempData = new CampsiteADConfig();
                for (int j = 0; j < 3; ++j)
                {
                    // The position j inside the current triple decides which field the parsed
                    // value fills: 0 is the daily count, 1 the item ID and 2 the item count.
                    int intValue = Global.gApp.IntParse(data[index]);
                    if (j==0)
                    {
                        tempData.DayCount = intValue;
                    }
                    if (j==1)
                    {
                        tempData.ItemID = intValue;
                    }
                    if (j ==2)
                    {
                        tempData.ItemCount = intValue;
                    }
                    index++;
                    if (index > data.Length)
                    {
                        return result;
                    }
                }
                result.Add(tempData.ItemID, tempData);
            }
            return result;
        }
        public bool HasFreeCount(int itemID)
        {
            return GetFreeSurplusCount(itemID) > 0;
        }
        /// <summary>
        /// Returns the configured daily count minus the uses recorded in the save, clamped at 0.
        /// For example, a DayCount of 3 with 5 recorded uses returns 0, not -2. Items with no free
        /// ad entry return 0.
        /// </summary>
        public int GetFreeSurplusCount(int itemID)
        {
            if (m_FreeADData != null && m_FreeADData.ContainsKey(itemID))
            {
                return Mathf.Max(m_FreeADData[itemID].DayCount - m_GameData.GetFreeADCountByItemID(itemID), 0);
            }
            return 0;
        }
        /// <summary>
        /// Does the same as GetFreeSurplusCount, but uses the paid ad table and the paid use
        /// counter.
        /// </summary>
        public int GetADSurplusCount(int itemID)
        {
            if (m_ADData != null && m_ADData.ContainsKey(itemID))
            {
                return Mathf.Max(m_ADData[itemID].DayCount - m_GameData.GetADCountByItemID(itemID), 0);
            }
            return 0;
        }

        /// <summary>
        /// Records one free use, grants the configured item through the item factory, saves, and
        /// returns the granted DTO for display. It returns null for an unknown item. It does not
        /// check the remaining count itself, so callers gate it with HasFreeCount.
        /// </summary>
        public DYItemDTO WatchADFree(int itemID)
        {
            if(m_FreeADData == null || !m_FreeADData.ContainsKey(itemID))
            {
                return null;
            }
            CampsiteADConfig adData = m_FreeADData[itemID];
            m_GameData.ReceiveOnceFreeAD(itemID);
            var dto = DYItemDTO.CreateItemDto(adData.ItemID, adData.ItemCount, DYBehaviorTypeConstVal.CampsiteAD);
            Global.gApp.gGameItemFactory.AddItem(dto);
            SaveLocalData();
            return dto;
        }
        /// <summary>
        /// Paid-ad version of WatchADFree. It records the use with WatchOnceAD, and callers check
        /// GetADSurplusCount beforehand.
        /// </summary>
        public DYItemDTO WatchAD(int itemID)
        {
            if (m_ADData == null || !m_ADData.ContainsKey(itemID))
            {
                return null;
            }
            CampsiteADConfig adData = m_ADData[itemID];
            m_GameData.WatchOnceAD(itemID);
            var dto = DYItemDTO.CreateItemDto(adData.ItemID, adData.ItemCount, DYBehaviorTypeConstVal.CampsiteAD);
            Global.gApp.gGameItemFactory.AddItem(dto);
            SaveLocalData();
            return dto;
        }
        /// <summary>
        /// Returns true as soon as any free ad still has uses left today. Paid ads never turn the
        /// red dot on.
        /// </summary>
        public bool IsShowRedAD()
        {
            if (m_FreeADData != null)
            {
                foreach (var adID in m_FreeADData.Keys)
                {
                    if (GetFreeSurplusCount(adID) > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 清除广告数据
        /// </summary>
        public void ClearADData()
        {
            // Resets both ad counters kept in the save and writes the save right away, so the
            // reset survives a restart.
            m_GameData.ClearADData();
            SaveLocalData();
        }
        /// <summary>
        /// The daily refresh callback registered in LoadCampsiteADData. After it runs, both surplus
        /// counts go back to the full configured DayCount.
        /// </summary>
        private void DayFresh()
        {
            ClearADData();
        }
        /// <summary>
        /// Returns the level of the building with tag 1, or 0 when that record is missing.
        /// CanUnLockTalent compares this value with each talent's required level.
        /// </summary>
        public int GetMainHomeLv()
        {
            DYCampsiteBuilding data = GetBuildingDataByTag(1);
            if (data == null)
            {
                return 0;
            }
            return data.Lv;
        }
        /// <summary>
        /// 获取当前等级建筑数据
        /// </summary>
        /// <returns></returns>
        public DYCampsiteBuildingCfgItem GetCurLvlUpBuildingCfgItem(int tag, int lv)
        {
            // Runs a linear search of the config rows for this tag and returns the row whose lv
            // equals the given level exactly. It returns null when the tag or the level is absent,
            // and UpdateNewBuildingTarge reads a null at Lv+1 as "already at max level".
            List<DYCampsiteBuildingCfgItem> buildingCfg = null;
            if (!Global.gApp.gGameData.CampsiteBuildingIdMap.TryGetValue(tag, out buildingCfg))
            {
                return null;
            }
            for (int i = 0; i < buildingCfg.Count; i++)
            {
                if (buildingCfg[i].lv == lv)
                {
                    return buildingCfg[i];
                }
            }
            return null;
        }
        /// <summary>
        /// 获取建筑上一个可以升级的建筑tag
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public int GetBuildingTadByTagLast(int tag)
        {
            // Returns the tag just before this one in the upgrade sequence and wraps to the last
            // tag when this tag is first or not found (index 0 or -1). For example, with the
            // sequence [1,2,3], tag 2 gives 1, tag 1 gives 3 and tag 9 gives 3.
            int index = -1;
            for (int i = 0; i < BuildingTagUpgradeSequence.Count; i++)
            {
                if (BuildingTagUpgradeSequence[i] == tag)
                {
                    index = i;
                    break;
                }
            }
            if(index > 0)
            {
                return BuildingTagUpgradeSequence[index-1];
            }
            return BuildingTagUpgradeSequence[BuildingTagUpgradeSequence.Count-1];
        }
        /// <summary>
        /// 获取建筑数据
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public DYCampsiteBuilding GetBuildingDataByTag(int tag)
        {
            return m_GameData.GetBuildingDataByTag(tag);
        }
        /// <summary>
        /// 获取建筑等级加成战力
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="lv"></param>
        public int GetBuildingAtkByTagLv(int tag, int lv)
        {
            // Sums the atk of every config row from level 0 through lv inclusive and skips rows
            // that are missing or not positive. For example, with atk values 0, 5, 5 and 10 at
            // levels 0 to 3, a call with lv=2 returns 10.
            int atk = 0;
            for (int i=0; i <= lv; i++)
            {
                var cfgItem =  GetCurLvlUpBuildingCfgItem(tag, i);
                if (cfgItem != null && cfgItem.atk > 0)
                {
                    atk +=  cfgItem.atk;
                }
            }
            return atk;
        }
        /// <summary>
        /// 获取当前升级建筑配置数据
        /// </summary>
        /// <returns></returns>
        public DYCampsiteBuildingCfgItem GetCurLvlUpBuildingCfgItem()
        {
            // A TargetBuildingTag of 0 means no target. TargetBuildingLv holds the building's
            // level at the time it was chosen, so the row returned is the one for the current
            // level, and its itemCost and buildTimes are the price of leaving that level.
            if (m_GameData.TargetBuildingTag == 0)
            {
                return null;
            }
            return GetCurLvlUpBuildingCfgItem(m_GameData.TargetBuildingTag, m_GameData.TargetBuildingLv);
        }
        /// <summary>
        /// 获取当前升级建筑数据
        /// </summary>
        /// <returns></returns>
        public DYCampsiteBuilding GetCurLvlUpBuildingDto()
        {
            // Returns the runtime record of the target building, or null when no target is set.
            if (m_GameData.TargetBuildingTag == 0)
            {
                return null;
            }
            return m_GameData.GetBuildingDataByTag(m_GameData.TargetBuildingTag);
        }
        /// <summary>
        /// 建筑升级条件达成
        /// </summary>
        public bool GetCurLvlUpBuildingConditionReached(int tag)
        {
            // An unfinished condition blocks the upgrade only when its quest still exists in
            // CampsiteQuestsCfg, so quests removed from config are ignored. An empty condition
            // list counts as reached.
            var buildingData = GetBuildingDataByTag(tag);
            if (buildingData == null)
            {
                return false;
            }
            for (int i = 0; i < buildingData.Condition.Count; i++)
            {
                if (Global.gApp.gGameData.CampsiteQuestsCfg.Get(buildingData.Condition[i].Id)!=null && buildingData.Condition[i].State == CampsiteQuestState.UnFinished)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 物品足够 建筑升级条件达成
        /// </summary>
        public bool BuildingCanLvlUp()
        {
            // A read-only dry run of the checks in BuildingLvlUp, used for the red dot. itemCost
            // is a flat list of id and count pairs, so [101,50,102,3] means 50 of item 101 and 3
            // of item 102.
            DYCampsiteBuilding buildingDto = GetCurLvlUpBuildingDto();
            DYCampsiteBuildingCfgItem buildingCfg = GetCurLvlUpBuildingCfgItem();
            if(buildingDto== null || buildingCfg == null)
            {
                return false;
            }
            if (!GetCurLvlUpBuildingConditionReached(m_GameData.TargetBuildingTag))
            {
                return false;
            }
            for (int i = 0; i < buildingCfg.itemCost.Length; i += 2)
            {
                var tempDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(buildingCfg.itemCost[i]), buildingCfg.itemCost[i + 1], DYBehaviorTypeConstVal.CampsiteBuildingLvlUp);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(tempDto))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 扣除物品 建筑开始升级
        /// </summary>
        public int BuildingLvlUp()
        {
            // Returns -1 when there is no target, -2 when conditions are unmet, -3 when items are
            // short, and 0 when the build has started. Every cost is checked before any is
            // deducted, so a shortage halfway through the list never leaves a partial charge.
            DYCampsiteBuilding buildingDto = GetCurLvlUpBuildingDto();
            DYCampsiteBuildingCfgItem buildingCfg = GetCurLvlUpBuildingCfgItem();
            if (buildingDto == null || buildingCfg == null)
            {
                return -1;
            }
            if (!GetCurLvlUpBuildingConditionReached(m_GameData.TargetBuildingTag))
            {
                return -2;
            }
            for (int i = 0; i < buildingCfg.itemCost.Length; i += 2)
            {
                var tempDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(buildingCfg.itemCost[i]), buildingCfg.itemCost[i + 1], DYBehaviorTypeConstVal.CampsiteBuildingLvlUp);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(tempDto))
                {
                    return -3;
                }
            }
            for (int i = 0; i < buildingCfg.itemCost.Length; i += 2)
            {
                var tempDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(buildingCfg.itemCost[i]), buildingCfg.itemCost[i + 1], DYBehaviorTypeConstVal.CampsiteBuildingLvlUp);
                Global.gApp.gGameItemFactory.ReduceItem(tempDto);
            }
            // The start time is stored in milliseconds, which is the unit CheckBuildingRemainTime
            // uses against buildTimes converted from minutes. If no time remains, that call
            // finishes the build at once, before the save here.
            double curTime = DateTimeUtil.GetMills(DateTime.Now);
            buildingDto.State = CampsiteBuildingState.Building;
            buildingDto.StartTime = curTime;
            CheckBuildingRemainTime();
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteBuildingStateChange);
            return 0;
        }
        /// <summary>
        /// 建筑改造，加速，需要钻石
        /// </summary>
        /// <param name="buildingTag"></param>
        public int GetBuildingSpeedUpDiamond(int buildingTag)
        {
            // Remaining time is start plus buildTimes minutes minus now. It is cast to int
            // minutes, which drops the fraction, and then multiplied by the per-minute price. For
            // example, with 30 build minutes, 10.5 minutes elapsed and a price of 2, 19.5 minutes
            // become 19 and the cost is 38. It returns 0 for buildings that are not building or
            // have less than a minute left.
            var building = GetBuildingDataByTag(buildingTag);
            if (building == null)
            {
                return 0;
            }
            var buildingCfg = GetCurLvlUpBuildingCfgItem(building.Tag, building.Lv);
            if (buildingCfg == null)
            {
                return 0;
            }
            if (building.State != CampsiteBuildingState.Building)
            {
                return 0;
            }
            double curTime = DateTimeUtil.GetMills(DateTime.Now);
            double endMills = buildingCfg.buildTimes * DateTimeUtil.m_Minute_Mills;//结束时间
            double remainTime = (building.StartTime + endMills) - curTime;
            return (int)(remainTime / DateTimeUtil.m_Minute_Mills) * BuildingSpeedUpDiamond;
        }
        /// <summary>
        /// 建筑改造，加速
        /// </summary>
        /// <param name="buildingTag"></param>
        public int BuildingSpeedUp(int buildingTag)
        {
            // A zero cost finishes the build without charging anything. The callback does nothing
            // for a building that is not building. The method returns -1 when diamonds are short
            // and 0 otherwise, including when the building record is missing.
            var building = GetBuildingDataByTag(buildingTag);
            if (building == null)
            {
                return 0;
            }
            int speedDiamond = GetBuildingSpeedUpDiamond(buildingTag);
            if (speedDiamond == 0)
            {
                BuildingSpeedUpCallBack(building);
                return 0;
            }
            var tempDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, speedDiamond, DYBehaviorTypeConstVal.CampsiteBuildingSpeedUp);
            if (!Global.gApp.gGameItemFactory.CanReduceItem(tempDto))
            {
                return -1;
            }
            Global.gApp.gGameItemFactory.ReduceItem(tempDto);
            BuildingSpeedUpCallBack(building);
            return 0;
        }
        /// <summary>
        /// The UnRegister cancels the pending build timer, so the finished build is not handled a
        /// second time. The completion steps here are the same as those in BuildingFreshCallBack
        /// and BuildingDiamondLvUp, so a change to one must be made in all three.
        /// </summary>
        private void BuildingSpeedUpCallBack(DYCampsiteBuilding buildingDto)
        {
            if (buildingDto == null || buildingDto.State != CampsiteBuildingState.Building)
            {
                return;
            }
            Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20008, BuildingFreshCallBack);
            buildingDto.State = CampsiteBuildingState.Normal;
            buildingDto.StartTime = 0;
            buildingDto.Lv++;
            // IsNew marks the freshly upgraded building until UpdateBuildingNewState clears it.
            // The target is reset to 0 before UpdateNewBuildingTarge, because that method returns
            // early while a target exists.
            buildingDto.IsNew = 1;
            buildingDto.Condition.Clear();
            m_GameData.TargetBuildingTag = 0;
            m_GameData.TargetBuildingLv = 0;
            SaveLocalData();
            //检查升级建筑数据
            UpdateNewBuildingTarge();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteBuildingStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.CAMPSITE_SUM_LEVEL));
        }
        #region 钻石加速
        /// <summary>
        /// 获取建筑改造，升级需要的时间转钻石数量
        /// </summary>
        /// <param name="buildingTag"></param>
        public double GetBuildingTimeDiamondCountByLvlUp(int buildingTag)
        {
            var building = GetBuildingDataByTag(buildingTag);
            if (building == null)
            {
                return 0;
            }
            var buildingCfg = GetCurLvlUpBuildingCfgItem(building.Tag, building.Lv);
            return (buildingCfg.buildTimes <= 1) ? 0 : (buildingCfg.buildTimes * BuildingSpeedUpDiamond);
        }
        /// <summary>
        /// 获取建筑改造，升级需要的钻石数量
        /// </summary>
        /// <param name="buildingTag"></param>
        public double GetBuildingDiamondCountByLvlUp(int buildingTag)
        {
            var building = GetBuildingDataByTag(buildingTag);
            if (building == null)
            {
                return 0;
            }
            var buildingCfg = GetCurLvlUpBuildingCfgItem(building.Tag, building.Lv);
            double consume = GetBuildingTimeDiamondCountByLvlUp(buildingTag);
            for (int i = 0; i < buildingCfg.itemCost.Length; i += 2)
            {
                int itemID = EZMath.IDDoubleToInt(buildingCfg.itemCost[i]);
                double itemCount = buildingCfg.itemCost[i + 1];
                var tempDto = DYItemDTO.GetItemDto(itemID, itemCount, DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(tempDto))
                {
                    double sum = Math.Ceiling(Global.gApp.gGameItemFactory.GetItemCount(itemID));
                    DYItemItem itemCfg = Global.gApp.gGameData.ItemDataN.Get(itemID);
                    if (itemCfg != null)
                    {
                        if (itemID == DYSpecialItemIdConstVal.GOLD)
                        {
                            double oneDiamond = 0d;
                            double golds = 0d;
                            Global.gApp.gSystemMgr.gShopMgr.GetGoldPrice(EZMath.IDDoubleToInt(itemCount - sum), out oneDiamond, out golds);
                            consume += oneDiamond;
                        }
                        else
                        {
                            consume += itemCfg.diamond_exchange * EZMath.IDDoubleToInt(itemCount - sum);
                        }
                    }
                }
            }
            return consume;
        }
        /// <summary>
        /// 扣除钻石 建筑开始升级
        /// </summary>
        public bool BuildingDiamondLvUp(int buildingTag)
        {
            // Works only on the current target and requires its conditions to be met, but does not
            // require the building to be in the Building state. The total diamond cost is charged
            // first, then the items are taken, and the level-up finishes at once.
            if(m_GameData.TargetBuildingTag != buildingTag)
            {
                return false;
            }
            if (!GetCurLvlUpBuildingConditionReached(buildingTag))
            {
                return false;
            }
            double consume = GetBuildingDiamondCountByLvlUp(buildingTag);
            var tempDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, consume, DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);
            if (!Global.gApp.gGameItemFactory.CanReduceItem(tempDto))
            {
                return false;
            }
            Global.gApp.gGameItemFactory.ReduceItem(tempDto);
            var buildingDto = GetCurLvlUpBuildingDto();
            var buildingCfg = GetCurLvlUpBuildingCfgItem(buildingDto.Tag,buildingDto.Lv);
           
            for (int i = 0; i < buildingCfg.itemCost.Length; i += 2)
            {
                int itemID = EZMath.IDDoubleToInt(buildingCfg.itemCost[i]);
                double itemCount = buildingCfg.itemCost[i + 1];
                var sum = Math.Ceiling(Global.gApp.gGameItemFactory.GetItemCount(itemID));
                // For gold, any shortfall is first topped up with the gold amount GetGoldPrice
                // reports for that shortfall, and then the full gold cost is reduced.
                if (itemID == DYSpecialItemIdConstVal.GOLD)
                {
                    if (EZMath.IDDoubleToInt(itemCount - sum) > 0)
                    {
                        double oneDiamond = 0d;
                        double golds = 0d;
                        Global.gApp.gSystemMgr.gShopMgr.GetGoldPrice(EZMath.IDDoubleToInt(itemCount - sum), out oneDiamond, out golds);
                        var o = DYItemDTO.GetItemDto(itemID, golds, DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);
                        Global.gApp.gGameItemFactory.AddItem(o);
                    }
                    DYItemDTO drugItemDto = DYItemDTO.GetItemDto(itemID, itemCount, DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);
                    Global.gApp.gGameItemFactory.ReduceItem(drugItemDto);
                }
                else
                {
                    // For other items, only what the player owns, up to the cost, is taken, since
                    // the diamonds already paid for the rest.
                    DYItemDTO drugItemDto = DYItemDTO.GetItemDto(itemID, System.Math.Min(itemCount, sum), DYBehaviorTypeConstVal.CampsiteBuildingDiamondLvUp);
                    Global.gApp.gGameItemFactory.ReduceItem(drugItemDto);
                }
            }

            buildingDto.State = CampsiteBuildingState.Normal;
            buildingDto.StartTime = 0;
            buildingDto.Lv++;
            buildingDto.IsNew = 1;
            buildingDto.Condition.Clear();
            m_GameData.TargetBuildingTag = 0;
            m_GameData.TargetBuildingLv = 0;
            SaveLocalData();
            //检查升级建筑数据
            UpdateNewBuildingTarge();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteBuildingStateChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.CAMPSITE_SUM_LEVEL));
            return true;
        }
        #endregion
        /// <summary>
        /// Clears the IsNew flag set on level-up and saves. It does nothing for unknown tags.
        /// </summary>
        public void UpdateBuildingNewState(int buildingTag)
        {
            var buildingDto = GetBuildingDataByTag(buildingTag);
            if (buildingDto == null)
            {
                return;
            }
            buildingDto.IsNew = 0;
            SaveLocalData();
        }
        /// <summary>
        /// The timer is registered with 1 ms extra so that, when it fires, the recheck in
        /// BuildingFreshCallBack finds no time left. When the time has already run out, for example
        /// after the game was closed during a build, the pending timer is cancelled and the build
        /// is finished at once.
        /// </summary>
        public void CheckBuildingRemainTime()
        {
            var buildingDto = GetCurLvlUpBuildingDto();
            var buildingCfg = GetCurLvlUpBuildingCfgItem();
            if (buildingDto == null || buildingCfg == null)
            {
                return;
            }
            
            double curTime = DateTimeUtil.GetMills(DateTime.Now);
            double remainTime = (buildingDto.StartTime + buildingCfg.buildTimes * DateTimeUtil.m_Minute_Mills) - curTime;
            if (remainTime > 0)
            {
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20008, remainTime + 1d, BuildingFreshCallBack, true);
            }
            else
            {
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20008, BuildingFreshCallBack);
                BuildingFreshCallBack(20008);
            }
        }
        
        /// <summary>
        /// Only reacts to timer key 20008. An early fire finds time still left and registers the
        /// timer again. Otherwise the build is finished the same way as in BuildingSpeedUpCallBack.
        /// </summary>
        private void BuildingFreshCallBack(int timeRefreshActiveTypeConstVal)
        {
            if (timeRefreshActiveTypeConstVal != 20008)
            {
                return;
            }
            var buildingDto = GetCurLvlUpBuildingDto();
            var buildingCfg = GetCurLvlUpBuildingCfgItem();
            if (buildingDto == null || buildingCfg == null)
            {
                return;
            }
            if (buildingDto.State != CampsiteBuildingState.Building)
            {
                return;
            }
            double curTime = DateTimeUtil.GetMills(DateTime.Now);
            double remainTime = (buildingDto.StartTime + buildingCfg.buildTimes * DateTimeUtil.m_Minute_Mills) - curTime;
            if (remainTime > 0)
            {
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20008, remainTime + 1d, BuildingFreshCallBack, true);
            }
            else 
            {
                buildingDto.State = CampsiteBuildingState.Normal;
                buildingDto.StartTime = 0;
                buildingDto.Lv++;
                buildingDto.IsNew = 1;
                buildingDto.Condition.Clear();
                m_GameData.TargetBuildingTag = 0;
                m_GameData.TargetBuildingLv = 0;
                SaveLocalData();
                //检查升级建筑数据
                UpdateNewBuildingTarge();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteBuildingStateChange);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.CAMPSITE_SUM_LEVEL));
            }
        }
        /// <summary>
        /// Returns 0 for unknown tags, which cannot be told apart from the first position in the
        /// sequence.
        /// </summary>
        public int GetUpgradeSequenceIndexByTag(int tag)
        {
            for (int i = 0; i < BuildingTagUpgradeSequence.Count; i++)
            {
                if (BuildingTagUpgradeSequence[i] == tag)
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// 搜索不在改造中等级最低的那个建筑
        /// </summary>
        /// <returns></returns>
        public void UpdateNewBuildingTarge()
        {
            // Does nothing while a target exists, so callers clear TargetBuildingTag first.
            if (m_GameData.TargetBuildingTag != 0)
            {
                return;
            }
            int newTaget = 0;
            int newLv = int.MaxValue;
            // Picks the lowest-level building that still has a next-level config row. The strict <
            // means ties go to the building that comes first in the sequence, so levels [3,2,2]
            // select the second building. When every building is at max level, the target stays 0
            // and InitCurBuildingData returns at once.
            for (int i = 0; i < BuildingTagUpgradeSequence.Count; i++)
            {
                // Reads a record for every sequence tag without a null check, which relies on
                // CheckBuildingInitData having created a record for each tag first.
                var tempDto = m_GameData.GetBuildingDataByTag(BuildingTagUpgradeSequence[i]);
                if (tempDto.Lv < newLv && GetCurLvlUpBuildingCfgItem(BuildingTagUpgradeSequence[i],tempDto.Lv+1) != null)
                {
                    newTaget = tempDto.Tag;
                    newLv = tempDto.Lv;
                }
            }
            if(newTaget != 0)
            {
                m_GameData.TargetBuildingTag = newTaget;
                m_GameData.TargetBuildingLv = newLv;
                SaveLocalData();
            }
            InitCurBuildingData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteBuildingStateChange);
            
        }

        /// <summary>
        /// Repairs the save against the current config. It creates a record for each tag in the
        /// upgrade sequence that lacks one, and removes records whose tag no longer exists in the
        /// building config. It then picks a target and saves only when something changed.
        /// </summary>
        private void CheckBuildingInitData()
        {
            bool needSaveFile = false;
            //检查是否缺少建筑
            for (int i = 0; i < BuildingTagUpgradeSequence.Count; i++)
            {
                if(m_GameData.GetBuildingDataByTag(BuildingTagUpgradeSequence[i]) == null)
                {
                    m_GameData.CreateBuildingDataByTag(BuildingTagUpgradeSequence[i]);
                    needSaveFile = true;
                }
            }
            for (int i = 0; i <  m_GameData.CampsiteBuildings.Count; i++)
            {
                if (!Global.gApp.gGameData.CampsiteBuildingIdMap.ContainsKey(m_GameData.CampsiteBuildings[i].Tag))
                {
                    m_GameData.RemoveBuildingDataByTag(m_GameData.CampsiteBuildings[i].Tag);
                    needSaveFile = true;
                }
            }
            //搜索不在改造中等级最低的那个建筑
            UpdateNewBuildingTarge();

            if (needSaveFile)
            {
                SaveLocalData();
            }
        }
        /// <summary>
        /// Rechecks the target's unfinished conditions using the progress already stored, without
        /// reading new events. It runs at init and after the main pass is passed. Conditions are
        /// not checked while a build is in progress.
        /// </summary>
        private void CheckQuestData()
        {
            DYCampsiteBuilding buildingDto = GetCurLvlUpBuildingDto();
            if (buildingDto == null)
            {
                return;
            }
            if (buildingDto.State == CampsiteBuildingState.Building)
            {
                return;
            }
            for (int i = 0; i < buildingDto.Condition.Count; i++)
            {
                var campsiteCfg = Global.gApp.gGameData.CampsiteQuestsCfg.Get(buildingDto.Condition[i].Id);
                if (campsiteCfg != null && buildingDto.Condition[i].State == CampsiteQuestState.UnFinished)
                {
                    m_CurCondition[0] = buildingDto.Condition[i].Cur;
                    if (Global.gApp.gFilterFactory.FilterQuest(campsiteCfg.condition, m_CurCondition))
                    {
                        buildingDto.Condition[i].ChangeState(CampsiteQuestState.Finished);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteQuestsStateChange);
                        SaveLocalData();
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the target's condition list from the config row's quest IDs, with each new
        /// quest starting at progress 0. Each quest is evaluated once at 0, so conditions already
        /// met at zero progress start as finished. IDs missing from the quest config are skipped.
        /// </summary>
        private void InitCurBuildingData()
        {
            if (m_GameData.TargetBuildingTag == 0)
            {
                return;
            }
            var building = m_GameData.GetBuildingDataByTag(m_GameData.TargetBuildingTag);
            var curUp = GetCurLvlUpBuildingCfgItem();
            if (building == null || curUp == null)
            {
                return;
            }
            building.Condition.Clear();
            for (int i = 0; i < curUp.condition.Length; i++)
            {
                var id = curUp.condition[i];
                var campsiteConditionCfg = Global.gApp.gGameData.CampsiteQuestsCfg.Get(id);
                if (campsiteConditionCfg != null)
                {
                    var tempDataDto = new DYCampsiteQuest(id, 0, 0);
                    m_CurCondition[0] = 0;
                    if (Global.gApp.gFilterFactory.FilterQuest(campsiteConditionCfg.condition, m_CurCondition))
                    {
                        tempDataDto.ChangeState(CampsiteQuestState.Finished);
                    }
                    building.Condition.Add(tempDataDto);
                }
            }
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteQuestsStateChange);
        }
        /// <summary>
        /// Scratch buffer passed to FilterQuest. Only index 0 is written in this class, and
        /// CheckQuestData, InitCurBuildingData and QuestChange all reuse it.
        /// </summary>
        private float[] m_CurCondition = new float[5];

        /// <summary>
        /// Only conditions whose config condition[0] equals the change type are advanced, through
        /// UpdateQuestData, and then tested. Progress is saved after each matching condition even
        /// when it is not yet finished. Events that arrive during a build are not counted.
        /// </summary>
        private void QuestChange(FilterDataChange dataChange)
        {
            DYCampsiteBuilding buildingDto = GetCurLvlUpBuildingDto();
            if (buildingDto == null)
            {
                return;
            }
            if (buildingDto.State == CampsiteBuildingState.Building)
            {
                return;
            }
            for (int i = 0; i < buildingDto.Condition.Count; i++)
            {
                var campsiteCfg = Global.gApp.gGameData.CampsiteQuestsCfg.Get(buildingDto.Condition[i].Id);
                if (campsiteCfg != null && campsiteCfg.condition[0] == dataChange.ChangeType && buildingDto.Condition[i].State == CampsiteQuestState.UnFinished)
                {
                    buildingDto.Condition[i].UpdateCount(Global.gApp.gFilterFactory.UpdateQuestData(campsiteCfg.condition, buildingDto.Condition[i].Cur, dataChange));
                    m_CurCondition[0] = buildingDto.Condition[i].Cur;
                    if (Global.gApp.gFilterFactory.FilterQuest(campsiteCfg.condition, m_CurCondition))
                    {
                        buildingDto.Condition[i].ChangeState(CampsiteQuestState.Finished);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteQuestsStateChange);
                    }
                    SaveLocalData();
                }
            }
        }
        /// <summary>
        /// Loads the "campsite" save, then fills the static upgrade sequence and the speed-up price
        /// from general config. The 6 is only an initial list capacity, not a limit on the number
        /// of tags.
        /// </summary>
        public override void LoadLocalData()
        {
            LoadFileImp("campsite");
            BuildingTagUpgradeSequence = new List<int>(6);
            //获取建筑升级顺序
            var temp = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.BUILDINGTAGUPGRADESEQUENCE);
            for (int i = 0; i < temp.contents.Length; i++)
            {
                BuildingTagUpgradeSequence.Add(Global.gApp.IntParse(temp.contents[i]));
            }
            //获取建筑改造加速钻石
            temp = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.BUILDINGSPEEDUPDIAMOND);
            BuildingSpeedUpDiamond = Global.gApp.IntParse(temp.content);
        }
        protected override void ClearLocalDataImp()
        {
            // Unhooks QuestChange so that cleared data no longer receives quest progress.
            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
        }
        
        public static List<int> BuildingTagUpgradeSequence;
        public override void InitDataImp()
        {
            // Each listener is removed before it is added, so repeated init calls do not register
            // duplicates. Building records and the target are set up before the quest check and
            // the timer, because both of those read the target.
            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.AddListener<FilterDataChange>(MsgIds.FilterDataChange, QuestChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.FilterDataChange);
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            CheckBuildingInitData();
            CheckQuestData();
            CheckBuildingRemainTime();
            LoadCampsiteADData();
        }
        private void OnPassedMainPass()
        {
            CheckQuestData();
        }
        /// <summary>
        /// 入口是不是显示小红点
        /// </summary>
        /// <returns></returns>
        public bool IsShowGrow()
        {
            // The growth entry shows a red dot when any talent can be unlocked or the target
            // building can be upgraded now.
            return IsExistCanUnLockTalent() ||
                BuildingCanLvlUp();
        }
        /// <summary>
        /// 入口是不是显示小红点
        /// </summary>
        /// <returns></returns>
        public bool IsShowRed()
        {
            // Returns false until the unlock check for system 916 passes. After that, only free ad
            // availability decides the red dot.
            if (!DYUnlockSystemUtils.IsUnlockSystem(916, false))
            {
                return false;
            }
            return IsShowRedAD();
        }
        /// <summary>
        /// Sums the levels of all building records in the save.
        /// </summary>
        public int GetCampsiteSumLevel()
        {
            int sumLevel = 0;
            for (int i = 0; i < m_GameData.CampsiteBuildings.Count; i++)
            {
                sumLevel += m_GameData.CampsiteBuildings[i].Lv;
            }
            return sumLevel;
        }
        /// <summary>
        /// 获取营地天赋，提供的c值挑战
        /// </summary>
        public List<int> GetChallengeCitiao()
        {
            // Collects the citiao arrays from levels 0 through Lv of each building, so a
            // building's list includes entries from all its earlier levels. Duplicates are kept.
            List<int> citiaos = new List<int>();
            foreach (var one in m_GameData.CampsiteBuildings)
            {
                for (int i = 0; i <= one.Lv; i++)
                {
                    var buildingCfg = GetCurLvlUpBuildingCfgItem(one.Tag, i);
                    if (buildingCfg != null && buildingCfg.citiao != null && buildingCfg.citiao.Length > 0)
                    {
                        citiaos.AddRange(buildingCfg.citiao);
                    }
                }
            }
            return citiaos;
        }

        /// <summary>
        /// 计算营地建筑属性加成
        /// </summary>
        /// <param name="attrAddition"></param>
        public static void CalcAttr(AttrAddition attrAddition)
        {
            // Static entry point that reads the singleton manager's saved buildings. It adds each
            // level's atk as a separate AttackBase addition, the same per-level total as
            // GetBuildingAtkByTagLv, and then adds each Exp talent param as a separate Exp
            // addition.
            var campSiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            var campsiteLocalData = campSiteMgr.GetLocalData();
            foreach (var one in campsiteLocalData.CampsiteBuildings)
            {
                for (int i = 0; i <= one.Lv; i++)
                {
                    var buildingCfg = campSiteMgr.GetCurLvlUpBuildingCfgItem(one.Tag, i);
                    if (buildingCfg != null && buildingCfg.atk > 0)
                    {
                        attrAddition.PlusAttr(AttrType.AttackBase, (double)buildingCfg.atk);
                    }
                }
            }
            //玩家经验值  撤销建筑获取经验值
            List<float> Explist = campSiteMgr.GetCampsiteTalentAddition(DYCampsiteMgr.Exp);
            for (int i = 0; i < Explist.Count; i++)
            {
                attrAddition.PlusAttr(AttrType.Exp, Explist[i]);
            }
        }
        #region 天赋
        /// <summary>
        /// 通过天赋ID获取天赋数据
        /// </summary>
        /// <returns></returns>
        public DYCampsiteTalent GetCampsiteTalentById(int id)
        {
            // Returns null when the talent is not unlocked. CanUnLockTalent and UnLockNewTalent
            // rely on that.
            return m_GameData.GetCampsiteTalentById(id);
        }
        /// <summary>
        /// 增加一个天赋
        /// </summary>
        /// <returns></returns>
        public void AddNewCampsiteTalent(DYCampsiteTalent newTalent)
        {
            // Adds the talent without saving. UnLockNewTalent saves after calling it.
            m_GameData.AddNewCampsiteTalent(newTalent);
        }
        /// <summary>
        /// 是否有可以解锁的天赋
        /// </summary>
        /// <returns></returns>
        public bool IsExistCanUnLockTalent()
        {
            // Scans every configured talent and stops at the first one that can be unlocked.
            for (int i = 0; i < Global.gApp.gGameData.CampsiteTalentCfg.items.Length; i++)
            {
                if (CanUnLockTalent(Global.gApp.gGameData.CampsiteTalentCfg.items[i].id))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 物品足够 可以解锁该天赋
        /// </summary>
        public bool CanUnLockTalent(int id)
        {
            // Returns false when the talent is already owned, has no config, needs a higher main
            // building level, or any item in its flat id/count list is short.
            if (GetCampsiteTalentById(id) != null)
            {
                return false;
            }
            var cfg = Global.gApp.gGameData.CampsiteTalentCfg.Get(id);
            if (cfg == null)
            {
                return false;
            }
            if (GetMainHomeLv() < cfg.level)
            {
                return false;
            }
            for (int i = 0; i < cfg.item.Length; i += 2)
            {
                var tempDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(cfg.item[i]), cfg.item[i + 1], DYBehaviorTypeConstVal.CampsiteUnLockTalent);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(tempDto))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 扣除物品 解锁天赋
        /// </summary>
        public int UnLockNewTalent(int id)
        {
            // Returns -1 when already owned, -2 when there is no config, -3 when the level is too
            // low, -4 when items are short, and 0 on success. All item costs are checked before
            // any is deducted.
            if (GetCampsiteTalentById(id) != null)
            {
                return -1;
            }
            var cfg = Global.gApp.gGameData.CampsiteTalentCfg.Get(id);
            if (cfg == null)
            {
                return -2;
            }
            if (GetMainHomeLv() < cfg.level)
            {
                return -3;
            }
            for (int i = 0; i < cfg.item.Length; i += 2)
            {
                var tempDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(cfg.item[i]), cfg.item[i + 1], DYBehaviorTypeConstVal.CampsiteUnLockTalent);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(tempDto))
                {
                    return -4;
                }
            }
            for (int i = 0; i < cfg.item.Length; i += 2)
            {
                var tempDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(cfg.item[i]), cfg.item[i + 1], DYBehaviorTypeConstVal.CampsiteUnLockTalent);
                Global.gApp.gGameItemFactory.ReduceItem(tempDto);
            }
            AddNewCampsiteTalent(new DYCampsiteTalent(id));
            SaveLocalData();
            return 0;
        }
        /// <summary>
        /// 获取全部属性加成
        /// </summary>
        /// <param name="type"></param>
        public List<float> GetCampsiteTalentAddition(int type)
        {
            // Flattens the param arrays of every owned talent of the given type, in the order the
            // talents are saved. It returns an empty list when there are none.
            List<float> Explist = new List<float>();
            foreach (var one in m_GameData.CampsiteTalents)
            {
                var cfg = Global.gApp.gGameData.CampsiteTalentCfg.Get(one.Id);
                if (cfg != null && cfg.type == type)
                {
                    for (int i = 0; i < cfg.param.Length; i++)
                    {
                        Explist.Add(cfg.param[i]);
                    }
                }
            }
            return Explist;
        }
        #endregion
        #region 起名修正
        public float GetEquipmentAttributeBonus()
        {
            // Returns a multiplier of 1 plus the summed AttrExtern params. For example, params 0.1
            // and 0.05 give 1.15, and no talents give 1.
            var list = GetCampsiteTalentAddition(AttrExtern);
            float value = 0;
            for (int i = 0; i < list.Count; i++)
            {
                value += list[i];
            }
            return 1 + value;
        }

        #endregion
        #region 离线掉落

        public List<int> GetOfflineDrop()
        {
            // Converts each OnHookDrop param to an int through EZMath.IDFloatToInt.
            var list = GetCampsiteTalentAddition(OnHookDrop);
            List<int> DropList = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                DropList.Add(EZMath.IDFloatToInt(list[i]));
            }
            return DropList;
        }
        #endregion
        #region 关卡掉落

        public List<int> GetPassDrop()
        {
            // Converts each BattleDrop param to an int through EZMath.IDFloatToInt, the same way
            // GetOfflineDrop does.
            var list = GetCampsiteTalentAddition(BattleDrop);
            List<int> DropList = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                DropList.Add(EZMath.IDFloatToInt(list[i]));
            }
            return DropList;
        }

        public List<DYCampsiteTalentCfgItem> GetQuickHookDrop()
        {
            // Returns the whole config entries of owned OnQuickHookDrop talents rather than their
            // params, so callers can read every field.
            List<DYCampsiteTalentCfgItem> DropList = new List<DYCampsiteTalentCfgItem>();
            foreach (var one in m_GameData.CampsiteTalents)
            {
                var cfg = Global.gApp.gGameData.CampsiteTalentCfg.Get(one.Id);
                if (cfg != null&&cfg.type == OnQuickHookDrop)
                {
                    DropList.Add(cfg);
                }
            }
            return DropList;
        }
        #endregion

        #region 扫荡额外奖励
        
        public List<DYCampsiteTalentCfgItem> GetPassExtraRewards()
        {
            // Returns the whole config entries of owned PassExtraRewards talents, in the order the
            // talents are saved.
            List<DYCampsiteTalentCfgItem> DropList = new List<DYCampsiteTalentCfgItem>();
            foreach (var one in m_GameData.CampsiteTalents)
            {
                var cfg = Global.gApp.gGameData.CampsiteTalentCfg.Get(one.Id);
                if (cfg != null&&cfg.type == PassExtraRewards)
                {
                    DropList.Add(cfg);
                }
            }
            return DropList;
        }
        #endregion
    }
}
