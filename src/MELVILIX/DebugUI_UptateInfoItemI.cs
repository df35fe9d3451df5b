/*
 * Holds one inspector-assigned text widget and returns it from the get-only Text property.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class DebugUI_UptateInfoItemI : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Text_Container m_Text;

		public RectTransform_Text_Container Text { get { return m_Text; } }
	}
}
