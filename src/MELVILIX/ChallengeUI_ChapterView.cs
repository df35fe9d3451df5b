/*
 * Displays one chapter row in the challenge virtual list. For a ChallengeChapterInfo it shows
 * either the chapter name and reward area or a lock title with an unlock hint, sets the chapter
 * icon and completed mark, and rebuilds one pooled pass view per pass. The virtual list pushes
 * data through UpdateElement and shows, hides or positions the row through the other interface
 * methods. The nested container pools pass views with the same get, cache and release steps as the
 * containers in ChallengeUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


namespace MELVILIX
{
	// UIType{ name:ChallengeUI_ChapterView, layer:Resident, tween:None, resident:True, type:DYBaseResUI, ani:None}$
    /* Auto Generate Meta Code Area Begin! Do not modify this line and above!*/
	public class ChallengeUI_ChapterView : DYBaseResUI, IVirtualElementView
	{
#region Auto generate do not modify codes!!
#pragma warning disable 0649
			[SerializeField] private RectTransform_Container m_ChapterNameRoot;
			[SerializeField] private RectTransform_Image_Container m_chaptericon;
			[SerializeField] private RectTransform_Text_Container m_ChapterName;
			[SerializeField] private RectTransform_Image_Container m_ChapterComplete;
			[SerializeField] private RectTransform_Container m_LockTitle;
			[SerializeField] private RectTransform_Text_Container m_LockDesc;
			[SerializeField] private RectTransform_Image_Container m_RewardView;
			[SerializeField] private RectTransform_ChallengeUI_ChapterView_PassView_Container m_PassView;
#pragma warning restore 0649
			public RectTransform_Container ChapterNameRoot{get {return m_ChapterNameRoot;}}
			public RectTransform_Image_Container chaptericon{get {return m_chaptericon;}}
			public RectTransform_Text_Container ChapterName{get {return m_ChapterName;}}
			public RectTransform_Image_Container ChapterComplete{get {return m_ChapterComplete;}}
			public RectTransform_Container LockTitle{get {return m_LockTitle;}}
			public RectTransform_Text_Container LockDesc{get {return m_LockDesc;}}
			public RectTransform_Image_Container RewardView{get {return m_RewardView;}}
			public RectTransform_ChallengeUI_ChapterView_PassView_Container PassView{get {return m_PassView;}}

#endregion Auto generate do not modify codes!!
        #region 用户自定义代码  请增加用户代码！请不要删除本文件！

		/// <summary>
		/// Set by OnShow. GetChangeGuildTsf and UpdateView read it, so OnShow must have run first.
		/// </summary>
		private ChallengeChapterInfo _mChapterInfo;
		/// <summary>
		/// Pass views for the current chapter, in pass order, so index 0 is the first pass.
		/// </summary>
		readonly private List<ChallengeUI_ChapterView_PassView> m_UIPassView = new List<ChallengeUI_ChapterView_PassView>();

		public void OnShow(ChallengeChapterInfo info)
		{
			_mChapterInfo = info;
			UpdateView();
		}

		public ChallengeUI_ChapterView_PassView GetChangeGuildTsf()
		{
			// A locked chapter never offers a guide target, even if it has pass views.
			if (_mChapterInfo.IsLocked())
			{
				return null;
			}
			if (m_UIPassView.Count > 0)
			{
				return m_UIPassView[0];
			}
			return null;
		}

		private void UpdateView()
		{
			bool isChapterLocked = _mChapterInfo.IsLocked();
			m_ChapterNameRoot.gameObject.SetActive(!isChapterLocked);
			m_LockTitle.gameObject.SetActive(isChapterLocked);
			if (isChapterLocked)
			{
				// Localized text 55006, formatted with the serial number of the pass that unlocks
				// this chapter.
				var lockStr = UiTools.Localize(55006, _mChapterInfo.GetUnlockPassSerialNumber());
				m_LockDesc.text.text = lockStr;
			}
			m_RewardView.gameObject.SetActive(!isChapterLocked);
			// The name and icon are set whether the chapter is locked or not.
			m_ChapterName.text.text = _mChapterInfo.GetChapterName();
			m_chaptericon.SetSprite(LoadSprite(_mChapterInfo.GetIcon()));

			m_ChapterComplete.SetActive(_mChapterInfo.IsPassed());
			
			// Recycles the previous pass views and clears m_UIPassView, so both lists describe
			// only the current chapter. Because GetInstance(true) appends each view as the last
			// sibling, three passes appear in the same order as GetPassList.
			m_PassView.CacheInstanceList();
			m_UIPassView.Clear();
			foreach (var passInfo in _mChapterInfo.GetPassList())
			{
				var v = m_PassView.GetInstance(true);
				m_UIPassView.Add(v);
				v.OnShow(passInfo, _mChapterInfo);
			}
		}
		
		#region Auto generate virtual list interface

		public void UpdateElement(IVirtualElementData data)
		{
			// The virtual list is expected to hand in a ChallengeChapterInfo here.
			OnShow(data as ChallengeChapterInfo);
		}
		
		public void SetElementActive(bool active)
		{
			gameObject.SetActive(active);
		}
		
		public Transform GetElementTsf()
		{
			return transform;
		}
		
		#endregion

        #endregion
	
	
	/* Auto Generate Code Area Begin! Do not modify this line and above!*/

	[Serializable]
	public class RectTransform_ChallengeUI_ChapterView_PassView_Container
	{
		/// <summary>
		/// Pools pass views for this chapter row the same way the ChallengeUI containers pool their
		/// children.
		/// </summary>
		public GameObject gameObject{get {return m_GameObject;}}
		public RectTransform rectTransform{get {return m_rectTransform;}}
		[SerializeField] private GameObject m_GameObject = null;
		[SerializeField] private RectTransform m_rectTransform = null;
		[SerializeField] private ChallengeUI_ChapterView_PassView m_PassView = null;
		public ChallengeUI_ChapterView_PassView PassView{get {return m_PassView;}}
		
		/// <summary>
		/// Holds the pass views currently handed out. UpdateView recycles them all before each
		/// rebuild.
		/// </summary>
		[NonSerialized] public List<ChallengeUI_ChapterView_PassView> mCachedList = new List<ChallengeUI_ChapterView_PassView>();
		private Queue<ChallengeUI_ChapterView_PassView> mCachedInstances = null;
		
		public ChallengeUI_ChapterView_PassView GetInstance(bool ignoreSibling = false)
		{
			ChallengeUI_ChapterView_PassView childView = null;
			if (mCachedInstances != null)
			{
				// Dequeues until it finds a live instance, dropping destroyed ones along the way.
				while ((childView == null || childView.Equals(null)) && mCachedInstances.Count > 0)
				{
					childView = mCachedInstances.Dequeue();
				}
			}
			
			if (childView == null || childView.Equals(null))
			{
				// Only new clones are initialized. Reused pass views keep the click handlers
				// registered in their OnInit.
				childView = GameObject.Instantiate(m_PassView);
				childView.InternalInit();
			}

			Transform templateTsf = m_PassView.transform;
			Transform tsf = childView.transform;
			// The clone is placed under the template's parent with the template's local position,
			// rotation and scale.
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
		
		public bool CacheInstance(ChallengeUI_ChapterView_PassView instance)
		{
			if (instance == null || instance.Equals(null))
			{
				return false;
			}
			
			// Duplicate queue entries are refused, so one pass view can never serve two passes.
			if (mCachedInstances == null)
			{
				mCachedInstances = new Queue<ChallengeUI_ChapterView_PassView>();
			}
			else if (mCachedInstances.Contains(instance))
			{
				return false;
			}
			
			instance.gameObject.SetActive(false);
			mCachedInstances.Enqueue(instance);
			return true;
		}
	
		public void CacheInstanceList(List<ChallengeUI_ChapterView_PassView> instanceList)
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
			// Also hides the container's own object, as in the other containers.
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
