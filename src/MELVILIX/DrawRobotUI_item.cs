/*
 * Keeps one inspector-assigned node, Show, readable but not writable from outside.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class DrawRobotUI_item : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Container m_Show;

		public RectTransform_Container Show { get { return m_Show; } }
	}
}
