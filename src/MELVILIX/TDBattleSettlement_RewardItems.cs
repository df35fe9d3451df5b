/*
 * Shows one reward in the settlement list. OnInit hides the doubling badge. InitUi looks up the
 * item's config, builds an icon node under ItemNode with id and count, and shows the Campsiteskill
 * marker when the reward's source is 1. PlayAdDouble needs InitUi first, since it reads ItemCfg
 * and _iconNode.
 */
using UnityEngine;

namespace MELVILIX
{
	public class TDBattleSettlement_RewardItems : DYBaseResUI
	{
		public DYItemItem ItemCfg;
		private ItemIconNode _iconNode;


		[SerializeField]
		private RectTransform_Image_Container m_ItemNode;
		public RectTransform_Image_Container ItemNode => m_ItemNode;


		[SerializeField]
		private RectTransform_Image_Container m_Campsiteskill;
		public RectTransform_Image_Container Campsiteskill => m_Campsiteskill;


		[SerializeField]
		private RectTransform_Image_Container m_double_node;
		public RectTransform_Image_Container double_node => m_double_node;


		protected override void OnInit()
		{
			m_double_node.SetActive(false);
		}

		public void InitUi(RewardInfo reward)
		{
			ItemCfg = Global.gApp.gGameData.ItemDataN.Get(reward.GetItemId());
			_iconNode = DYUIResCfg.GetItemIconNode(m_ItemNode.rectTransform);
			_iconNode.Init(reward.GetItemId(), reward.GetCount());
			_iconNode.SetShowDetails(true);
			m_Campsiteskill.SetActive(reward.GetSrc() == 1);
		}

		public void PlayAdDouble()
		{
			// Only gold entries react to the ad.
			if (ItemCfg.id == DYSpecialItemIdConstVal.GOLD)
			{
				// Shows twice the stored count, so a gold reward of 150 displays 300; the
				// displayed number changes, not the stored count.
				_iconNode.ItemNum.SetText(UiTools.FormateMoney(_iconNode.Num * 2));
				m_double_node.SetActive(true);
				UiTools.PlayDOTweenAnim(m_double_node.gameObject, 0f);
			}
		}
	}
}
