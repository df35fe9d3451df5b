/*
 * Builds a shop panel for draw pool 21: a progress bar with reward boxes spread along it, kept in
 * step with the pool manager's count and each box's state. InitUI reads the box width and creates
 * one box per DrawUpPoolInfo through the nested pool container. It places each box at an offset
 * proportional to its Count against the largest Count, then fills the bar. RefreshProgress is the
 * later entry point: it compares the manager's count with the cached m_Value and either animates
 * the change or sets the bar at once. Every path through it ends with each box refreshing its
 * state, and Update rewrites the countdown text every frame.
 */
using System.Collections.Generic;
using DG.Tweening;
using MELVILIX.DataMgr;
using MELVILIX.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class EquipUpPoolNode : DYBaseResUI, IShop
	{
		[System.Serializable]
		public class RectTransform_EquipUpPoolNode_Box_Container
		{
			[SerializeField] GameObject m_GameObject;
			public GameObject gameObject { get { return m_GameObject; } }
			[SerializeField] RectTransform m_rectTransform;
			public RectTransform rectTransform { get { return m_rectTransform; } }
			[SerializeField] EquipUpPoolNode_Box m_Box;
			public EquipUpPoolNode_Box Box { get { return m_Box; } }

			/// <summary>
			/// Created lazily by CacheInstance, so it stays null until the first copy is returned.
			/// </summary>
			private Queue<EquipUpPoolNode_Box> mCachedInstances;

			[System.NonSerialized]
			public List<EquipUpPoolNode_Box> mCachedList = new List<EquipUpPoolNode_Box>();
			public EquipUpPoolNode_Box GetInstance(bool ignoreSibling = false)
			{
				EquipUpPoolNode_Box result = null;
				if (mCachedInstances != null)
				{
					// The Equals(null) check catches Unity objects destroyed while queued; such
					// entries are dequeued and dropped until a live one appears or the queue runs
					// out.
					while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
					{
						result = mCachedInstances.Dequeue();
					}
				}
				if (result == null || result.Equals(null))
				{
					// Nothing reusable was found, so the template is cloned and its one-time setup
					// is run.
					result = Object.Instantiate(m_Box);
					result.InternalInit();
				}
				// The copy takes the template's parent and local transform, so it lays out where
				// the template would.
				Transform transform = m_Box.transform;
				Transform transform2 = result.transform;
				transform2.SetParent(transform.parent);
				transform2.localPosition = transform.localPosition;
				transform2.localRotation = transform.localRotation;
				transform2.localScale = transform.localScale;
				// By default the copy goes right after the template; with ignoreSibling it goes to
				// the end of the parent.
				if (!ignoreSibling)
				{
					transform2.SetSiblingIndex(transform.GetSiblingIndex() + 1);
				}
				else
				{
					transform2.SetAsLastSibling();
				}
				result.gameObject.SetActive(value: true);
				mCachedList.Add(result);
				return result;
			}

			/// <summary>
			/// Returns false for a null or destroyed instance and for one already queued, so a copy
			/// is never pooled twice.
			/// </summary>
			public bool CacheInstance(EquipUpPoolNode_Box instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<EquipUpPoolNode_Box>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(value: false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(List<EquipUpPoolNode_Box> instanceList)
			{
				// Hides the container's own object as well as each copy, then empties the caller's
				// list.
				gameObject.SetActive(value: false);
				foreach (EquipUpPoolNode_Box instance in instanceList)
				{
					CacheInstance(instance);
				}
				instanceList.Clear();
			}

			public void CacheInstanceList()
			{
				// Same as the overload above, but it pools and clears this container's own
				// mCachedList.
				gameObject.SetActive(value: false);
				foreach (EquipUpPoolNode_Box mCached in mCachedList)
				{
					CacheInstance(mCached);
				}
				mCachedList.Clear();
			}

			/// <summary>
			/// Unlike the caching methods, this destroys each listed copy after InternalRelease and
			/// leaves the reuse queue untouched.
			/// </summary>
			public void ReleaseList()
			{
				foreach (EquipUpPoolNode_Box mCached in mCachedList)
				{
					if (mCached != null)
					{
						mCached.InternalRelease();
						Object.Destroy(mCached.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}

		private List<EquipUpPoolNode_Box> equipUpPool_Boxs;

		/// <summary>
		/// Largest Count among the pool entries, used as the divisor for box positions and for the
		/// bar's progress.
		/// </summary>
		private float MaxCount;
		private float m_BoxWidth;

		/// <summary>
		/// Key of the pool entry whose count drives the bar; it is set in InitRewardNode.
		/// </summary>
		private int m_ActiveId;

		/// <summary>
		/// Last count shown; it starts at 0, so the first refresh with a nonzero count takes the
		/// changed-count branch.
		/// </summary>
		private int m_Value;
		[SerializeField] RectTransform_Text_Container m_TxtCd; public RectTransform_Text_Container TxtCd { get { return m_TxtCd; } }
		[SerializeField] RectTransform_Text_Container m_valueTxt; public RectTransform_Text_Container valueTxt { get { return m_valueTxt; } }
		[SerializeField] RectTransform_Container m_texiao_shuzi; public RectTransform_Container texiao_shuzi { get { return m_texiao_shuzi; } }
		[SerializeField] RectTransform_Image_Container m_progress; public RectTransform_Image_Container progress { get { return m_progress; } }
		[SerializeField] RectTransform_Container m_boxNode; public RectTransform_Container boxNode { get { return m_boxNode; } }
		[SerializeField] RectTransform_EquipUpPoolNode_Box_Container m_Box; public RectTransform_EquipUpPoolNode_Box_Container Box { get { return m_Box; } }

		public void InitUI()
		{
			// This must run before InitRewardNode, because SetPos uses the width.
			m_BoxWidth = m_boxNode.rectTransform.sizeDelta.x;
			InitRewardNode();
			RefreshProgress(playAnimation: false);
			ChangeLanguage();
		}

		public void InitOnce()
		{
		}

		private void RefreshBoxState()
		{
			foreach (EquipUpPoolNode_Box equipUpPool_Box in equipUpPool_Boxs)
			{
				equipUpPool_Box.RefreshState();
			}
		}

		private void PlayAni(DOTweenAnimation animation)
		{
			if (animation != null)
			{
				animation.DORestart();
				animation.DOPlay();
			}
		}

		private void InitRewardNode()
		{
			equipUpPool_Boxs = new List<EquipUpPoolNode_Box>();
			// The loop keeps only the last key it sees, so with several entries the last
			// enumerated key becomes m_ActiveId.
			foreach (int key in Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetDrawUpPoolInfos(21).Keys)
			{
				m_ActiveId = key;
			}
			List<DrawUpPoolInfo> list = new List<DrawUpPoolInfo>();
			// Likewise only the last list is kept; an empty dictionary leaves list empty and no
			// boxes are made.
			foreach (List<DrawUpPoolInfo> item in Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetDrawUpPoolInfos(21).Values)
			{
				list = item;
			}
			for (int i = 0; i < list.Count; i++)
			{
				// Running maximum; counts 10, 30 and 50 leave MaxCount at 50.
				MaxCount = ((MaxCount > (float)list[i].Count) ? MaxCount : ((float)list[i].Count));
				EquipUpPoolNode_Box instance = m_Box.GetInstance();
				instance.Init(list[i]);
				// Moving each box to the end overrides GetInstance's placement beside the
				// template, so boxes keep list order.
				instance.transform.SetAsLastSibling();
				equipUpPool_Boxs.Add(instance);
			}
			SetPos();
		}

		private void SetPos()
		{
			foreach (EquipUpPoolNode_Box equipUpPool_Box in equipUpPool_Boxs)
			{
				Vector3 localPosition = equipUpPool_Box.rectTransform().localPosition;
				// The offset is Count/MaxCount of the width, rounded up to two decimals: Count 25,
				// MaxCount 50 and width 400 give ceil(0.5*400*100)/100 = 200. This value is set as
				// the x coordinate, and the box keeps its y.
				float y = Mathf.Ceil((float)((float)equipUpPool_Box.DrawUpPoolInfo.Count / MaxCount) * m_BoxWidth * 100f) / 100f;
				equipUpPool_Box.rectTransform().localPosition = new Vector3(y, localPosition.y, 0f);
			}
		}
        
		public void RefreshProgress(bool playAnimation=true)
		{
			int count = Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetCount(m_ActiveId);
			// Only a changed count can animate; an unchanged count just resyncs the text, bar and
			// boxes at once.
			if (m_Value != count)
			{
				m_Value = count;
				m_valueTxt.SetText(count);
				if (playAnimation)
				{
					// Toggling the effect off and then on gives it a fresh activation on each
					// change.
					m_texiao_shuzi.SetActive(false);
					m_texiao_shuzi.SetActive(true);
					PlayAni(m_valueTxt.gameObject.GetComponent<DOTweenAnimation>());
					// The fill tweens over 0.5 s after a 0.4 s delay. Box states update only when
					// the tween completes, so the boxes change after the bar has moved.
					m_progress.image.DOFillAmount(Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetProgress(m_ActiveId, MaxCount), 0.5f).SetDelay(0.4f).OnComplete(delegate
					{
						RefreshBoxState();
					});
				}
				else
				{
					// A zero-duration tween sets the fill immediately.
					m_progress.image.DOFillAmount(Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetProgress(m_ActiveId, MaxCount), 0f);
					RefreshBoxState();
				}
			}
			else
			{
				m_valueTxt.SetText(count);
				m_progress.image.DOFillAmount(Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetProgress(m_ActiveId, MaxCount), 0f);
				RefreshBoxState();
			}
		}

		public void RefreshUI()
		{
			RefreshProgress(playAnimation: false);
		}

		private void Update()
		{
			// Countdown text for pool 21 is rewritten on every frame.
			m_TxtCd.SetText(Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetDt(21));
		}
	}
}
