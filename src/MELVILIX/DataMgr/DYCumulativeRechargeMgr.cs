/*
 * Tracks money spent during the open activity of type 14 and lets the player claim tiers from the
 * GrandTotalRecharge table once the running total reaches each tier's price threshold.
 * Purchase-success messages add the product price to the per-activity record held in m_GameData,
 * and RedeemRewards and IsRed both test tiers through IsCanRedemptionRewards. At init and on each
 * daily refresh, records of activities other than the current one that were never mailed are
 * settled: every still-claimable tier is summed into one mail and the record is flagged. Reading
 * NowActiveId can itself create and save the record for a newly opened activity, so each of its
 * readers shares that side effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class DYCumulativeRechargeMgr : DYBaseDataMgr<DYCumulativeRechargeDTO>, IActivityMgr
    {
        /// <summary>
        /// Returns the id of the first open type-14 event, or -1 when none is open. Reading it also
        /// opens, saves and announces a record for that id if none exists yet, so callers such as
        /// CurActivityDto, IsRed, SendMailRewards and OnBuyProductSucess can rely on the record
        /// being there afterwards.
        /// </summary>
        public int NowActiveId
        {
            get
            {
                DYEvent_EventListItem event_EventListItem;
                if (CheckOpen(out event_EventListItem))
                {
                    int id = event_EventListItem.id;
                    if (m_GameData.GetNowActivity(id.ToString()) == null)
                    {
                        m_GameData.ActivityOpen(id.ToString());
                        SaveLocalData();
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
                    }
                    return event_EventListItem.id;
                }
                return -1;
            }
        }

        /// <summary>
        /// Same lookup as NowActiveId but returns the event row itself, or null when closed, and
        /// never creates a record.
        /// </summary>
        public DYEvent_EventListItem NowActive
        {
            get
            {
                DYEvent_EventListItem event_EventListItem;
                if (CheckOpen(out event_EventListItem))
                {
                    return event_EventListItem;
                }
                return null;
            }
        }

        #region 子类重载

        public override void LoadLocalData()
        {
            LoadFileImp("cumulativerecharge");
        }

        /// <summary>
        /// Removing before adding keeps repeated initialisation from registering the day-refresh
        /// callback and the purchase listener twice. CheckActivityData runs last so that ended
        /// activities are settled as soon as the data is loaded.
        /// </summary>
        public override void InitDataImp()
        {
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);

            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.BuyProductSucess, OnBuyProductSucess);
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.BuyProductSucess, OnBuyProductSucess);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.BuyProductSucess);
        
            CheckActivityData();
        }
        #endregion

        #region 外部函数
        /// <summary>
        /// The open and close listeners are hooked only when this is called, separately from
        /// InitDataImp; the remove-then-add pairs make repeat calls harmless.
        /// </summary>
        public void InitActivity()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityOpen);

            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityClosed, OnActivityClosed);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityClosed, OnActivityClosed);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityClosed);
        }

        /// <summary>
        /// When no activity is open NowActiveId is -1, so the lookup is made under the key "-1".
        /// </summary>
        public DYCumulativeRechargeItemDTO CurActivityDto()
        {
            return m_GameData.GetNowActivity(NowActiveId.ToString());
        }

        /// <summary>
        /// Claims one tier by its GrandTotalRecharge id. Rewards are a flat array of id/amount
        /// pairs, so the loop steps by two: [id1, amt1, id2, amt2] builds two items. Items go
        /// through the item factory into tmprewards, which the common reward popup then shows.
        /// </summary>
        public void RedeemRewards(string activityId, int addId)
        {
            if (!IsCanRedemptionRewards(activityId, addId))
            {
                return;
            }
            // Once recorded, a second call with the same addId fails the history check in
            // IsCanRedemptionRewards.
            m_GameData.AddRedemptionHistory(activityId, addId);
            SaveLocalData();

            var grandTotalRecharge= Global.gApp.gGameData.GrandTotalRecharge.Get(addId);
            if (grandTotalRecharge==null)
            {
                return;
            }
            List<DYItemDTO> tmprewards = new List<DYItemDTO>();
            for (int i = 0; i < grandTotalRecharge.Reward.Length; i+=2)
            {
                DYItemDTO Reward = DYItemDTO.CreateItemDto(EZMath.IDDoubleToInt(grandTotalRecharge.Reward[i]), DYDropMgr.DropGoldCount(EZMath.IDDoubleToInt(grandTotalRecharge.Reward[i]), grandTotalRecharge.Reward[i + 1]), DYBehaviorTypeConstVal.CumulativeRecharge);
                Global.gApp.gGameItemFactory.AddItem(Reward, tmprewards, false);
            }
            DYBaseUI uIBase = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, (IEventArgs)null);
            (uIBase as CommonGetItemUI).ShowReward(tmprewards, null, 2006);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
        }

        public bool IsCanRedemptionRewards(string activityId, int addId)
        {
            var grandTotalRecharge = m_GameData.GetNowActivity(activityId);
            return IsCanRedemptionRewards(grandTotalRecharge, addId);
        }

        /// <summary>
        /// A tier is claimable only when all of these hold: the record exists, it has not been
        /// settled by mail (IsSendMail == 1), the tier is not in its redemption history, the tier
        /// exists in config, and the cumulative spend reaches the threshold.
        /// </summary>
        public bool IsCanRedemptionRewards(DYCumulativeRechargeItemDTO rechargeItem, int addId)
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

            var grandTotalRecharge = Global.gApp.gGameData.GrandTotalRecharge.Get(addId);
            if (grandTotalRecharge == null)
            {
                return false;
            }
            // Threshold is product price times PayMultiple rounded to three decimals: a price of
            // 4.99 with PayMultiple 3 gives 14.97, and a total of exactly 14.97 passes because
            // only a strictly greater threshold rejects.
            if (Math.Round(Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(grandTotalRecharge.PayId) * grandTotalRecharge.PayMultiple, 3) > rechargeItem.CumulativeRecharge)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Red-dot check: true as soon as any configured tier is claimable for the current record;
        /// false when no record exists.
        /// </summary>
        public bool IsRed()
        {
            DYCumulativeRechargeItemDTO rechargeItem = m_GameData.GetNowActivity(NowActiveId.ToString());
            if (rechargeItem == null)
            {
                return false;
            }
            for (int i = 0; i < Global.gApp.gGameData.GrandTotalRecharge.items.Length; i++)
            {
                if (IsCanRedemptionRewards(rechargeItem, Global.gApp.gGameData.GrandTotalRecharge.items[i].id))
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

        #region 事件
        private void DayFresh()
        {
            CheckActivityData();
        }
        #endregion

        #region 数据处理
        private void CheckActivityData()
        {
            SendMailRewards();
        }

        /// <summary>
        /// Skips the current activity's record and any already mailed, so only ended activities are
        /// settled. NowActiveId is read once before the loop, since reading it can add a record.
        /// Setting IsSendMail to 1 also makes IsCanRedemptionRewards reject any later claim on that
        /// record, and the save happens once, only if something was mailed.
        /// </summary>
        private void SendMailRewards()
        {
            bool isSave = false;
            string activeId = NowActiveId.ToString();
            foreach (var kvp in m_GameData.RechargeData)
            {
                if (kvp.Key.Equals(activeId))
                {
                    continue;
                }
                if(kvp.Value.IsSendMail != 0)
                {
                    continue;
                }
                // Must run before IsSendMail is set, otherwise IsCanRedemptionRewards would reject
                // every tier and nothing would be mailed.
                SendMailRewardsByRechargeItemDTO(kvp.Value);
                kvp.Value.IsSendMail = 1;
                isSave = true;
            }
            if (isSave)
            {
                SaveLocalData();
            }
        }

        /// <summary>
        /// Merges the rewards of every still-claimable tier per item id: two tiers giving the same
        /// item with amounts 100 and 200 produce one entry of 300, sent in a single local mail.
        /// </summary>
        private void SendMailRewardsByRechargeItemDTO(DYCumulativeRechargeItemDTO rechargeItem)
        {
            Dictionary<int, double> rewardDic = new Dictionary<int, double>();
            for (int i = 0; i < Global.gApp.gGameData.GrandTotalRecharge.items.Length; i++)
            {
                DYEvent_GrandTotalRechargeItem item = Global.gApp.gGameData.GrandTotalRecharge.items[i];
                if (IsCanRedemptionRewards(rechargeItem, item.id))
                {
                    for (int j = 0; j < item.Reward.Length; j += 2)
                    {
                        var rewardId = item.Reward[j];
                        var rewardCount = DYDropMgr.DropGoldCount(item.Reward[j], item.Reward[j + 1]);
                        if (rewardDic.ContainsKey(rewardId))
                        {
                            rewardDic[rewardId] += rewardCount;
                        }
                        else
                        {
                            rewardDic.Add(rewardId, rewardCount);
                        }
                    }
                }
            }

            // Nothing is mailed when no tier qualified.
            if (rewardDic.Count > 0)
            {
                Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(rewardDic, 9112, 9113);
            }
        }

        /// <summary>
        /// Adds the purchased product's price, rounded to three decimals, to the current activity's
        /// total; purchases made while no type-14 activity is open are not counted anywhere.
        /// </summary>
        private void OnBuyProductSucess(int payId)
        {
            if (NowActiveId == -1)
            {
                return;
            }
            var curRecharge = m_GameData.GetNowActivity(NowActiveId.ToString());
            if (curRecharge == null)
            {
                return;
            }
            curRecharge.CumulativeRecharge += Math.Round(Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(payId), 3);
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
        }

        /// <summary>
        /// Only ids whose event type is 14 open a record; the save and broadcast happen once per
        /// matching id.
        /// </summary>
        private void OnActivityOpen(List<int> activityIDs)
        {
            for (var i = 0; i < activityIDs.Count; i++)
            {
                if (Global.gApp.gGameData.EventListData.Get(activityIDs[i]).type == 14)
                {
                    m_GameData.ActivityOpen(activityIDs[i].ToString());
                    SaveLocalData();
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
                }
            }
        }

        /// <summary>
        /// Closing only notifies listeners; the closed activity's unclaimed tiers are mailed later
        /// by SendMailRewards at the next init or day refresh.
        /// </summary>
        private void OnActivityClosed(List<int> activityIDs)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ProductActivitDataChange);
        }

        #endregion

        #region 数据获取
        private bool CheckOpen()
        {
            List<DYEvent_EventListItem> event_EventListItems;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(14, out event_EventListItems))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the first open type-14 event as the current one. When the activity manager reports
        /// none, the out value stays null and the method returns false.
        /// </summary>
        private bool CheckOpen(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            List<DYEvent_EventListItem> event_EventListItems;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(14, out event_EventListItems))
            {
                event_EventListItem = event_EventListItems[0];
                return true;
            }
            return event_EventListItem != null;
        }
        #endregion
    }
}
