/*
 * Rolls random item drops from configured drop tables and converts gold amounts to the current
 * pass's scale. The drop methods share one set of static scratch lists. GenerateDropInfo or
 * GenerateEquipDropInfo fills them for a single table, then NormalDropItem or LotteryDropItem
 * reads them to roll results. NormalDrop collects the results in a shared DropItems list, and
 * AddItemData hands finished drops to the global item factory. The gold helpers multiply a raw
 * gold count by the pass's totalGold and divide by general config entry 1016.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace MELVILIX.DataMgr {
    public class DYDropMgr
    {

        /// <summary>
        /// Scratch tables shared by every drop and lottery call and refilled on each one. Entry i
        /// is DropIds[i] with weight DropRate[i] and count range DropNums[2i] to DropNums[2i+1].
        /// </summary>
        private static List<int> DropIds = new List<int>(5);
        private static List<int> DropNums = new List<int>(10);
        private static List<int> DropRate = new List<int>(5);
        /// <summary>
        /// NormalDrop returns this same list instance and clears it on its next call, so a caller
        /// must copy the result before rolling again.
        /// </summary>
        private static List<DropInfo> DropItems = new List<DropInfo>(5);
        /// <summary>
        /// Sum of the weights in DropRate, recomputed by each Generate method; the initial 10000 is
        /// overwritten on first use.
        /// </summary>
        private static int TotalRate = 10000;


        /// <summary>
        /// For each drop, builds an item DTO tagged with the given behavior and adds it through the
        /// global item factory. It then writes the player's new total of that item back into the
        /// drop's CurCount.
        /// </summary>
        public static void AddItemData(List<DropInfo> dropInfos, int behavior)
        {
            for (int i = 0; i < dropInfos.Count; i++)
            {
                var item = DYItemDTO.GetItemDto(dropInfos[i].DropItem, dropInfos[i].DropCount, behavior);
                Global.gApp.gGameItemFactory.AddItem(item);
                dropInfos[i].CurCount = Global.gApp.gGameItemFactory.GetItemCount(dropInfos[i].DropItem);
            }
        }

        /// <summary>
        /// Rolls every table id in turn, so the results of all tables accumulate in the one shared
        /// DropItems list.
        /// </summary>
        public static List<DropInfo> NormalDrop(int[] dropIds)
        {
            DropItems.Clear();
            foreach (int t in dropIds)
            {
                NormalDropItem(t);
            }

            return DropItems;
        }

        public static List<DropInfo> NormalDrop(int dropId)
        {
            DropItems.Clear();
            NormalDropItem(dropId);
            return DropItems;
        }
        
        public static List<DropInfo> NormalDrop(List<int> dropIds)
        {
           // Copies the list into an array and reuses the array overload, so results land in the
           // same shared list.
           return NormalDrop(dropIds.ToArray());
        }



        /// <summary>
        /// Appends this table's results to DropItems without clearing it, which lets the NormalDrop
        /// overloads combine several tables.
        /// </summary>
        public static void NormalDropItem(int dropId)
        {
            var dropItem = Global.gApp.gGameData.DropData.Get(dropId);
            // Must run before the branches below, because they read only the scratch lists and
            // never the table itself.
            GenerateDropInfo(dropItem);
            if (dropItem.type == 0)//掉落所有物品
            {
                int index = 0;
                foreach (var dropItemId in DropIds)
                {
                    // Type 0 rolls each entry independently. Unity's integer Random.Range excludes
                    // its max, so the roll is 0..10000 and the entry drops when its rate is at
                    // least the roll. A rate of 10000 always drops, and a rate of 2500 drops about
                    // a quarter of the time.
                    var dropRate = UnityEngine.Random.Range(0, 10001);
                    if (DropRate[index] >= dropRate)
                    {
                        // Integer Random.Range picks a count from the min up to, but not
                        // including, the max.
                        var dropNum = UnityEngine.Random.Range(DropNums[index * 2], DropNums[index * 2 + 1]);
                        var dropInfo = new DropInfo();
                        dropInfo.SetData(dropItemId,dropNum,dropId);
                        DropItems.Add(dropInfo);
                    }
                    index++;

                }
            }
            else if (dropItem.type == 1)//掉落一种
            {
               int index = 0;
                // Type 1 picks exactly one entry by cumulative weight. With rates [3000, 7000] and
                // a roll of 4500, the running sum 3000 is too small, 10000 covers it, so the
                // second entry drops.
                int randomNum = UnityEngine.Random.Range(0, TotalRate+1);
                int rateRandom = 0;
                foreach (int rate in DropRate )
                {
                    rateRandom += rate;
                    if (rateRandom>=randomNum)
                    {
                        var dropNum = UnityEngine.Random.Range(DropNums[index * 2], DropNums[index * 2 + 1]);
                        var dropInfo = new DropInfo();
                        dropInfo.SetData(DropIds[index], dropNum, dropId);
                        DropItems.Add(dropInfo);
                        break;
                    }
                    index++;
                }
            }
            else if (dropItem.type == 2)//掉落所有组合
            {
                // Type 2 grants every entry once with count 1, ignoring rates and count ranges.
                foreach (var Id in DropIds)
                {
                  var   dropInfo = new DropInfo();
                    dropInfo.SetData(Id ,1,dropId);
                    DropItems.Add(dropInfo);
                }
            }
        }

        /// <summary>
        /// The table's num array holds two values per prop (min, max), so prop i reads num[2i] and
        /// num[2i+1]. rate must have at least as many entries as prop.
        /// </summary>
        private static void GenerateDropInfo(DYDropItem dropItem)
        {
            TotalRate = 0;
            DropIds.Clear();
            DropNums.Clear();
            DropRate.Clear();
            int index = 0;
            foreach (var propId in dropItem.prop)
            {
                DropIds.Add(propId);
                DropNums.Add(dropItem.num[index*2]);
                DropNums.Add(dropItem.num[index*2+1]);
                DropRate.Add(dropItem.rate[index]);
                TotalRate += dropItem.rate[index];
                index++;
            }
        }

        /// <summary>
        /// Scales gold by the player's main pass, never using a pass id below DYPassMgr.FirstPass;
        /// any other item's count is returned unchanged.
        /// </summary>
        public static double DropGoldCount(int itemID,double itemCount)
        {
            if (itemID == DYSpecialItemIdConstVal.GOLD)
            {
                int passId = Mathf.Max(DYPassMgr.FirstPass, Global.gApp.gSystemMgr.gPassMgr.GetMainPassId());
                return DropGoldCount(itemID, itemCount, passId);
            }

            return itemCount;
        }

        public static double DropGoldCount(int itemID, double itemCount, int passId)
        {
            if (itemID == DYSpecialItemIdConstVal.GOLD)
            {
                var pass = Global.gApp.gGameData.PassDataN.Get(passId);
                // Example: 100 gold with pass totalGold 5000 and a config value of 1000 gives 100
                // * 5000 / 1000 = 500.
                return itemCount * pass.totalGold / Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1016).content);
            }

            return itemCount;
        }

        /// <summary>
        /// Scales the count for the current pass before building the DTO; non-gold items pass
        /// through unchanged.
        /// </summary>
        public static DYItemDTO DropGoldNewItemDTO(int itemID, double itemCount, int type)
        {
            itemCount = DropGoldCount(itemID, itemCount);
            return DYItemDTO.GetItemDto(itemID, itemCount, type);
        }

        public static DYItemDTO DropGoldNewItemDTO(int itemID, double itemCount, int passId, int type)
        {
            itemCount = DropGoldCount(itemID, itemCount, passId);
            return DYItemDTO.GetItemDto(itemID, itemCount, type);
        }

        /// <summary>
        /// Formats the pass-scaled amount with UiTools.FormateMoney for display.
        /// </summary>
        public static string DropGoldCountString(int itemID, double itemCount)
        {
            itemCount = DropGoldCount(itemID, itemCount);
            return UiTools.FormateMoney(itemCount);
        }

        

        /// <summary>
        /// Picks one item id from flat (id, weight) pairs by cumulative weight, as in type 1 drops,
        /// and returns -1 for an empty array. It rebuilds the shared scratch lists, so it must not
        /// run in the middle of a NormalDropItem.
        /// </summary>
        public static int LotteryDropItem(int[] dropData)
        {
            if (dropData.Length == 0) return -1;

            GenerateEquipDropInfo(dropData);
            int index = 0;
            int randomNum = UnityEngine.Random.Range(0, TotalRate + 1);
            int rateRandom = 0;
            foreach (int rate in DropRate)
            {
                rateRandom += rate;
                if (rateRandom >= randomNum)
                {
                    return DropIds[index];
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// dropData alternates item id and weight, so its length must be even. The fixed count
        /// range 1..2 only keeps DropNums aligned with the other lists.
        /// </summary>
        private static void GenerateEquipDropInfo(int[] dropData)
        {
            TotalRate = 0;
            DropIds.Clear();
            DropNums.Clear();
            DropRate.Clear();
            int index = 0;
            
            for (int j = 0; j < dropData.Length; j += 2)
            {
                var id_str = dropData[j + 0];
                var item = Global.gApp.gGameData.ItemDataN.Get(id_str);
                DropIds.Add(id_str);
                DropNums.Add(1);
                DropNums.Add(2);
                DropRate.Add(dropData[j + 1]);
                TotalRate += dropData[j + 1];
                index++;
            }
        }
    }
}
