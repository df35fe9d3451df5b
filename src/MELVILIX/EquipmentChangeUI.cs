/*
 * Shows a list of equipment as reward rows in a popup and closes when claim is pressed. OnShow
 * reads a List<EquipInfo> from its arguments, puts the rows from the previous showing back into
 * the nested pool, then takes one row per entry and fills its icon. It also clears the equipment
 * manager's change flag. The nested container clones a template row on demand, reuses hidden
 * clones, and tracks the rows it has handed out so OnReleaseList can destroy them. Closing
 * broadcasts EquipmentChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentChangeUI : DYBaseUI
    {
        protected override void OnInit()
        {
            m_btn_claim.SetOnClick(OnClickClaim);
        }

        public override void OnShow(IEventArgs args)
        {
            // If the arguments carry no equipment list, no rows are touched and the rows from
            // before stay as they were; the change flag is still cleared below.
            if (args.GetValue(out List<EquipInfo> list))
            {
                rewards.CacheInstanceList();
                foreach (var equipInfo in list)
                {
                    // Passing true appends each row as the last sibling, so rows follow the list's
                    // order; a list of three items yields three rows.
                    rewards.GetInstance(true).OnShow(equipInfo);
                }

            }

            // Runs whether or not a list was found.
            Global.gApp.gSystemMgr.gEquipMgr.MarkChangeFlag(false);
        }

        protected override void OnRelease()
        {
            // Listeners for EquipmentChange are notified on every release, whether or not claim was pressed.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EquipmentChange);
        }

        private void OnClickClaim()
        {
            TouchClose();
        }

        #region script generate

        [SerializeField] private RectTransform_Container m_Content;
        [SerializeField] private RectTransform_EquipmentChangeUI_rewards_Container m_rewards;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_claim;

        public RectTransform_Container Content
        {
            get { return m_Content; }
        }
        public RectTransform_EquipmentChangeUI_rewards_Container rewards
        {
            get { return m_rewards; }
        }
        public RectTransform_Button_Image_Container btn_claim
        {
            get { return m_btn_claim; }
        }
        /// <summary>
        /// Destroys the rows currently handed out; rows sitting hidden in the pool queue are not
        /// reached by ReleaseList.
        /// </summary>
        protected override void OnReleaseList()
        {
            rewards.ReleaseList();
        }
        
        /// <summary>
        /// Pools clones of the template row m_rewards: mCachedList holds rows in use and
        /// mCachedInstances holds hidden rows ready for reuse.
        /// </summary>
        [Serializable]
        public class RectTransform_EquipmentChangeUI_rewards_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private EquipmentChangeUI_rewards m_rewards;
            private Queue<EquipmentChangeUI_rewards> mCachedInstances = null;
            public GameObject gameObject
            {
                get { return m_GameObject; }
            }
            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }
            public EquipmentChangeUI_rewards rewards
            {
                get { return m_rewards; }
            }

            public EquipmentChangeUI_rewards GetInstance(bool ignoreSibling = false)
            {
                EquipmentChangeUI_rewards resUI = null;
                if (mCachedInstances != null)
                {
                    // Destroyed Unity objects compare equal to null through Equals, so queued rows
                    // destroyed since pooling are dequeued and dropped until a live one is found
                    // or the queue runs out.
                    while (resUI == null || resUI.Equals(null))
                    {
                        if (mCachedInstances.Count <= 0)
                            break;

                        resUI = mCachedInstances.Dequeue();
                    }
                }
                // With no usable pooled row, a fresh clone of the template is made and initialized
                // once; reused rows skip InternalInit.
                if (resUI == null || resUI.Equals(null))
                {
                    resUI = UnityEngine.Object.Instantiate<EquipmentChangeUI_rewards>(m_rewards);
                    resUI.InternalInit();
                }

                // Clones take the template's parent and local transform, so they lay out like the
                // template.
                resUI.transform.SetParent(m_rewards.transform.parent);
                resUI.transform.localPosition = m_rewards.transform.localPosition;
                resUI.transform.localRotation = m_rewards.transform.localRotation;
                resUI.transform.localScale = m_rewards.transform.localScale;
                if (!ignoreSibling)
                {
                    // Without ignoreSibling the row goes right after the template, so repeated
                    // calls stack the newest row directly below it.
                    resUI.transform.SetSiblingIndex(m_rewards.transform.GetSiblingIndex() + 1);
                }
                else
                {
                    resUI.transform.SetAsLastSibling();
                }
                resUI.gameObject.SetActive(true);
                mCachedList.Add(resUI);
                return resUI;
            }
            /// <summary>
            /// Returns false for null or destroyed rows and for rows already queued, so a row is
            /// never queued twice; otherwise it hides the row and queues it.
            /// </summary>
            public bool CacheInstance(EquipmentChangeUI_rewards instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<EquipmentChangeUI_rewards>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<EquipmentChangeUI_rewards> instanceList)
            {
                // Hides the container's own GameObject before moving rows back into the pool.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Moves every row handed out by GetInstance into the pool and empties the in-use list;
            /// OnShow calls this before filling a fresh set.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            List<EquipmentChangeUI_rewards> mCachedList = new List<EquipmentChangeUI_rewards>();

            /// <summary>
            /// Runs InternalRelease and destroys each live row in the in-use list; the null check
            /// skips rows already destroyed.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
        #endregion
    }
}
