/*
 * Simulates repeated equipment fusing in rounds to work out which source items are consumed, which
 * items result, and how many fuses happen. Init collects every source item not at its quick-fuse
 * limit, then MergeEquip runs rounds. In each round the items are sorted by rising rank and fed to
 * PushToMerge, which either fills an item's fuse cost from the pool of unfused items already seen
 * or adds the item to that pool. Upgraded items that can still fuse, together with the leftover
 * pool, form the input of the next round. When a round fuses nothing, the results are assembled
 * and the callback runs once.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    public class EquipQuickFuseHelper
    {
        /// <summary>
        /// All equipment taken in by Init; it is used to tell original items from ones produced by
        /// fusing.
        /// </summary>
        readonly List<EquipInfo> _src = new List<EquipInfo>();
        readonly List<EquipInfo> _temp = new List<EquipInfo>();
        /// <summary>
        /// Pool of items seen this round that were not fused and are still free to serve as
        /// material.
        /// </summary>
        readonly List<EquipInfo> _temp_2 = new List<EquipInfo>();
        /// <summary>
        /// Collects upgraded items that can fuse again; it becomes the next round's input.
        /// </summary>
        readonly List<EquipInfo> _temp_3 = new List<EquipInfo>();
        readonly List<EquipInfo> _tempMatch = new List<EquipInfo>();
        /// <summary>
        /// Original source items consumed either as the fused item or as material.
        /// </summary>
        readonly List<EquipInfo> _removed = new List<EquipInfo>();
        readonly List<EquipInfo> _result = new List<EquipInfo>();
        /// <summary>
        /// Snapshot of the upgrades made in the latest round that fused anything.
        /// </summary>
        readonly List<EquipInfo> _result_2 = new List<EquipInfo>();

        Action<List<EquipInfo>, List<EquipInfo>, int> _callback;
        int _fuseCount;

        public void Init(Dictionary<int, List<EquipInfo>> srcEquips, Action<List<EquipInfo>, List<EquipInfo>, int> callback)
        {
            _callback = callback;
            _src.Clear();
            _removed.Clear();
            _result.Clear();
            _result_2.Clear();
            _temp.Clear();
            _temp_2.Clear();
            _temp_3.Clear();
            _tempMatch.Clear();
            _fuseCount = 0;
            foreach (var list in srcEquips.Values)
            {
                foreach (var equip in list)
                {
                    // Items already at the quick-fuse limit never enter the simulation.
                    if (equip.IsQuickFuseMax()) continue;
                    _src.Add(equip);
                }
            }
            MergeEquip(_src, false);
        }

        /// <summary>
        /// On rounds after the first, src is _temp_3 itself, so it is copied into _temp before
        /// being cleared; the clear lets this round's upgrades start in an empty list.
        /// </summary>
        private void MergeEquip(List<EquipInfo> src, bool next)
        {
            _temp.Clear();
            _temp.AddRange(src);
            //Next Turn, rest _src
            if (next) src.Clear();
            // Lower-rank items go first, so a higher-rank item can use those already in the pool
            // as material.
            _temp.Sort((a, b) => a.GetRank() - b.GetRank());
            int ret = 0;
            _temp_2.Clear();
            foreach (var equip in _temp)
            {
                // ret counts the fuses made this round; recursion goes one level deeper for each
                // round that fuses anything.
                ret += PushToMerge(equip);
            }
            if (ret > 0)
            {
                //last upgrades
                _result_2.Clear();
                _result_2.AddRange(_temp_3);
                //next Turn
                _temp_3.AddRange(_temp_2);
                MergeEquip(_temp_3, true);
            }
            else
            {
                //Not src and not _removed, but need append to list
                foreach (var equip in _temp_2)
                {
                    if (_src.Contains(equip)) continue;
                    _result.Add(equip);
                }
                foreach (var equip in _result_2)
                {
                    if (_src.Contains(equip)) continue;
                    if (_result.Contains(equip)) continue;
                    _result.Add(equip);
                }
                OnEnd();
            }
        }

        /// <summary>
        /// Offers the material to each cost slot in turn and stops at the first slot that accepts
        /// it.
        /// </summary>
        bool MatchForFuse(List<EquipCostInfo> costInfos, EquipInfo matEquipInfo)
        {
            foreach (var costInfo in costInfos)
            {
                if (costInfo.TrySetCostEquip(matEquipInfo))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when every cost slot holds an item; an empty cost list counts as full.
        /// </summary>
        bool IsFuseMatFull(List<EquipCostInfo> costInfos)
        {
            foreach (var costInfo in costInfos)
            {
                if (costInfo.GetCostProp() == null)
                {
                    return false;
                }
            }
            return true;
        }

        int PushToMerge(EquipInfo equipInfo)
        {
            // Items at max rank are neither fused nor added to the pool, so they are never used as
            // material.
            if (equipInfo.IsRankMax()) return 0;
            _tempMatch.Clear();
            var costInfos = equipInfo.GetFuseCostList();
            foreach (var matEquipInfo in _temp_2)
            {
                if (MatchForFuse(costInfos, matEquipInfo))
                {
                    _tempMatch.Add(matEquipInfo);
                    // Scanning stops once every slot is filled, leaving the other pool items free.
                    if (IsFuseMatFull(costInfos)) break;
                }
            }
            if (!IsFuseMatFull(costInfos))
            {
                // An item whose cost cannot be filled becomes possible material for later
                // higher-rank items.
                _temp_2.Add(equipInfo);
                return 0;
            }
            HandleRanUpCost(equipInfo);
            HandleRankUpResult(equipInfo);
            return 1;
        }

        /// <summary>
        /// Matched materials leave the pool; only original source items are recorded as removed, so
        /// consumed intermediate products are not reported.
        /// </summary>
        void HandleRanUpCost(EquipInfo equipInfo)
        {
            //Cost removed
            if (_src.Contains(equipInfo)) _removed.Add(equipInfo);
            foreach (var match in _tempMatch)
            {
                _temp_2.Remove(match);
                if (_src.Contains(match)) _removed.Add(match);
            }
        }

        void HandleRankUpResult(EquipInfo equipInfo)
        {
            var newEq = equipInfo.GetAfterRankUp();
            // An upgrade at the quick-fuse limit is final; any other upgrade goes on to the next
            // round.
            if (newEq.IsQuickFuseMax())
            {
                _result.Add(newEq);
            }
            else
            {
                _temp_3.Add(newEq);
            }
            _fuseCount++;
        }

        void OnEnd()
        {
            // Passes the helper's own lists, which the next Init clears.
            _callback?.Invoke(_removed, _result, _fuseCount);
        }
    }
}
