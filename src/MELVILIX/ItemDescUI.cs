/*
 * Stacks item-detail panels in one window. ShowDes takes a panel from the pooled container, fills
 * it, wires its back button to TouchClose and pushes it. Each panel gets ShowDes as its
 * reward-click handler, so tapping a reward opens another panel on top. A mask shows once two or
 * more panels are stacked. TouchClose pops the top panel, hides the mask at one or zero, and
 * closes the window at zero. Init must run before ShowDes because it creates the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVILIX.DataMgr;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class ItemDescUI : DYBaseUI
    {
        Action m_UseAction;
        /// <summary>
        /// Open detail panels; the top of the stack is the one drawn last.
        /// </summary>
        Stack<ItemDescUI_itemNode> m_ItemNodes;
        [SerializeField] private RectTransform_ItemDescUI_itemNode_Container m_itemNode;
        [SerializeField] private RectTransform_Button_Image_Container m_UseBtn;
        [SerializeField] private RectTransform_Button_Image_Container m_mask;

        /// <summary>
        /// Opens a panel only when the event arguments carry a PropInfo; otherwise nothing is
        /// shown.
        /// </summary>
        public override void OnShow(IEventArgs args)
        {
            if (args.GetValue(out PropInfo prop))
            {
                ShowDes(prop.GetItemId(), prop.GetCount());
            }

        }
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_ItemNodes = new Stack<ItemDescUI_itemNode>();
            // The use button starts hidden on each Init; SetUseTrue turns it on.
            m_UseBtn.gameObject.SetActive(false);

        }
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            m_UseBtn.button.onClick.AddListener(OnUseItem);
        }

        public void ShowDes(int itemID, double num = 0)
        {
            var itemNode = m_itemNode.GetInstance();
            // Passes ShowDes itself as the reward click handler, so a tapped reward opens its own
            // panel above this one.
            itemNode.InitUI(itemID, num, ShowDes);

            itemNode.btn_back.SetOnClick(TouchClose);

            m_ItemNodes.Push(itemNode);
            // The mask appears once a second panel is stacked. At a count of 1 it is left as it
            // was.
            if (m_ItemNodes.Count > 1)
            {
                m_mask.gameObject.SetActive(true);
            }
            // Moves the panel to last sibling so it draws above earlier panels. GetInstance alone
            // would place it right after the prototype.
            itemNode.transform.SetAsLastSibling();
        }

        public override void TouchClose()
        {
            // Closes only the top panel. Pop on an empty stack throws, so this expects at least
            // one open panel.
            var itemNode = m_ItemNodes.Pop();
            itemNode.gameObject.SetActive(false);
            Destroy(itemNode);
            if (null != m_ItemNodes)
            {
                // At one or zero panels the mask is hidden. At zero the whole window closes
                // through the base TouchClose.
                if (m_ItemNodes.Count <= 1)
                {
                    m_mask.gameObject.SetActive(false);
                    if (m_ItemNodes.Count <= 0)
                    {
                        base.TouchClose();
                    }
                }
            }
        }


        private void OnUseItem()
        {
            // The top panel closes before the use action runs.
            TouchClose();
            m_UseAction?.Invoke();
        }

        /// <summary>
        /// Shows the use button and stores the action for OnUseItem. The action stays set for later
        /// presses.
        /// </summary>
        public void SetUseTrue(Action action)
        {
            m_UseBtn.gameObject.SetActive(true);
            m_UseAction = action;
        }

      

        #region properties
        public RectTransform_ItemDescUI_itemNode_Container itemNode
        {
            get { return m_itemNode; }
        }
        public RectTransform_Button_Image_Container UseBtn
        {
            get { return m_UseBtn; }
        }
        public RectTransform_Button_Image_Container mask
        {
            get { return m_mask; }
        }

        protected override void OnReleaseList()
        {
             
                // Destroys each panel instance held in the container's tracking list.
                itemNode.ReleaseList();
        }   



        #endregion

        /// <summary>
        /// Pool for detail panels cloned from a prototype. GetInstance reuses a queued instance or
        /// clones the prototype. CacheInstance and CacheInstanceList hide instances and queue them
        /// for reuse. mCachedList tracks instances handed out since the last CacheInstanceList, and
        /// ReleaseList destroys those.
        /// </summary>
        [Serializable]
        public class RectTransform_ItemDescUI_itemNode_Container
        {
            [NonSerialized]
            public List<ItemDescUI_itemNode> mCachedList = new List<ItemDescUI_itemNode>();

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
            private ItemDescUI_itemNode m_itemNode;
            public ItemDescUI_itemNode itemNode
            {
                get { return m_itemNode; }
            }
            /// <param name="ignoreSibling">Add to the end of the list in priority, otherwise right after the prototype.</param>
            public ItemDescUI_itemNode GetInstance(bool ignoreSibling = false)
            {
                ItemDescUI_itemNode result = null;
                // Try to get from cache.
                if (mCachedInstances != null)
                {
                    // Dequeues until a live instance turns up. Queued objects that were destroyed
                    // compare equal to null in Unity and are dropped.
                    while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
                        result = mCachedInstances.Dequeue();
                }

                // New instance.
                if (result == null || result.Equals(null))
                {
                    result = UnityEngine.Object.Instantiate<ItemDescUI_itemNode>(m_itemNode);
                    // InternalInit runs only for fresh clones, not for reused instances.
                    result.InternalInit();
                }

                Transform tr = m_itemNode.transform;
                Transform rtr = result.transform;
                // Parents the instance beside the prototype, then copies the prototype's local
                // position, rotation and scale.
                rtr.SetParent(tr.parent);
                // For RectTransform, position and anchors are controlled by "SetParent".
                rtr.localPosition = tr.localPosition;
                rtr.localRotation = tr.localRotation;
                rtr.localScale = tr.localScale;
                // Without ignoreSibling, each instance goes right after the prototype, so later
                // instances sit before earlier ones. With the prototype at 0, the first instance
                // goes to 1; the second then takes 1 and pushes the first to 2.
                if (!ignoreSibling)
                    // Should after prototype.
                    rtr.SetSiblingIndex(tr.GetSiblingIndex() + 1);
                else
                    rtr.SetAsLastSibling();
                result.gameObject.SetActive(true);

                // Record in list.
                mCachedList.Add(result);

                return result;
            }
            [NonSerialized]
            private Queue<ItemDescUI_itemNode> mCachedInstances;
            /// <returns>Return true if cached.</returns>
            public bool CacheInstance(ItemDescUI_itemNode instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<ItemDescUI_itemNode>();

                // An instance already queued is not queued twice, so one object can't be handed
                // out twice.
                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }
            public void CacheInstanceList(List<ItemDescUI_itemNode> instanceList)
            {
                // Also deactivates the GameObject this container references.
                this.gameObject.SetActive(false);
                foreach (var i in instanceList)
                    CacheInstance(i);
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (var i in mCachedList)
                    CacheInstance(i);
                mCachedList.Clear();
            }

            /// <summary>
            /// Queued instances that are no longer in mCachedList are not destroyed here.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var i in mCachedList)
                {
                    if (i != null)
                    {
                        i.InternalRelease();
                        UnityEngine.Object.Destroy(i.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
    }
}
