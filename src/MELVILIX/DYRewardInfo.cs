/*
 * Gathers rewards before they are handed out. Each pushed item either expands through its drop
 * table or becomes a RewardInfo entry, and stackable entries with the same item id and source are
 * merged. The drop path calls back into the push, so nested drops resolve fully. The finished
 * group is then read as sorted rewards, as PropInfo lists or as DTOs, or it is granted to the
 * player.
 */
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
    public class RewardGroup
    {
        private readonly List<RewardInfo> _rewardInfos = new List<RewardInfo>();
        private List<DYItemDTO> _itemDTOs = new List<DYItemDTO>();

        public void PushAndCombine(int itemId, double count, int src = 0)
        {
            // Zero and negative counts are ignored, as are item ids without a table row.
            if (count <= 0)
            {
                return;
            }

            DYItemItem tab = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if (!tab)
            {
                return;
            }

            // Items with drop ids are never stored themselves. Only what their drops yield is
            // added.
            if (tab.dropID.Length > 0)
            {
                PushDrop(tab.dropID, count, src);
            }
            else
            {
                if (DYItemTypeConstVal.IsStack(tab.showtype))
                {
                    foreach (RewardInfo temp in _rewardInfos)
                    {
                        if (temp.GetItemId() == itemId && temp.GetSrc() == src)
                        {
                            temp.AddCount(count);
                            return;
                        }
                    }
                }

                // Non-stackable items, and stackable ones with no matching entry, each get a new
                // entry, so pushing a non-stackable item twice gives two entries.
                var temp1 = new RewardInfo();
                temp1.Init(itemId, count, src);
                _rewardInfos.Add(temp1);
            }
        }

        private void PushDrop(int[] dropIds, double count, int src = 0)
        {
            // The drop is rolled once per loop pass while i is below count, so a count of 2.5
            // rolls three times (i = 0, 1, 2).
            for (int i = 0; i < count; ++i)
            {
                var drop = DYDropMgr.NormalDrop(dropIds);
                int len = drop.Count;
                for (int j = 0; j < len; ++j)
                {
                    DropInfo info = drop[j];
                    var dropItem = Global.gApp.gGameData.ItemDataN.Get(info.DropItem);
                    double dropCount = info.DropCount;
                    if (dropItem.showtype == DYItemTypeConstVal.GoldBox)
                    {
                        // Gold box drops have their count replaced by the value DropGoldCount
                        // computes.
                        dropCount = DYDropMgr.DropGoldCount(dropItem.id, dropCount);
                    }
                    PushAndCombine(info.DropItem, dropCount, src);
                }
            }
        }

        /// <summary>
        /// Adds multiple times the current count to the first entry with this id, whatever its
        /// source. A multiple of 1 doubles the count, and a missing id does nothing.
        /// </summary>
        public void MultipleAdd(int itemId, double multiple)
        {
            foreach (RewardInfo item in _rewardInfos)
            {
                if (item.GetItemId() == itemId)
                {
                    var old = item.GetCount();
                    var add = multiple * old;
                    item.AddCount(add);
                    return;
                }
            }
        }

        public IEnumerable<RewardInfo> GetRewards(Comparison<RewardInfo> sortFunc = null)
        {
            if (sortFunc != null)
            {
                // Sorting reorders the stored list in place, and the live list itself is returned.
                _rewardInfos.Sort(sortFunc);
            }

            return _rewardInfos;
        }
        
        /// <summary>
        /// The source is dropped here, so entries with the same id but different sources stay as
        /// separate props.
        /// </summary>
        public List<PropInfo> GetProps()
        {
            var rt = new List<PropInfo>();
            foreach (var temp in _rewardInfos)
            {
                var info = new PropInfo();
                info.InitItem(temp.GetItemId(), temp.GetCount());
                rt.Add(info);
            }
            return rt;
        }
        
        /// <summary>
        /// The list is not cleared afterwards, so calling this twice grants the same rewards twice.
        /// </summary>
        public void GiveRewardToPlayer(int behavior)
        {
            foreach (RewardInfo temp in _rewardInfos)
            {
                var dto = DYItemDTO.GetItemDto(temp.GetItemId(), temp.GetCount(), behavior);
                Global.gApp.gGameItemFactory.AddItemWithOutDrop(dto);
            }
            if(_rewardInfos.Count == 0)
            {
                Debug.LogWarning("GiveRewardToPlayer list is 0");
            }
        }

        public List<DYItemDTO> GetItemDTOs(int behavior)
        {
            // The same list is reused across calls, so a returned list is emptied and refilled by
            // the next call.
            _itemDTOs.Clear();
            foreach (var temp in _rewardInfos)
            {
                _itemDTOs.Add(DYItemDTO.GetItemDto(temp.GetItemId(), temp.GetCount(), behavior));
            }
            return _itemDTOs;
        }
    }
    
    public class RewardInfo
    {
        private int _itemId;
        private double _count;
        private int _src;

        private double _multiple = 1;
        private  DYItemItem _tabItem;

        public void Init(int itemId, double count, int src)
        {
            _itemId = itemId;
            _count = count;
            _src = src;
            // Caches the item row, which GetSort reads. Init must therefore run before GetSort.
            _tabItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
        }

        public int GetItemId()
        {
            return _itemId;
        }

        public double GetCount()
        {
            return _count;
        }

        public int GetSort()
        {
            return _tabItem.sort;
        }

        public int GetSrc()
        {
            return _src;
        }

        public void AddCount(double count)
        {
            _count += count;
        }
    }
 }
