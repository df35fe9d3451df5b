/*
 * Shows one day's reward cell for a daily recharge event. The constructor finds the child nodes
 * under the given RectTransform and spawns a claim-hint effect once. UpdateUi must run before any
 * click has an effect, because it stores the manager, the item data and the active id that OnClick
 * reads. The icon node is created on the first UpdateUi and reused after that. Its click handler
 * redeems only when the manager reports the reward as claimable.
 */
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DailyRechargeDayUi
    {
        private int m_NowActiveId;
        private UnityEngine.UI.Text DayTip;
        private Transform ItemNode;
        private Transform ItemReceived;
        private ItemIconNode m_ItemIconNode;
        private DYContinuousRechargeMgr m_ContinuousRechargeMgr;
        private DYEvent_DailyRechargeItem m_ItemData;
        private DYContinuousRechargeItemDTO m_RechargeItem;

        private GameObject m_Texiao;


        public DailyRechargeDayUi(RectTransform transform)
        {
            DayTip = transform.Find("DayTip").gameObject.GetComponent<UnityEngine.UI.Text>();
            ItemNode = transform.Find("Rewarditem/ItemNode");
            ItemReceived = transform.Find("Rewarditem/ItemNode/ItemReceived");

            // In a freshly built instance the field is still null, so the effect is instantiated
            // exactly once per cell and parented under ItemNode.
            if (m_Texiao == null)
            {
                m_Texiao = Global.gApp.gResMgr.InstantiateObj(
                               "PrefabsN/Effect/Common/texiao_lingqutishi",
                               ItemNode);
                m_Texiao.transform.localPosition = Vector3.zero;
                // panel 56
                UiTools.AdaptParticlesLayer(m_Texiao, 56);
            }
        }
        
        public void UpdateUi(DYContinuousRechargeMgr continuousRechargeMgr, DYContinuousRechargeItemDTO rechargeItem, DYEvent_DailyRechargeItem itemData)
        {
            m_ContinuousRechargeMgr = continuousRechargeMgr;
            m_ItemData = itemData;
            m_RechargeItem = rechargeItem;
            m_NowActiveId = m_ContinuousRechargeMgr.NowActiveId;
            
            DayTip.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9106), itemData.Param));
            // The received marker shows when the recharge item's redemption history already
            // contains this day's id.
            ItemReceived.gameObject.SetActive(rechargeItem.RedemptionHistory.Contains(itemData.id));
            // The icon is created only on the first call, so later refreshes reuse it and do not
            // register OnClick again.
            if (m_ItemIconNode == null)
            {
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(ItemNode);
                m_ItemIconNode.transform.SetAsFirstSibling();
                m_ItemIconNode.SetOnClick(OnClick);
            }

            // Reward[0] is used as the item id and Reward[1] as the raw count, which is adjusted
            // by DropGoldCount before it is displayed.
            m_ItemIconNode.Init(itemData.Reward[0], DataMgr.DYDropMgr.DropGoldCount(itemData.Reward[0], itemData.Reward[1]));
            // Details are turned off exactly while the reward is claimable, the same condition
            // that lights the effect below.
            m_ItemIconNode.SetShowDetails(!m_ContinuousRechargeMgr.IsCanRedemptionRewards(m_NowActiveId.ToString(), m_ItemData.id));
            
            m_Texiao.SetActive(m_ContinuousRechargeMgr.IsCanRedemptionRewards(m_NowActiveId.ToString(), m_ItemData.id));
        }

        private void OnClick()
        {
            // Clicks on a reward that is not claimable, whether already taken or not yet reached,
            // are ignored.
            if (!m_ContinuousRechargeMgr.IsCanRedemptionRewards(m_NowActiveId.ToString(), m_ItemData.id))
            {
                return;
            }

            m_ContinuousRechargeMgr.RedeemRewards(m_NowActiveId.ToString(), m_ItemData.id);
        }
    }
}
