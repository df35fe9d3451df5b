/*
 * Runs the continuous-recharge activity, the open event of type 13, against per-activity records
 * in the saved "continuousrecharge" data. Each record holds the day's spending, whether today
 * already counted, the number of qualifying days, the tiers redeemed and whether leftovers were
 * mailed. A purchase adds its price to the day's spending and, once that reaches the price of the
 * next unreached tier, counts the day once. Init, each day refresh and each purchase run
 * CheckActivityData, which resets the daily fields when due and mails still-claimable tiers of
 * records that are no longer the current activity.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MELVILIX;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYContinuousRechargeMgr:DYBaseDataMgr<DYContinuousRechargeDTO>,IActivityMgr
    {

        /// <summary>
        /// Current activity id, or -1 when none is open. Reading it may start the record: when none
        /// is found under the id and ActivityOpen returns true, InitContinuousRechargeItem runs,
        /// which can save and broadcast.
        /// </summary>
        public int NowActiveId
        {
            get
            {
                if (CheckOpen(out var dailyRechargeItem))
                {
                    int activityId = dailyRechargeItem.id;
                    if (m_GameData.GetNowActivity(activityId.ToString()) == null && m_GameData.ActivityOpen(activityId.ToString()))
                    {
                        InitContinuousRechargeItem(activityId);
                    }
                    return dailyRechargeItem.id;
                }
                return -1;
            }
        }

        /// <summary>
        /// Config row of the current activity or null; unlike NowActiveId it never touches saved
        /// data.
        /// </summary>
        public DYEvent_EventListItem NowActive
        {
            get
            {
                if (CheckOpen(out var dailyRechargeItem))
                {
                    return dailyRechargeItem;
                }
                return null;
            }
        }

        

        public override void LoadLocalData()
        {
            LoadFileImp("continuousrecharge");
        }

        public override void InitDataImp()
        {
            // Each handler is removed before it is added so repeated inits do not stack
            // registrations.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);
            
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.BuyProductSucess,OnBuyProductSucess);
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.BuyProductSucess ,OnBuyProductSucess);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.BuyProductSucess);
            
            // Runs the reset and mail checks at load, so a day change while the game was closed is
            // handled before any purchase.
            CheckActivityData();
        }


        #region 事件监听
        /// <summary>
        /// Subscribes to activity open and close messages with the same remove-then-add pattern;
        /// kept apart from InitDataImp.
        /// </summary>
        public void InitActivity()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityOpen ,OnActivityOpen);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityOpen ,OnActivityOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityOpen);
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityClosed ,OnActivityClosed);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityClosed ,OnActivityClosed);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityClosed);
        }

        #endregion 
        
        #region 公共方法
        
        /// <summary>
        /// With no open activity the record is looked up under the key "-1".
        /// </summary>
        public DYContinuousRechargeItemDTO CurActivityDto()
        {
            return m_GameData.GetNowActivity(NowActiveId.ToString());
        }

        public void RedeemRewards(string activityId,int addId)
        {
            if (!IsCanRedemptionRewards(activityId, addId))
            {
                //防止重复领取
                return;
            }
            // Recorded and saved before anything is granted, so a repeated call is rejected by the
            // check above; if the tier's config is missing the tier stays recorded and nothing is
            // granted.
            m_GameData.AddRedemptionHistory(activityId,addId);
            SaveLocalData();
            DYEvent_DailyRechargeItem dailyRechargeItem = Global.gApp.gGameData.DailyRecharge.Get(addId);
            if (dailyRechargeItem == null)
            {
                return;
            }
            List<DYItemDTO> rewardItemDtos = new List<DYItemDTO>();
            // Reward is read as item id and amount pairs: {A, 100, B, 5} yields two items, each
            // amount passed through DYDropMgr.DropGoldCount.
            for (int i = 0; i < dailyRechargeItem.Reward.Length; i+=2)
            {
                DYItemDTO dyItemDto = DYItemDTO.CreateItemDto(dailyRechargeItem.Reward[i],
                    DYDropMgr.DropGoldCount(dailyRechargeItem.Reward[i], dailyRechargeItem.Reward[i + 1]),
                    DYBehaviorTypeConstVal.ContinuousRecharge);
                Global.gApp.gGameItemFactory.AddItem(dyItemDto, rewardItemDtos, false);
            }
            (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI)
                .ShowReward(rewardItemDtos, null, 2006);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
        }

        public bool IsCanRedemptionRewards(string activityId, int addId)
        {
            DYContinuousRechargeItemDTO rechargeItem = m_GameData.GetNowActivity($"{activityId}");
            return IsCanRedemptionRewards(rechargeItem, addId);
        }

        /// <summary>
        /// Claimable only if the record exists, its leftovers were not mailed, the tier is not in
        /// RedemptionHistory, its config exists and its Param is at most ContinuousDay: Param 3
        /// fails at 2 days and passes at 3.
        /// </summary>
        public bool IsCanRedemptionRewards(DYContinuousRechargeItemDTO rechargeItem, int addId)
        {
            if (rechargeItem == null)
            {
                return false;
            }

            if (rechargeItem.IsSendMail == 1)
            {
                return false;
            }
            
            if (rechargeItem.RedemptionHistory.Contains(addId)) 
            {
                return false;
            }

            DYEvent_DailyRechargeItem dailyRechargeItem = Global.gApp.gGameData.DailyRecharge.Get(addId);
            if (dailyRechargeItem == null)
            {
                return false;
            }
            if (dailyRechargeItem.Param > rechargeItem.ContinuousDay)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when any configured tier is claimable for the current record.
        /// </summary>
        public bool IsRed()
        {
            DYContinuousRechargeItemDTO rechargeItem = m_GameData.GetNowActivity($"{NowActiveId}");
            if (rechargeItem == null)
            {
                return false;
            }
            for (int i = 0; i < Global.gApp.gGameData.DailyRecharge.items.Length; i++)
            {
                DYEvent_DailyRechargeItem dailyRechargeItem = Global.gApp.gGameData.DailyRecharge.items[i];
                if (IsCanRedemptionRewards(rechargeItem,dailyRechargeItem.id))
                {
                    return true;
                }
            }

            return false;
        }
        
        public bool IsHaveActivity()
        {
            return NowActiveId != -1;
        }

        #endregion
        
        #region 内部方法


        /// <summary>
        /// 购买商品成功的回调
        /// </summary>
        private void OnBuyProductSucess(int payId)
        {
            //检查活动是否进行
            if (NowActiveId == -1)
            {
                return;
            }

            // After this lookup CheckActivityData resets the daily fields if a day has passed, so
            // a purchase made before the day refresh fires still opens a fresh total; the price is
            // then rounded to 3 decimals and added.
            DYContinuousRechargeItemDTO rechargeItem = m_GameData.GetNowActivity(NowActiveId.ToString());
            if (rechargeItem == null)
            {
                return;
            }
            
            //检查数据是否需要重置
            CheckActivityData();
            
            //累加玩家充值金额
            rechargeItem.DayRechargeCount += System.Math.Round(Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(payId), 3);
            // Once today has counted, further purchases still add to the day's total and are
            // saved, but cannot count a second day.
            if (rechargeItem.TodayIsAdd == 1)
            {
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
                return;
            }
            
            //当天充值达到领取标准
            // The threshold is rounded as the spending is, so paying exactly its price counts.
            if (rechargeItem.DayRechargeCount >= System.Math.Round(GetDayMaxRecharge(), 3))
            {
                // Example: ContinuousDay 0 and a Param 1 tier priced 6; once the day's spending
                // reaches 6, ContinuousDay becomes 1 and TodayIsAdd 1.
                rechargeItem.ContinuousDay++;
                rechargeItem.TodayIsAdd = 1;
            }
            SaveLocalData();
            
            //更新活动界面
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);

        }

        /// <summary>
        /// Returns the product price of the tier with the smallest Param above ContinuousDay, which
        /// is the amount a day's spending must reach; with tiers of Param 1, 2 and 3 and 1 day
        /// counted, the Param 2 tier is used. Returns 0 when there is no record.
        /// </summary>
        public float GetDayMaxRecharge()
        {
            DYContinuousRechargeItemDTO rechargeItem = m_GameData.GetNowActivity($"{NowActiveId}");
            if (rechargeItem == null)
            {
                return 0;
            }
            
            //获取可累加的次日
            DYEvent_DailyRechargeItem itemData = null;
            for (int i = 0; i < Global.gApp.gGameData.DailyRecharge.items.Length; i++)
            {
                DYEvent_DailyRechargeItem dailyRechargeItem = Global.gApp.gGameData.DailyRecharge.items[i];
                if (dailyRechargeItem.Param > rechargeItem.ContinuousDay)
                {
                    if (itemData == null || itemData.Param > dailyRechargeItem.Param)
                    {
                        itemData = dailyRechargeItem;
                    }
                }
            }

            if (itemData == null)
            {
                // With every Param reached, the last config row sets the threshold, so later days
                // still have one.
                itemData = Global.gApp.gGameData.DailyRecharge.items[Global.gApp.gGameData.DailyRecharge.items.Length-1];
            }

            return Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(itemData.PayId);

        }

        /// <summary>
        /// 跨天的时候需要执行数据检查
        /// </summary>
        private void DayFresh()
        {
            CheckActivityData();
        }

        /// <summary>
        /// Reset runs before mailing; both read NowActiveId, which can itself start the current
        /// record.
        /// </summary>
        private void CheckActivityData()
        {
            ActivityResetData();
            SendMailRewards();
        }

        /// <summary>
        /// 活动需重置时间重置活动
        /// </summary>
        private void ActivityResetData()
        {
            //检查活动是否进行
            if (NowActiveId == -1)
            {
                return;
            }
            // Resets only the daily fields, while ContinuousDay and RedemptionHistory carry over.
            // When DateTimeUtil.GetNumDayReset reports a positive count between LastResetTime and
            // now, the day's spending and today's flag clear and LastResetTime moves to now.
            DYContinuousRechargeItemDTO rechargeItem = m_GameData.GetNowActivity($"{NowActiveId}");
            if (rechargeItem == null)
            {
                return;
            }
            
            //检查活动重置时间
            double nowTime = DateTimeUtil.GetMills( DateTime.Now);
            double count = DateTimeUtil.GetNumDayReset(rechargeItem.LastResetTime,nowTime,0);
            if (count > 0)
            {
                rechargeItem.DayRechargeCount = 0;
                rechargeItem.TodayIsAdd = 0;
                rechargeItem.LastResetTime = nowTime;
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
            }
        }
        
        /// <summary>
        ///  发送邮件奖励
        /// </summary>
        private void SendMailRewards()
        {
            bool isDirty = false;
            // Every stored record other than the current activity is mailed once; with no open
            // activity the id is "-1", so all unmailed records qualify.
            string nowActiveId = NowActiveId.ToString();
            foreach (KeyValuePair<string,DYContinuousRechargeItemDTO> pair in m_GameData.RechargeData)
            {
                if (!pair.Key.Equals(nowActiveId) && pair.Value.IsSendMail == 0)
                {
                    //过期活动尚未发送邮件时发送邮件
                    SendMailRewardsByRechargeItemDTO(pair.Value);
                    // Set only after the mail is built, because IsCanRedemptionRewards rejects
                    // records whose IsSendMail is 1 and would leave nothing to mail. It is set
                    // even when no tier was claimable, so each record is handled at most once.
                    pair.Value.IsSendMail = 1;
                    isDirty = true;
                }
            }

            if (isDirty)
            {
                // Saved once after the loop, only when some record changed.
                SaveLocalData();
            }
        }

        /// <summary>
        /// 根据活动发送奖励
        /// </summary>
        private void SendMailRewardsByRechargeItemDTO(DYContinuousRechargeItemDTO rechargeItem)
        {
            // Totals amounts per item id across every claimable tier, so two tiers giving 100 and
            // 50 of one item become a single entry of 150, sent as one local mail with 9111 and
            // 9113; nothing is sent when no tier is claimable.
            Dictionary<int, double> dic = new Dictionary<int, double>();
            
            //遍历可领取的奖励
            for (int i = 0; i < Global.gApp.gGameData.DailyRecharge.items.Length; i++)
            {
                DYEvent_DailyRechargeItem dailyRechargeItem = Global.gApp.gGameData.DailyRecharge.items[i];
                if (IsCanRedemptionRewards(rechargeItem, dailyRechargeItem.id))
                {
                    for (int j = 0; j < dailyRechargeItem.Reward.Length; j+=2)
                    {
                        int itemId = dailyRechargeItem.Reward[j];
                        double itemCount = DYDropMgr.DropGoldCount(dailyRechargeItem.Reward[j], dailyRechargeItem.Reward[j + 1]);

                        if (dic.ContainsKey(itemId))
                        {
                            dic[itemId] += itemCount;
                        }
                        else
                        {
                            dic.Add(itemId, itemCount);
                        }
                    }
                }
            }

            if (dic.Count > 0)
            {
                Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(dic, 9111, 9113);
            }
        }
        #endregion
        
        #region 活动事件监听

        
        /// <summary>
        /// 活动开启，检查该活动是否需要初始化
        /// </summary>
        private void OnActivityOpen(List<int> activityIDs)
        {
            // Only type 13 events are handled; the record is started when the saved data's
            // ActivityOpen returns true for the id.
            for (int i = 0; i < activityIDs.Count; i++)
            {
                if (Global.gApp.gGameData.EventListData.Get(activityIDs[i]).type == 13)
                {
                    if (m_GameData.ActivityOpen(activityIDs[i].ToString()))
                    {
                        InitContinuousRechargeItem(activityIDs[i]);
                    }
                }
            }
            
        }

        /// <summary>
        /// 活动结束
        /// </summary>
        private void OnActivityClosed(List<int> activityIDs)
        {
            // Only refreshes the UI; leftovers of the closed activity are mailed when
            // CheckActivityData next runs.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
        }

        private void InitContinuousRechargeItem(int activityId)
        {
            DYContinuousRechargeItemDTO rechargeItem = m_GameData.GetNowActivity(activityId.ToString());
            if (rechargeItem == null)
            {
                return;
            }
            
            // Acts once per record: a LastResetTime other than 0 means the record was already
            // started, and returning keeps its progress.
            if (!EZMath.DoubleEquals(rechargeItem.LastResetTime, 0))
            {
                return;
            }

            rechargeItem.DayRechargeCount = 0;
            rechargeItem.TodayIsAdd = 0;
            rechargeItem.LastResetTime = DateTimeUtil.GetMills(DateTime.Now);
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);

        }
        
        #endregion
        
        #region 检查活动是否开启
        
        private bool CheckOpen()
        {
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(13, out List<DYEvent_EventListItem> eventListItems))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// 检查是否开启
        /// </summary>
        private bool CheckOpen(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            // When several type 13 events are open, the first in the returned list is used.
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(13, out List<DYEvent_EventListItem> eventListItems))
            {
                event_EventListItem = eventListItems[0];
                return true;
            }

            return event_EventListItem != null;
        }
        
        

        #endregion
        
        
    }
}
