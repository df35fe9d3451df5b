/*
 * Lets the player pick which combat robot of the same combat type a given robot replaces.
 * ShowReplaceRobot stores the incoming robot and UpdateView draws it, then rebuilds one list entry
 * per combat robot of that type, marking the current target. The target defaults to the first
 * robot in that list. Selecting an entry stores it as the target and redraws. The confirm button
 * asks the robot manager to carry out the swap and, on success, closes this window and the robot
 * detail window. The nested container pools list entries cloned from a template in the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class RobotReplaceUI : DYBaseUI
    {
        private ItemIconNode mIconNode;
        
        private RobotInfo mRobotInfo;
        private RobotInfo mTargetRobotInfo;

        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;
        [SerializeField]
        private RectTransform_Container m_robotnode;
        [SerializeField]
        private RectTransform_Container m_robotitme;
        [SerializeField]
        private RectTransform_Container m_Center;
        [SerializeField]
        private RectTransform_Container m_ScrollNode;
        [SerializeField]
        private RectTransform_Container m_Content;
        [SerializeField]
        private RectTransform_RobotReplaceUI_AwardItem_Container m_AwardItem;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btnDowngrade;
        
        protected override void OnInit()
        {
            mIconNode = DYUIResCfg.GetItemIconNode(this.m_robotitme.rectTransform);
            this.m_btnDowngrade.SetOnClick(OnClickReplace);
            this.m_Close.SetOnClick(this.TouchClose);
        }

        public void ShowReplaceRobot(RobotInfo robotInfo)
        {
            mRobotInfo = robotInfo;
            
            UpdateView();
        }
        
        private void UpdateView()
        {
            ViewHelper.UpdateRobot(mIconNode, mRobotInfo);
            
            // Recycles every entry handed out by the previous redraw before new ones are taken, so
            // repeated redraws reuse objects instead of piling up; it also hides the template
            // object.
            this.AwardItem.CacheInstanceList();
            
            List<RobotInfo> mCombatRobotList = Global.gApp.gSystemMgr.gRobotMgr.GetCombatRobotByCombatType(mRobotInfo.GetCombatType());;
            // The target is kept across redraws and only defaulted when none is chosen yet; with
            // an empty list it stays null and the loop below shows no entries.
            if (mTargetRobotInfo == null &&mCombatRobotList.Count > 0)
            {
                mTargetRobotInfo = mCombatRobotList[0];
            }
            
            foreach (RobotInfo robot in mCombatRobotList)
            {
                // Passing true appends each entry as the last sibling, so entries appear in list
                // order; each compares its robot with the target to show its selected mark.
                AwardItem.GetInstance(true).OnShow(robot, OnRobotSelect, mTargetRobotInfo);
            }
        }
        
        private void OnRobotSelect(RobotInfo robotInfo)
        {
            mTargetRobotInfo = robotInfo;
            UpdateView();
        }
        
        private void OnClickReplace()
        {
            // On failure nothing changes and the window stays open with the same selection.
            if (Global.gApp.gSystemMgr.gRobotMgr.HandleRobotCombat(mRobotInfo, mTargetRobotInfo))
            {
                TouchClose();
                Global.gApp.gUiMgr.CloseUI(DYUICfg.RobotDetailUI);
            }
        }

        public RectTransform_Button_Image_Container Close
        {
            get { return m_Close; }
        }

        public RectTransform_Container robotnode
        {
            get { return m_robotnode; }
        }

        public RectTransform_Container robotitme
        {
            get { return m_robotitme; }
        }

        public RectTransform_Container Center
        {
            get { return m_Center; }
        }

        public RectTransform_Container ScrollNode
        {
            get { return m_ScrollNode; }
        }

        public RectTransform_Container Content
        {
            get { return m_Content; }
        }

        public RectTransform_RobotReplaceUI_AwardItem_Container AwardItem
        {
            get { return m_AwardItem; }
        }

        public RectTransform_Button_Image_Container btnDowngrade
        {
            get { return m_btnDowngrade; }
        }
        
        /// <summary>
        /// Destroys the entries currently handed out by the pool.
        /// </summary>
        protected override void OnReleaseList()
        {
            this.AwardItem.ReleaseList();
        }

        /// <summary>
        /// Pools list entries cloned from the serialized m_AwardItem template: GetInstance hands
        /// out active clones and records them in mCachedList, and CacheInstanceList deactivates
        /// them and queues them for reuse.
        /// </summary>
        [System.Serializable]
        public class RectTransform_RobotReplaceUI_AwardItem_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private RobotReplaceUI_AwardItem m_AwardItem;

            /// <summary>
            /// Created lazily by the first CacheInstance; while it is null, GetInstance always
            /// clones a new entry.
            /// </summary>
            private Queue<RobotReplaceUI_AwardItem> mCachedInstances;

            /// <summary>
            /// Entries handed out since the last recycle; excluded from serialization, so it starts
            /// as the empty list created here.
            /// </summary>
            [System.NonSerialized]
            public List<RobotReplaceUI_AwardItem> mCachedList = new List<RobotReplaceUI_AwardItem>();

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public RobotReplaceUI_AwardItem AwardItem
            {
                get { return m_AwardItem; }
            }

            public RobotReplaceUI_AwardItem GetInstance(bool ignoreSibling = false)
            {
                RobotReplaceUI_AwardItem instance = null;
                if (mCachedInstances != null)
                {
                    // Dequeues until it finds an entry that is neither null nor destroyed; dead
                    // entries are dropped from the queue on the way.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    // When the queue is missing, empty or held only dead entries, a fresh clone of
                    // the template is made and initialized; reused entries skip InternalInit.
                    instance = Object.Instantiate(m_AwardItem);
                    instance.InternalInit();
                }

                Transform template = m_AwardItem.transform;
                Transform target = instance.transform;
                // Copying the template's parent and local transform makes a reused entry sit like
                // a fresh one, wherever it was before.
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                // Without ignoreSibling each entry is inserted right after the template, so
                // successive calls end up in reverse order; with it, entries are appended in call
                // order.
                if (!ignoreSibling)
                {
                    target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }
                else
                {
                    target.SetAsLastSibling();
                }

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            public bool CacheInstance(RobotReplaceUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<RobotReplaceUI_AwardItem>();
                }

                // A duplicate in the queue would let GetInstance hand out the same object twice,
                // so it is rejected and false is returned.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Recycles a list the caller owns, in the same way as the parameterless overload, and
            /// empties it afterwards; mCachedList is not touched.
            /// </summary>
            public void CacheInstanceList(List<RobotReplaceUI_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (RobotReplaceUI_AwardItem item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (RobotReplaceUI_AwardItem item in mCachedList)
                {
                    CacheInstance(item);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                // Only entries handed out since the last recycle are released and destroyed;
                // entries waiting in the queue stay alive.
                foreach (RobotReplaceUI_AwardItem item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        Object.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
    }
}
