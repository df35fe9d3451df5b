/*
 * Stores ordinary item counts, keyed by item id as a string in the saved "commonitem" data, and
 * lists them for the bag and item screens. AddItem is the single write path for gains and losses:
 * it saves, broadcasts the old and new count, feeds gold and diamond gains into the filter totals
 * and tells the bag manager. ReduceItem checks the balance first, then reuses AddItem with a
 * negated amount. Init converts the data from version 1 to 2, merging item 2102 into 2103, and
 * keeps the added amount in PlayerPrefs so it can be shown again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
     public class DYCommonItemMgr : DYBaseDataMgr<DYCommonItemDTO>,IItemFactoryStrategy
    {

        public override void LoadLocalData()
        {
            LoadFileImp("commonitem");
        }

        public override void InitDataImp()
        { 
            // Conversion runs through DataVersionConvertImpl; once the data reads as version 2 the
            // stored result is queued again for display.
            DataVersionConvert(1, 2);
            
            if (GetDataVer() == 2)
            {
                NoticeConvertResult();
            }
        }

        protected override void DataVersionConvertImpl(int version)
        {
            // Only the step to version 2 changes data: it adds three times the 2103 count plus the
            // whole 2102 count onto 2103 and empties 2102. With 10 of 2103 and 4 of 2102 the add
            // is 34, 2102 becomes 0 and 2103 becomes 44.
            if (version == 2)
            {
                ItemChangeEvent itemChangeEvent = new ItemChangeEvent();

                double oldGoldTichetCount = GetItemCount(2103);
                double goldAddCount = 0d;
                if (oldGoldTichetCount > 0d)
                {
                    goldAddCount += oldGoldTichetCount * 3d;
                }
                
                double oldAllGoldTichetCount = GetItemCount(2102);
                if (oldAllGoldTichetCount > 0d)
                {
                    goldAddCount += oldAllGoldTichetCount;
                    SetItemCount(2102, 0d);
                }

                if (goldAddCount > 0d)
                {
                    double oldGoldCount =  GetItemCount(2103);
                    SetItemCount(2103, oldGoldCount + goldAddCount);
                    itemChangeEvent.PushItem(2103, goldAddCount);
                    // The added amount, cast to int, and the flag are kept in PlayerPrefs so
                    // NoticeConvertResult can show the same amount later.
                    PlayerPrefs.SetInt("item_change_flag_count", (int)goldAddCount);
                    Global.gApp.gDelayEvent.PushEvent(itemChangeEvent);
                    MarkChangeFlag(true);
                }
            }
        }

        /// <summary>
        /// While the PlayerPrefs flag reads 1, queues an item-change event for 2103 with the stored
        /// amount, which is 0 if its key is missing.
        /// </summary>
        private void NoticeConvertResult()
        {
            if (GetChangeFlag())
            {
                ItemChangeEvent itemChangeEvent = new ItemChangeEvent();
                int oldAllGoldTichetCount = PlayerPrefs.GetInt("item_change_flag_count"	, 0);
                itemChangeEvent.PushItem(2103, oldAllGoldTichetCount);
                if (itemChangeEvent.GetResult().Count > 0)
                {
                    Global.gApp.gDelayEvent.PushEvent(itemChangeEvent);
                }
            }
        }

        private bool GetChangeFlag()
        {
            return PlayerPrefs.GetInt("item_change_flag", 0) == 1;
        }

        public void MarkChangeFlag(bool val)
        {
            // Saved at once so the flag persists even if the app stops before PlayerPrefs would
            // otherwise be written.
            PlayerPrefs.SetInt("item_change_flag", val ? 1 : 0);
            PlayerPrefs.Save();
        }

        public void SetItemCount(int itemId, double count)
        {
            m_GameData.SetItemCount(itemId, count);
        }

        /// <summary>
        /// Keys that do not parse as ints are skipped silently; ids without config are logged and
        /// skipped; counts are turned into int and kept only when above 0.
        /// </summary>
        public List<PropInfo> GetItemsByType(int itemType)
        {
            List<PropInfo> itemList = new List<PropInfo>();
            foreach (KeyValuePair<string,double> itemKV in m_GameData.Datas)
            {
                if (Global.gApp.TryIntParse(itemKV.Key, out int itemKey))
                {
                    DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemKey);
                    if (itemItem == null)
                    {
                        Debug.LogError($"Item id not found {itemKey}");
                    }
                    else
                    {
                        if (itemItem.showtype == itemType)
                        {
                            int itemCount = EZMath.IDDoubleToInt(itemKV.Value);
                            if (itemCount > 0)
                            {
                                PropInfo propInfo = new PropInfo();
                                propInfo.InitItem(itemKey, itemCount, 0);
                                itemList.Add(propInfo);
                            }
                        }
                    }
                }
            }
            return itemList;
        }

        /// <summary>
        /// Lists items whose config has bagshow 1, split into stacks of at most 999: a count of
        /// 2500 gives 999, 999 and 502. Counts of 0 or less are skipped before the key is parsed.
        /// </summary>
        public List<DYBagItem> GetBagItems()
        {
            List<DYBagItem> dyBagItemList = new List<DYBagItem>();
            foreach (KeyValuePair<string,double> itemKV in m_GameData.Datas)
            {
                if (itemKV.Value <= 0d)
                {
                    continue;
                }

                int itemId = Global.gApp.IntParse(itemKV.Key);
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
                if (itemItem != null && itemItem.bagshow == 1)
                {
                    double remainCount = itemKV.Value;
                    while (remainCount > 0d)
                    {
                        const double bagMergeMaxNum = 999d;
                        if (remainCount > bagMergeMaxNum)
                        {
                            remainCount -= bagMergeMaxNum;
                            DYBagItem dyBagItem = new DYBagItem();
                            dyBagItem.ItemId = itemId;
                            dyBagItem.itemCount = bagMergeMaxNum;
                            dyBagItem.ItemItem = itemItem;
                            dyBagItemList.Add(dyBagItem);
                        }
                        else
                        {
                            DYBagItem dyBagItem = new DYBagItem();
                            dyBagItem.ItemId = itemId;
                            dyBagItem.itemCount = remainCount;
                            dyBagItem.ItemItem = itemItem;
                            dyBagItemList.Add(dyBagItem);
                            break;
                        }
                    }
                }
            }
            return dyBagItemList;
        }

        public double GetItemCount(int itemId)
        {
            return m_GameData.GetItemCount(itemId);
        }

        /// <summary>
        /// The held amount of the item, or null when the player holds none.
        /// </summary>
        public DYItemDTO GetItemWithState(DYItemItem itemItem)
        {
            double count = GetItemCount(itemItem.id);
            return count > 0d ? DYItemDTO.GetItemDto(itemItem.id, count) : null;
        }

        /// <summary>
        /// Applies num as a signed change and returns true. It saves and broadcasts the old and new
        /// counts before the filter and bag notices. Nothing here stops the count going below zero;
        /// ReduceItem is the checked path.
        /// </summary>
        public bool AddItem(DYItemDTO itemDTO)
        {
            double curItemCount = GetItemCount(itemDTO.itemId);
            double oldItemCount = curItemCount;
            curItemCount += itemDTO.num;
            SetItemCount(itemDTO.itemId, curItemCount);
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast<int, double, double>(MsgIds.ItemChanged, itemDTO.itemId, oldItemCount, curItemCount);

            // Only positive gains of gold or diamond count toward the filter totals, converted to
            // int.
            if (itemDTO.itemId == DYSpecialItemIdConstVal.GOLD && itemDTO.num > 0d)
            {
                //增加金币的获得数量
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_GOLD_COUNT, EZMath.IDDoubleToInt(itemDTO.num), 0, 0, 0,0));
            }else if (itemDTO.itemId == DYSpecialItemIdConstVal.Diamond && itemDTO.num > 0d)
            {
                //增加⭐的获得数量
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.TOTAL_DIAMOND_COUNT, EZMath.IDDoubleToInt(itemDTO.num), 0, 0, 0,0));
            }
            
            // A num of exactly 0 still saves and broadcasts ItemChanged but skips the bag manager.
            if (itemDTO.num > 0)
            {
                Global.gApp.gSystemMgr.gBagItemMgr.ItemAdd(itemDTO.itemId);
            }else if (itemDTO.num < 0)
            {
                Global.gApp.gSystemMgr.gBagItemMgr.ItemReduce(itemDTO.itemId, curItemCount);
            }

            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            if (!CanReduceItem(itemDTO))
            {
                return false;
            }
            // Negates num on the caller's DTO in place, so that object holds the negative amount
            // after this call.
            itemDTO.num = -itemDTO.num;
            AddItem(itemDTO);
            
            return true;
        }

        /// <summary>
        /// Allows only a non-negative num not above the held count: holding 5, asking 5 passes and
        /// 6 fails; a num of 0 passes.
        /// </summary>
        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            double curItemCount = GetItemCount(itemDTO.itemId);
            if (itemDTO.num < 0 || curItemCount < itemDTO.num)
            {
                return false;
            }

            return true;
        }
    }
}
