/*
 * One selectable reward entry: InitUI builds the reward record and an item icon under rewardNode,
 * and the owning chooser reads _reward, _itemItem and the toggle, highlight and lock parts exposed
 * below.
 */
using UnityEngine;
using LitJson;

namespace MELVILIX
{
	public class ChooseItemUI_FastOfflineReward : DYBaseResUI
	{
		public ItemIconNode _itemIconNode { get; private set; }
		/// <summary>
		/// Read through the icon node, so it is only available after InitUI has run.
		/// </summary>
		public DYItemItem _itemItem => _itemIconNode.ItemItem;

		public DYItemDTO _reward;

		/// <summary>
		/// Each call asks DYUIResCfg for another icon node under rewardNode and replaces the stored
		/// one; the reward record uses the BagExchange behaviour type.
		/// </summary>
		public void InitUI(int itemID, float count)
		{
			_reward = DYItemDTO.CreateItemDto(itemID, count, DYBehaviorTypeConstVal.BagExchange);
			_itemIconNode = DYUIResCfg.GetItemIconNode(m_rewardNode.rectTransform);
			_itemIconNode.Init(itemID, count);
			_itemIconNode.SetShowDetails(true);
		}


		#region auto generate
		[SerializeField] RectTransform_Image_Container m_bg;
		[SerializeField] RectTransform_Image_Container m_lightbg;
		[SerializeField] RectTransform_Button_Image_Container m_rewardNode;
		[SerializeField] RectTransform_Toggle_Container m_img_choose;
		[SerializeField] RectTransform_Image_Container m_lockItem;
		public RectTransform_Image_Container bg { get { return m_bg; } }
		public RectTransform_Image_Container lightbg { get { return m_lightbg; } }
		public RectTransform_Button_Image_Container rewardNode { get { return m_rewardNode; } }
		public RectTransform_Toggle_Container img_choose { get { return m_img_choose; } }
		public RectTransform_Image_Container lockItem { get { return m_lockItem; } }
		#endregion
	}
}
