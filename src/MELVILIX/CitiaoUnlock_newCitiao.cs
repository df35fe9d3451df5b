/*
 * Bundles five inspector-assigned widgets: a container BuffGroup4, two image holders BuffGroup1
 * and BuffGroupIcon1, and two texts brieflyTxt and finalEffectTxt. The code here only stores them
 * and exposes them through get-only properties. Filling in their sprites and strings happens
 * elsewhere, through whoever holds the instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class CitiaoUnlock_newCitiao : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Container m_BuffGroup4;

		public RectTransform_Container BuffGroup4 { get { return m_BuffGroup4; } }

		[SerializeField]
		private RectTransform_Image_Container m_BuffGroup1;

		public RectTransform_Image_Container BuffGroup1 { get { return m_BuffGroup1; } }

		[SerializeField]
		private RectTransform_Image_Container m_BuffGroupIcon1;

		public RectTransform_Image_Container BuffGroupIcon1 { get { return m_BuffGroupIcon1; } }

		[SerializeField]
		private RectTransform_Text_Container m_brieflyTxt;

		public RectTransform_Text_Container brieflyTxt { get { return m_brieflyTxt; } }

		[SerializeField]
		private RectTransform_Text_Container m_finalEffectTxt;

		public RectTransform_Text_Container finalEffectTxt { get { return m_finalEffectTxt; } }
	}
}
