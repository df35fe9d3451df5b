/*
 * Keeps per-item counts and bag red-dot flags in a persisted DTO loaded from the "bagitemn" save
 * file, and runs bag actions on top of them. Count changes go through AddItem, which also backs
 * ReduceItem by adding a negated amount. Red-dot changes go through SetRedTipsState, which
 * broadcasts a refresh message and marks the data dirty only when the stored flag actually
 * changed. Exchange and item use go through the global item factory rather than the counts here,
 * then open reward or choice windows and refresh an open bag window.
 */
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    public class DYBagItemMgr : DYBaseDataMgr<DYBagItemDTO>, IItemFactoryStrategy
    {
        public DYBagItemMgr()
        {

        }

        public override void LoadLocalData()
        {
            LoadFileImp("bagitemn");
        }

        public override void InitDataImp()
        {

        }

        /// <summary>
        /// Called when an item is gained, and only items configured with bagshow 1 can raise a red
        /// dot. A redpoint of 1 flags the item every time, while the Once mode flags it only if its
        /// id, as a string key, is absent from HasShowRedTips.
        /// </summary>
        public void ItemAdd(int itemId)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if (itemItem.bagshow == 1)
            {
                if (itemItem.redpoint == 1)
                {
                    SetRedTipsState(itemId, true);
                }
                else if (itemItem.redpoint == (int)DYItemRedTipsState.Once)
                {
                    if (!m_GameData.HasShowRedTips.ContainsKey(itemId.ToString()))
                    {
                        SetRedTipsState(itemId, true);
                    }
                }
            }
        }

        public void ItemReduce(int itemId, double leftCount)
        {
            // Clears the red dot once the remaining count is effectively zero; the small tolerance
            // absorbs floating-point leftovers, so a remainder of 0.00005 counts as empty.
            if (leftCount <= 0.0001f)
            {
                SetRedTipsState(itemId, false);
            }
        }

        public void ItemReview(int itemId)
        {
            SetRedTipsState(itemId, false);
        }

        public void SetRedTipsState(int itemId, bool state)
        {
            // The DTO reports whether the flag changed, so repeated calls with the same state
            // cause no broadcast and no save.
            bool rst = m_GameData.SetRedTipsState(itemId, state);
            if (rst)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.BagRedTipesFresh);
                // SaveLocalData only marks the data dirty; the file is written on the next DUpdate
                // tick.
                SaveLocalData();
            }
        }

        public bool IsRedTipItem(int itemId)
        {
            // Flags are stored under the item id converted to a string, matching the keys used by
            // ItemAdd.
            return m_GameData.RedTipsTag.ContainsKey(itemId.ToString());
        }

        public List<DYBagItem> GetBagItems()
        {
            // Sorts the list returned by the common item manager in place, using the element
            // type's own comparison.
            List<DYBagItem> lst = Global.gApp.gSystemMgr.gCommonItemMgr.GetBagItems();
            lst.Sort();
            return lst;
        }

        public void SetItemCount(int itemId, double count)
        {
            m_GameData.SetItemCount(itemId, count);
        }

        public double GetItemCount(int itemId)
        {
            return m_GameData.GetItemCount(itemId);
        }

        /// <summary>
        /// Adds num to the stored count without any check, so a negative num subtracts; ReduceItem
        /// relies on this. Always returns true and leaves the file write to the next save tick.
        /// </summary>
        public bool AddItem(DYItemDTO itemDTO)
        {
            double oriCount = GetItemCount(itemDTO.itemId);
            oriCount += itemDTO.num;
            SetItemCount(itemDTO.itemId, oriCount);
            SaveLocalData();
            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            if (!CanReduceItem(itemDTO))
            {
                return false;
            }

            // Negating the caller's DTO turns the add into a subtraction, e.g. count 5 and num 3
            // give 5 + (-3) = 2; the caller's object keeps the negative num afterwards.
            itemDTO.num = -itemDTO.num;

            AddItem(itemDTO);

            return true;
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            // Rejects negative amounts and amounts above the current count; a num of 0 or exactly
            // the current count passes.
            double curCount = GetItemCount(itemDTO.itemId);
            if (itemDTO.num < 0 || curCount < itemDTO.num)
            {
                return false;
            }

            return true;
        }

        public override bool HasRedTips()
        {
            return m_GameData.RedTipsTag.Count > 0;
        }

        /// <summary>
        /// 碎片兑换
        /// </summary>
        /// <returns></returns>
        public bool TryExchangeItem(int itemId, int dstItem, double count, List<DYItemDTO> gainItems)
        {
            // Converts count units of itemId into the same count of dstItem, a 1:1 trade. Nothing
            // changes unless the item factory holds enough and its ReduceItem succeeds; only then
            // is the gain added and appended to gainItems for display.
            if (Global.gApp.gGameItemFactory.GetItemCount(itemId) >= count)
            {
                DYItemDTO itemDTO = DYItemDTO.GetItemDto();
                itemDTO.itemId = itemId;
                itemDTO.num = count;
                itemDTO.type = DYBehaviorTypeConstVal.BagChipExchange;

                if (Global.gApp.gGameItemFactory.ReduceItem(itemDTO))
                {
                    DYItemDTO gainDTO = DYItemDTO.GetItemDto();
                    gainDTO.itemId = dstItem;
                    gainDTO.num = count;
                    gainDTO.type = DYBehaviorTypeConstVal.BagChipExchange;

                    Global.gApp.gGameItemFactory.AddItem(gainDTO);

                    gainItems.Add(gainDTO);

                    return true;
                }

                return false;
            }

            return false;
        }

        public int GetRobotIdByChipId(int chipId)
        {
            // Returns the id of the first pet config, in config order, whose shredItem equals
            // chipId; with no match it falls back to 1001.
            foreach (DYPetCfgItem petCfgItem in Global.gApp.gGameData.PetDataN.items)
            {
                if (petCfgItem.shredItem == chipId)
                {
                    return petCfgItem.id;
                }
            }

            return 1001;
        }

        public void TryUseItem(int itemId)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            double count = Global.gApp.gGameItemFactory.GetItemCount(itemId);
            // Counts at or below 0.002 are treated as none, so nothing happens.
            if (count <= 0.002f)
            {
                return;
            }

            if (itemItem == null)
            {
                return;
            }

            // Optional boxes let the player pick the reward: the callback adds the chosen reward
            // if there is one, shows it, then removes exactly one box and refreshes the bag
            // window. The box is consumed even when reward is null.
            if (itemItem.showtype == DYItemTypeConstVal.OptionalBox)
            {
                ChooseItemUI chooseItemUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.ChooseItemUI) as ChooseItemUI;

                if (chooseItemUi != null)
                {
                    chooseItemUi.InitData(itemId, 
                        reward => {
                            if (reward != null)
                            {
                                List<DYItemDTO> itemDtoList = new List<DYItemDTO>();
                                Global.gApp.gGameItemFactory.AddItem(reward, itemDtoList);

                                if (itemDtoList != null)
                                {
                                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                                    ui.ShowReward(itemDtoList, null, DYBehaviorTypeConstVal.GetFreeCurrency);
                                }
                            }

                            Global.gApp.gGameItemFactory.ReduceItem(DYItemDTO.CreateItemDto(itemItem.id, 1, DYBehaviorTypeConstVal.BagExchange));

                            BagUI bagUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BagUI) as BagUI;
                            if (bagUI != null)
                            {
                                bagUI.FreshDstBagDetails(itemId);
                            }
                        });
                }

                return;
            }

            // Items without a drop list cannot be opened.
            if (itemItem.dropID.Length == 0)
            {
                return;
            }

            int dropId = itemItem.dropID[0];

            DYDropItem dropItem = Global.gApp.gGameData.DropData.Get(dropId);

            // Random-shard drops open a picker window only when at least one active or fused pet
            // exists; otherwise a tip with id 3183 is broadcast and no item is consumed.
            if (dropItem.type == (int)DropType.RandomShard)
            {

                var rmgr = Global.gApp.gSystemMgr.gRobotMgr;
                if (rmgr.GetActivePetsCount() + rmgr.GetFusePetCount() > 0)
                {
                    ItemOptionalUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemOptionalUI) as ItemOptionalUI;
                    ui.FreshItems(itemItem);
                }
                else
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3183);
                }


                return;
            }

            // Opening is capped at 999 per use; with 1200 in stock, 999 are rolled and 999 are
            // removed, leaving 201.
            if (count > 999)
            {
                count = 999;
            }

            int quantity = EZMath.IDDoubleToInt(count);

            Dictionary<int, double> gains = new Dictionary<int, double>();

            // Each unit rolls the drop list separately and results are summed per item id, e.g.
            // three rolls yielding 10, 10 and 5 of item 7 give gains[7] = 25, so the reward window
            // shows one line per item.
            for (int i = 0; i < quantity; i++)
            {
                List<DropInfo> tl = DYDropMgr.NormalDrop(itemItem.dropID);
                foreach (var unit in tl)
                {
                    double c = 0;
                    gains.TryGetValue(unit.DropItem, out c);
                    gains[unit.DropItem] = c + unit.DropCount;
                }
            }

            DYItemDTO giftItemDTO = DYItemDTO.GetItemDto();
            giftItemDTO.itemId = itemId;
            giftItemDTO.num = count;
            giftItemDTO.type = DYBehaviorTypeConstVal.BagExchange;

            // The opened boxes are removed before any rewards are added.
            Global.gApp.gGameItemFactory.ReduceItem(giftItemDTO);

            List<DYItemDTO> rstList = new List<DYItemDTO>();
            foreach(var kvp in gains)
            {
                DYItemDTO itemDTO = DYItemDTO.GetItemDto();
                itemDTO.itemId = kvp.Key;
                itemDTO.num = kvp.Value;
                itemDTO.type = DYBehaviorTypeConstVal.BagExchange;
                // Each gain goes through the item factory, which fills rstList with the entries
                // shown in the reward window.
                Global.gApp.gGameItemFactory.AddItem(itemDTO, rstList);
            }

            var ui1 = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
            ui1.ShowReward(rstList, null, DYBehaviorTypeConstVal.GetFreeCurrency);

            BagUI ui2 = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BagUI) as BagUI;
            if (ui2 != null)
            {
                ui2.FreshDstBagDetails(itemId);
            }
        }
    }
}
