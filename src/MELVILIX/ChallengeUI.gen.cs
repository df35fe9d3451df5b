/*
 * The challenge screen lists the visible chapters in a virtual list fed by pooled chapter views.
 * It scrolls to a starting chapter when no guide is active and registers a guide step on the first
 * pass of an unlocked chapter. When a pass view broadcasts ChallengeTipPassReward, it shows a
 * reward tip. The two serializable containers pool clones of a template. GetInstance reuses a
 * hidden queued clone or instantiates a new one, places it beside the template and records it as
 * handed out. CacheInstanceList hides and queues everything handed out, and ReleaseList destroys
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;


namespace MELVILIX
{
    // UIType{ name:ChallengeUI, layer:Normal, bg:com_img_bg1_5.jpg, tween:TopScale}$
    /* Auto Generate Meta Code Area Begin! Do not modify this line and above!*/
	public class ChallengeUI : DYBaseUI
	{
#region Auto generate do not modify codes!!
#pragma warning disable 0649
			[SerializeField] private RectTransform_Image_Container m_ChapterScroll;
			[SerializeField] private RectTransform_ChallengeUI_ChapterView_Container m_ChapterView;
			[SerializeField] private RectTransform_Button_Image_Container m_BtnBack;
			[SerializeField] private RectTransform_Container m_rewardTips;
			[SerializeField] private RectTransform_ChallengeUI_itemNode_Container m_itemNode;
#pragma warning restore 0649
			public RectTransform_Image_Container ChapterScroll{get {return m_ChapterScroll;}}
			public RectTransform_ChallengeUI_ChapterView_Container ChapterView{get {return m_ChapterView;}}
			public RectTransform_Button_Image_Container BtnBack{get {return m_BtnBack;}}
			public RectTransform_Container rewardTips{get {return m_rewardTips;}}
			public RectTransform_ChallengeUI_itemNode_Container itemNode{get {return m_itemNode;}}

#endregion Auto generate do not modify codes!!

        #region 用户自定义代码  请增加用户代码！请不要删除本文件！

		/// <summary>
		/// The virtual list takes its row views from the m_ChapterView pool through the factory
		/// given in OnInit.
		/// </summary>
		readonly private VirtualList mPassList = new VirtualList();
		

		//初始化回调
		protected override void OnInit()
		{
			m_BtnBack.SetOnClick(TouchClose);
			// Passing true makes each new chapter view the last sibling, so rows follow creation
			// order.
			mPassList.Init(m_ChapterView.rectTransform, () =>
			{
				return m_ChapterView.GetInstance(true);
			});
		}

		public override void OnShow(IEventArgs args)
		{
			// The reward tip starts hidden on every show and appears only after a
			// ChallengeTipPassReward message.
			m_rewardTips.SetActive(false);
			UpdateChapters();
			// While a guide is active, scrolling is skipped. Otherwise the list scrolls to the
			// line index returned by the challenge manager.
			if (!Global.gApp.gSystemMgr.gGuideMgr.HasGuid())
			{
				UpdateChaptersOffsetY(Global.gApp.gSystemMgr.gChallengeMgr.GetFirstShowChapterOffset());
			}
			SetMenuTab(9);

			IDelayEvent delayEvent;
			// This removes the pending pass-unlock event and discards its value. It runs after
			// UpdateChapters, so any pass view that peeks during that call still sees the event.
			// After this point the event is gone.
			Global.gApp.gDelayEvent.PopEvent(DelayEventId.ChallengePassUnlock, out delayEvent);
			AddGuid();
			ChangeLanguage();
		}

		protected override void OnRegEvent(bool isReg)
		{
			RegUIEvent<ChallengePassInfo, Vector3>(MsgIds.ChallengeTipPassReward, OnTipsPassReward, isReg);
		}

		private void AddGuid()
		{
			// Replaces guide step 1 with step 2, anchored on the icon that GetChangeGuidTsf finds.
			// That icon may be null when no unlocked chapter row has pass views.
			Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(MELVILIX.DataMgr.DYGuidType.Challenge, 1);
			Global.gApp.gSystemMgr.gGuideMgr.AddGuide(MELVILIX.DataMgr.DYGuidType.Challenge, GetChangeGuidTsf(), 2);
		}

		private RectTransform GetChangeGuidTsf()
		{
			// Rows are scanned in ViewList order. The first row returning a pass view wins; that
			// is the first pass of the first unlocked chapter that has passes.
			foreach (var instance in mPassList.ViewList)
			{
				ChallengeUI_ChapterView_PassView tsf = (instance as ChallengeUI_ChapterView).GetChangeGuildTsf();
				if (tsf != null)
				{
					return tsf.ImageIcon.rectTransform;
				}
			}
			return null;
		}

		protected override void CloseUI()
		{
			// The new-chapter flags are cleared before the base close runs.
			Global.gApp.gSystemMgr.gChallengeMgr.ClearChapterNewFlag();
			base.CloseUI();
		}

		private void UpdateChapters()
		{
			// Hides and queues every chapter view handed out earlier, so the rebuilt list reuses
			// them instead of creating new ones.
			m_ChapterView.CacheInstanceList();
			List<ChallengeChapterInfo> mData = Global.gApp.gSystemMgr.gChallengeMgr.GetVisibleChapters();
			// The copy into a List<IVirtualElementData> is needed because List<T> is not
			// covariant.
			mPassList.UpdateList(new List<IVirtualElementData>(mData));
		}

		private void UpdateChaptersOffsetY(int passedChapterNum)
		{
			mPassList.ScrollToLine(passedChapterNum);
		}

		private void OnTipsPassReward(ChallengePassInfo info, Vector3 pos)
		{
			// Moves the tip to the world position of the reward icon that was clicked.
			m_rewardTips.rectTransform.position = pos;
			UiTools.ShowTipNode(m_rewardTips.gameObject);
			// Recycles the item nodes from the previous tip, then shows one node per first-win
			// reward.
			m_itemNode.CacheInstanceList();
			foreach (var mReward in info.GetFirstWinRewards())
			{
				m_itemNode.GetInstance(true).OnShow(mReward);
			}
		}
        
        //释放回调
		protected override void OnReleaseList()
		{
			// Only instances still handed out, in mCachedList, are released. Those parked in the
			// queue by CacheInstanceList are not touched here.
			ChapterView.ReleaseList();
			itemNode.ReleaseList();
		}
        
        #endregion
	
	
	/* Auto Generate Code Area Begin! Do not modify this line and above!*/

	[Serializable]
	public class RectTransform_ChallengeUI_ChapterView_Container
	{
		public GameObject gameObject{get {return m_GameObject;}}
		public RectTransform rectTransform{get {return m_rectTransform;}}
		[SerializeField] private GameObject m_GameObject = null;
		[SerializeField] private RectTransform m_rectTransform = null;
		[SerializeField] private ChallengeUI_ChapterView m_ChapterView = null;
		public ChallengeUI_ChapterView ChapterView{get {return m_ChapterView;}}
		
		/// <summary>
		/// Holds the instances currently handed out. Despite its name, it is not the reuse queue.
		/// </summary>
		[NonSerialized] public List<ChallengeUI_ChapterView> mCachedList = new List<ChallengeUI_ChapterView>();
		/// <summary>
		/// Created on the first CacheInstance call. It holds hidden instances waiting to be reused.
		/// </summary>
		private Queue<ChallengeUI_ChapterView> mCachedInstances = null;
		
		public ChallengeUI_ChapterView GetInstance(bool ignoreSibling = false)
		{
			ChallengeUI_ChapterView childView = null;
			if (mCachedInstances != null)
			{
				// Skips queued entries whose objects were destroyed, because a destroyed
				// UnityEngine.Object compares equal to null.
				while ((childView == null || childView.Equals(null)) && mCachedInstances.Count > 0)
				{
					childView = mCachedInstances.Dequeue();
				}
			}
			
			if (childView == null || childView.Equals(null))
			{
				// A fresh clone of the template gets InternalInit. Reused instances are not
				// initialized again.
				childView = GameObject.Instantiate(m_ChapterView);
				childView.InternalInit();
			}

			Transform templateTsf = m_ChapterView.transform;
			Transform tsf = childView.transform;
			// Copies the template's parent and local transform. Without ignoreSibling, each call
			// inserts at the template index plus one, so later calls land before earlier ones. For
			// example, template at 0, then A, then B, gives template, B, A.
			tsf.SetParent(templateTsf.parent);
			tsf.localPosition = templateTsf.localPosition;
			tsf.localRotation = templateTsf.localRotation;
			tsf.localScale = templateTsf.localScale;
			if (!ignoreSibling)
			{
				tsf.SetSiblingIndex(templateTsf.GetSiblingIndex() + 1);
			}
			else
			{
				tsf.SetAsLastSibling();
			}
			
			childView.gameObject.SetActive(true);
			mCachedList.Add(childView);
			return childView;
		}
		
		public bool CacheInstance(ChallengeUI_ChapterView instance)
		{
			if (instance == null || instance.Equals(null))
			{
				return false;
			}
			
			// Rejects an instance that is already queued, so it cannot be handed out twice.
			if (mCachedInstances == null)
			{
				mCachedInstances = new Queue<ChallengeUI_ChapterView>();
			}
			else if (mCachedInstances.Contains(instance))
			{
				return false;
			}
			
			instance.gameObject.SetActive(false);
			mCachedInstances.Enqueue(instance);
			return true;
		}
	
		public void CacheInstanceList(List<ChallengeUI_ChapterView> instanceList)
		{
			// Hides the container's own m_GameObject as well as the instances.
			gameObject.SetActive(false);
			foreach (var v in instanceList)
			{
				CacheInstance(v);
			}
			instanceList.Clear();
		}
		
		public void CacheInstanceList()
		{
			gameObject.SetActive(false);
			foreach (var v in mCachedList)
			{
				CacheInstance(v);
			}
			// Once cleared, the recycled instances live only in the queue until GetInstance hands
			// them out again.
			mCachedList.Clear();
		}
		
		public void ReleaseList()
		{
			foreach (var v in mCachedList)
			{
				if (v != null)
				{
					v.InternalRelease();
					GameObject.Destroy(v.gameObject);
				}
			}
			mCachedList.Clear();
		}
	}
	
	[Serializable]
	public class RectTransform_ChallengeUI_itemNode_Container
	{
		public GameObject gameObject{get {return m_GameObject;}}
		public RectTransform rectTransform{get {return m_rectTransform;}}
		[SerializeField] private GameObject m_GameObject = null;
		[SerializeField] private RectTransform m_rectTransform = null;
		[SerializeField] private ChallengeUI_itemNode m_itemNode = null;
		public ChallengeUI_itemNode itemNode{get {return m_itemNode;}}
		
		/// <summary>
		/// Same pooling as the chapter container, applied to reward item nodes in the tip.
		/// </summary>
		[NonSerialized] public List<ChallengeUI_itemNode> mCachedList = new List<ChallengeUI_itemNode>();
		private Queue<ChallengeUI_itemNode> mCachedInstances = null;
		
		public ChallengeUI_itemNode GetInstance(bool ignoreSibling = false)
		{
			ChallengeUI_itemNode childView = null;
			if (mCachedInstances != null)
			{
				while ((childView == null || childView.Equals(null)) && mCachedInstances.Count > 0)
				{
					childView = mCachedInstances.Dequeue();
				}
			}
			
			if (childView == null || childView.Equals(null))
			{
				// A new item node is initialized once here, which runs its OnInit and creates its
				// icon.
				childView = GameObject.Instantiate(m_itemNode);
				childView.InternalInit();
			}

			Transform templateTsf = m_itemNode.transform;
			Transform tsf = childView.transform;
			tsf.SetParent(templateTsf.parent);
			tsf.localPosition = templateTsf.localPosition;
			tsf.localRotation = templateTsf.localRotation;
			tsf.localScale = templateTsf.localScale;
			if (!ignoreSibling)
			{
				tsf.SetSiblingIndex(templateTsf.GetSiblingIndex() + 1);
			}
			else
			{
				tsf.SetAsLastSibling();
			}
			
			childView.gameObject.SetActive(true);
			mCachedList.Add(childView);
			return childView;
		}
		
		public bool CacheInstance(ChallengeUI_itemNode instance)
		{
			if (instance == null || instance.Equals(null))
			{
				return false;
			}
			
			if (mCachedInstances == null)
			{
				mCachedInstances = new Queue<ChallengeUI_itemNode>();
			}
			else if (mCachedInstances.Contains(instance))
			{
				return false;
			}
			
			instance.gameObject.SetActive(false);
			mCachedInstances.Enqueue(instance);
			return true;
		}
	
		public void CacheInstanceList(List<ChallengeUI_itemNode> instanceList)
		{
			gameObject.SetActive(false);
			foreach (var v in instanceList)
			{
				CacheInstance(v);
			}
			instanceList.Clear();
		}
		
		public void CacheInstanceList()
		{
			gameObject.SetActive(false);
			foreach (var v in mCachedList)
			{
				CacheInstance(v);
			}
			mCachedList.Clear();
		}
		
		public void ReleaseList()
		{
			foreach (var v in mCachedList)
			{
				if (v != null)
				{
					v.InternalRelease();
					GameObject.Destroy(v.gameObject);
				}
			}
			mCachedList.Clear();
		}
	}		
/* Auto Generate Code Area End! Do not modify this line and below!*/
	}
}
