/*
 * Holds one inspector-assigned node, Show, and returns it through a get-only property.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class DrawOnceChipUI_item : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Container m_Show;

		public RectTransform_Container Show { get { return m_Show; } }
	}
}
