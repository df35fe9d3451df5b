/*
 * Manages two month cards, common 1001 and super 1002, and an ad-free trial, each kept as an end
 * timestamp in milliseconds. Card privileges come from config arrays of alternating id and value,
 * summed over cards. Each active card gives daily diamonds that can be claimed after a day reset.
 * While the matching gold privilege is not active, two listeners add battle and offline time to
 * TotalPassTime and TotalHangTime. A purchase extends the card, grants diamonds, pays out gold
 * computed from those totals, and resets them. As an item factory strategy it turns FreeCard items
 * into ad-trial time. InitDataImp loads the config statics that the reward formulas rely on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using DG.Tweening;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// Privilege ids appear at the even indexes of a monthly card's privilege array, each followed
    /// by its value.
    /// </summary>
    public class MonthCardPrivilege
    {
        public const int OnHookGold = 101; // 挂机收益增加
        public const int OnHookCount = 102; // 挂机奖励增加
        public const int PassGold = 103; // 通关奖励增加
        public const int DailyDiamond = 104; // 每日钻石领取
        public const int AdFree = 105; // 广告免费体验
        public const int OfflineReward = 106; // 离线收益推荐
    }

    public class MonthCardPrivilegeTips
    {
        public const int OnHookGold = 9001;
        public const int OnHookCount = 9002;
        public const int PassGold = 9003;
        public const int DailyDiamond = 9004;
        public const int AdFree = 9005;
        public const int OfflineReward = 9025;
    }
    
    //月卡管理类
    public class DYMonthCardMgr : DYBaseDataMgr<DYMonthCardDTO>,IItemFactoryStrategy
    {
        /// <summary>
        /// Days added per purchase. The 30 here is replaced from config in InitDataImp.
        /// </summary>
        public static int MonthCardDayNum = 30;

        /// <summary>
        /// Start value and cap for the accumulated hang time. Both stay 0 until InitDataImp runs,
        /// so the cap makes hang gold 0 before then (for a non-negative total).
        /// </summary>
        public static int MonthCardHoldHangInitValue = 0;
        public static int MonthCardHoldHangMaxValue = 0;

        public static int MonthCardHoldPassInitValue = 0;
        public static int MonthCardHoldPassMaxValue = 0;

        public const int CommonMonthCardId = 1001;
        public const int SuperMonthCardId = 1002;

        /// <summary>
        /// Extra gold multiplier read from config, used only in the hang-time reward formula.
        /// </summary>
        private double m_GoldParam;

        public DYMonthCardMgr() : base() { }

        //----------------------------------------------------------------

        public override void LoadLocalData()
        {
            LoadFileImp("monthcard");
        }

        // 添加数据初始化实现
        public override void InitDataImp()
        {
            // 通关计时监听
            Global.gApp.gMsgDispatcher.RemoveListener<DYPassInfo, int, int>(MsgIds.BattleCumulativeTimeChange, OnBattleCumulativeTimeChange);
            // RemoveListener just before AddListener stops repeated InitDataImp calls from
            // registering the handler twice.
            Global.gApp.gMsgDispatcher.AddListener<DYPassInfo, int, int>(MsgIds.BattleCumulativeTimeChange, OnBattleCumulativeTimeChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.BattleCumulativeTimeChange);
            // 挂机计时监听
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.OfflineEarningsTimeChange, OnOfflineEarningsTimeChange);
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.OfflineEarningsTimeChange, OnOfflineEarningsTimeChange);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.OfflineEarningsTimeChange);
            
            
            // 解析配置变量
            DYGeneralConfigItem item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.MONTH_CARD_DAY_NUM);
            // Single-value setting read from content. The two pairs below take contents[0] as the
            // start value and contents[1] as the cap.
            MonthCardDayNum = Global.gApp.IntParse(item.content);
            
            item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.MONTH_CARD_GOLD_HANG);
            MonthCardHoldHangInitValue = Global.gApp.IntParse(item.contents[0]);
            MonthCardHoldHangMaxValue = Global.gApp.IntParse(item.contents[1]);
            
            item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.MONTH_CARD_GOLD_PASS);
            MonthCardHoldPassInitValue = Global.gApp.IntParse(item.contents[0]);
            MonthCardHoldPassMaxValue = Global.gApp.IntParse(item.contents[1]);

            item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DROP_ACTIVITY_GOLD);
            m_GoldParam = Global.gApp.DoubleParse(item.content);

        }

        public bool SystemIsOpen()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard))
            {
                return false;
            }
            return true;
        }

        public bool IsExistCommonMonthCard()
        {
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            // The test is strict, so an end time equal to now already counts as expired.
            return m_GameData.CommonMonthCardEndTime > curTime;
        }
        
        public bool IsExistSuperMonthCard()
        {
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            return m_GameData.SuperMonthCardEndTime > curTime;
        }
        
        public bool IsExistAdFree()
        {
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            // Ad-free holds if any active card grants the AdFree privilege, or if the separate
            // trial end time lies in the future.
            return GetMonthCarPrivilege(MonthCardPrivilege.AdFree) > 0 ||  m_GameData.AdExperienceEndTime > curTime;
        }
        
        public double OfflineRewardTime()
        {
            // Returns the summed OfflineReward value of the active cards, or 0 with no active
            // card.
            return GetMonthCarPrivilege(MonthCardPrivilege.OfflineReward);
        }

        public bool IsShowRed()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard))
            {
                return false;
            }
            // The red tip shows only when the system is unlocked and at least one card's daily
            // reward can be claimed.
            return GetMonthCardDailyRewardsState(false) || GetMonthCardDailyRewardsState(true);
        }
        
        public bool GetMonthCardDailyRewardsState(bool isSuper)
        {
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            if (isSuper)
            {
                if (IsExistSuperMonthCard())
                {
                    // A daily reward is claimable when the card is active and GetNumDayReset
                    // reports more than 0 resets since the last claim time.
                    int count = DateTimeUtil.GetNumDayReset(m_GameData.SuperMonthCardDailyTime, curTime);
                    if (count > 0)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (IsExistCommonMonthCard())
                {
                    int count = DateTimeUtil.GetNumDayReset(m_GameData.CommonMonthCardDailyTime, curTime);
                    if (count > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ReceiveMonthCardDailyRewards(bool isSuper)
        {
            // Re-checking the state here keeps a double tap from granting the daily diamonds
            // twice.
            if (!GetMonthCardDailyRewardsState(isSuper))
            {
                return false;
            }
            if (isSuper)
            {
                double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
                // The claim time is stored before the grant, so the next check returns false until
                // the next reset.
                m_GameData.SuperMonthCardDailyTime = curTime;
                DYFF_MonthlyCardItem item = Global.gApp.gGameData.MonthlyCard.Get(SuperMonthCardId);
                DYItemDTO itemDTO = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, item.dailyreward, 32);
                // A null list is passed, and the reward UI is fed this single item directly.
                Global.gApp.gGameItemFactory.AddItem(itemDTO, null);
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI).ShowReward(itemDTO, 2006);                

            }
            else
            {
                double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
                m_GameData.CommonMonthCardDailyTime = curTime;
                DYFF_MonthlyCardItem item = Global.gApp.gGameData.MonthlyCard.Get(CommonMonthCardId);
                DYItemDTO itemDTO = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, item.dailyreward, 31);
                Global.gApp.gGameItemFactory.AddItem(itemDTO, null);
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI).ShowReward(itemDTO, 2006);                
            }
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonthCardStateUpdate);
            return true;
        }
        
        /// <summary>
        /// The card is extended first. Then the card's own privilege list decides whether hang and
        /// pass gold are paid out. Each payout is computed before its reset, so the stored totals
        /// are turned into gold and then cleared.
        /// </summary>
        public void BuyMonthCar(bool isSuper)
        {
            List<DYItemDTO> list = new List<DYItemDTO>();
            if (isSuper)
            {
                // For example, with MonthCardDayNum 30 this adds 30 * Day_Mills to the super
                // card's end time.
                AddSuperMonthCardTime(MonthCardDayNum * DateTimeUtil.Day_Mills);
                
                DYFF_MonthlyCardItem item = Global.gApp.gGameData.MonthlyCard.Get(SuperMonthCardId);
                DYItemDTO itemDTO = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.Diamond, item.reward, 30);
                Global.gApp.gGameItemFactory.AddItem(itemDTO,list); 

                // The loop steps by 2 so it reads only privilege ids. The values at odd indexes
                // are not used here.
                for (int i = 0; i < item.privilege.Length; i+=2)
                {
                    int temp = item.privilege[i];
                    if (temp == MonthCardPrivilege.OnHookGold)
                    {
                        DYItemDTO temp_Item = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.GOLD, GetMonthCardHoldHangRewards(), 30);
                        Global.gApp.gGameItemFactory.AddItem(temp_Item,list); 
                        // The reset is skipped when the month card system is locked, though the
                        // gold has already been granted.
                        ResetTotalHangTime();
                    }
                    else if (temp == MonthCardPrivilege.PassGold)
                    {
                        DYItemDTO temp_Item = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.GOLD, GetMonthCardHoldPassRewards(), 30);
                        Global.gApp.gGameItemFactory.AddItem(temp_Item,list); 
                        ResetTotalPassTime();
                    }
                }
            }
            else
            {
                AddCommonMonthCarTime(MonthCardDayNum * DateTimeUtil.Day_Mills);

                DYFF_MonthlyCardItem item = Global.gApp.gGameData.MonthlyCard.Get(CommonMonthCardId);
                DYItemDTO itemDTO = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.Diamond, item.reward, 29);
                Global.gApp.gGameItemFactory.AddItem(itemDTO,list);
                for (int i = 0; i < item.privilege.Length; i+=2)
                {
                    int temp = item.privilege[i];
                    if (temp == MonthCardPrivilege.OnHookGold)
                    {
                        DYItemDTO temp_Item = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.GOLD, GetMonthCardHoldHangRewards(), 29);
                        Global.gApp.gGameItemFactory.AddItem(temp_Item,list); 
                        ResetTotalHangTime();
                    }else if (temp == MonthCardPrivilege.PassGold)
                    {
                        DYItemDTO temp_Item = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.GOLD, GetMonthCardHoldPassRewards(), 29);
                        Global.gApp.gGameItemFactory.AddItem(temp_Item,list); 
                        ResetTotalPassTime();
                    }
                }
            }
            
            (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI).ShowReward(list, null, 2006);
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonthCardStateUpdate);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreeAdStateUpdate);
        }

        /// <summary>
        /// Unknown pay ids, and pay ids that no monthly card uses, are ignored. Any matched card
        /// whose id is not the super id is treated as the common card.
        /// </summary>
        public static void OnBuyProductSucess(int payId)
        {
            DYMonthCardMgr monthCardMgr = Global.gApp.gSystemMgr.gMonthCardMgr;
            if (Global.gApp.gGameData.FF_PayData.Get(payId) == null)
            {
                return;
            }

            DYFF_MonthlyCardItem temp = null;
            for (int i = 0; i < Global.gApp.gGameData.MonthlyCard.items.Length; i++)
            {
                if(Global.gApp.gGameData.MonthlyCard.items[i].payId == payId)
                {
                    temp = Global.gApp.gGameData.MonthlyCard.items[i];
                    break;
                }
            }
            if (temp == null)
            {
                return;
            }
            monthCardMgr.BuyMonthCar(temp.id == SuperMonthCardId);
        }


        /// <summary>
        /// Sums the value of the requested privilege over the active cards only. For example, with
        /// a card array [101, 20, 104, 100], privilege 101 gives 20, and with both cards active and
        /// each granting 20 the total is 40.
        /// </summary>
        public int GetMonthCarPrivilege(int privilege)
        {
            int total = 0;
            if (IsExistCommonMonthCard())
            {
                DYFF_MonthlyCardItem item = Global.gApp.gGameData.MonthlyCard.Get(CommonMonthCardId);
                for (int i = 0; i < item.privilege.Length; i+=2)
                {
                    if (item.privilege[i] == privilege)
                    {
                        total += item.privilege[i + 1];
                    }
                }
            }
            
            if (IsExistSuperMonthCard())
            {
                DYFF_MonthlyCardItem item = Global.gApp.gGameData.MonthlyCard.Get(SuperMonthCardId);
                for (int i = 0; i < item.privilege.Length; i+=2)
                {
                    if (item.privilege[i] == privilege)
                    {
                        total += item.privilege[i + 1];
                    }
                }
            }
            
            return total;
        }

        /// <summary>
        /// Same summing as GetMonthCarPrivilege, but over both configured cards whether or not they
        /// are owned. The payout formulas use this form.
        /// </summary>
        public int GetMonthCarCfgPrivilege(int privilege)
        {
            int total = 0;
            
            DYFF_MonthlyCardItem item = Global.gApp.gGameData.MonthlyCard.Get(CommonMonthCardId);
            for (int i = 0; i < item.privilege.Length; i+=2)
            {
                if (item.privilege[i] == privilege)
                {
                    total += item.privilege[i + 1];
                }
            }
            item = Global.gApp.gGameData.MonthlyCard.Get(SuperMonthCardId);
            for (int i = 0; i < item.privilege.Length; i+=2)
            {
                if (item.privilege[i] == privilege)
                {
                    total += item.privilege[i + 1];
                }
            }
            return total;
        }
        
        /// <summary>
        /// An expired card restarts from now, so lapsed time is not counted. An active card keeps
        /// its remaining time, so 5 days left plus 30 days gives 35.
        /// </summary>
        public void AddCommonMonthCarTime(double addTime)
        {
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            if (m_GameData.CommonMonthCardEndTime < curTime)
            {
                m_GameData.CommonMonthCardEndTime = curTime;
            }
            m_GameData.CommonMonthCardEndTime += addTime;
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonthCardStateUpdate);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreeAdStateUpdate);
        }

        public void AddSuperMonthCardTime(double addTime)
        {
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            if (m_GameData.SuperMonthCardEndTime < curTime)
            {
                m_GameData.SuperMonthCardEndTime = curTime;
            }
            m_GameData.SuperMonthCardEndTime += addTime;
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonthCardStateUpdate);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreeAdStateUpdate);
        }
        
        public void AddAdExperienceTime(double addTime)
        {
            double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            // The ad trial follows the same restart-or-extend rule as the cards.
            if (m_GameData.AdExperienceEndTime < curTime)
            {
                m_GameData.AdExperienceEndTime = curTime;
            }
            m_GameData.AdExperienceEndTime += addTime;
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonthCardStateUpdate);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreeAdStateUpdate);
        }

       
        

        
        /// <summary>
        /// The hang reward is min(TotalHangTime + start, cap) * m_GoldParam * totalGold * percent /
        /// 100. For example, 50 + 10 capped at 100 gives 60; then 60 * 2 * 1000 * 20 / 100 = 24000.
        /// </summary>
        public int GetMonthCardHoldHangRewards()
        {
            // 根据用户所在关卡得到id,根据id获取净收益
            int passId = Mathf.Max(DYPassMgr.FirstPass, Global.gApp.gSystemMgr.gPassMgr.GetMainPassId());
            DYPassItem passItem = Global.gApp.gGameData.PassDataN.Get(passId);
            if (passItem == null)
            {
                // default
                return 0;
            }
            int perent = GetMonthCarCfgPrivilege(MonthCardPrivilege.OnHookGold);
            // If neither configured card grants hang gold, the payout is 0.
            if (perent <= 0)
            {
                return 0;
            }
            return (int) (Mathf.Min(m_GameData.TotalHangTime+MonthCardHoldHangInitValue,MonthCardHoldHangMaxValue) * m_GoldParam * passItem.totalGold * perent / 100d);
        }
        public void ResetTotalHangTime()
        {
            // The reset is skipped while the system is locked, so the accumulated time is kept.
            if (!SystemIsOpen())
            {
                return;
            }
            m_GameData.TotalHangTime = 0;
            SaveLocalData();
        }
        
        public int GetMonthCardHoldPassRewards()
        {
            // 根据用户所在关卡得到id,根据id获取净收益
            int passId = Mathf.Max(DYPassMgr.FirstPass, Global.gApp.gSystemMgr.gPassMgr.GetMainPassId());
            DYPassItem passItem = Global.gApp.gGameData.PassDataN.Get(passId);
            if (passItem == null)
            {
                // default
                return 0;
            }
            int perent = GetMonthCarCfgPrivilege(MonthCardPrivilege.PassGold);
            if (perent <= 0)
            {
                return 0;
            }
            // The pass reward is min(TotalPassTime + start, cap) / (timeLmt / 60) * totalGold *
            // percent / 100. For example, 300 capped at 600 stays 300; with timeLmt 120 that gives
            // 300 / 2 = 150; then 150 * 1000 * 10 / 100 = 15000.
            return (int)((Mathf.Min(m_GameData.TotalPassTime+MonthCardHoldPassInitValue,MonthCardHoldPassMaxValue)/(passItem.timeLmt/60f)) * (passItem.totalGold * perent) / 100d);
        }

        public void ResetTotalPassTime()
        {
            
            if (!SystemIsOpen())
            {
                return;
            }
            m_GameData.TotalPassTime = 0;
            SaveLocalData();
        }
        
        
        
        ///////////////////////////////////////// 战斗奖励翻倍
         // 独立计时检测监听
        private void OnBattleCumulativeTimeChange(DYPassInfo passInfo,int cumulativeTime, int addTime)
        {
            // Time builds up only while the system is unlocked, the stage is pass type 1, and no
            // active card grants PassGold. This is the time a later purchase pays out.
            if (!SystemIsOpen())
            {
                return;
            }
            if (passInfo.GetPassType() != 1)
            {
                return;
            }

            if (GetMonthCarPrivilege(MonthCardPrivilege.PassGold) > 0)
            {
                return;
            }

            m_GameData.TotalPassTime += addTime;
            SaveLocalData();

        }
        // 独立计时检测监听 挂机奖励
        private void OnOfflineEarningsTimeChange(int addTime)
        {
            // Offline time builds up only while the system is unlocked and no active card grants
            // OnHookGold.
            if (!SystemIsOpen())
            {
                return;
            }

            if (GetMonthCarPrivilege(MonthCardPrivilege.OnHookGold) > 0)
            {
                return;
            }
            m_GameData.TotalHangTime += addTime;
            SaveLocalData();
        }

        public double GetItemCount(int itemId)
        {
            // This strategy keeps no item stock, so the count is always 0.
            return 0;
        }

        public bool AddItem(DYItemDTO itemDTO) 
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
            if (itemItem == null)
            {
                return false;
            }
            // Only FreeCard items are handled. Any other item, or an id missing from ItemDataN,
            // returns false.
            if (itemItem.showtype != (int)ItemShowType.FreeCard)
            {
                return false;
            }
            // The trial length is num * param[0] days. For example, 2 cards with param[0] 3 add 6
            // days to the ad trial.
            AddAdExperienceTime(itemDTO.num * itemItem.param[0] * DateTimeUtil.Day_Mills);
            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO) 
        {
            // Items from this strategy cannot be reduced, and CanReduceItem likewise always
            // refuses.
            return false;
        }

        public bool CanReduceItem(DYItemDTO itemDTO) 
        {
            return false;
        }
        
    }
}
