/*
 * Shows one reward box on the up-pool bar, with the threshold count and a reward icon; the state
 * from the pool manager sets both its visuals and what a click does. Init must run before
 * RefreshState, since RefreshState reads the icon node that Init creates. In state 1 the light
 * shows and a click claims the reward, and in state 2 the collected image shows. In other states a
 * click opens the item details.
 */
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
	public class EquipUpPoolNode_Box : DYBaseResUI
	{
		public DrawUpPoolInfo DrawUpPoolInfo;

		/// <summary>
		/// Value returned by the manager's GetState. 1 turns on the light and claiming, 2 shows the
		/// collected image, and 0 allows the quality effect.
		/// </summary>
		private int m_State;
		private ItemIconNode m_ItemIconNode;

		[SerializeField] RectTransform_Text_Container m_valueTxt; public RectTransform_Text_Container valueTxt { get { return m_valueTxt; } }
		[SerializeField] RectTransform_Container m_light; public RectTransform_Container light { get { return m_light; } }
		[SerializeField] RectTransform_Container m_texiao_lingqutishi; public RectTransform_Container texiao_lingqutishi { get { return m_texiao_lingqutishi; } }
		[SerializeField] RectTransform_Container m_RewardNode; public RectTransform_Container RewardNode { get { return m_RewardNode; } }
		[SerializeField] RectTransform_Container m_texiaopinzhi; public RectTransform_Container texiaopinzhi { get { return m_texiaopinzhi; } }
		[SerializeField] RectTransform_Image_Container m_box_collected; public RectTransform_Image_Container box_collected { get { return m_box_collected; } }

		public void Init(DrawUpPoolInfo drawUpPoolInfo)
		{
			DrawUpPoolInfo = drawUpPoolInfo;
			m_valueTxt.SetText(DrawUpPoolInfo.Count);
			m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_RewardNode.rectTransform);
			// Reward[0] and Reward[1] go to the icon, and OnClick reads Reward[0] again as the
			// item id.
			m_ItemIconNode.Init(DrawUpPoolInfo.Reward[0], DrawUpPoolInfo.Reward[1]);
			m_ItemIconNode.SetOnClick(OnClick);
			var activityButton = m_ItemIconNode.gameObject.AddComponent<ActivityButton>();
			DYEvent_EventListItem open;
			// CheckOpen fills open for pool 21, and its id is given to the ActivityButton added to
			// the icon.
			Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(21, out open);
			activityButton.InitListener(open.id);
			RefreshState();
		}

		private void OnClick()
		{
			if (m_State == 1)
			{
				int item = DrawUpPoolInfo.Reward[0];
				Global.gApp.gGameData.ItemDataN.Get(item);
				// If GetReward returns null, no reward window opens.
				List<DYItemDTO> reward = Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetReward(DrawUpPoolInfo);
				if (reward != null)
				{
					CommonGetItemUI commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
					commonGetItemUI.ShowReward(reward, null, 2006);
				}
			}
			else
			{
				m_ItemIconNode.ShowDetails();
			}
		}

		public void RefreshState()
		{
			m_State = Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetState(DrawUpPoolInfo);
			m_light.SetActive(m_State == 1);
			// The quality effect shows only for items of rank 2 or higher that are in state 0.
			m_texiaopinzhi.gameObject.SetActive(m_ItemIconNode.ItemItem.rank >= 2 && m_State == 0);
			UiTools.AdapterMask(base.transform.parent, m_texiaopinzhi.gameObject);
			// The light's particles are layered one above the shop window's order.
			UiTools.AdaptParticlesLayer(m_light.gameObject, DYUICfg.gUIInfo[DYUICfg.ShopUI].Order + 1);
			m_box_collected.SetActive(m_State == 2);
		}
	}
}
