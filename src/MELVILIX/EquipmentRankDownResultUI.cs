/*
 * Shows the results of ranking equipment down as a list of award rows cloned from one template
 * row. OnShow reads a list of PropInfo from its event args, sends earlier rows back to a pool,
 * then takes one row per prop from the nested container, which reuses pooled clones before making
 * new ones and places each beside the template. OnReleaseList has each tracked clone release its
 * icon node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentRankDownResultUI : DYBaseUI
    {
        [Serializable]
        public class RectTransform_EquipmentRankDownResultUI_AwardItem_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject
            {
                get { return m_GameObject; }
            }
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }
            [SerializeField]
            private EquipmentRankDownResultUI_AwardItem m_AwardItem;
            public EquipmentRankDownResultUI_AwardItem AwardItem
            {
                get { return m_AwardItem; }
            }

            /// <summary>
            /// Pool of hidden clones waiting for reuse, created on the first CacheInstance call.
            /// </summary>
            private Queue<EquipmentRankDownResultUI_AwardItem> mCachedInstances;

            /// <summary>
            /// Takes a pooled clone or makes a new one, places it right after the template under
            /// the same parent, activates it and records it in mCachedList.
            /// </summary>
            public EquipmentRankDownResultUI_AwardItem GetInstance()
            {
                
                EquipmentRankDownResultUI_AwardItem instance = null;
                if (mCachedInstances != null)
                {
                    // Equals(null) is also true for a Unity object that has been destroyed, so
                    // destroyed clones left in the queue are dequeued and skipped.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    // Only brand-new clones get InternalInit; reused ones had it when they were
                    // first made.
                    instance = GameObject.Instantiate(m_AwardItem);
                    instance.InternalInit();
                }
            
                //设置父节点目录和位置
                Transform srcTransform = m_AwardItem.transform;
                Transform dstTransform = instance.transform;
                dstTransform.SetParent(srcTransform.parent);
                dstTransform.localPosition = srcTransform.localPosition;
                dstTransform.localRotation = srcTransform.localRotation;
                dstTransform.localScale = srcTransform.localScale;
                // Each new clone takes the slot just after the template and pushes earlier ones
                // down, so with the template at index 0 and clones A then B the order becomes
                // template, B, A.
                dstTransform.SetSiblingIndex(srcTransform.GetSiblingIndex() + 1);

                instance.gameObject.SetActive(true);
                // Tracked so the parameterless CacheInstanceList and ReleaseList can reach every
                // clone handed out.
                mCachedList.Add(instance);
                return instance;
            }

            public bool CacheInstance(EquipmentRankDownResultUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<EquipmentRankDownResultUI_AwardItem>();
                }

                // Rejects a clone already in the pool so it cannot be handed out twice.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Pools the clones in the caller's list and empties that list; mCachedList is left as
            /// it is.
            /// </summary>
            public void CacheInstanceList(List<EquipmentRankDownResultUI_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (EquipmentRankDownResultUI_AwardItem instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
			
            private List<EquipmentRankDownResultUI_AwardItem> mCachedList = new List<EquipmentRankDownResultUI_AwardItem>();

            /// <summary>
            /// Pools every clone GetInstance handed out since the last clear and hides the
            /// container's own object.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (EquipmentRankDownResultUI_AwardItem instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }
            
            /// <summary>
            /// Calls InternalRelease on the tracked clones and forgets them without pooling; clones
            /// already in the queue are not touched.
            /// </summary>
            public void ReleaseList()
            {
                foreach (EquipmentRankDownResultUI_AwardItem instance in mCachedList)
                {
                    instance.InternalRelease();
                }
                mCachedList.Clear();
            }

        }

		[SerializeField]
		private RectTransform_Container m_AllNode;
		public RectTransform_Container AllNode
		{
			get { return m_AllNode; }
		}

		[SerializeField]
		private RectTransform_Container m_Center;
		public RectTransform_Container Center
		{
			get { return m_Center; }
		}

		[SerializeField]
		private RectTransform_Container m_ScrollNode;
		public RectTransform_Container ScrollNode
		{
			get { return m_ScrollNode; }
		}

		[SerializeField]
		private RectTransform_Container m_Content;
		public RectTransform_Container Content
		{
			get { return m_Content; }
		}

		[SerializeField]
		private RectTransform_EquipmentRankDownResultUI_AwardItem_Container m_AwardItem;
		public RectTransform_EquipmentRankDownResultUI_AwardItem_Container AwardItem
		{
			get { return m_AwardItem; }
		}

		[SerializeField]
		private RectTransform_Button_Image_Container m_CloseBtn;
		public RectTransform_Button_Image_Container CloseBtn
		{
			get { return m_CloseBtn; }
		}

		[SerializeField]
		private RectTransform_Container m_aaa;
		public RectTransform_Container aaa
		{
			get { return m_aaa; }
		}


        protected override void OnInit()
        {
            m_CloseBtn.SetOnClick(TouchClose);
        }

        public override void OnShow(IEventArgs args)
        {
            List<PropInfo> propList;
            if (args.GetValue(out propList))
            {
	            // Earlier rows go back to the pool first, so a second show rebuilds the list
	            // instead of appending; if the args carry no prop list the previous rows stay.
	            AwardItem.CacheInstanceList();
                foreach (PropInfo prop in propList)
                {
                    AwardItem.GetInstance().OnShow(prop);
                }
            }
        }

        protected override void OnReleaseList()
        {
            AwardItem.ReleaseList();
        }
    }
}
