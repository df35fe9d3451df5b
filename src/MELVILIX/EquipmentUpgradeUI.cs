/*
 * Declares the widgets of an equipment upgrade window, a DYBaseUI subclass whose fields are all
 * assigned in the Unity inspector and read through get-only properties. They include old and new
 * level and attribute texts, a keylv_info image with key title, icon and level text, three
 * texiao_shengji containers, the eq_node_root container, a name and a description. Three nested
 * serializable classes give each field its shape: a GameObject with its RectTransform, plus an
 * Image or a Text. No method here writes to any of them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace MELVILIX
{
	public class EquipmentUpgradeUI : DYBaseUI 
	{
		/// <summary>
		/// Background image. Like every field here it is private and serialized, so the inspector
		/// can assign it while callers can only read it.
		/// </summary>
		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Image_Container m_bg;

		public EquipmentUpgradeUI.RectTransform_Image_Container bg { get { return m_bg; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_eq_name;

		public EquipmentUpgradeUI.RectTransform_Text_Container eq_name { get { return m_eq_name; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Container m_eq_node_root;

		public EquipmentUpgradeUI.RectTransform_Container eq_node_root { get { return m_eq_node_root; } }

		/// <summary>
		/// First of three texiao_shengji containers, numbered 3 to 5. Each holds only a GameObject
		/// and RectTransform, with no Image or Text attached.
		/// </summary>
		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Container m_texiao_shengji3;

		public EquipmentUpgradeUI.RectTransform_Container texiao_shengji3 { get { return m_texiao_shengji3; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Container m_texiao_shengji4;

		public EquipmentUpgradeUI.RectTransform_Container texiao_shengji4 { get { return m_texiao_shengji4; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Container m_texiao_shengji5;

		public EquipmentUpgradeUI.RectTransform_Container texiao_shengji5 { get { return m_texiao_shengji5; } }

		/// <summary>
		/// Paired by name with lv_new_txt, and attr_old_txt with attr_new_txt. Each is a Text
		/// container, so its string is reached through its text property.
		/// </summary>
		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_lv_old_txt;

		public EquipmentUpgradeUI.RectTransform_Text_Container lv_old_txt { get { return m_lv_old_txt; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_lv_new_txt;

		public EquipmentUpgradeUI.RectTransform_Text_Container lv_new_txt { get { return m_lv_new_txt; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_attr_old_txt;

		public EquipmentUpgradeUI.RectTransform_Text_Container attr_old_txt { get { return m_attr_old_txt; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_attr_new_txt;

		public EquipmentUpgradeUI.RectTransform_Text_Container attr_new_txt { get { return m_attr_new_txt; } }

		/// <summary>
		/// Declared just before key_tile, key_lv_icon and key_lv_txt, which share its key prefix.
		/// </summary>
		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Image_Container m_keylv_info;

		public EquipmentUpgradeUI.RectTransform_Image_Container keylv_info { get { return m_keylv_info; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_key_tile;

		public EquipmentUpgradeUI.RectTransform_Text_Container key_tile { get { return m_key_tile; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Image_Container m_key_lv_icon;

		public EquipmentUpgradeUI.RectTransform_Image_Container key_lv_icon { get { return m_key_lv_icon; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_key_lv_txt;

		public EquipmentUpgradeUI.RectTransform_Text_Container key_lv_txt { get { return m_key_lv_txt; } }

		[SerializeField]
		private EquipmentUpgradeUI.RectTransform_Text_Container m_desc_txt;

		public EquipmentUpgradeUI.RectTransform_Text_Container desc_txt { get { return m_desc_txt; } }

		/// <summary>
		/// Nested and serializable so Unity can store the private GameObject and RectTransform
		/// inside each owning field. Used by eq_node_root and the three texiao_shengji fields.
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
		/// Adds an Image reference to the GameObject and RectTransform pair; used by bg, keylv_info
		/// and key_lv_icon.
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

		/// <summary>
		/// Adds a Text reference for the eight text fields. Callers reach each visible string
		/// through text.text, the Unity Text property.
		/// </summary>
		[System.Serializable]
		public class RectTransform_Text_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			public GameObject gameObject { get { return m_GameObject; } }

			[SerializeField]
			 private RectTransform m_rectTransform;

			public RectTransform rectTransform { get { return m_rectTransform; } }

			[SerializeField]
			 private UnityEngine.UI.Text m_text;

			public UnityEngine.UI.Text text { get { return m_text; } }
		}
	}
}
