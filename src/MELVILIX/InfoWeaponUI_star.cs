/*
 * Holds a single inspector-assigned image widget, highLight, exposed through a get-only property.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class InfoWeaponUI_star : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Image_Container m_highLight;

		public RectTransform_Image_Container highLight { get { return m_highLight; } }
	}
}
