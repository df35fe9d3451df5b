/*
 * Gathers four inspector-assigned widgets for a perk entry: an icon image, a title text, a mask
 * image and a description text. It derives directly from MonoBehaviour rather than DYBaseResUI, so
 * nothing from that base class applies here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class BattleUI_perks : MonoBehaviour 
	{
		[SerializeField]
		private RectTransform_Image_Container m_perkIcon;

		public RectTransform_Image_Container perkIcon { get { return m_perkIcon; } }

		[SerializeField]
		private RectTransform_Text_Container m_duanTitle;

		public RectTransform_Text_Container duanTitle { get { return m_duanTitle; } }

		[SerializeField]
		private RectTransform_Image_Container m_img_duanMask;

		public RectTransform_Image_Container img_duanMask { get { return m_img_duanMask; } }

		[SerializeField]
		private RectTransform_Text_Container m_perkDesc;

		public RectTransform_Text_Container perkDesc { get { return m_perkDesc; } }
	}
}
