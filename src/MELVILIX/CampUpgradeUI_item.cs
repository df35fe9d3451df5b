/*
 * Holds an item's count text and icon image, both wired in the inspector and read through get-only
 * properties. Nothing here sets their contents.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class CampUpgradeUI_item : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Text_Container m_txt_itemNum;

		public RectTransform_Text_Container txt_itemNum { get { return m_txt_itemNum; } }

		[SerializeField]
		private RectTransform_Image_Container m_img_itemIcon;

		public RectTransform_Image_Container img_itemIcon { get { return m_img_itemIcon; } }
	}
}
