/*
 * Shows the outcome of a multi-item equipment fuse. OnShow takes a list of EquipInfo from the
 * event args, sorts it and plays a one-key animation, then either the three-second coroutine or a
 * tap on the mask switches to the result grid and calls UpdateView. UpdateView returns earlier
 * award views to the nested container's pool and hands the sorted list to mVirtualList, which asks
 * the container for views through GetInstance. The container records every view it hands out in
 * mCachedList and parks idle ones in a queue, and OnReleaseList destroys the handed-out ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentFuseResultMultiUI : DYBaseUI
    {
        /// <summary>
        /// After OnShow this is the same list object the caller passed in, not a copy, so the
        /// in-place sort below also reorders the caller's list.
        /// </summary>
        private List<EquipInfo> mResult = new List<EquipInfo>();
        /// <summary>
        /// Set up once in OnInit with the template's RectTransform and a factory that draws views
        /// from the AwardItem pool.
        /// </summary>
        private readonly VirtualList mVirtualList = new VirtualList();

        [SerializeField] private RectTransform_Image_Container m_bg;
        [SerializeField] private RectTransform_Container m_Onekeyanimation;
        [SerializeField] private RectTransform_Button_Image_Container m_mask;
        [SerializeField] private RectTransform_Container m_Onekey;
        [SerializeField] private RectTransform_Container m_Center;
        [SerializeField] private RectTransform_Container m_ScrollNode;
        [SerializeField] private RectTransform_Container m_Content;
        /// <summary>
        /// Holds the serialized template for one result cell and pools its clones.
        /// </summary>
        [SerializeField] private EquipmentFuseResultMultiUI.RectTransform_EquipmentFuseResultMultiUI_AwardItem_Container m_AwardItem;
        [SerializeField] private RectTransform_Image_Container m_equipqua;
       

        public RectTransform_Image_Container bg { get { return m_bg; } }
        public RectTransform_Container Onekeyanimation { get { return m_Onekeyanimation; } }
        public RectTransform_Button_Image_Container mask { get { return m_mask; } }
        public RectTransform_Container Onekey { get { return m_Onekey; } }
        public RectTransform_Container Center { get { return m_Center; } }
        public RectTransform_Container ScrollNode { get { return m_ScrollNode; } }
        public RectTransform_Container Content { get { return m_Content; } }
        public EquipmentFuseResultMultiUI.RectTransform_EquipmentFuseResultMultiUI_AwardItem_Container AwardItem { get { return m_AwardItem; } }
        public RectTransform_Image_Container equipqua { get { return m_equipqua; } }

        /// <summary>
        /// Unity calls OnInit before OnShow, so the mask handler and the virtual list factory are
        /// in place before any result arrives.
        /// </summary>
        protected override void OnInit()
        {
            m_mask.SetOnClick(OnClickMask);
            // The factory passes ignoreSibling true, so each new view is appended as the last
            // child of the template's parent.
            this.mVirtualList.Init(this.AwardItem.rectTransform, delegate ()
            {
                return this.AwardItem.GetInstance(true);
            });
        }

        public override void OnShow(IEventArgs args)
        {
            List<EquipInfo> results;
            // If the args carry no list, nothing changes and the previous results and view state
            // stay as they were.
            if (args.GetValue(out results))
            {
                mResult = results;
                mResult.Sort(SortFunc.EquipMainDefault);

                m_Onekeyanimation.SetActive(true);
                m_Onekey.SetActive(false);
                // WaitForSeconds counts scaled game time, so a time scale of 0 holds the animation
                // until the mask is tapped.
                StartCoroutine(DelayHideAnim(3));
            }
        }

        /// <summary>
        /// Runs the same switch as OnClickMask, only after the delay.
        /// </summary>
        IEnumerator DelayHideAnim(float delay)
        {
            yield return new WaitForSeconds(delay);
            m_Onekeyanimation.SetActive(false);
            m_Onekey.SetActive(true);
            m_mask.SetActive(false);
            UpdateView();
        }

        private void OnClickMask()
        {
            // Stopping the pending DelayHideAnim keeps UpdateView from running a second time when
            // the delay ends. This also stops any other coroutine running on this component.
            this.StopAllCoroutines();
            m_Onekeyanimation.SetActive(false);
            m_Onekey.SetActive(true);
            m_mask.SetActive(false);
            UpdateView();
        }

        private void UpdateView()
        {
            // This has to come before UpdateList. It hides every view handed out so far and queues
            // it, so the views the virtual list asks for next are reused rather than cloned again.
            m_AwardItem.CacheInstanceList();
            // The copy is needed because List<EquipInfo> cannot be passed where a
            // List<IVirtualElementData> is expected. It also means later changes to mResult do not
            // reach the virtual list.
            mVirtualList.UpdateList(new List<IVirtualElementData>(mResult));
            UiTools.AdapterMaskWithTopMask(m_AwardItem.gameObject);
        }

        /// <summary>
        /// Destroys only the instances still listed in mCachedList. Views that CacheInstanceList
        /// has already moved into the queue are not handled here.
        /// </summary>
        protected override void OnReleaseList()
        {
            AwardItem.ReleaseList();
        }

        #region Item
        /// <summary>
        /// Pools clones of the template award item. GetInstance takes a queued clone or makes a new
        /// one, CacheInstance hides a clone and queues it, and ReleaseList destroys the clones
        /// handed out since the last caching.
        /// </summary>
        [Serializable]
        public class RectTransform_EquipmentFuseResultMultiUI_AwardItem_Container
        {
            /// <summary>
            /// Every instance handed out by GetInstance since the last CacheInstanceList or
            /// ReleaseList.
            /// </summary>
            private List<EquipmentFuseResultMultiUI_AwardItem> mCachedList = new List<EquipmentFuseResultMultiUI_AwardItem>();
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [UnityEngine.SerializeField]
            private EquipmentFuseResultMultiUI_AwardItem m_AwardItem;

            /// <summary>
            /// Idle hidden instances. It stays null until the first CacheInstance call, so
            /// GetInstance has to cope with null.
            /// </summary>
            private Queue<EquipmentFuseResultMultiUI_AwardItem> mCachedInstances;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public EquipmentFuseResultMultiUI_AwardItem AwardItem { get { return m_AwardItem; } }

            /// <summary>
            /// Returns an active clone placed under the template's parent, reusing a queued one
            /// when a live one is available.
            /// </summary>
            public EquipmentFuseResultMultiUI_AwardItem GetInstance(bool ignoreSibling = false)
            {
                EquipmentFuseResultMultiUI_AwardItem value = null;
                if (mCachedInstances != null)
                {
                    // Equals(null) is true for a Unity object that has been destroyed. Destroyed
                    // entries are dequeued and dropped until a live one turns up or the queue runs
                    // out.
                    while ((value == null || value.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        value = mCachedInstances.Dequeue();
                    }
                }

                if (value == null || value.Equals(null))
                {
                    // Only brand-new clones run InternalInit, so reused instances keep the state
                    // from their first init.
                    value = GameObject.Instantiate(m_AwardItem);
                    value.InternalInit();
                }

                Transform template = m_AwardItem.transform;
                Transform trans = value.transform;
                // Copies the template's parent and local transform so the clone sits exactly where
                // the template does.
                trans.SetParent(template.parent);
                trans.localPosition = template.localPosition;
                trans.localRotation = template.localRotation;
                trans.localScale = template.localScale;
                if (!ignoreSibling)
                {
                    // Each call puts the new clone right after the template, which pushes earlier
                    // clones down. For example, with the template at index 2, the first clone goes
                    // to 3, and the second goes to 3 and moves the first to 4.
                    trans.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }
                else
                {
                    // Appending keeps clones in the order they were requested.
                    trans.SetAsLastSibling();
                }
                value.gameObject.SetActive(true);
                mCachedList.Add(value);
                return value;
            }

            /// <summary>
            /// Returns false for a missing or destroyed instance and for one already queued, so
            /// nothing is queued twice. Contains scans the whole queue.
            /// </summary>
            public bool CacheInstance(EquipmentFuseResultMultiUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<EquipmentFuseResultMultiUI_AwardItem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Does the same as the overload below, but for a list owned by the caller, which is
            /// emptied afterwards.
            /// </summary>
            public void CacheInstanceList(List<EquipmentFuseResultMultiUI_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (EquipmentFuseResultMultiUI_AwardItem instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (EquipmentFuseResultMultiUI_AwardItem instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// InternalRelease runs before Destroy. Unity defers the actual destruction to the end
            /// of the frame.
            /// </summary>
            public void ReleaseList()
            {
                foreach (EquipmentFuseResultMultiUI_AwardItem instance in mCachedList)
                {
                    instance.InternalRelease();
                    UnityEngine.Object.Destroy(instance.gameObject);
                }
                mCachedList.Clear();
            }
        }
        #endregion
    }
}
