/*
 * Exposes one inspector-assigned text widget, txt_atk, through a get-only property on a
 * DYBaseResUI subclass.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class CampInfoMain_levelitem : DYBaseResUI 
	{
		[SerializeField]
		private RectTransform_Text_Container m_txt_atk;

		public RectTransform_Text_Container txt_atk { get { return m_txt_atk; } }
	}
}
