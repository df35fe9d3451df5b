/*
 * Holds the serialized references for the parachute reward popup. These cover its two reward
 * layouts, its confirmation panel and a pooled item template. Each reference sits in a small
 * container that pairs a GameObject with its RectTransform and, where needed, a Button, Image,
 * Text or item component. Unity serialization of the prefab fills every value, and read-only
 * getters expose them, so nothing here assigns them at runtime. The item container also pools
 * clones: GetInstance reuses a cached clone or instantiates the template and places it beside the
 * template, while CacheInstance and CacheInstanceList hide clones and queue them for reuse.
 */
namespace MELVILIX
{
	using MELVILIX.SDK;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine.Events;
	using UnityEngine.Video;
	using DG.Tweening;

	public partial class FallRewardsUI : DYBaseUI
	{
		/// <summary>
		/// A serializable group for a node that carries both a Button and an Image; the getters
		/// only expose what the prefab assigned.
		/// </summary>
		[Serializable]
		public class RectTransform_Button_Image_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			[SerializeField]
			private RectTransform m_rectTransform;
			[SerializeField]
			private Button m_button;
			[SerializeField]
			private Image m_image;

			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public Button button { get { return m_button; } }
			public Image image { get { return m_image; } }
		}

		/// <summary>
		/// The smallest container, for nodes that are only positioned or toggled, such as the
		/// weapon, chip and confirmation nodes.
		/// </summary>
		[Serializable]
		public class RectTransform_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			[SerializeField]
			private RectTransform m_rectTransform;

			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
		}

		/// <summary>
		/// A container for the item template plus a pool of its clones; the template stays in
		/// m_item and clones are made from it.
		/// </summary>
		[Serializable]
		public class RectTransform_FallRewardsUI_item_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			[SerializeField]
			private RectTransform m_rectTransform;
			[SerializeField]
			private FallRewardsUI_item m_item;
			/// <summary>
			/// Created lazily by the first CacheInstance call, so it stays null until something has
			/// been cached; GetInstance checks for that before dequeuing.
			/// </summary>
			private Queue<FallRewardsUI_item> mCachedInstances;

			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public FallRewardsUI_item item { get { return m_item; } }
			/// <summary>
			/// Dequeues until it finds an entry that is still alive, because Unity's null checks
			/// also report destroyed objects as null; destroyed entries are dropped from the pool
			/// on the way. With an absent or empty pool it clones the template instead.
			/// </summary>
			public FallRewardsUI_item GetInstance()
			{
				FallRewardsUI_item instance = null;
				if (mCachedInstances != null)
				{
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					instance = Instantiate<FallRewardsUI_item>(m_item);
				}
				// The instance takes the template's parent and local transform and goes right
				// after it. With the template at sibling index 3, the first clone lands at 4, and
				// a second clone also goes to 4, pushing the first to 5, so the newest clone sits
				// nearest the template.
				Transform origin = m_item.transform;
				Transform trans = instance.transform;
				trans.SetParent(origin.parent);
				trans.localPosition = origin.localPosition;
				trans.localRotation = origin.localRotation;
				trans.localScale = origin.localScale;
				trans.SetSiblingIndex(origin.GetSiblingIndex() + 1);
				// A reused clone keeps the inactive state CacheInstance gave it, since nothing
				// here reactivates it; a fresh clone takes the template's active state.
				return instance;
			}
			/// <summary>
			/// Returns false and does nothing for a null or destroyed instance, or for one already
			/// queued, so the same clone can't sit in the pool twice. The Contains check walks the
			/// whole queue.
			/// </summary>
			public bool CacheInstance(FallRewardsUI_item instance)
			{
				if (instance == null || instance.Equals(null))
					return false;
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<FallRewardsUI_item>();
				}
				if (mCachedInstances.Contains(instance))
					return false;
				// The clone is hidden before queuing so pooled clones don't show while they wait.
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}
			/// <summary>
			/// Hides the container's own GameObject and pools every clone in the list. It then
			/// empties the list even of entries CacheInstance rejected, so the caller's list is
			/// empty afterward.
			/// </summary>
			public void CacheInstanceList(List<FallRewardsUI_item> instanceList)
			{
				gameObject.SetActive(false);
				foreach (var instance in instanceList)
				{
					CacheInstance(instance);
				}
				instanceList.Clear();
			}
		}

		/// <summary>
		/// A group for a node that shows an Image without a Button.
		/// </summary>
		[Serializable]
		public class RectTransform_Image_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			[SerializeField]
			private RectTransform m_rectTransform;
			[SerializeField]
			private Image m_image;

			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public Image image { get { return m_image; } }
		}

		/// <summary>
		/// A group for a node that shows a Text component.
		/// </summary>
		[Serializable]
		public class RectTransform_Text_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			[SerializeField]
			private RectTransform m_rectTransform;
			[SerializeField]
			private Text m_text;

			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public Text text { get { return m_text; } }
		}

		/// <summary>
		/// Layout 1 fields, used when the reward is not an upgrade material for the equipped
		/// weapon: background, close button, reward icon, count text, and a claim button with its
		/// claim and double labels.
		/// </summary>
		[SerializeField]
		private RectTransform_Image_Container m_node1BG;
		[SerializeField]
		private RectTransform_Image_Container m_img_box;
		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_close1;
		[SerializeField]
		private RectTransform_Button_Image_Container m_img_rewards1;
		[SerializeField]
		private RectTransform_Text_Container m_txt_num1;
		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_Claim1;
		[SerializeField]
		private RectTransform_Text_Container m_txt_claim1;
		[SerializeField]
		private RectTransform_Text_Container m_txt_double1;
		[SerializeField]
		private RectTransform_Image_Container m_img_AD;
		[SerializeField]
		private RectTransform_Image_Container m_img_adFreeTag;
		/// <summary>
		/// Layout 2 fields, used when the reward is an upgrade material for the equipped weapon:
		/// close button, reward icon and count, the chip tip text and the item container whose
		/// clone shows a cost entry.
		/// </summary>
		[SerializeField]
		private RectTransform_Image_Container m_node2BG;
		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_close2;
		[SerializeField]
		private RectTransform_Button_Image_Container m_img_rewards2;
		[SerializeField]
		private RectTransform_Text_Container m_txt_num2;
		[SerializeField]
		private RectTransform_Text_Container m_txt_chipTips;
		[SerializeField]
		private RectTransform_Container m_weaponNode;
		[SerializeField]
		private RectTransform_Image_Container m_quabgold;
		[SerializeField]
		private RectTransform_Image_Container m_rankbottonold;
		[SerializeField]
		private RectTransform_Text_Container m_itemnameold;
		[SerializeField]
		private RectTransform_Image_Container m_leftitmeIconNode;
		[SerializeField]
		private RectTransform_Image_Container m_quabgnew;
		[SerializeField]
		private RectTransform_Image_Container m_rankbottonnew;
		[SerializeField]
		private RectTransform_Text_Container m_itemnamenew;
		[SerializeField]
		private RectTransform_Image_Container m_rightitmeIconNode;
		[SerializeField]
		private RectTransform_Container m_chipNode;
		[SerializeField]
		private RectTransform_FallRewardsUI_item_Container m_item;
		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_Claim2;
		[SerializeField]
		private RectTransform_Text_Container m_txt_claim2;
		[SerializeField]
		private RectTransform_Text_Container m_txt_double2;
		/// <summary>
		/// The confirmation panel opened when a non-gold reward is closed; btn_Claim3 starts the ad
		/// again and btn_lose closes without it.
		/// </summary>
		[SerializeField]
		private RectTransform_Container m_confirmNode;
		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_Claim3;
		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_lose;

		/// <summary>
		/// Read-only getters; the view half of the class mostly uses the m_ fields directly.
		/// </summary>
		public RectTransform_Image_Container node1BG { get { return m_node1BG; } }
		public RectTransform_Image_Container img_box { get { return m_img_box; } }
		public RectTransform_Button_Image_Container btn_close1 { get { return m_btn_close1; } }
		public RectTransform_Button_Image_Container img_rewards1 { get { return m_img_rewards1; } }
		public RectTransform_Text_Container txt_num1 { get { return m_txt_num1; } }
		public RectTransform_Button_Image_Container btn_Claim1 { get { return m_btn_Claim1; } }
		public RectTransform_Text_Container txt_claim1 { get { return m_txt_claim1; } }
		public RectTransform_Text_Container txt_double1 { get { return m_txt_double1; } }
		public RectTransform_Image_Container img_AD { get { return m_img_AD; } }
		public RectTransform_Image_Container img_adFreeTag { get { return m_img_adFreeTag; } }
		public RectTransform_Image_Container node2BG { get { return m_node2BG; } }
		public RectTransform_Button_Image_Container btn_close2 { get { return m_btn_close2; } }
		public RectTransform_Button_Image_Container img_rewards2 { get { return m_img_rewards2; } }
		public RectTransform_Text_Container txt_num2 { get { return m_txt_num2; } }
		public RectTransform_Text_Container txt_chipTips { get { return m_txt_chipTips; } }
		public RectTransform_Container weaponNode { get { return m_weaponNode; } }
		public RectTransform_Image_Container quabgold { get { return m_quabgold; } }
		public RectTransform_Image_Container rankbottonold { get { return m_rankbottonold; } }
		public RectTransform_Text_Container itemnameold { get { return m_itemnameold; } }
		public RectTransform_Image_Container leftitmeIconNode { get { return m_leftitmeIconNode; } }
		public RectTransform_Image_Container quabgnew { get { return m_quabgnew; } }
		public RectTransform_Image_Container rankbottonnew { get { return m_rankbottonnew; } }
		public RectTransform_Text_Container itemnamenew { get { return m_itemnamenew; } }
		public RectTransform_Image_Container rightitmeIconNode { get { return m_rightitmeIconNode; } }
		public RectTransform_Container chipNode { get { return m_chipNode; } }
		public RectTransform_FallRewardsUI_item_Container item { get { return m_item; } }
		public RectTransform_Button_Image_Container btn_Claim2 { get { return m_btn_Claim2; } }
		public RectTransform_Text_Container txt_claim2 { get { return m_txt_claim2; } }
		public RectTransform_Text_Container txt_double2 { get { return m_txt_double2; } }
		public RectTransform_Container confirmNode { get { return m_confirmNode; } }
		public RectTransform_Button_Image_Container btn_Claim3 { get { return m_btn_Claim3; } }
		public RectTransform_Button_Image_Container btn_lose { get { return m_btn_lose; } }
	}
}
