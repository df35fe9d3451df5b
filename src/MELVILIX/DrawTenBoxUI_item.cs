/*
 * Holds one inspector-assigned node, Show, typed as the nested RectTransform_Container that pairs
 * a GameObject with its RectTransform. Both values are read-only to callers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class DrawTenBoxUI_item : DYBaseResUI 
	{
		[SerializeField]
		private DrawTenBoxUI_item.RectTransform_Container m_Show;

		public DrawTenBoxUI_item.RectTransform_Container Show { get { return m_Show; } }

		/// <summary>
		/// Serializable so Unity stores both private references inside m_Show.
		/// </summary>
		[System.Serializable]
		public class RectTransform_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }
		}
	}
}
