/*
 * One reward entry in the cumulative recharge welfare list. InitUi stores the manager, its current
 * active id, the activity DTO and the config row. It creates the item icon and the two effect
 * objects once. It then uses the parity of index to show either the Left or the Right layout and
 * moves the icon and effects into that side's item node. UpdateUi sets the received marks and
 * which effect shows from the DTO and the manager. Clicking the icon redeems the reward only when
 * the manager says it can be redeemed. UpdateEffect re-applies the top-mask adaptation to the two
 * effects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.AddressableAssets;
using DYProto;
using LitJson;

namespace MELVILIX
{
	public class RechargeWelfareUI_TotalRechargeRewardItem : DYBaseResUI
	{
		//活动id
		int m_NowActiveId;
		/// <summary>
		/// Can be called again on the same instance. The icon and effects are reused, and only the
		/// layout and the data are applied again.
		/// </summary>
		public void InitUi(MELVILIX.DataMgr.DYCumulativeRechargeMgr cumulativeRechargeMgr, DYEvent_GrandTotalRechargeItem cfgData, int index)
		{
			m_CumulativeRechargeMgr = cumulativeRechargeMgr;
			// The active id and the DTO are captured here, so they are refreshed only by another
			// InitUi call.
			m_NowActiveId = m_CumulativeRechargeMgr.NowActiveId;
			m_RechargeItem = m_CumulativeRechargeMgr.CurActivityDto();
			m_CfgData = cfgData;
			m_Index = index;
			if (m_ItemIconNode == null)
			{
				m_ItemIconNode = DYUIResCfg.GetItemIconNode(transform);
				m_ItemIconNode.transform.SetAsFirstSibling();
				// The click handler is registered only when the icon is first created.
				m_ItemIconNode.SetOnClick(OnClick);
			}

			// The shown amount is the product's price times PayMultiple. For example, a price of 6
			// and a PayMultiple of 10 give 60, displayed as "60".
			float galeBack = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPrice(cfgData.PayId) * cfgData.PayMultiple;
			// Reward is indexed at 0 and 1, so it needs at least two entries. Reward[0] is the
			// icon's item, and both values go to DropGoldCount to produce the count shown.
			m_ItemIconNode.Init(cfgData.Reward[0], MELVILIX.DataMgr.DYDropMgr.DropGoldCount(cfgData.Reward[0], cfgData.Reward[1]));
			// Details are enabled only while the reward cannot be redeemed.
			m_ItemIconNode.SetShowDetails(!m_CumulativeRechargeMgr.IsCanRedemptionRewards(m_NowActiveId.ToString(), m_CfgData.id));
			if (m_Texiao == null)
			{
				m_Texiao = MELVILIX.Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/Common/texiao_lingqutishi", transform);
				m_Texiao.transform.localPosition = Vector3.zero;
				UiTools.AdaptParticlesLayer(m_Texiao);
				UiTools.AdapterMaskWithTopMask(m_Texiao);
			}
			if (m_PinZhiTexiao == null)
			{
				m_PinZhiTexiao = Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/UI/UI_tubiao_pinzhi5", transform);
				m_PinZhiTexiao.transform.localPosition = Vector3.zero;
				m_PinZhiTexiao.transform.localScale = Vector3.one * 0.9f;
				UiTools.AdaptParticlesLayer(m_PinZhiTexiao);
				UiTools.AdapterMaskWithTopMask(m_PinZhiTexiao);
			}
			// Even indexes such as 0 and 2 use the Left layout and odd ones use the Right, so
			// entries alternate sides.
			if (index % 2 == 0)
			{
				Left.SetActive(true);
				Right.SetActive(false);
				LeftDayTip.SetText(galeBack.ToString());
				// Reparenting with worldPositionStays false keeps local values. The icon is moved
				// to first sibling so the effects added next draw over it.
				m_ItemIconNode.transform.SetParent(m_LeftItemNode.rectTransform, false);
				m_ItemIconNode.transform.SetAsFirstSibling();
				m_Texiao.transform.SetParent(m_LeftItemNode.rectTransform, false);
				// The local position is reset after reparenting so the effect is centred on the
				// item node.
				m_Texiao.transform.localPosition = Vector3.zero;
				m_PinZhiTexiao.transform.SetParent(m_LeftItemNode.rectTransform, false);
				m_PinZhiTexiao.transform.localPosition = Vector3.zero;
				// The background is loaded through LoadSprite, so it is released together with
				// this component.
				m_bg_Lfet.SetSprite(LoadSprite(m_CfgData.RewardBg));
			}
			else
			{
				Left.SetActive(false);
				Right.SetActive(true);
				RightDayTip.SetText(galeBack.ToString());

				m_ItemIconNode.transform.SetParent(m_RightItemNode.rectTransform, false);
				m_ItemIconNode.transform.SetAsFirstSibling();
				m_Texiao.transform.SetParent(m_RightItemNode.rectTransform, false);
				m_Texiao.transform.localPosition = Vector3.zero;
				m_PinZhiTexiao.transform.SetParent(m_RightItemNode.rectTransform, false);
				m_PinZhiTexiao.transform.localPosition = Vector3.zero;
				m_bg_Right.SetSprite(LoadSprite(m_CfgData.RewardBg));
			}
			UpdateUi();
		}

		public void UpdateEffect()
		{
			if (m_Texiao != null)
			{
				UiTools.AdapterMaskWithTopMask(m_Texiao);
			}
			if (m_PinZhiTexiao != null)
			{
				UiTools.AdapterMaskWithTopMask(m_PinZhiTexiao);
			}
		}

		void UpdateUi()
		{
			// Both sides' received marks are set, and only the visible side shows.
			m_LeftItemReceived.SetActive(m_RechargeItem.RedemptionHistory.Contains(m_CfgData.id));
			m_RightItemReceived.SetActive(m_RechargeItem.RedemptionHistory.Contains(m_CfgData.id));
			bool isCanReceive = m_CumulativeRechargeMgr.IsCanRedemptionRewards(m_NowActiveId.ToString(), m_CfgData.id);
			// m_Texiao is shown while the reward can be redeemed.
			m_Texiao.SetActive(isCanReceive);
            // The quality effect shows only when the reward cannot be redeemed and the item's base
            // quality is 5, so the two effects never show together.
            m_PinZhiTexiao.SetActive(!isCanReceive && Extension.GetBaseQuality(m_ItemIconNode.ItemItem) == 5);
        }
		void OnClick()
		{
			// Does nothing unless the reward can be redeemed for the stored active id.
			if (m_CumulativeRechargeMgr.IsCanRedemptionRewards(m_NowActiveId.ToString(), m_CfgData.id) == false)
			{
				return;
			}
			m_CumulativeRechargeMgr.RedeemRewards(m_NowActiveId.ToString(), m_CfgData.id);
		}

		int m_Index;

		DataMgr.DYCumulativeRechargeMgr m_CumulativeRechargeMgr;
		DYCumulativeRechargeItemDTO m_RechargeItem;
		DYEvent_GrandTotalRechargeItem m_CfgData;

		ItemIconNode m_ItemIconNode;

		private GameObject m_Texiao;

		private GameObject m_PinZhiTexiao;

		[SerializeField] private RectTransform_Container m_Left;

		[SerializeField] private RectTransform_Text_Container m_LeftDayTip;

		[SerializeField] private RectTransform_Image_Container m_bg_Lfet;

		[SerializeField] private RectTransform_Container m_LeftItemNode;

		[SerializeField] private RectTransform_Container m_LeftItemReceived;

		[SerializeField] private RectTransform_Container m_Right;

		[SerializeField] private RectTransform_Text_Container m_RightDayTip;

		[SerializeField] private RectTransform_Image_Container m_bg_Right;

		[SerializeField] private RectTransform_Container m_RightItemNode;

		[SerializeField] private RectTransform_Container m_RightItemReceived;

		[SerializeField] private RectTransform_Image_Container m_numline;

		public RectTransform_Container Left
		{
			get
			{
				return m_Left;
			}
		}

		public RectTransform_Text_Container LeftDayTip
		{
			get
			{
				return m_LeftDayTip;
			}
		}

		public RectTransform_Image_Container bg_Lfet
		{
			get
			{
				return m_bg_Lfet;
			}
		}

		public RectTransform_Container LeftItemNode
		{
			get
			{
				return m_LeftItemNode;
			}
		}

		public RectTransform_Container LeftItemReceived
		{
			get
			{
				return m_LeftItemReceived;
			}
		}

		public RectTransform_Container Right
		{
			get
			{
				return m_Right;
			}
		}

		public RectTransform_Text_Container RightDayTip
		{
			get
			{
				return m_RightDayTip;
			}
		}

		public RectTransform_Image_Container bg_Right
		{
			get
			{
				return m_bg_Right;
			}
		}

		public RectTransform_Container RightItemNode
		{
			get
			{
				return m_RightItemNode;
			}
		}

		public RectTransform_Container RightItemReceived
		{
			get
			{
				return m_RightItemReceived;
			}
		}

		public RectTransform_Image_Container numline
		{
			get
			{
				return m_numline;
			}
		}
	}
}
