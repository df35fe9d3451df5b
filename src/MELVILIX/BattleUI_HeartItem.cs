/*
 * Holds two widgets set in the Unity inspector, heartbreak and heart, and exposes each through a
 * get-only property with no setter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class BattleUI_HeartItem : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Image_Container m_heartbreak;

		public RectTransform_Image_Container heartbreak { get { return m_heartbreak; } }

		[SerializeField]
		private RectTransform_Image_Container m_heart;

		public RectTransform_Image_Container heart { get { return m_heart; } }
	}
}
