/*
 * Declares the references for a box in two states, open and closed, on the partial
 * DrawTenBoxUI_Box class. Each state has a node container plus two images: a plain box image and
 * an Equip variant. The nested serializable containers pair a GameObject with its RectTransform,
 * and the image version adds an Image, so Unity can store each as one field. The get-only
 * properties are the read path, and nothing in this class body changes them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public partial class DrawTenBoxUI_Box : DYBaseResUI 
	{
		/// <summary>
		/// openNode, box_open and box_openEquip form the open set. The matching closed set below
		/// mirrors them field for field.
		/// </summary>
		[SerializeField]
		private DrawTenBoxUI_Box.RectTransform_Container m_openNode;

		public DrawTenBoxUI_Box.RectTransform_Container openNode { get { return m_openNode; } }

		[SerializeField]
		private DrawTenBoxUI_Box.RectTransform_Image_Container m_box_open;

		public DrawTenBoxUI_Box.RectTransform_Image_Container box_open { get { return m_box_open; } }

		[SerializeField]
		private DrawTenBoxUI_Box.RectTransform_Image_Container m_box_openEquip;

		public DrawTenBoxUI_Box.RectTransform_Image_Container box_openEquip { get { return m_box_openEquip; } }

		[SerializeField]
		private DrawTenBoxUI_Box.RectTransform_Container m_closeNode;

		public DrawTenBoxUI_Box.RectTransform_Container closeNode { get { return m_closeNode; } }

		[SerializeField]
		private DrawTenBoxUI_Box.RectTransform_Image_Container m_box_close;

		public DrawTenBoxUI_Box.RectTransform_Image_Container box_close { get { return m_box_close; } }

		[SerializeField]
		private DrawTenBoxUI_Box.RectTransform_Image_Container m_box_closeEquip;

		public DrawTenBoxUI_Box.RectTransform_Image_Container box_closeEquip { get { return m_box_closeEquip; } }

		/// <summary>
		/// Serializable so Unity saves its two private references inside whichever field holds it;
		/// used for openNode and closeNode.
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

		/// <summary>
		/// Same pair as RectTransform_Container plus an Image reference, used by the four box image
		/// fields above.
		/// </summary>
		[System.Serializable]
		public class RectTransform_Image_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			 private UnityEngine.UI.Image m_image;

			public UnityEngine.UI.Image image { get { return m_image; } }
		}
	}
}
