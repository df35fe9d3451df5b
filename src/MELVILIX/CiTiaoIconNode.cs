/*
 * One entry icon: click and press callbacks are bound to the bg button, and the owner sets the
 * remaining image parts, as CiTiaoGroupNode does when fading and selecting them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class CiTiaoIconNode : DYBaseResUI
	{
		public void SetOnClick(UnityAction action)
		{
			m_bg.SetOnClick(action);
		}

		/// <summary>
		/// The 0.1 value and both callbacks go to the base class's SetOnPress, with the bg rect as
		/// the pressed area.
		/// </summary>
		public void SetPress(System.Action action, System.Action onEnd)
		{
			SetOnPress(m_bg.rectTransform, 0.1f, action, onEnd);
		}

		#region auto generate
		[SerializeField] RectTransform_Button_Image_Container m_bg;
		[SerializeField] RectTransform_Image_Container m_bg_inc;
		[SerializeField] RectTransform_Image_Container m_bg_extern;
		[SerializeField] RectTransform_Image_Container m_icon_buff;
		[SerializeField] RectTransform_Image_Container m_select;
		[SerializeField] RectTransform_Container m_point;
		[SerializeField] RectTransform_Image_Container m_x3;
		public RectTransform_Button_Image_Container bg { get { return m_bg; } }
		public RectTransform_Image_Container bg_inc { get { return m_bg_inc; } }
		public RectTransform_Image_Container bg_extern { get { return m_bg_extern; } }
		public RectTransform_Image_Container icon_buff { get { return m_icon_buff; } }
		public RectTransform_Image_Container select { get { return m_select; } }
		public RectTransform_Container point { get { return m_point; } }
		public RectTransform_Image_Container x3 { get { return m_x3; } }
		#endregion
	}
}
