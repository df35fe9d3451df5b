/*
 * Shows one reward row on the lose screen: InitUi sets the item icon and count and marks
 * camp-skill rewards. PlayAdDouble later shows the doubled count and badge, but only for gold.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
public class BattleLose_RewardItems : DYBaseResUI 
{
	public  DYItemItem  ItemCfg;
	private ItemIconNode _iconNode;
	
	[UnityEngine.SerializeField]
	private RectTransform_Image_Container m_ItemNode;
	public RectTransform_Image_Container ItemNode => m_ItemNode;

	[UnityEngine.SerializeField]
	private RectTransform_Image_Container m_Campsiteskill;
	public RectTransform_Image_Container Campsiteskill => m_Campsiteskill;

	[UnityEngine.SerializeField]
	private RectTransform_Image_Container m_double_node;
	public RectTransform_Image_Container double_node => m_double_node;

	#region Logic Func ============================================================ //

	/// <summary>
	/// Hides the double badge, because only PlayAdDouble should show it.
	/// </summary>
	protected override void OnInit()
	{
		m_double_node.SetActive(false);

	}


	public void InitUi(RewardInfo reward)
	{
		this.ItemCfg = Global.gApp.gGameData.ItemDataN.Get(reward.GetItemId());
		
		_iconNode = DYUIResCfg.GetItemIconNode(m_ItemNode.rectTransform);
		_iconNode.Init(reward.GetItemId(), reward.GetCount());
		_iconNode.SetShowDetails(true);
		
		// The skill marker appears only for rewards whose source is 1.
		m_Campsiteskill.SetActive(reward.GetSrc() == 1);
	}

	/// <summary>
	/// Depends on InitUi having set ItemCfg and _iconNode. Shows twice the icon's Num, so a gold
	/// count of 500 reads as 1,000 in FormateMoney's format.
	/// </summary>
	public void PlayAdDouble()
	{
		if (ItemCfg.id == DYSpecialItemIdConstVal.GOLD)
		{
			_iconNode.ItemNum.SetText(UiTools.FormateMoney(_iconNode.Num * 2d));
			m_double_node.SetActive(true);
			UiTools.PlayDOTweenAnim(m_double_node.gameObject, 0f);
		}
		
	}
	
	#endregion Logic Func ============================================================ // 
}

}
