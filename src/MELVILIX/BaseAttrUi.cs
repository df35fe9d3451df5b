/*
 * Keeps a world-space target's screen overlay pinned to that target and hides it after a set
 * number of frames. Init stores the target and looks up this object's RectTransform and the parent
 * Canvas's RectTransform, then Follow converts the target's world position into an anchored
 * position on that canvas. LateUpdate repeats that each frame, then runs the subclass hook, then
 * counts down any pending delayed hide. Init must run before the object is shown, because Follow
 * and LateUpdate rely on the transforms it caches.
 */
using UnityEngine;

namespace MELVILIX
{
	public class BaseAttrUi : DYBaseResUI
	{
		/// <summary>
		/// Stays -1 until Init assigns the caller's id.
		/// </summary>
		protected int m_Guid = -1;
		private Transform m_FollwNode;
		private RectTransform m_FollowRectTsf;
		private RectTransform m_ParentRectTsf;
		private int m_DelayUnacitve = 0;
		private int m_CurActiveTick = 0;
		private bool m_DefaultActive = false;

		/// <summary>
		/// Clears the target first so no later Follow call reads it, hides the object, and hands it
		/// to the resource manager to dispose of.
		/// </summary>
		public virtual void Destroy()
		{
			m_FollwNode = null;
			gameObject.SetActive(false);
			Global.gApp.gResMgr.DestroyObj(gameObject);
		}

		public virtual void Init(int guid, Transform tsf)
		{
			// Starts hidden, and LateUpdate does not run while inactive, so nothing is drawn until
			// SetActive or DelayUnactive shows it.
			gameObject.SetActive(false);
			m_Guid = guid;
			m_FollwNode = tsf;
			m_FollowRectTsf = GetComponent<RectTransform>();
			// The overlay takes the target's local scale once, here; later scale changes on the
			// target are not tracked.
			m_FollowRectTsf.localScale = tsf.localScale;
			var parentCanva = GetComponentInParent<Canvas>();
			m_ParentRectTsf = parentCanva.GetComponent<RectTransform>();

			// Places the overlay once now, so it is already in position when first shown.
			Follow();
		}

		public void SetDefaultActive(bool visible)
		{
			m_DefaultActive = visible;
		}

		public virtual void SetHpPercent(float percent)
		{
		}

		public virtual void SetHpPercent(float hpPercent, float shieldHpPercent)
		{
		}

		/// <summary>
		/// Runs after Update, so positions reflect this frame's movement. Example: with
		/// m_DelayUnacitve 3, the tick reaches 3 on the third LateUpdate and the object hides,
		/// resetting both counters.
		/// </summary>
		private void LateUpdate()
		{
			Follow();
			DealInLateUpdate();
			if(m_DelayUnacitve > 0)
			{
				m_CurActiveTick++;
				if(m_CurActiveTick >= m_DelayUnacitve)
				{
					this.SetActive(false);
					m_CurActiveTick = 0;
					m_DelayUnacitve = 0;
				}
			}
		}


		/// <summary>
		/// Only acts when m_DefaultActive is false: it shows the overlay and schedules a hide after
		/// frame LateUpdates; calling it again restarts the count. A frame of zero or less shows
		/// the overlay without scheduling a hide.
		/// </summary>
		public void DelayUnactive(int frame)
		{
			if(!m_DefaultActive)
			{
				m_DelayUnacitve = frame;
				//为了处理这种时间差
				m_CurActiveTick = 0;

				gameObject.SetActive(true);
			}
			m_CurActiveTick = 0;
		}

		/// <summary>
		/// monster active 专用方法
		/// </summary>
		/// <param name="isActive"></param>
		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		/// <summary>
		/// Does nothing when there is no target, for example after Destroy.
		/// </summary>
		private void Follow()
		{
			if(m_FollwNode != null)
			{
				m_FollowRectTsf.anchoredPosition = UiTools.WorldToRectPos(gameObject, m_FollwNode.position, m_ParentRectTsf);
			}
		}

		/// <summary>
		/// 在LateUpdate中调用的
		/// </summary>
		protected virtual void DealInLateUpdate()
		{
		}

	}
}
