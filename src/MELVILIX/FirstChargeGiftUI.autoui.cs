/*
 * Holds the serialized references for the first-charge gift popup. These are three quality nodes,
 * title, name and countdown texts, a model anchor, the pay button and its price text, a discount
 * text, a video mask with its close button, and a pooled reward template. Unity serialization
 * fills every value, and read-only getters expose them. The reward container clones its template
 * on demand through GetInstance and takes clones back with CacheInstance; it has no method for
 * caching a whole list, so clones go back one at a time.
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

	public partial class FirstChargeGiftUI : DYBaseUI
	{
		/// <summary>
		/// A group for a node that carries both a Button and an Image; the getters only expose what
		/// the prefab assigned.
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
		/// The smallest container, for nodes that are only positioned or used as parents, such as
		/// the model anchor.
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
		/// A container for the reward template plus a pool of its clones; the template stays in
		/// m_reward and clones are made from it.
		/// </summary>
		[Serializable]
		public class RectTransform_FirstChargeGiftUI_reward_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			[SerializeField]
			private RectTransform m_rectTransform;
			[SerializeField]
			private FirstChargeGiftUI_reward m_reward;
			/// <summary>
			/// Created lazily by the first CacheInstance call, so it is null until something has
			/// been cached.
			/// </summary>
			private Queue<FirstChargeGiftUI_reward> mCachedInstances;

			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public FirstChargeGiftUI_reward reward { get { return m_reward; } }
			/// <summary>
			/// Dequeues until an entry is still alive, since Unity's null checks also treat
			/// destroyed objects as null; destroyed entries are dropped. If nothing usable is left,
			/// it clones the template.
			/// </summary>
			public FirstChargeGiftUI_reward GetInstance()
			{
				FirstChargeGiftUI_reward instance = null;
				if (mCachedInstances != null)
				{
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					instance = Instantiate<FirstChargeGiftUI_reward>(m_reward);
				}
				// Each clone takes the template's parent and local transform and is inserted right
				// after it, so with the template at index 2 a second clone pushes the first from 3
				// to 4. A reused clone stays inactive because nothing here reactivates it.
				Transform origin = m_reward.transform;
				Transform trans = instance.transform;
				trans.SetParent(origin.parent);
				trans.localPosition = origin.localPosition;
				trans.localRotation = origin.localRotation;
				trans.localScale = origin.localScale;
				trans.SetSiblingIndex(origin.GetSiblingIndex() + 1);
				return instance;
			}
			/// <summary>
			/// Rejects a null, destroyed or already queued instance with false, so a clone can't be
			/// pooled twice; the Contains check scans the whole queue.
			/// </summary>
			public bool CacheInstance(FirstChargeGiftUI_reward instance)
			{
				if (instance == null || instance.Equals(null))
					return false;
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<FirstChargeGiftUI_reward>();
				}
				if (mCachedInstances.Contains(instance))
					return false;
				// The clone is hidden before it waits in the pool.
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}
		}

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

		[SerializeField]
		private RectTransform_Container m_quaNode1;
		[SerializeField]
		private RectTransform_Container m_quaNode2;
		[SerializeField]
		private RectTransform_Container m_quaNode3;
		[SerializeField]
		private RectTransform_Text_Container m_titleTxt;
		[SerializeField]
		private RectTransform_Text_Container m_nameTxt;
		[SerializeField]
		private RectTransform_Text_Container m_countdown;
		[SerializeField]
		private RectTransform_Container m_showModel;
		/// <summary>
		/// The template for reward entries; ShowUi makes one clone per reward pair.
		/// </summary>
		[SerializeField]
		private RectTransform_FirstChargeGiftUI_reward_Container m_reward;
		[SerializeField]
		private RectTransform_Button_Image_Container m_payBtn;
		[SerializeField]
		private RectTransform_Text_Container m_payText;
		[SerializeField]
		private RectTransform_Text_Container m_discountTxt;
		[SerializeField]
		private RectTransform_Image_Container m_videoPopMask;
		[SerializeField]
		private RectTransform_Button_Image_Container m_videoPopCloseBtn;

		/// <summary>
		/// Read-only getters; ShowUi reaches the reward container through the reward getter and
		/// uses the m_ fields for the rest.
		/// </summary>
		public RectTransform_Container quaNode1 { get { return m_quaNode1; } }
		public RectTransform_Container quaNode2 { get { return m_quaNode2; } }
		public RectTransform_Container quaNode3 { get { return m_quaNode3; } }
		public RectTransform_Text_Container titleTxt { get { return m_titleTxt; } }
		public RectTransform_Text_Container nameTxt { get { return m_nameTxt; } }
		public RectTransform_Text_Container countdown { get { return m_countdown; } }
		public RectTransform_Container showModel { get { return m_showModel; } }
		public RectTransform_FirstChargeGiftUI_reward_Container reward { get { return m_reward; } }
		public RectTransform_Button_Image_Container payBtn { get { return m_payBtn; } }
		public RectTransform_Text_Container payText { get { return m_payText; } }
		public RectTransform_Text_Container discountTxt { get { return m_discountTxt; } }
		public RectTransform_Image_Container videoPopMask { get { return m_videoPopMask; } }
		public RectTransform_Button_Image_Container videoPopCloseBtn { get { return m_videoPopCloseBtn; } }
	}
}
