/*
 * Health bar overlay built on BaseAttrUi, so it follows its target and can hide itself after a
 * delay. SetHpPercent writes the value straight into the fill of the current-HP image. The
 * two-argument overload is not overridden, so calls that pass a shield percent run the empty base
 * method and change nothing here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class NormalHP : BaseAttrUi
	{
		public RectTransform_Container FollowNode
		{
			get => m_FollowNode;
		}

		public RectTransform_Image_Container Bg
		{
			get => m_Bg;
		}

		public RectTransform_Image_Container CurHP
		{
			get => m_CurHP;
		}

		/// <summary>
		/// Holder for an element's GameObject and RectTransform, filled in from serialized
		/// references.
		/// </summary>
		[Serializable]
		public class RectTransform_Container
		{
			public GameObject gameObject
			{
				get => m_GameObject;
			}

			public RectTransform rectTransform
			{
				get => m_rectTransform;
			}

			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;
		}

		/// <summary>
		/// Holder for an element's GameObject, RectTransform and Image.
		/// </summary>
		[Serializable]
		public class RectTransform_Image_Container
		{
			public GameObject gameObject
			{
				get => m_GameObject;
			}

			public RectTransform rectTransform
			{
				get => m_rectTransform;
			}

			public Image image
			{
				get => m_image;
			}

			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private Image m_image;
		}

		[SerializeField]
		private RectTransform_Container m_FollowNode;

		[SerializeField]
		private RectTransform_Image_Container m_Bg;

		[SerializeField]
		private RectTransform_Image_Container m_CurHP;

		/// <summary>
		/// Image.fillAmount is clamped by Unity to 0..1, so 0.25 shows a quarter bar and values
		/// outside that range show an empty or full bar.
		/// </summary>
		public override void SetHpPercent(float percent)
		{
			CurHP.image.fillAmount = percent;
		}
	}
}
