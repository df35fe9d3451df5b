/*
 * Works out offline idle rewards and records how they are claimed. Minutes since the last claim
 * are capped by a configured maximum plus any month-card bonus, then turned into gold and item
 * drops based on the current main pass. LoadLocalData reads the config values before loading the
 * saved state. CheckMgrData then clears the daily fast-drop counters once a day reset has passed.
 * ReceiveDropRewards and the fast-buy path both generate items through TimeDropRewards, and every
 * change to m_GameData is saved right away.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYSimpleActivityMgr:DYBaseDataMgr<DYSimpleActivityDTO>
    {
        /// <summary>
        /// Gold per minute as a multiplier on the pass's totalGold; TimeDropRewards computes
        /// m_GoldParam × totalGold × minutes.
        /// </summary>
        private double m_GoldParam;

        /// <summary>
        /// Base cap only; GetMaxReceiveTime adds the month-card bonus on top of it.
        /// </summary>
        public double MaxReceiveTime;//分钟
        public double ReceiveRedTime;//分钟

        /// <summary>
        /// Flat pairs of (pass index threshold, reward id), read two at a time in the fast-buy
        /// branch of TimeDropRewards.
        /// </summary>
        public List<int> DropRewardIds = new List<int>();
        /// <summary>
        /// Extra minutes credited only while m_IsFirstRewards is 0, so the first claim is never
        /// empty.
        /// </summary>
        public double FirstRewardsTime;

        public override void LoadLocalData()
        {
            
            DYGeneralConfigItem item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DROP_ACTIVITY_TIME);
            MaxReceiveTime = Global.gApp.DoubleParse(item.content);

            item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DROP_ACTIVITY_GOLD);
            m_GoldParam = Global.gApp.DoubleParse(item.content);

            item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.FAST_DROP_REWARD_ID);
            DropRewardIds = new List<int>(item.contents.Length);
            for (int i = 0; i < item.contents.Length; i++)
            {
                DropRewardIds.Add(Global.gApp.IntParse(item.contents[i]));
            }
            item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DROP_ACTIVITY_RED_TIME);
            ReceiveRedTime = Global.gApp.DoubleParse(item.content);

            item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.OFFLINE_FIRST_REWARD_TIME);
            FirstRewardsTime = Global.gApp.DoubleParse(item.content);

            // Saved state is loaded after the config values; a missing receive time is then set to
            // now, so accrual starts from the first load.
            LoadFileImp("simpleactivity");
            if (m_GameData.m_ReceiveDropTime <= 0)
            {
                m_GameData.m_ReceiveDropTime = DateTimeUtil.GetMills(System.DateTime.Now);
                this.SaveLocalData();
            }
        }

        public override void InitDataImp()
        {
            CheckMgrData();
        }


        public void CheckMgrData()
        {
            if (m_GameData.m_ReceiveDropTime <= 0)
                {
                    m_GameData.m_ReceiveDropTime = DateTimeUtil.GetMills(System.DateTime.Now);
                    this.SaveLocalData();
                }

                double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            // When DateTimeUtil reports at least one day reset since the stored time, the three
            // fast-drop counters go back to zero and the reset time moves to now.
            if (DateTimeUtil.GetNumDayReset(m_GameData.m_FastBuyResetTime, curTime) > 0)
            {
                m_GameData.m_FastBuyResetTime = curTime;
                m_GameData.m_FastBuyCount = 0;
                m_GameData.m_FastFreeCount = 0;
                m_GameData.m_FastAdCount = 0;
                this.SaveLocalData();
            }
        }

        /// <summary>
        /// 离线挂机最长时间
        /// </summary>
        /// <returns></returns>
        public double GetRewardTime()
        {
            // Elapsed milliseconds since the last claim; this mirrors ReceiveDropRewards but
            // changes no state, so it is suited to display.
            double  rewardTime = DateTimeUtil.GetMills(System.DateTime.Now) - m_GameData.m_ReceiveDropTime;
            if (m_GameData.m_IsFirstRewards == 0)
            {
                rewardTime+= FirstRewardsTime * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
            }
            if (rewardTime <=0)
                return 0;
            // Converted to minutes while keeping the fraction; for example, 5.5 minutes of
            // milliseconds stays 5.5.
            rewardTime /=   DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;  
            // Elapsed time past the cap is clipped: with a cap of 720 and 900 elapsed minutes, 720
            // is returned.
            if (rewardTime >= GetMaxReceiveTime())
            {
                rewardTime = GetMaxReceiveTime();
            }

            return rewardTime;
        }
        /// <summary>
        /// 领取离线挂机奖励
        /// </summary>
        public List<DYItemDTO> ReceiveDropRewards()
        {
            List<DYItemDTO> allItems = new List<DYItemDTO>();
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            double rewardTime = curTime - m_GameData.m_ReceiveDropTime;
            if (m_GameData.m_IsFirstRewards == 0)
            {
                rewardTime += FirstRewardsTime * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
            }
            if (rewardTime <= 0)
                return allItems;
            rewardTime /= DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
            // Under one minute nothing is granted and the receive time is not moved, so the time
            // keeps building toward the next claim.
            if (rewardTime < 1)
                return allItems;
            if (rewardTime >= GetMaxReceiveTime()) {
                rewardTime = GetMaxReceiveTime();
            }
            List<DYItemDTO> items = TimeDropRewards(rewardTime, DYBehaviorTypeConstVal.Activity_Drop_Reward);
            if (items != null)
            {
                foreach (var item in items)
                {
                    // Each generated item is passed to the item factory with allItems; the list
                    // returned is whatever the factory puts into it.
                    Global.gApp.gGameItemFactory.AddItem(item, allItems);
                }
            }
            // The timestamp taken before generation becomes the new start, so any minutes clipped
            // by the cap are discarded.
            m_GameData.m_ReceiveDropTime = curTime;
            m_GameData.m_IsFirstRewards = 1;
            this.SaveLocalData();

            // Listeners get the whole minutes granted, truncated from the fractional value.
            Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.OfflineEarningsTimeChange, (int)rewardTime);
            return allItems;
        }

        /// <summary>
        /// The items are supplied by the caller and only handed to the item factory here. state 0
        /// counts an ad, 1 a free use and 2 a purchase; any other value counts nothing but still
        /// saves.
        /// </summary>
        public List<DYItemDTO> BuyFastDropRewards(List<DYItemDTO> allItems, int state)
        {
            List<DYItemDTO> RewardItems = new List<DYItemDTO>();

            if (allItems == null ||allItems.Count <=0)
                return RewardItems;
            foreach (var item in allItems)
            {
                Global.gApp.gGameItemFactory.AddItem(item,RewardItems);
            }
            if (state == 0)
                m_GameData.m_FastAdCount++;
            else if (state == 1)
                m_GameData.m_FastFreeCount++;
            else if (state ==2)
                m_GameData.m_FastBuyCount++;
            this.SaveLocalData();
            return RewardItems;
        }
        public List<DYItemDTO> TimeDropRewards(double rewardTime, int type)
        {
            // The pass id is never below DYPassMgr.FirstPass, so a player with no progress uses
            // the first pass's config.
            int passId = Mathf.Max(DYPassMgr.FirstPass, Global.gApp.gSystemMgr.gPassMgr.GetMainPassId());
            int passIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            DYPassItem passItem = Global.gApp.gGameData.PassDataN.Get(passId);
            if (passItem == null)
                return null;
            int dropCount = 0;//多余的小数
            // The fractional minute as a percentage: 12.37 minutes gives about 37. Random.Range(0,
            // 101) returns an int from 0 to 100, so dropCount is 1 about 37 times in 101.
            double dropNumX = (rewardTime - (int)rewardTime) * 100;
            if (UnityEngine.Random.Range(0, 101) < dropNumX)
                dropCount = 1;

            List<DYItemDTO> dropItems = new List<DYItemDTO>();
            double gold = m_GoldParam * passItem.totalGold * rewardTime;
            // When dropCount is 1 the gold is floored, otherwise it is rounded up: 45.6 becomes 45
            // or 46.
            gold = dropCount == 1 ? Mathf.Floor((float)gold) : Mathf.Ceil((float)gold);
            //金币奖励
            if (gold > 0)
            {
                DYItemDTO itemDto_0 = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.GOLD, gold, type);
                dropItems.Add(itemDto_0);
            }
            #region  离线掉落，计算方式与系统奖励一致 固定奖励
            // A fast purchase gives fixed rewards that do not scale with rewardTime; the other
            // path rolls drops per minute.
            if (type == DYBehaviorTypeConstVal.Fast_Buy_Rewards)
            {
                int rewardId = 0;
                // The last pair whose threshold passIndex meets wins. With [1,500,10,600] and
                // passIndex 12, rewardId is 600, so thresholds must be in ascending order.
                for (int i = 0; i < DropRewardIds.Count; i += 2)
                {
                    if (passIndex >= DropRewardIds[i])
                    {
                        rewardId = DropRewardIds[i + 1];
                    }
                }
                if (rewardId > 0)
                {
                    List<DropInfo> dItems2 = DYDropMgr.NormalDrop(new int[] { rewardId });
                    foreach (var item in dItems2)
                    {
                        AddNewItemDto(dropItems, item.DropItem, item.DropCount, type);
                    }
                }

                List<DYCampsiteTalentCfgItem> quickItems = Global.gApp.gSystemMgr.gCampsiteMgr.GetQuickHookDrop();
                for (int i = 0; i < quickItems.Count; i++)
                {
                    for (int j = 0; j < quickItems[i].param.Length; j += 2)
                    {
                        // param holds (id stored as float, count) pairs; EZMath.IDFloatToInt turns
                        // the id into an item id.
                        AddNewItemDto(dropItems, EZMath.IDFloatToInt(quickItems[i].param[j]), quickItems[i].param[j + 1], type);
                    }
                }
            }
            else
            {
                List<int> mapIds = new List<int>();
                if (passItem.offlineDrop!=null && passItem.offlineDrop.Length >0)
                    mapIds.AddRange(passItem.offlineDrop);
                List<int> dropIds = Global.gApp.gSystemMgr.gCampsiteMgr.GetOfflineDrop();
                mapIds.AddRange(dropIds);
                int[] temp = mapIds.ToArray();
                if (temp.Length !=0)
                {
                    // One NormalDrop roll over the combined pass and campsite drop ids per whole
                    // minute: 12.37 minutes gives 12 rolls.
                    for (int i = 0; i < (int)rewardTime; i++)
                    {
                        List<DropInfo> dItems = DYDropMgr.NormalDrop(temp);
                        foreach (var item in dItems)
                        {
                            AddNewItemDto(dropItems, item.DropItem, item.DropCount, type);
                        }
                    }
                }
            }
            #endregion

            // Month-card privilege 101 is a percent bonus on gold: 20 multiplies gold by 1.2,
            // applied after rounding, so the amount can become fractional.
            float cornPrivilege = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(101);
            if (cornPrivilege > 0)
            {
                for (int i = 0; i < dropItems.Count; i++)
                {
                    if (dropItems[i].itemId == DYSpecialItemIdConstVal.GOLD)
                    {
                        dropItems[i].num *= (1 + cornPrivilege / 100);
                    }
                }
            }
            return dropItems;
        }

        /// <summary>
        /// 月卡领取总时长
        /// </summary>
        /// <returns></returns>
        public double GetMaxReceiveTime()
        {
            // The month-card offline time is added only when it is above 1; the result is in the
            // same minutes as MaxReceiveTime.
            double monthRewardTime = Global.gApp.gSystemMgr.gMonthCardMgr.OfflineRewardTime();
            if (monthRewardTime > 1)
                return MaxReceiveTime + monthRewardTime;
            return MaxReceiveTime;
        }

        /// <summary>
        /// 配置可领取时间
        /// </summary>
        /// <returns></returns>
        public double GetCfgMaxReceiveTime(){
            return MaxReceiveTime;
        }

        /// <summary>
        /// Merges by itemId into the first matching entry, which keeps its original type; a new DTO
        /// is created only when no entry has that id.
        /// </summary>
        private void AddNewItemDto(List<DYItemDTO> allItems, int itemId, double itemCount,int type){
            DYItemDTO temp = null;
            for (int i = 0; i < allItems.Count; i++)
            {
                if (allItems[i].itemId == itemId)
                {
                    temp = allItems[i];
                    temp.num += itemCount;
                    return;
                }
            }
            temp = DYItemDTO.CreateItemDto(itemId, itemCount,type);
            allItems.Add(temp);
        }

        /// <summary>
        /// 是否显示点击免费快速挂机红点
        /// </summary>
        /// <returns></returns>
        public bool IsShowFreeRed()
        {
            int fastFreeCount = m_GameData.m_FastFreeCount;
            // Privilege 102 is the daily free-use allowance; the red dot shows while the free uses
            // made today are fewer than that allowance.
            int val = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(102);
            int minus = val - fastFreeCount;
            return minus > 0;
        }

    }
}
