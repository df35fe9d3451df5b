/*
 * Keeps the player's owned weapons and the id of the one equipped, stored through the base data
 * manager; each entry has an id, a level, a quality and a state. Loading reads the saved list and
 * several config tables, adds and equips a default weapon when needed, and InitDataImp then
 * subscribes to main pass completion and runs CheckWeaponData, which migrates old quality values
 * and converts legacy items. Upgrades come in pairs: a check (WeaponCanLvlUp,
 * WeaponCanQualityLvUp) that only asks the shared item factory whether the configured costs could
 * be paid, and a mutator (WeaponLvUp, WeaponQualityLvUp) that changes the entry, saves and
 * broadcasts, reducing no item itself. Reset adds up the costs of every level and rank gained,
 * grants them back and returns the weapon to level 1 and its base quality. As an
 * IItemFactoryStrategy it also answers count, add and reduce requests for weapon item ids.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYWeaponMgr : DYBaseDataMgr<DYWeaponDTO>, IItemFactoryStrategy
    {
        /// <summary>
        /// Weapon added and equipped when the saved list is empty or no weapon is equipped; it is
        /// created with level 1 and state 1.
        /// </summary>
        public const int DefaultEquipWeaponId = 11001;
        public const int DefaultEquipWeaponLv = 1;

        /// <summary>
        /// Row count of the WeaponLevel table, set on load and on init; WeaponCanLvlUpByEnoughItem
        /// uses it as the overall level cap, while per-quality caps come from
        /// GetWeaponMaxLvByQuality.
        /// </summary>
        public static int WeaponMaxLv;
        /// <summary>
        /// Row count of the WeaponRank table; a GetQuality() at or above it counts as maximum
        /// quality in the checks and in WeaponQualityLvUp.
        /// </summary>
        public static int WeaponMaxQualityLv;

        /// <summary>
        /// Remap for the stored Quality field: an old Quality q becomes NewQuality = entry q-1 in
        /// CheckWeaponData. With [2, 3, 5], Quality 3 becomes NewQuality 5 and Quality is set to 0.
        /// </summary>
        public List<int> QualityToNewQuality = new List<int>();

        /// <summary>
        /// Item id granted in exchange for the old items listed in WeaponTransitionOldItem, parsed
        /// from the config item's single content value.
        /// </summary>
        public static int WeaponTransitionNewItem;
        /// <summary>
        /// Flat pairs: even index an old item id, odd index the rate applied to the held count of
        /// that item in CheckWeaponData.
        /// </summary>
        public List<double> WeaponTransitionOldItem = new List<double>();

        /// <summary>
        /// -1 means no pending unlock; set by OnPassedMainPass and cleared when read by
        /// GetCurPassUnlockWeaponId.
        /// </summary>
        private int m_CurPassUnlockWeaponId = -1;

        public DYWeaponMgr()
        {
        }

        /// <summary>
        /// 加载本地存储数据
        /// </summary>
        public override void LoadLocalData()
        {
            // Loading the "weapon" store comes before the checks below, which read m_GameData.
            LoadFileImp("weapon");
            WeaponMaxLv = Global.gApp.gGameData.WeaponLevel.items.Length;
            WeaponMaxQualityLv = Global.gApp.gGameData.WeaponRank.items.Length;

            DYGeneralConfigItem generalConfigItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.QUALITY_TO_NEWQUALITY);
            // Rebuilt on every load, one int per config string, so the index order follows the
            // config contents.
            QualityToNewQuality = new List<int>(generalConfigItem.contents.Length);
            for (int i = 0; i < generalConfigItem.contents.Length; i++)
            {
                QualityToNewQuality.Add(Global.gApp.IntParse(generalConfigItem.contents[i]));
            }
            
            // The same config item supplies both the new item id (content) and the old-item pairs
            // (contents).
            generalConfigItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.WEAPON_ITEM_TRANSITION);
            WeaponTransitionOldItem = new List<double>(generalConfigItem.contents.Length);
            WeaponTransitionNewItem = Global.gApp.IntParse(generalConfigItem.content);
            for (int i = 0; i < generalConfigItem.contents.Length; i++)
            {
                WeaponTransitionOldItem.Add(Global.gApp.DoubleParse(generalConfigItem.contents[i]));
            }

            // AddItem returns early when the id is already owned, so this seeding cannot duplicate
            // the default weapon.
            if (m_GameData.Datas.Count <= 0)
            {
                AddItem(DefaultEquipWeaponId, DefaultEquipWeaponLv, 1, 1);
            }

            // Zero or a negative id means nothing is equipped; EquipWeapon(int) returns false and
            // leaves it unset if the default id is not in the list, as happens when ItemDataN has
            // no row for it.
            if (m_GameData.EquipWeaponId <= 0)
            {
                EquipWeapon(DefaultEquipWeaponId);
            }
        }

        /// <summary>
        /// Repeats the table counts and seeding of LoadLocalData. CheckWeaponData reads
        /// QualityToNewQuality and WeaponTransitionOldItem, which only LoadLocalData fills; if it
        /// has not run they are empty and no migration or conversion happens.
        /// </summary>
        public override void InitDataImp()
        {
            WeaponMaxLv = Global.gApp.gGameData.WeaponLevel.items.Length;
            WeaponMaxQualityLv = Global.gApp.gGameData.WeaponRank.items.Length;
            if (m_GameData.Datas.Count <= 0)
            {
                AddItem(DefaultEquipWeaponId, DefaultEquipWeaponLv, 1, 1);
            }

            if (m_GameData.EquipWeaponId <= 0)
            {
                EquipWeapon(DefaultEquipWeaponId);
            }

            // Removing before adding means a repeated init leaves one subscription rather than
            // two.
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, OnPassedMainPass);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);

            CheckWeaponData();
        }

        /// <summary>
        /// Zeroes the count recorded by the item conversion in CheckWeaponData and saves.
        /// </summary>
        public void ResetWeaponItemTransitionCount()
        {
            m_GameData.WeaponItemTransitionCount = 0;
            SaveLocalData();
        }

        /// <summary>
        /// 获取当前装备的武器
        /// </summary>
        public DYWeaponItemDTO GetEquipWeapon()
        {
            // Linear scan by id; returns null when EquipWeaponId matches no owned entry, which
            // CheckWhetherThereWeaponCanLvlUp tests for.
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                if (m_GameData.Datas[i].Id == m_GameData.EquipWeaponId)
                {
                    return m_GameData.Datas[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 获取当前装备的武器Id
        /// </summary>
        public int GetEquipWeaponId()
        {
            return m_GameData.EquipWeaponId;
        }

        /// <summary>
        /// 获取当前持有武器数量
        /// </summary>
        public int GetOpenWeaponCount()
        {
            return m_GameData.Datas.Count;
        }

        /// <summary>
        /// 是否是装备中的武器
        /// </summary>
        public bool IsEquipWeapon(int weaponId)
        {
            return m_GameData.EquipWeaponId == weaponId;
        }

        /// <summary>
        /// 装备武器
        /// </summary>
        public bool EquipWeapon(int weaponId)
        {
            // An id that is not owned gives false and changes nothing.
            DYWeaponItemDTO weaponItemDTO = GetItemById(weaponId);
            if (weaponItemDTO == null)
            {
                return false;
            }

            return EquipWeapon(weaponItemDTO);
        }

        /// <summary>
        /// 装备武器
        /// </summary>
        public bool EquipWeapon(DYWeaponItemDTO weaponItemDTO)
        {
            // Null or re-equipping the current weapon returns false, so the save and the
            // EquipWeaponChanged broadcast happen only on a real change.
            if (weaponItemDTO == null || m_GameData.EquipWeaponId == weaponItemDTO.Id)
            {
                return false;
            }


            m_GameData.EquipWeaponId = weaponItemDTO.Id;
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipWeaponChanged);

            return true;
        }

        /// <summary>
        /// Gathers ids from the equipped weapon's skillqua properties, from skillqua3 up to
        /// skillquaN where N is its UI display quality; only arrays whose first value is 2
        /// contribute, with their second value turned into an int id. A display quality of 5 reads
        /// skillqua3, skillqua4 and skillqua5; below 3 the list is empty.
        /// </summary>
        public List<int> GetEquipWeaponCiTiao()
        {
            List<int> wepaonIds = new List<int>();
            var wepaonData = GetEquipWeapon();
            var wepaonCfgData = Global.gApp.gGameData.WeaponData.Get(wepaonData.Id);
            
            for (int i = 3; i <= wepaonData.GetUIShowQuality(); i++)
            {
                // The property is found by its built name through reflection, so config fields
                // must follow the skillqua plus number pattern.
                var fVals = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>($"skillqua{i}", wepaonCfgData);
                if (fVals.Length == 0) continue;
                if (fVals[0] != 2) continue;
                wepaonIds.Add(EZMath.IDFloatToInt(fVals[1]));
            }

            return wepaonIds;
        }

        /// <summary>
        /// 根据武器品质获取最大等级
        /// </summary>
        /// <param name="weaponItemDTO"></param>
        public int GetWeaponMaxLvByQuality(DYWeaponItemDTO weaponItemDTO)
        {
            if (weaponItemDTO == null)
            {
                return 0;
            }
            // Passes GetQuality() to the int overload; a null entry gives 0.
            return GetWeaponMaxLvByQuality(weaponItemDTO.GetQuality());
        }

        /// <summary>
        /// 根据武器品质获取最大等级
        /// </summary>
        /// <param name="quality"></param>
        public int GetWeaponMaxLvByQuality(int quality)
        {
            // LvLimit of the rank row for this quality; a missing row gives 0, which makes every
            // level count as capped.
            DYWeaponRankItem weaponRankItemCfg = Global.gApp.gGameData.WeaponRank.Get(quality);
            if (weaponRankItemCfg == null)
            {
                return 0;
            }
            return weaponRankItemCfg.LvLimit;
        }

        /// <summary>
        /// 检测武器等级提升状态
        /// </summary>
        public int CheckWeaponLvUpState(DYWeaponItemDTO weaponItemDTO)
        {
            // 2 means the level is at or above the quality's cap, 1 means it can still rise; with
            // a cap of 0 from a missing rank row the answer is always 2.
            if (weaponItemDTO.Lv >= GetWeaponMaxLvByQuality(weaponItemDTO))
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// 武器等级提升
        /// </summary>
        public bool WeaponLvUp(int weaponId)
        {
            // Only checks the cap and raises Lv by one; no gold or item is reduced here.
            DYWeaponItemDTO weaponItemDTO = GetItemById(weaponId);
            if (weaponItemDTO == null)
            {
                return false;
            }

            if (weaponItemDTO.Lv >= GetWeaponMaxLvByQuality(weaponItemDTO))
            {
                return false;
            }

            weaponItemDTO.Lv++;
            // Null-conditional calls skip the gift pack check when either manager is not set.
            Global.gApp.gSystemMgr?.gTriggerGiftPackMgr?.CheckWeaponLvUp(weaponItemDTO);

            SaveLocalData();
            // Broadcasts follow the save, so listeners read the new level from the stored list.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponLvUp);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.UPWEAPONLVCOUNT, 1);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WEAPON_MAX_LVL, 1));
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.ASSIGN_WEAPON_LV, 1));
            return true;
        }

        /// <summary>
        /// 武器是否可升级
        /// </summary>
        public bool WeaponCanLvlUp(DYWeaponItemDTO weaponItemDTO)
        {
            // Same cap test as WeaponLvUp, then the cost to leave the current level. itemCost
            // holds id,count pairs: [101, 5, 102, 3] needs 5 of item 101 and 3 of item 102, and
            // the first shortfall returns false.
            if (CheckWeaponLvUpState(weaponItemDTO) != 1)
            {
                return false;
            }

            // The row is keyed by the current level, not the next one; row L holds the cost of
            // going from L to L+1, which is how GetWeaponResetReturnItems reads it too.
            DYWeaponLevelItem weaponLevelItemCfg = Global.gApp.gGameData.WeaponLevel.Get(weaponItemDTO.Lv);

            if (weaponLevelItemCfg.goldCost > 0)
            {
                DYItemDTO goldCostDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, weaponLevelItemCfg.goldCost, 2);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(goldCostDto))
                {
                    return false;
                }
            }

            if (weaponLevelItemCfg.itemCost.Length > 0)
            {
                // An odd-length cost list has an id without a count and is treated as
                // unaffordable.
                if (weaponLevelItemCfg.itemCost.Length % 2 == 0)
                {
                    for (int i = 0; i < weaponLevelItemCfg.itemCost.Length; i += 2)
                    {
                        DYItemDTO itemDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(weaponLevelItemCfg.itemCost[i]), weaponLevelItemCfg.itemCost[i + 1], 2);
                        if (!Global.gApp.gGameItemFactory.CanReduceItem(itemDto))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Same cost checks as WeaponCanLvlUp, but the cap is WeaponMaxLv, the WeaponLevel row
        /// count, not the quality's LvLimit, so a weapon at its quality cap can still pass here.
        /// </summary>
        public bool WeaponCanLvlUpByEnoughItem(DYWeaponItemDTO weaponItemDTO)
        {
            if (weaponItemDTO.Lv >= WeaponMaxLv)
            {
                return false;
            }

            DYWeaponLevelItem weaponLevelItemCfg = Global.gApp.gGameData.WeaponLevel.Get(weaponItemDTO.Lv);

            if (weaponLevelItemCfg.goldCost > 0)
            {
                DYItemDTO goldCostDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, weaponLevelItemCfg.goldCost, 2);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(goldCostDto))
                {
                    return false;
                }
            }

            if (weaponLevelItemCfg.itemCost.Length > 0)
            {
                if (weaponLevelItemCfg.itemCost.Length % 2 == 0)
                {
                    for (int i = 0; i < weaponLevelItemCfg.itemCost.Length; i += 2)
                    {
                        DYItemDTO itemDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(weaponLevelItemCfg.itemCost[i]), weaponLevelItemCfg.itemCost[i + 1], 2);
                        if (!Global.gApp.gGameItemFactory.CanReduceItem(itemDto))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 武器传承
        /// </summary>
        public bool WeaponInherit(DYWeaponItemDTO fatherItemDTO, DYWeaponItemDTO sonItemDTO)
        {
            // The son takes the father's level only when the father's is higher, clamped to the
            // son's quality cap: father Lv 40, son Lv 10 and a cap of 30 give Lv 30. The father is
            // not changed.
            if (sonItemDTO.Lv < fatherItemDTO.Lv)
            {
                sonItemDTO.Lv = Mathf.Min(fatherItemDTO.Lv, GetWeaponMaxLvByQuality(sonItemDTO.GetQuality()));
            }

            // State 1 is set whether or not the level changed.
            sonItemDTO.State = 1;
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponDataChange);

            return true;
        }

        /// <summary>
        /// 武器解锁
        /// </summary>
        public bool WeaponActivate(DYWeaponItemDTO weaponItemDTO)
        {
            // Sets level 1 and state 1 whatever the current values; state 0 is what
            // CheckWaitWeaponUnlock counts as waiting.
            weaponItemDTO.Lv = 1;
            weaponItemDTO.State = 1;

            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponDataChange);
            return true;
        }

        /// <summary>
        /// 检测武器品质提升状态
        /// </summary>
        public int CheckWeaponQualityLvUpState(DYWeaponItemDTO weaponItemDTO)
        {
            // 2 when the quality has reached the WeaponRank row count, otherwise 1; costs are
            // checked in WeaponCanQualityLvUp.
            if (weaponItemDTO.GetQuality() >= WeaponMaxQualityLv)
            {
                return 2;
            }

            return 1;
        }

        public bool WeaponQualityLvUp(int weaponId)
        {
            // Unknown id or maximum quality returns false; no item is reduced here.
            DYWeaponItemDTO weaponItemDTO = GetItemById(weaponId);
            if (weaponItemDTO == null)
            {
                return false;
            }

            if (weaponItemDTO.GetQuality() >= WeaponMaxQualityLv)
            {
                return false;
            }

            // Raises the stored NewQuality by one; the cap above is tested through GetQuality().
            weaponItemDTO.NewQuality++;

            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponQualityLvUp);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WEAPON_MAX_QUALITY, 1));

            // Logged after the change, so the new quality is reported.
            MELVILIX.SDK.DYThinkingLog.UpdateWeaponUp(weaponItemDTO.Id, weaponItemDTO.GetQuality());
            return true;
        }

        /// <summary>
        /// 武器是否可品质提升
        /// </summary>
        // 1 可提升，2 已达最高品质，3 道具不足
        public int WeaponCanQualityLvUp(DYWeaponItemDTO weaponItemDTO)
        {
            // A maximum-quality weapon returns 2 before any cost lookup.
            int lvUpState = CheckWeaponQualityLvUpState(weaponItemDTO);
            if (lvUpState != 1)
            {
                return lvUpState;
            }

            // Cost row is keyed by the current quality, the cost of the next step.
            DYWeaponRankItem weaponRankItemCfg = Global.gApp.gGameData.WeaponRank.Get(weaponItemDTO.GetQuality());

            // The weapon's ItemDataN row decides the cost list: rank 2 or above uses sQuaItemCost
            // instead of itemCost.
            DYItemItem ItemItemData = Global.gApp.gGameData.ItemDataN.Get(weaponItemDTO.Id);
            double[] curItemCost = weaponRankItemCfg.itemCost;
            if (ItemItemData.rank >= 2)
            {
                curItemCost = weaponRankItemCfg.sQuaItemCost;   // 升阶材料强化
            }

            if (curItemCost.Length > 0)
            {
                // Pairs are checked as in WeaponCanLvlUp; an odd length or any shortfall returns
                // 3.
                if (curItemCost.Length % 2 == 0)
                {
                    for (int i = 0; i < curItemCost.Length; i += 2)
                    {
                        DYItemDTO itemDto = DYItemDTO.GetItemDto(EZMath.IDDoubleToInt(curItemCost[i]), curItemCost[i + 1], 5);
                        if (!Global.gApp.gGameItemFactory.CanReduceItem(itemDto))
                        {
                            return 3;
                        }
                    }
                }
                else
                {
                    return 3;
                }
            }
            return 1;
        }


        /// <summary>
        /// Resettable only when the level is above 1 or the quality is above the item's base qua,
        /// which is the case where GetWeaponResetReturnItems has anything to add up.
        /// </summary>
        public bool IsCanWeaponReset(DYWeaponItemDTO weaponItemDTO)
        {
            DYItemItem ItemItemData = Global.gApp.gGameData.ItemDataN.Get(weaponItemDTO.Id);
            return weaponItemDTO.Lv > 1 || weaponItemDTO.GetQuality() > ItemItemData.qua;
        }

        /// <summary>
        /// Adds up the WeaponLevel costs for levels 1 to Lv-1 and the WeaponRank costs from base
        /// qua to the current quality minus one. Lv 4 sums level rows 1, 2 and 3; base qua 2 and
        /// quality 4 sum rank rows 2 and 3. Equal item ids are merged into one total.
        /// </summary>
        public Dictionary<int, double> GetWeaponResetReturnItems(DYWeaponItemDTO weaponItemDTO)
        {
            Dictionary<int, double> returnItems = new Dictionary<int, double>();
            for (int i = 1; i < weaponItemDTO.Lv; i++)
            {
                DYWeaponLevelItem weaponLevelItemCfg = Global.gApp.gGameData.WeaponLevel.Get(i);

                if (weaponLevelItemCfg.goldCost > 0)
                {
                    AddReturnItems(DYSpecialItemIdConstVal.GOLD, weaponLevelItemCfg.goldCost);
                }

                if (weaponLevelItemCfg.itemCost.Length > 0)
                {
                    for (int j = 0; j < weaponLevelItemCfg.itemCost.Length; j += 2)
                    {
                        AddReturnItems(EZMath.IDDoubleToInt(weaponLevelItemCfg.itemCost[j]), weaponLevelItemCfg.itemCost[j + 1]);
                    }
                }
            }

            DYItemItem ItemItemData = Global.gApp.gGameData.ItemDataN.Get(weaponItemDTO.Id);
            for (int i = ItemItemData.qua; i < weaponItemDTO.GetQuality(); i++)
            {
                DYWeaponRankItem weaponRankItemCfg = Global.gApp.gGameData.WeaponRank.Get(i);
                double[] curItemCost = weaponRankItemCfg.itemCost;
                // Chooses the cost list the same way as WeaponCanQualityLvUp, so the refund
                // matches what the rank steps require.
                if (ItemItemData.rank >= 2)
                {
                    curItemCost = weaponRankItemCfg.sQuaItemCost;   // 升阶材料强化
                }

                if (curItemCost.Length > 0)
                {
                    for (int j = 0; j < curItemCost.Length; j += 2)
                    {
                        AddReturnItems(EZMath.IDDoubleToInt(curItemCost[j]), curItemCost[j + 1]);
                    }
                }
            }

            return returnItems;

            // Local function that writes to the returnItems dictionary of the enclosing call.
            void AddReturnItems(int itemId, double itemCount)
            {
                if (returnItems.ContainsKey(itemId))
                {
                    returnItems[itemId] += itemCount;
                }
                else
                {
                    returnItems.Add(itemId, itemCount);
                }
            }
        }

        public bool WeaponResetReturnItems(int weaponId)
        {
            // Unknown ids are not handled before IsCanWeaponReset reads the entry.
            DYWeaponItemDTO weaponItemDTO = GetItemById(weaponId);

            if (!IsCanWeaponReset(weaponItemDTO))
            {
                return false;
            }

            // The refund is computed before Lv and NewQuality are reset, because
            // GetWeaponResetReturnItems reads the current level and quality; swapping the order
            // would refund nothing.
            var weaponResetReturnItems = GetWeaponResetReturnItems(weaponItemDTO);
            DYItemItem ItemItemData = Global.gApp.gGameData.ItemDataN.Get(weaponItemDTO.Id);
            // Level back to 1 and NewQuality back to the item's base qua, the starting point of a
            // newly added weapon.
            weaponItemDTO.Lv = 1;
            weaponItemDTO.NewQuality = ItemItemData.qua;

            SaveLocalData();

            List<DYItemDTO> showItems = new List<DYItemDTO>();
            foreach (var kv in weaponResetReturnItems)
            {
                // One DTO per summed item id, granted through the item factory and also listed for
                // the reward panel.
                DYItemDTO item = DYItemDTO.GetItemDto(kv.Key, kv.Value, 58);
                Global.gApp.gGameItemFactory.AddItem(item);
                showItems.Add(item);
            }

            CommonGetItemUI commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
            commonGetItemUI.ShowReward(showItems, null, 3119);

            // Broadcasts level, quality and data change so listeners for any of them refresh after
            // the reset.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponLvUp);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponQualityLvUp);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponDataChange);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.UPWEAPONLVCOUNT, 1);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WEAPON_MAX_LVL, 1));
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.ASSIGN_WEAPON_LV, 1));
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WEAPON_MAX_QUALITY, 1));


            return true;
        }

        /// <summary>
        /// Two migrations. Entries with an old Quality above 0 get NewQuality from
        /// QualityToNewQuality and Quality set to 0; a value beyond the list is left as it is but
        /// still causes a save. Then every held old item is removed in full and turned into the new
        /// item at its rate.
        /// </summary>
        private void CheckWeaponData()
        {
            bool isFixed = false;
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                DYWeaponItemDTO data = m_GameData.Datas[i];
                if (data.Quality > 0)
                {
                    isFixed = true;
                    if (data.Quality >= 1 && data.Quality <= QualityToNewQuality.Count)
                    {
                        data.NewQuality = QualityToNewQuality[data.Quality - 1];
                        data.Quality = 0;
                    }
                }
            }

            // One save after the loop, only when at least one entry had an old Quality.
            if (isFixed)
            {
                SaveLocalData();
            }

            double totalCount = 0;
            // Steps by 2 over id,rate pairs. Holding 7 of an item at rate 0.5 and 3 of another at
            // rate 2 gives 3.5 + 6 = 9.5.
            for (int i = 0; i < WeaponTransitionOldItem.Count; i += 2)
            {
                int oldItem = EZMath.IDDoubleToInt(WeaponTransitionOldItem[i]);
                double oldItemCount = Global.gApp.gGameItemFactory.GetItemCount(oldItem);
                if (oldItemCount > 0)
                {
                    DYItemDTO decItemDTO = DYItemDTO.GetItemDto(oldItem, oldItemCount, 55);
                    Global.gApp.gGameItemFactory.ReduceItem(decItemDTO);
                    totalCount += oldItemCount * WeaponTransitionOldItem[i + 1];
                }
            }

            if (totalCount > 0)
            {
                // The total is rounded up: 9.5 grants 10 new items, and WeaponItemTransitionCount
                // is set to 10, replacing any earlier value.
                DYItemDTO decItemDTO = DYItemDTO.GetItemDto(WeaponTransitionNewItem, Mathf.CeilToInt((float)totalCount), 55);
                Global.gApp.gGameItemFactory.AddItem(decItemDTO);
                m_GameData.WeaponItemTransitionCount = Mathf.CeilToInt((float)totalCount);
                SaveLocalData();
            }
        }

        /// <summary>
        /// Returns at once when the id is already owned. Each added entry starts at the item's base
        /// qua with the given level and state and broadcasts its own messages; ids without an
        /// ItemDataN row add nothing, though the list is still saved.
        /// </summary>
        public void AddItem(int itemId, int lv, double count, int state)
        {
            if (GetItemById(itemId) != null)
            {
                return;
            }

            for (int i = 0; i < count; i++)
            {
                DYItemItem ItemItemData = Global.gApp.gGameData.ItemDataN.Get(itemId);
                if (ItemItemData != null)
                {
                    DYWeaponItemDTO itemDTO = new DYWeaponItemDTO(itemId, lv, ItemItemData.qua);
                    itemDTO.State = state;
                    m_GameData.Datas.Add(itemDTO);
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WEAPON_MAX_QUALITY, 1));
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponDataChange);
                }
            }

            SaveLocalData();
        }

        /// <summary>
        /// Level 1 and state 0, so the new weapon counts as waiting in CheckWaitWeaponUnlock until
        /// WeaponActivate or WeaponInherit sets state 1.
        /// </summary>
        public bool AddItem(int itemId)
        {
            AddItem(itemId, 1, 1, 0);
            return true;
        }

        /// <summary>
        /// Removal is by reference; the list is saved whether or not the entry was found.
        /// </summary>
        public bool RemoveItem(DYWeaponItemDTO weaponItemDTO)
        {
            bool ret = m_GameData.Datas.Remove(weaponItemDTO);
            SaveLocalData();
            return ret;
        }

        /// <summary>
        /// Returns the first entry with the id, or null.
        /// </summary>
        public DYWeaponItemDTO GetItemById(int weaponId)
        {
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                if (m_GameData.Datas[i].Id == weaponId)
                {
                    return m_GameData.Datas[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 获取武器攻击力（包括品阶加成）
        /// </summary>
        public double GetWeaponAndQuaAtk(DYWeaponItemDTO weaponItemDTO)
        {
            // Uses the owned entry's quality and level with the weapon's config row.
            DYWeaponCfgItem weaponCfgItem = Global.gApp.gGameData.WeaponData.Get(weaponItemDTO.Id);
            return GetWeaponAtk(weaponCfgItem, weaponItemDTO.GetQuality(), weaponItemDTO.Lv);
        }


        /// <summary>
        /// 获取武器攻击力（包括品阶加成）
        /// </summary>
        /// <param name="weaponCfgItem"></param>
        /// <param name="qua">第几阶</param>
        /// <param name="lv">武器等级</param>
        public double GetWeaponAtk(DYWeaponCfgItem weaponCfgItem,int qua,int lv)
        {
            // Attack is the level damage plus the rank bonus, passed to CommonAttrCalculate with
            // the other arguments 0. Level damage is the WeaponLevel row for lv read through
            // reflection under the property named by the config's weaponLevel field; the bonus is
            // weapon[0], or sQuaWeapon[0] for items of rank 2 or above. A null config, an empty
            // property name or a missing level row returns 0, logging the last two.
            DYWeaponLevelItem weaponLevelItemCfg = Global.gApp.gGameData.WeaponLevel.Get(lv);

            if (weaponCfgItem == null)
            {
                return 0;
            }

            if (weaponCfgItem.weaponLevel == string.Empty)
            {
                Debug.LogError($"GetWeaponAtk  weaponLevel == null {weaponCfgItem.id.ToString()}");
                return 0;
            }

            if (weaponLevelItemCfg == null)
            {
                Debug.LogError($"GetWeaponAtk  weaponLevelItemCfg == null {weaponCfgItem.id.ToString()} lv  ={lv.ToString()}");
                return 0;
            }
            DYItemItem ItemItemData = Global.gApp.gGameData.ItemDataN.Get(weaponCfgItem.id);

            double levelDamage = ReflectionUtil.GetValueByProperty<DYWeaponLevelItem, double>(weaponCfgItem.weaponLevel, weaponLevelItemCfg);
            DYWeaponRankItem weaponRankItemCfg = Global.gApp.gGameData.WeaponRank.Get(qua);
            return AttrCalcUtils.CommonAttrCalculate(levelDamage + (ItemItemData.rank >= 2 ? weaponRankItemCfg.sQuaWeapon[0] : weaponRankItemCfg.weapon[0]), 0, 0, 0);
        }

        /// <summary>
        /// 检查当前是否有武器等级提升或品阶提升
        /// </summary>
        public bool CheckWhetherThereWeaponCanLvlUp()
        {
            // Only the equipped weapon is checked; true when either a level or a quality step is
            // affordable.
            DYWeaponItemDTO weaponItemDTO = GetEquipWeapon();
            if (weaponItemDTO == null)
            {
                return false;
            }

            if (WeaponCanLvlUp(weaponItemDTO))
            {
                return true;
            }

            if (WeaponCanQualityLvUp(weaponItemDTO) == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查是否存在待解锁武器
        /// </summary>
        public bool CheckWaitWeaponUnlock()
        {
            // True as soon as one entry has state 0.
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                if (m_GameData.Datas[i].State == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first entry with the highest Lv wins, since later ties do not replace it; an empty
        /// list gives null.
        /// </summary>
        public DYWeaponItemDTO GetMaxLevelWeaponToDTO()
        {
            DYWeaponItemDTO weaponItemDTO = null;
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                if (weaponItemDTO == null || m_GameData.Datas[i].Lv > weaponItemDTO.Lv)
                {
                    weaponItemDTO = m_GameData.Datas[i];
                }
            }

            return weaponItemDTO;
        }

        public int GetMaxLevelWeaponToInt()
        {
            // Starts at 1, so an empty list or all level-1 weapons gives 1.
            int lvMax = 1;
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                if (m_GameData.Datas[i].Lv > lvMax)
                {
                    lvMax = m_GameData.Datas[i].Lv;
                }
            }
            return lvMax;
        }

        public int GetMaxQualityWeaponToInt()
        {
            // Starts at 1 like GetMaxLevelWeaponToInt, so an empty list gives 1.
            int quaMax = 1;
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                if (m_GameData.Datas[i].GetQuality() > quaMax)
                {
                    quaMax = m_GameData.Datas[i].GetQuality();
                }
            }
            return quaMax;
        }

        /// <summary>
        /// Weapons whose unlock[0] equals PASS_INDEX, optionally leaving out those already owned,
        /// sorted ascending by unlock[1] as an int.
        /// </summary>
        public List<DYWeaponCfgItem> GetPassUnlockWeapons(bool isNotObtained = false)
        {
            var unlockers = new List<DYWeaponCfgItem>();
            for (int i = 0; i < Global.gApp.gGameData.WeaponData.items.Length; i++)
            {
                var one = Global.gApp.gGameData.WeaponData.items[i];
                if (isNotObtained && GetItemCount(one.id) > 0)
                    continue;
                if (one.unlock[0] != DYFilterTypeConstVal.PASS_INDEX)
                    continue;
                unlockers.Add(one);
            }

            unlockers.Sort((DYWeaponCfgItem a, DYWeaponCfgItem b) =>
            {
                // Ascending order through subtraction of the two int values.
                return EZMath.IDFloatToInt(a.unlock[1]) - EZMath.IDFloatToInt(b.unlock[1]);
            });

            return unlockers;
        }

        public int GetCurPassUnlockWeaponId()
        {
            // Read-once: the stored id is returned and the field goes back to -1, so a second call
            // gives -1 until another pass unlock.
            int curPassUnlockWeaponId = this.m_CurPassUnlockWeaponId;
            this.m_CurPassUnlockWeaponId = -1;
            return curPassUnlockWeaponId;
        }

        /// <summary>
        /// 武器词条Id
        /// </summary>
        public static List<int> GetWeaponAllCiTiao(int wepaonId)
        {
            List<int> wepaonIds = new List<int>();
            var wepaonData = wepaonId;
            var wepaonCfgData = Global.gApp.gGameData.WeaponData.Get(wepaonData);

            // Always checks skillqua3 to skillqua6, whatever quality the weapon has, and for each
            // array whose first value is 2 adds RankId.FromQuality(i) for the index, not the
            // array's second value as GetEquipWeaponCiTiao does.
            for (int i = 3; i < 7; i++)
            {
                var fVals = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>($"skillqua{i}", wepaonCfgData);
                if (fVals.Length == 0) continue;
                if (fVals[0] != 2) continue;
                wepaonIds.Add(RankId.FromQuality(i));
            }

            return wepaonIds;
        }


        /// <summary>
        /// 计算装备武器对角色属性的加成
        /// </summary>
        /// <param name="attrAddition"></param>
        public static void CalcAttr(AttrAddition attrAddition)
        {
            // Returns early when the weapon manager is not set. Adds the level damage as
            // AttackBase, then the rank row's [0] as AttackBase and [1] as AttackBaseRatio when
            // [0] is positive, using sQuaWeapon for items of rank 2 or above and weapon otherwise.
            var weaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            if (weaponMgr == null)
                return;

            DYWeaponItemDTO equipWeaponData = weaponMgr.GetEquipWeapon();
            var equipWeapon = Global.gApp.gGameData.WeaponData.Get(equipWeaponData.Id);
            var weaponRankDataItem = Global.gApp.gGameData.WeaponRank.Get(equipWeaponData.GetQuality());
            var weaponLevelItemCfg = Global.gApp.gGameData.WeaponLevel.Get(equipWeaponData.Lv);
            DYItemItem itemData = Global.gApp.gGameData.ItemDataN.Get(equipWeaponData.Id);
            double levelDamage = ReflectionUtil.GetValueByProperty<DYWeaponLevelItem, double>(equipWeapon.weaponLevel, weaponLevelItemCfg);

            attrAddition.PlusAttr(AttrType.AttackBase, levelDamage);
            if (itemData.rank >= 2)
            {
                if (weaponRankDataItem.sQuaWeapon[0] > 0)
                {
                    attrAddition.PlusAttr(AttrType.AttackBase, weaponRankDataItem.sQuaWeapon[0]);
                }

                if (weaponRankDataItem.sQuaWeapon[0] > 0)
                {
                    attrAddition.PlusAttr(AttrType.AttackBaseRatio, weaponRankDataItem.sQuaWeapon[1]);
                }
            }
            else
            {
                if (weaponRankDataItem.weapon[0] > 0)
                {
                    attrAddition.PlusAttr(AttrType.AttackBase, weaponRankDataItem.weapon[0]);
                }

                if (weaponRankDataItem.weapon[0] > 0)
                {
                    attrAddition.PlusAttr(AttrType.AttackBaseRatio, weaponRankDataItem.weapon[1]);
                }
            }

            // Only skillqua arrays whose first value is 1 apply here: the second value is the
            // attribute type and the third the amount; value 2 marks the entries read by
            // GetEquipWeaponCiTiao.
            for (int i = 3; i <= equipWeaponData.GetUIShowQuality(); i++)
            {
                var fVals = ReflectionUtil.GetValueByProperty<DYWeaponCfgItem, float[]>($"skillqua{i}", equipWeapon);
                if (fVals.Length == 0) continue;
                if (fVals[0] != 1) continue;
                attrAddition.PlusAttr((AttrType)EZMath.IDFloatToInt(fVals[1]), fVals[2]);
            }
        }

        private void OnPassedMainPass()
        {
            Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();

            // For each pass-unlocked weapon not yet owned whose unlock array passes the filter,
            // adds it with state 0 and records its id; when several unlock in one pass only the
            // last id remains in m_CurPassUnlockWeaponId.
            for (int i = 0; i < Global.gApp.gGameData.WeaponData.items.Length; i++)
            {
                var one = Global.gApp.gGameData.WeaponData.items[i];
                if (one.unlock[0] != DYFilterTypeConstVal.PASS_INDEX)
                    continue;

                if (GetItemById(one.id) != null)
                {
                    continue;
                }

                if (Global.gApp.gFilterFactory.Filter(one.unlock))
                {
                    m_CurPassUnlockWeaponId = one.id;
                    AddItem(one.id);
                }
            }
        }

        /// <summary>
        /// 装备武器升级属性道具
        /// </summary>
        public bool CheckNowWeaponNeedWeaponUpgradeProp(List<DYItemDTO> itemDTOs)
        {
            // Answers whether spending the given items would leave the equipped weapon short of
            // its current quality cost. Only items of showtype WeaponQuality count; the cost list
            // is itemCost for a sameItem rank of 1, sQuaItemCost for 2, and empty otherwise. Cost
            // 10 of an item, 12 held and 5 given: 12 - 5 = 7 < 10, so true. At maximum quality it
            // is always false.
            bool flag = false;
            DYWeaponItemDTO weaponItemDTO = this.GetEquipWeapon();

            DYWeaponRankItem weaponRankItemCfg = Global.gApp.gGameData.WeaponRank.Get(weaponItemDTO.GetQuality());
            if (weaponItemDTO.GetQuality() < WeaponMaxQualityLv)
            {
                foreach (var value in itemDTOs)
                {
                    var itemData = Global.gApp.gGameData.ItemDataN.Get(value.itemId);
                    if (itemData.showtype == DYItemTypeConstVal.WeaponQuality)
                    {
                        var curItemCost = new double[] { };

                        var WeaponCfgItem = Global.gApp.gGameData.WeaponData.Get(weaponItemDTO.Id);
                        DYItemItem itemRank = Global.gApp.gGameData.ItemDataN.Get(WeaponCfgItem.sameItem);
                        if (itemRank.rank == 1)
                        {
                            curItemCost = weaponRankItemCfg.itemCost;
                        }
                        else if (itemRank.rank == 2)
                        {
                            curItemCost = weaponRankItemCfg.sQuaItemCost; // 升阶材料强化
                        }

                        for (int i = 0; i < curItemCost.Length; i += 2)
                        {
                            if (curItemCost[i] == itemData.id)
                            {
                                //当前有不满足的升级材料
                                if (Global.gApp.gGameItemFactory.GetItemCount(itemData.id) - value.num < curItemCost[i + 1])
                                {
                                    flag = true;
                                }
                            }
                        }
                    }
                }
            }
            return flag;
        }

        public double GetItemCount(int itemId)
        {
            // Counts entries with the id; AddItem's early return keeps this at 0 or 1 for ids
            // added through it.
            double itemCount = 0;
            for (int i = 0; i < m_GameData.Datas.Count; i++)
            {
                if (m_GameData.Datas[i].Id == itemId)
                {
                    itemCount++;
                }
            }
            return itemCount;
        }

        public bool AddItem(DYItemDTO itemDTO)
        {
            // Adds at level 1 and state 0, passing the DTO's num as the count.
            AddItem(itemDTO.itemId,1,itemDTO.num,0);
            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            return false;
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            double itemCount = GetItemCount(itemDTO.itemId);
            // A negative num, or more than the owned count, fails; a num of 0 passes.
            if (itemDTO.num < 0 || itemCount < itemDTO.num)
            {
                return false;
            }

            return true;
        }
    }
}
