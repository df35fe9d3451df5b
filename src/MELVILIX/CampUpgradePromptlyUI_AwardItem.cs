/*
 * DYBaseResUI subclass holding a single inspector-assigned image widget, ItemBg, readable through
 * a get-only property.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class CampUpgradePromptlyUI_AwardItem : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Image_Container m_ItemBg;

		public RectTransform_Image_Container ItemBg { get { return m_ItemBg; } }
	}
}
