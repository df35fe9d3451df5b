/*
 * Runs the shop's gold packs, its daily gift slots and diamond purchases, and saves their per-item
 * counts and sale states through the base data manager's m_GameData and SaveLocalData. Setup waits
 * until system 400 is unlocked. SystemOpenInit then loads the daily limits, builds the gold and
 * daily lists and hooks ResetData to the daily refresh. Ad rewards count uses through
 * ChangeGoldCount or ChangeDailySaleState and start cooldown timer 20001 or 20002, which calls
 * TimeFreshCallBack when it fires. ResetData clears both the counts and those timers.
 */
using System.Collections.Generic;
using MainApp;
using System;
using UnityEngine.Serialization;
using LitJson;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYShopMgr : DYBaseDataMgr<DyShopDTO>
    {
        /// <summary>
        /// Daily limit of ad claims for the daily shop entry, read from general config 1030 in
        /// LoadData2; it stays 0 until the system opens.
        /// </summary>
        public int ADDailyShopCount = 0;
        /// <summary>
        /// Daily limit of ad claims for the ad gold pack, read from general config 1031 in
        /// LoadData2.
        /// </summary>
        public int ADShopGoldCount = 0;
        /// <summary>
        /// Wait passed to the time-refresh manager whenever an ad claim leaves its entry still
        /// claimable.
        /// </summary>
        private int m_ADCd = 30000;
        /// <summary>
        /// Set only when setup had to wait for the unlock, so SystemOpenInit knows it is running as
        /// a listener it must remove.
        /// </summary>
        private bool m_IsLock = false;
        
        public override void InitDataImp()
        {
  
            // While system 400 is locked, setup is deferred: every PassedMainPass message retries
            // SystemOpenInit until the unlock check passes.
            if (!DYUnlockSystemUtils.IsUnlockSystem(400, false))
            {
                m_IsLock = true;
                // Removing before adding keeps a single listener if InitDataImp runs more than
                // once.
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, SystemOpenInit);
                Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, SystemOpenInit);
                Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            }
            else
            {
                SystemOpenInit();
            }
        }
        
        public override void LoadLocalData()
        {
            LoadFileImp("shopData");
        }

        protected override void ClearLocalDataImp()
        {
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, SystemOpenInit);
        }


        private void SystemOpenInit()
        {
            
            // Runs both on the direct path and from the PassedMainPass listener, so it checks the
            // unlock again and does nothing while still locked.
            if(DYUnlockSystemUtils.IsUnlockSystem(400,false))
            {
                if (m_IsLock)
                {
                    Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, SystemOpenInit);
                }
                // The limits must be loaded before the lists are built, because the counts in
                // those lists are compared against ADDailyShopCount and ADShopGoldCount.
                LoadData2();
                InitDailyGift();
                InitGlodData();


                // Unregistering first keeps ResetData registered only once, however many times
                // this runs.
                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
                Global.gApp.gSystemMgr.gDayFreshMgr.Register(ResetData);
            }

        }
        
        private void LoadData2()
        {
            ADDailyShopCount = Global.gApp.IntParse(
                Global.gApp.gGameData.GeneralConfigData.Get(
                      1030)
                      .content);
            
            
            ADShopGoldCount = Global.gApp.IntParse(
                Global.gApp.gGameData.GeneralConfigData.Get(
                        1031)
                    .content);
        }
        
        

        private void ResetData()
        {
            ResetAdGoldData();            
            ResetDailyGift();
        }

        /// <summary>
        /// Fires when an ad cooldown ends, so listeners to ShopStateChange can show the ad button
        /// as ready again.
        /// </summary>
        private void TimeFreshCallBack(int timeRefreshActiveTypeConstVal)
        {
            if (timeRefreshActiveTypeConstVal == 20001
                || timeRefreshActiveTypeConstVal == 20002)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopStateChange);
            }
        }


        private void InitGlodData()
        {
            // Builds one UnSale entry per configured gold pack only when no saved list exists, so
            // saved counts survive a restart.
            if (m_GameData.ShopGoldItemDTOs == null || m_GameData.ShopGoldItemDTOs.Count == 0)
            {
                m_GameData.ShopGoldItemDTOs = new List<DYShopSaleItemDTO>();
                var items = Global.gApp.gGameData.Shop_GoldsSale.items;
                for (int i = 0; i < items.Length; i++)
                {
                    m_GameData.ShopGoldItemDTOs.Add(new DYShopSaleItemDTO(items[i].id,ShopSaleState.UnSale));
                }
            }
        }

        /// <summary>
        /// Daily reset for the ad gold pack, the gold item whose price has fewer than two entries:
        /// its count and state go back to zero and UnSale, and its cooldown timer is dropped so the
        /// ad is ready at once.
        /// </summary>
        private void ResetAdGoldData()
        {
            var adGoldId = GetADGoldsSaleItem().id;
            var dto = m_GameData.ShopGoldItemDTOs.Find(x => x.ID == adGoldId);
            if (dto != null)
            {
                dto.Count = 0;
                dto.SaleState = ShopSaleState.UnSale;
            }

            Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20001,
                TimeFreshCallBack);
            SaveLocalData();
        }

        /// <summary>
        /// Returns -1 when the id has no saved entry.
        /// </summary>
        public int GetGoldState(int dailySaleid)
        {
            foreach (var shopSaleItemDTO in m_GameData.ShopGoldItemDTOs)
            {
                if (shopSaleItemDTO.ID == dailySaleid)
                {
                    return shopSaleItemDTO.SaleState;
                }
            }
            return -1;
        }
        /// <summary>
        /// True while the pack is not yet marked Sale; an unknown id gives -1 and so also counts as
        /// claimable.
        /// </summary>
        public bool CheckAdGold(DYShop_GoldsSaleItem dailyshopItem)
        {
            return GetGoldState(dailyshopItem.id) != ShopSaleState.Sale;
        }

        /// <summary>
        /// Shows remaining over limit; with ADShopGoldCount 5 and Count 2 the text is "3/5".
        /// Returns an empty string when the pack has no entry.
        /// </summary>
        public string GetADGlodCountString(DYShop_GoldsSaleItem dailyshopItem)
        {
            foreach (var shopSaleItemDTO in m_GameData.ShopGoldItemDTOs)
            {
                if (shopSaleItemDTO.ID == dailyshopItem.id)
                {
                    return (ADShopGoldCount-shopSaleItemDTO.Count).ToString()+"/"+ADShopGoldCount.ToString();
                }
            }

            return "";
        }

        public int GetADGlodCount(DYShop_GoldsSaleItem dailyshopItem)
        {
            foreach (var shopSaleItemDTO in m_GameData.ShopGoldItemDTOs)
            {
                if (shopSaleItemDTO.ID == dailyshopItem.id)
                {
                    
                    return ADShopGoldCount-shopSaleItemDTO.Count;
                }
            }

            return 0;
        }

        /// <summary>
        /// Ad claim of a gold pack: the gold is granted first, then counted; only when the pack is
        /// still claimable afterwards does the cooldown start, so the last claim of the day starts
        /// no timer.
        /// </summary>
        public DYItemDTO AdGold(DYShop_GoldsSaleItem dailyshopItem)
        {
            DYItemDTO itemDto = DYDropMgr.DropGoldNewItemDTO(dailyshopItem.content[0],dailyshopItem.content[1],4);
            Global.gApp.gGameItemFactory.AddItem(itemDto);
            var state = ChangeGoldCount(dailyshopItem);
            if (state == ShopSaleState.UnSale)
            {
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20001,m_ADCd, TimeFreshCallBack,true);
            }
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopStateChange);
            SaveLocalData();
            return itemDto;
        }
        /// <summary>
        /// Remaining cooldown of the ad gold pack, never below zero.
        /// </summary>
        public double GetAdGoldCD()
        {
            var time = Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20001);
            time = Math.Max(time, 0);
            return time;
        }
        
        /// <summary>
        /// Strictly below zero, so a remaining time of exactly 0 still reads as not ready here.
        /// </summary>
        public bool HasClickAdGoldCD()
        {
            return Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20001)
                   < 0;
        }

        /// <summary>
        /// Paid gold pack: price[0] is the currency item and price[1] its amount. Nothing is
        /// granted or counted when ReduceItem fails, and the caller gets null.
        /// </summary>
        public DYItemDTO BuyGold(DYShop_GoldsSaleItem dailyshopItem)
        {
            DYItemDTO reduceItemDto = DYItemDTO.GetItemDto(dailyshopItem.price[0],dailyshopItem.price[1],4);
            if (Global.gApp.gGameItemFactory.ReduceItem(reduceItemDto))
            {
                
                DYItemDTO itemDto = DYDropMgr.DropGoldNewItemDTO(dailyshopItem.content[0],
                    dailyshopItem.content[1], 4);
                Global.gApp.gGameItemFactory.AddItem(itemDto);
                ChangeGoldCount(dailyshopItem);
                return itemDto;
            }
            
            return null;
        }

        /// <summary>
        /// Adds one use to the matching entry. Only packs with a one-entry price, or price[0] of 0,
        /// can become Sale, once Count reaches ADShopGoldCount; any other pack stays UnSale however
        /// often it is bought. Returns UnSale when the id has no entry.
        /// </summary>
        private int ChangeGoldCount(DYShop_GoldsSaleItem dailyshopItem)
        {
            foreach (var shopSaleItemDTO in m_GameData.ShopGoldItemDTOs)
            {

                if(shopSaleItemDTO.ID == dailyshopItem.id)
                {
                    shopSaleItemDTO.AddCount();
                    if (dailyshopItem.price.Length == 1 || dailyshopItem.price[0] == 0)
                    {
                        if (shopSaleItemDTO.Count >= ADShopGoldCount)
                        {
                            shopSaleItemDTO.SaleState = ShopSaleState.Sale;
                        }

                    }

                    SaveLocalData();
                    return shopSaleItemDTO.SaleState;
                }
            }

            return ShopSaleState.UnSale;
        }

        /// <summary>
        /// The first gold pack whose price has fewer than two entries is the ad pack; null when
        /// there is none.
        /// </summary>
        private DYShop_GoldsSaleItem GetADGoldsSaleItem()
        {
            var items = Global.gApp.gGameData.Shop_GoldsSale.items;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].price.Length < 2)
                {
                    return items[i];
                }
            }

            return null;
        }

        //获取购买 当前金币消耗至少需要花费多少钻石才能掉落
        //钻石掉落数量
        //出售金币数量
        public void GetGoldPrice(double expendgoldCount, out double diamondCount,out double glodCount)
        {
            // Walks the gold packs from index 1 and picks the first tier whose gold amount (from
            // DropGoldCount) covers the needed gold, or the tier just below it. Example: tiers
            // give 100 and 500 gold and 250 is needed; 100 < 250 < 500, so count = ceil(2.5) = 3,
            // the price is price[1]*3 and 300 gold is sold. If a tier already covers the need, one
            // pack of that tier is quoted.
            var items = Global.gApp.gGameData.Shop_GoldsSale.items;
            DYShop_GoldsSaleItem item = null;
            double curCount = 0f;
            double nextCount = 0f;
            diamondCount = 0f;
            glodCount = 0f;
            for (int i = 1; i < items.Length; i++)
            {
                item = items[i];
                curCount = DYDropMgr.DropGoldCount(item.content[0], item.content[1]);
                nextCount = 0;
                // The last tier has no next tier, so nextCount stays 0 and the last-index branch
                // handles it.
                if (i + 1 < items.Length)
                {
                    nextCount = DYDropMgr.DropGoldCount(items[i + 1].content[0],
                        items[i + 1].content[1]);
                }

                if (curCount < expendgoldCount)
                {
                    // Past the largest tier, enough packs of the last tier are bought to reach the
                    // need.
                    if (i == items.Length - 1)
                    {
                        //计算转换
                        var count = (int)Math.Ceiling(expendgoldCount / curCount);
                        diamondCount = item.price[1] * count;
                        glodCount = count * curCount;
                        break;
                    }

                    if (expendgoldCount < nextCount)
                    {
                        //计算转化
                        var count = (int)Math.Ceiling(expendgoldCount / curCount);
                        diamondCount = item.price[1] * count;
                        glodCount = count * curCount;
                        break;
                    }
                }
                else
                {
                    diamondCount = item.price[1];
                    glodCount = curCount;

                    break;
                }
            }
        }

        /// <summary>
        /// Returns the saved list itself, so callers see later changes made by resets and
        /// purchases.
        /// </summary>
        public List<DYShopSaleItemDTO> GetShopDailyItemDTOs()
        {
            return m_GameData.ShopDailyItemDTOs;
        }

        /// <summary>
        /// Paid daily item: the price is charged first, and when ReduceItem fails nothing is
        /// granted and null is returned. The granted items go into the returned list through
        /// AddItem.
        /// </summary>
        public List<DYItemDTO> BuyDailyShop(DYShop_DailyshopItem dailyshopItem)
        {
            DYItemDTO dyItemDto = DYDropMgr.DropGoldNewItemDTO(dailyshopItem.price[0],dailyshopItem.price[1],4);
            if (Global.gApp.gGameItemFactory.ReduceItem(dyItemDto))
            {
                dyItemDto = DYDropMgr.DropGoldNewItemDTO(dailyshopItem.content[0], dailyshopItem.content[1],
                    4);
                var itemDto = new List<DYItemDTO>();
                Global.gApp.gGameItemFactory.AddItem(dyItemDto,itemDto);
                ChangeDailySaleState(dailyshopItem);
                return itemDto;
            }
            
            return null;
        }

        public bool CheckAdDailyClick(DYShop_DailyshopItem dailyshopItem)
        {
            return GetDailySaleState(dailyshopItem.id) != ShopSaleState.Sale;
        }

        /// <summary>
        /// Ad claim of a daily item, with the same grant-then-count order as AdGold but on timer
        /// 20002. ChangeDailySaleState saves the data.
        /// </summary>
        public DYItemDTO ADDailyShop(DYShop_DailyshopItem dailyshopItem)
        {
            DYItemDTO dYItemDTO =DYDropMgr.DropGoldNewItemDTO(dailyshopItem.content[0], dailyshopItem.content[1],
                    4);
            Global.gApp.gGameItemFactory.AddItem(dYItemDTO);
            var state = ChangeDailySaleState(dailyshopItem);
            if (state == ShopSaleState.UnSale)
            {
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20002,m_ADCd, TimeFreshCallBack,true);
            }
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopStateChange);
            return dYItemDTO;
            
        }
        /// <summary>
        /// Remaining cooldown of the daily ad item, never below zero.
        /// </summary>
        public double GetAdDailyCD()
        {
            var time = Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20002);
            time = Math.Max(time, 0);
            return time;
        }
        
        /// <summary>
        /// Unlike HasClickAdGoldCD, a remaining time of exactly 0 already counts as ready.
        /// </summary>
        public bool HasClickDailyold()
        {
            return Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20002)
                   <= 0;
        }

        /// <summary>
        /// Buys the one-time special offer: pays its package ("itemId|price"), grants its content
        /// ("itemId|count") and ends the offer's countdown, so HasClickDailyold turns true.
        /// Returns the granted item, or null when the price cannot be paid.
        /// </summary>
        public DYItemDTO DailyShopSpecialFirstBuy(DYShopDailyOldItem dailyOldItem)
        {
            string[] price = dailyOldItem.package.Split('|');
            // InvariantCulture makes the amount parse the same on every device locale.
            DYItemDTO reduceItemDto = DYItemDTO.GetItemDto(int.Parse(price[0]), double.Parse(price[1], System.Globalization.CultureInfo.InvariantCulture), 4);
            if (!Global.gApp.gGameItemFactory.ReduceItem(reduceItemDto))
            {
                return null;
            }

            string[] content = dailyOldItem.content.Split('|');
            DYItemDTO itemDto = DYDropMgr.DropGoldNewItemDTO(int.Parse(content[0]), int.Parse(content[1]), 4);
            Global.gApp.gGameItemFactory.AddItem(itemDto);
            // Dropping timer 20002 ends the daily ad cooldown.
            Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20002, TimeFreshCallBack);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopStateChange);
            return itemDto;
        }

        /// <summary>
        /// Remaining over limit for the daily ad item; with ADDailyShopCount 3 and two uses this is
        /// "1/3".
        /// </summary>
        public string GetDailySaleCountString(DYShop_DailyshopItem dailyshopItem)
        {
            return (ADDailyShopCount-GetDailySaleCount(dailyshopItem.id)).ToString()+"/"+ADDailyShopCount.ToString();
        }
        public int GetDailySaleCount(DYShop_DailyshopItem dailyshopItem)
        {
            return ADDailyShopCount-GetDailySaleCount(dailyshopItem.id);
        }

        /// <summary>
        /// Returns -1 when the id is not among today's drawn items.
        /// </summary>
        public int GetDailySaleState(int dailySaleid)
        {
            foreach (DYShopSaleItemDTO shopSaleItemDTO in m_GameData.ShopDailyItemDTOs)
            {
                if (shopSaleItemDTO.ID == dailySaleid)
                {
                    return shopSaleItemDTO.SaleState;
                }
            }

            return -1;
        }

        /// <summary>
        /// The first daily-shop item whose price has fewer than two entries is the ad item; null
        /// when there is none.
        /// </summary>
        public DYShop_DailyshopItem GetADDailyshopItem()
        {
            var items = Global.gApp.gGameData.Shop_Dailyshop.items;
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].price.Length < 2)
                {
                    return items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// An id that was not drawn today counts as 0 uses.
        /// </summary>
        private int GetDailySaleCount(int dailySaleid)
        {
            foreach (DYShopSaleItemDTO shopSaleItemDTO in m_GameData.ShopDailyItemDTOs)
            {
                if (shopSaleItemDTO.ID == dailySaleid)
                {
                    return shopSaleItemDTO.Count;
                }
            }

            return 0;
        }

        /// <summary>
        /// Only an entry still UnSale is counted. Ad items (price shorter than two) become Sale
        /// after ADDailyShopCount uses; paid items become Sale after one purchase. When no
        /// claimable entry matches, nothing changes and UnSale is returned.
        /// </summary>
        private int ChangeDailySaleState(DYShop_DailyshopItem dailyshopItem)
        {
            foreach (DYShopSaleItemDTO shopSaleItemDTO in m_GameData.ShopDailyItemDTOs)
            {
                if (shopSaleItemDTO.ID == dailyshopItem.id && shopSaleItemDTO.SaleState == ShopSaleState.UnSale)
                {
                    shopSaleItemDTO.AddCount();
                    if (dailyshopItem.price.Length < 2)
                    {
                        if (shopSaleItemDTO.Count >= ADDailyShopCount)
                        {
                            shopSaleItemDTO.SaleState = ShopSaleState.Sale;
                        }

                    }
                    else
                    {
                        shopSaleItemDTO.SaleState = ShopSaleState.Sale;
                    }
                    SaveLocalData();
                    return shopSaleItemDTO.SaleState;
                }
                
            }
            return ShopSaleState.UnSale;
        }


        private void InitDailyGift()
        {
            // Draws the first set of daily items only when nothing was saved; later draws happen
            // through ResetDailyGift at each daily refresh.
            if (m_GameData.ShopDailyItemDTOs == null || m_GameData.ShopDailyItemDTOs.Count == 0)
            {
                m_GameData.ShopDailyItemDTOs = new List<DYShopSaleItemDTO>(3);
                

                ResetDailyGift();
            }
        }

        /// <summary>
        /// Rebuilds today's items from scratch: each configured group holds id, weight pairs, and
        /// one unlocked id is drawn from each group. A group with no unlocked candidate adds
        /// nothing, so the list can be shorter than the number of groups.
        /// </summary>
        private void ResetDailyGift()
        {
            var items = Global.gApp.gGameData.Shop_DailyShopGroup.items;
            m_GameData.ShopDailyItemDTOs.Clear();
            for(int j=0;j<items.Length;j++)
            {
                int[] group = new int [items[j].group.Length];
                for (int i = 0;i<items[j].group.Length;i++)
                {
                    group[i] = items[j].group[i];
                }

                var id = DrawDailyGift(group);
                if(id != -1)
                {
                    m_GameData.ShopDailyItemDTOs.Add(new DYShopSaleItemDTO(id,ShopSaleState.UnSale));
                }
            }
            // A fresh draw also clears the daily ad cooldown.
            Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20002,
                TimeFreshCallBack);
            SaveLocalData();
        }


        /// <summary>
        /// Keeps only the id, weight pairs whose item passes the PASS_INDEX filter on its
        /// unlockPassID, so locked items can never be drawn.
        /// </summary>
        private int DrawDailyGift(int[] group)
        {
            List<int> dellGroup = new List<int>();
            for (int i = 0; i < group.Length; i += 2)
            {
                var temp = Global.gApp.gGameData.Shop_Dailyshop.Get(group[i]);
                if (Global.gApp.gFilterFactory.Filter(DYFilterTypeConstVal.PASS_INDEX, temp.unlockPassID))
                {
                    dellGroup.Add(group[i]);
                    dellGroup.Add(group[i+1]);
                }
            }

            return DrawProp(dellGroup.ToArray());
        }
        

        
        /// <summary>
        /// Weighted pick over id, weight pairs. Example: [101,3,102,5] gives a sum of 8 and a roll
        /// from 0 to 8 inclusive; a roll of 4 passes the running sum 3, reaches 8 and picks 102. An
        /// empty array rolls 0, runs no loop and returns -1.
        /// </summary>
        private int DrawProp(int[] group)
        {
            //priority

            int prioritySum = 0;
            for(int i = 1;i < group.Length;i += 2)
            {
                prioritySum += group[i];
            }


            //random
            int random = UnityEngine.Random.Range(0,prioritySum+1);

            int tempSum = 0;
            for(int i = 0;i < group.Length;i += 2)
            {
                tempSum += group[i + 1];
                if(tempSum >= random)
                {
                    return group[i];
                }
            }

            return -1;
        }

        /// <summary>
        /// Only starts the store purchase; the diamonds are granted later through
        /// OnPurchasedSucceed.
        /// </summary>
        public void BuyDimonds(int payID)
        {
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(payID);
        }

        /// <summary>
        /// Static entry point that forwards to the shop manager instance held by the system
        /// manager.
        /// </summary>
        public static void OnPurchasedSucceed(int payID)
        {
            Global.gApp.gSystemMgr.gShopMgr.PurchasedSucceedImp(payID);
            
        }

        /// <summary>
        /// Finds the diamond pack with the paid payID and grants its content, doubled when
        /// HasFirstFlushGetReward holds. An unknown payID grants nothing and leaves BuyDiamond
        /// unchanged.
        /// </summary>
        public void PurchasedSucceedImp(int payID)
        {
            foreach (DYShop_DiamondsSaleItem diamondsSaleItem in Global.gApp.gGameData.Shop_DiamondsSale.items)
            {
                if (diamondsSaleItem.payId == payID)
                {
                    
                    
                    //buydimon
                    BuyDiamond = DYDropMgr.DropGoldNewItemDTO(diamondsSaleItem.content[0], diamondsSaleItem.content[1],
                        DYBehaviorTypeConstVal.Shop_Dimond);
                    if (Global.gApp.gSystemMgr.gShopMgr.HasFirstFlushGetReward(payID))
                    {
                        BuyDiamond.num *= 2;
                    }
                    
                    Global.gApp.gGameItemFactory.AddItem(BuyDiamond);
                    break;
                }
            }
        }

        /// <summary>
        /// True while the total number of charges recorded for this payID is at most 1.
        /// </summary>
        public bool HasFirstFlushGetReward(int payID)
        {
            return Global.gApp.gSystemMgr.gProductDataMgr.GetTotalChargeTimes(payID) <= 1;
        }
        

        public string GetDiamondCountStr(DYShop_DiamondsSaleItem diamondsSaleItem)
        {
            return UiTools.FormateMoney(diamondsSaleItem.content[1]);
        }

        /// <summary>
        /// The last diamond grant made by PurchasedSucceedImp.
        /// </summary>
        public DYItemDTO BuyDiamond { get; private set; }

        /// <summary>
        /// Red dot: the system is unlocked, at least one of the two ad cooldowns is over, and at
        /// least one of the two ad items still has claims left.
        /// </summary>
        public bool CheckShopRed()
        {
            if (DYUnlockSystemUtils.IsUnlockSystem(400, false))
            {
                
                if (HasClickAdGoldCD()||HasClickDailyold())
                {
                    if (CheckAdGold(GetADGoldsSaleItem())||CheckAdDailyClick(GetADDailyshopItem()))
                    {
                        return true;
                    }
                }
            }
            
            return false;
        }
    }
}
