/*
 * Holds three inspector-assigned image widgets for an equipment icon: the equipment picture, one
 * named red, and an apparel flag. Each is exposed by a get-only property with no setter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class EquipIconNode : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Image_Container m_eq_apparel_flag;

		public RectTransform_Image_Container eq_apparel_flag { get { return m_eq_apparel_flag; } }

		[SerializeField]
		private RectTransform_Image_Container m_red;

		public RectTransform_Image_Container red { get { return m_red; } }

		[SerializeField]
		private RectTransform_Image_Container m_equipment;

		public RectTransform_Image_Container equipment { get { return m_equipment; } }
	}
}
