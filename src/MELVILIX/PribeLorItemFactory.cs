/*
 * Routes item adds, removals and counts to the manager registered for each item's show type,
 * looked up through the item data table. After a successful change it logs the DTO and broadcasts
 * the matching change message with the item id and new count. AddItem also opens drop packs: for
 * each unit it rolls the drop table and feeds each dropped item back through the global factory,
 * so nested packs open in turn. The constructor reads the system managers from the global app, so
 * they must already exist when the factory is created.
 */
using MELVILIX.DataMgr;
using MELVILIX.SDK;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class PribeLorItemFactory
    {
        /// <summary>
        /// Keys are item show types, not item ids. Each key maps to the manager that stores that
        /// kind of item.
        /// </summary>
        public Dictionary<int, IItemFactoryStrategy> m_ItemStrategyMap = new Dictionary<int, IItemFactoryStrategy>();
        /// <summary>
        /// Show types whose changes are broadcast; any show type not listed changes silently.
        /// </summary>
        public Dictionary<int, int> m_ItemChangeMsg = new Dictionary<int, int>();

        public PribeLorItemFactory()
        {
            DYSystemMgr gSys = Global.gApp.gSystemMgr;
            m_ItemStrategyMap.Add(1101, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1102, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(6001, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1001, gSys.gWeaponMgr);
            m_ItemStrategyMap.Add(2001, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1103, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1104, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1106, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1105, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(3001, gSys.gMonthCardMgr);
            m_ItemStrategyMap.Add(1002, gSys.gEquipMgr);
            m_ItemStrategyMap.Add(1003, gSys.gRobotMgr);
            m_ItemStrategyMap.Add(9999, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1004, gSys.gHeroMgr);
            m_ItemStrategyMap.Add(1107, gSys.gPhysicalPowerMgr);
            m_ItemStrategyMap.Add(4001, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(5001, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1009, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1008, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1108, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(5002, gSys.gCommonItemMgr);
            m_ItemStrategyMap.Add(1109, gSys.gCommonItemMgr);

            // Show type 9998 gets its own DYChargeItemMgr instance instead of a shared system
            // manager.
            DYChargeItemMgr item = new DYChargeItemMgr();
            m_ItemStrategyMap.Add(9998, item);

            m_ItemChangeMsg.Add(1101, MsgIds.GoldChanged);
            m_ItemChangeMsg.Add(1102, MsgIds.DiamondChanged);
            m_ItemChangeMsg.Add(1104, MsgIds.EquipTicketsChanged);
            m_ItemChangeMsg.Add(1103, MsgIds.WeaponUpgradePropTicketsChanged);
            m_ItemChangeMsg.Add(1105, MsgIds.HeroDrawTicketsChanged);
            m_ItemChangeMsg.Add(1107, MsgIds.EnergyChanged);
            m_ItemChangeMsg.Add(1109, MsgIds.RobotTicketChanged);
        }

        public double GetItemCount(int itemId)
        {
            DYItemItem item = GetItemConfig(itemId);
            if (item == null) return 0;

            // A missing data row gives 0 instead of an error.
            return GetFactory(item.showtype).GetItemCount(itemId);
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            DYItemItem item = GetItemConfig(itemDTO.itemId);
            if (item == null) return false;
            return GetFactory(item.showtype).CanReduceItem(itemDTO);
        }

        /// <param name="realityItems">实际获得的道具id和数量</param>
        public bool AddItem(DYItemDTO itemDTO, List<DYItemDTO> realityItems = null,bool isDropGoldCount = false)
        {
            // Zero or negative amounts are rejected before any lookup.
            if (itemDTO.num <= 0) return false;

            DYItemItem item = GetItemConfig(itemDTO.itemId);
            if (item == null) return false;
            // Records the count before the add; it is overwritten with the new count once the add
            // completes.
            itemDTO.after = GetFactory(item.showtype).GetItemCount(itemDTO.itemId);

            // 掉落包类型
            if (item.bagshow == 0 && item.dropID != null && item.dropID.Length > 0)
            {
                //一次循环开一个掉落包，总共可能开了 传进来的物品数量个掉落包，但是一个掉落包内可以有多个物品
                for (int i = 0; i < itemDTO.num; i++)
                {
                    // Opens one pack per loop, and a single pack can yield several items.
                    List<DropInfo> drop = DYDropMgr.NormalDrop(item.dropID);
                    for (int j = 0; j < drop.Count; j++)
                    {
                        //单个物品
                        DYItemItem dropItem = GetItemConfig(drop[j].DropItem);
                        DYItemDTO tempDto = DYItemDTO.CreateItemDto(drop[j].DropItem, drop[j].DropCount, itemDTO.type);

                       
                        // 设置为兼容掉落金币加成
                        if (item.showtype == DYItemTypeConstVal.GoldBox)
                        {
                            Global.gApp.gGameItemFactory.AddItem(tempDto, realityItems, true);
                        }
                        else
                        {
                            Global.gApp.gGameItemFactory.AddItem(tempDto, realityItems, false);
                        }
                        if (m_ItemChangeMsg.ContainsKey(dropItem.showtype))
                        {
                            Global.gApp.gMsgDispatcher.Broadcast(m_ItemChangeMsg[dropItem.showtype], tempDto.itemId, tempDto.after);
                        }
                    }
                    // The pack reports success if any roll produced at least one item.
                    itemDTO.result = itemDTO.result || drop.Count > 0;
                }
                // The pack itself is never stored and never added to realityItems; only its
                // contents are, through the recursive calls.
                return itemDTO.result;
            }

            if (realityItems != null)
            {
                // The DTO is recorded before the gold adjustment below runs.
                realityItems.Add(itemDTO);
            }

            if (isDropGoldCount)
            {
                // Replaces the requested amount with the DropGoldCount result, so the strategy,
                // the log and listeners all see the adjusted number.
                itemDTO.num = (double)DYDropMgr.DropGoldCount(itemDTO.itemId, itemDTO.num);
            }

            bool result = GetFactory(item.showtype).AddItem(itemDTO);
            itemDTO.result = result;
            // Read after the strategy call, so listeners receive the new total.
            itemDTO.after = GetFactory(item.showtype).GetItemCount(itemDTO.itemId);

            if (result)
            {
                DYThinkingLog.AddItem(itemDTO);
            }

            if (result && m_ItemChangeMsg.ContainsKey(item.showtype))
            {
                Global.gApp.gMsgDispatcher.Broadcast(m_ItemChangeMsg[item.showtype], itemDTO.itemId, itemDTO.after);
            }
            return result;
        }

        public bool AddItemWithOutDrop(DYItemDTO itemDTO)
        {
            // Same as AddItem's direct path, but packs are not opened and there is no gold
            // adjustment or realityItems list.
            if (itemDTO.num <= 0) return false;

            DYItemItem item = GetItemConfig(itemDTO.itemId);
            if (item == null) return false;
            itemDTO.after = GetFactory(item.showtype).GetItemCount(itemDTO.itemId);
            bool result = GetFactory(item.showtype).AddItem(itemDTO);
            itemDTO.result = result;
            itemDTO.after = GetFactory(item.showtype).GetItemCount(itemDTO.itemId);

            if (result)
            {
                DYThinkingLog.AddItem(itemDTO);
            }

            if (result && m_ItemChangeMsg.ContainsKey(item.showtype))
            {
                Global.gApp.gMsgDispatcher.Broadcast(m_ItemChangeMsg[item.showtype], itemDTO.itemId, itemDTO.after);
            }
            return result;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            // Only a zero amount is rejected here; unlike AddItem, a negative amount reaches the
            // strategy as given.
            if (System.Math.Abs(itemDTO.num) <= 0) return false;
            // There is no null check on the row here, unlike AddItem.
            DYItemItem item = GetItemConfig(itemDTO.itemId);
            bool result = GetFactory(item.showtype).ReduceItem(itemDTO);
            // After the strategy runs, the amount is made non-negative, so the log and listeners
            // see a positive quantity.
            itemDTO.num = System.Math.Abs(itemDTO.num);
            itemDTO.result = result;
            itemDTO.after = GetFactory(item.showtype).GetItemCount(itemDTO.itemId);
            
            if (result)
            {
                DYThinkingLog.ReduceItem(itemDTO);
            }

            if (result && m_ItemChangeMsg.ContainsKey(item.showtype))
            {
                Global.gApp.gMsgDispatcher.Broadcast(m_ItemChangeMsg[item.showtype], itemDTO.itemId, itemDTO.after);
            }
            return result;
        }

        private DYItemItem GetItemConfig(int itemId)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            // A missing row is logged and null is returned, which each public caller turns into 0
            // or false.
            if (itemItem == null)
            {
                Debug.LogError("找不到对应的物品 表" + itemId);
                return null;
            }

            if (GetFactory(itemItem.showtype) == null)
            {
                Debug.LogError(itemId);
                Debug.LogError("找不到对应的物品 Filter" + itemId);
            }
            return itemItem;
        }

        private IItemFactoryStrategy GetFactory(int showType)
        {
            // Uses the dictionary indexer, which throws KeyNotFoundException for a show type that
            // has not been registered.
            return m_ItemStrategyMap[showType];
        }
    }
}
