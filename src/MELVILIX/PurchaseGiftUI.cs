/*
 * A window that lists the gift packs of the current purchase activity. InitOnceInfo wires the
 * close button and, if the purchase manager reports a current activity, calls SetCurData.
 * SetCurData looks up the event item and builds one PurchaseGiftUI_task row per positive pack id,
 * in ascending order. Update refreshes the countdown every frame. BuySuccess, registered for
 * ActivityPurchaseBuySuccess, shows the purchased rewards and rebuilds the rows while keeping the
 * scroll offset. The nested containers pool instances cloned from a template.
 */
using DG.Tweening;
using MELVILIX.DataMgr;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class PurchaseGiftUI : DYBaseUI
    {
        DYActivityMgr m_ActivityMgr;
        DYActivityPurchaseMgr m_ActivityPurchaseMgr;

        /// <summary>
        /// These are the rows currently shown. Each rebuild returns them to the task pool before
        /// new ones are taken.
        /// </summary>
        List<PurchaseGiftUI_task> m_GiftItems = new List<PurchaseGiftUI_task>();


        /// <summary>
        /// m_CurID is passed to every row as the activity id. m_CurItem stays null until SetCurData
        /// finds a valid item, and UpdateTime checks for that.
        /// </summary>
        int m_CurID;
        DYEvent_EventListItem m_CurItem;

        [SerializeField]
        RectTransform_Text_Container m_txt_timeLeft;
        [SerializeField]
        RectTransform_Text_Container m_timeLeft;
        [SerializeField]
        RectTransform_Button_Image_Container m_btn_close;
        [SerializeField]
        RectTransform_Image_Container m_TaskNode;
        [SerializeField]
        RectTransform_Container m_TaskContent;
        [SerializeField]
        RectTransform_PurchaseGiftUI_task_Container m_task;
        [SerializeField]
        RectTransform_Container m_rewardTips;
        [SerializeField]
        RectTransform_PurchaseGiftUI_itemNode_Container m_itemNode;
        [SerializeField]
        RectTransform_Button_Image_Container m_btn_touchMask;

        public override void Init(string name, WndUICfg info)
        {
            // The managers are cached before base.Init, so any override that base.Init triggers
            // already sees them.
            m_ActivityMgr = Global.gApp.gSystemMgr.gActivityMgr;
            m_ActivityPurchaseMgr = Global.gApp.gSystemMgr.gActivityPurchaseMgr;
            base.Init(name, info);

            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            btn_close.SetOnClick(TouchClose);

            int id;
            // If there is no current purchase activity, no rows are built and UpdateTime keeps the
            // timer labels hidden.
            if (m_ActivityPurchaseMgr.GetCurPurchaseActID(out id))
            {
                SetCurData(id);
            }
        }

        // 事件回调
        protected override void RegEvent(bool addListener)
        {
            // The same addListener flag goes to the base and to the dispatcher, so both register
            // or unregister together.
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.ActivityPurchaseBuySuccess, BuySuccess, addListener);
        }

        public void SetCurData(int id)
        {
            m_CurID = id;
            m_CurItem = m_ActivityMgr.GetValidItemById(id);
            // For an invalid id, m_CurID is already overwritten but m_CurItem is null. The list is
            // not rebuilt and the timers hide.
            if (m_CurItem == null)
            {
                Global.LogError($"PurchaseGiftUI ： 活动数据错误 id = {id}");
                return;
            }
            RefreshUI();
        }
        private void Update()
        {
            // The countdown text is recomputed every frame.
            UpdateTime();
        }

        void RefreshUI()
        {
            UpdateList();
        }

        void UpdateList(bool keepPos = false)
        {
            // Without keepPos the list is placed at whatever m_CurListPos last held, which is 0
            // before any save.
            if (keepPos)
            {
                SaveListPos();
            }

            // 列表相关
            task.CacheInstanceList(m_GiftItems);
            m_GiftItems.Clear();

            // The ids are copied so that sorting leaves the event item's paramID untouched, and
            // rows appear in ascending id order.
            List<int> tempArray = new List<int>(m_CurItem.paramID);
            tempArray.Sort();

            // The content offset is restored before rows are added, so a rebuild after a purchase
            // does not jump the scroll.
            Vector3 listPos = TaskContent.rectTransform.localPosition;
            listPos.y = m_CurListPos;
            TaskContent.rectTransform.localPosition = listPos;

            foreach (var tempID in tempArray)
            {
                // Non-positive ids are skipped. For example, [3, 0, 1] yields rows for 1 and 3.
                if (tempID <= 0)
                {
                    continue;
                }

                // GetInstance puts the row just after the template, and SetAsLastSibling then
                // moves it to the end, so the rows keep their creation order.
                PurchaseGiftUI_task item = task.GetInstance();
                item.InitUI(tempID, m_CurID);

                m_GiftItems.Add(item);

                // 确保显示在最上层
                item.transform.SetAsLastSibling();
            }
        }

        
        /// <summary>
        /// This holds the saved vertical offset of the list content, written only by SaveListPos.
        /// </summary>
        float m_CurListPos;
        void SaveListPos()
        {
            m_CurListPos = TaskContent.rectTransform.localPosition.y;
        }

        void UpdateTime()
        {
            if (m_CurItem == null)
            {
                // With no valid activity item, both timer labels stay hidden.
                txt_timeLeft.SetActive(false);
                timeLeft.SetActive(false);
                return;
            }

            // The countdown is shown only while the activity with m_CurID is open.
            if (m_ActivityMgr.CheckOpenById(m_CurID))
            {
                txt_timeLeft.SetActive(true);
                timeLeft.SetActive(true);
                timeLeft.SetText(m_ActivityPurchaseMgr.GetCurPurchaseActCountDown());
            }
            else
            {
                txt_timeLeft.SetActive(false);
                timeLeft.SetActive(false);
            }
        }

        // 购买成功
        void BuySuccess(int purID)
        {
            // The purchased id is not used here. The reward popup opens only when the manager
            // holds purchased items, and the list is always rebuilt with its scroll offset kept so
            // each row's remaining count refreshes.
            if (m_ActivityPurchaseMgr.m_PurchaseItems.Count > 0)
            {
                var rewardUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
                rewardUI.ShowReward(m_ActivityPurchaseMgr.m_PurchaseItems, null, 2006);
            }
            UpdateList(true);
        }

        public RectTransform_Text_Container txt_timeLeft { get { return m_txt_timeLeft; } }
        public RectTransform_Text_Container timeLeft { get { return m_timeLeft; } }
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }
        public RectTransform_Image_Container TaskNode { get { return m_TaskNode; } }
        public RectTransform_Container TaskContent { get { return m_TaskContent; } }
        public RectTransform_PurchaseGiftUI_task_Container task { get { return m_task; } }
        public RectTransform_Container rewardTips { get { return m_rewardTips; } }
        public RectTransform_PurchaseGiftUI_itemNode_Container itemNode { get { return m_itemNode; } }
        public RectTransform_Button_Image_Container btn_touchMask { get { return m_btn_touchMask; } }

        /// <summary>
        /// Destroys the handed-out instances of both pools when the window releases its lists.
        /// </summary>
        protected override void OnReleaseList()
        {
            itemNode.ReleaseList();
            task.ReleaseList();
        }

        /// <summary>
        /// A pool of item nodes cloned from a serialized template. Hidden instances wait in
        /// mCachedInstances, and every handed-out instance is recorded in mCachedList.
        /// </summary>
        [Serializable]
        public class RectTransform_PurchaseGiftUI_itemNode_Container
        {
            [SerializeField]
            GameObject m_GameObject;
            [SerializeField]
            RectTransform m_rectTransform;
            [SerializeField]
            PurchaseGiftUI_itemNode m_itemNode;
            Queue<PurchaseGiftUI_itemNode> mCachedInstances;

            [NonSerialized]
            public List<PurchaseGiftUI_itemNode> mCachedList = new List<PurchaseGiftUI_itemNode>();

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public PurchaseGiftUI_itemNode itemNode { get { return m_itemNode; } }

            /// <summary>
            /// Dequeues until it finds an instance that is not null, skipping destroyed Unity
            /// objects; otherwise it clones the template and runs InternalInit once. The clone
            /// copies the template's parent and local transform and becomes active.
            /// </summary>
            public PurchaseGiftUI_itemNode GetInstance(bool ignoreSibling = false)
            {
                PurchaseGiftUI_itemNode instance = null;
                if (mCachedInstances != null)
                {
                    while (instance == null && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null)
                {
                    instance = UnityEngine.Object.Instantiate(m_itemNode);
                    instance.InternalInit();
                }

                Transform template = m_itemNode.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                // By default the clone goes right after the template; with ignoreSibling it goes
                // to the end of the parent.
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

            /// <summary>
            /// Returns false for null or for an instance already queued, so one object cannot be
            /// handed out twice from the queue. The Contains check is linear in the queue size.
            /// </summary>
            public bool CacheInstance(PurchaseGiftUI_itemNode instance)
            {
                if (instance == null)
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<PurchaseGiftUI_itemNode>();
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
            /// Hides the template's own object, pools each instance in the caller's list and
            /// empties that list.
            /// </summary>
            public void CacheInstanceList(List<PurchaseGiftUI_itemNode> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Does the same as the overload above, but for every instance this pool has handed
            /// out.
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

            /// <summary>
            /// Calls InternalRelease on each recorded instance, destroys it and skips entries that
            /// are already destroyed.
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

        /// <summary>
        /// The same pooling scheme for gift rows. UpdateList uses GetInstance and the list overload
        /// of CacheInstanceList.
        /// </summary>
        [Serializable]
        public class RectTransform_PurchaseGiftUI_task_Container
        {
            [SerializeField]
            GameObject m_GameObject;
            [SerializeField]
            RectTransform m_rectTransform;
            [SerializeField]
            PurchaseGiftUI_task m_task;
            Queue<PurchaseGiftUI_task> mCachedInstances;

            [NonSerialized]
            public List<PurchaseGiftUI_task> mCachedList = new List<PurchaseGiftUI_task>();

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public PurchaseGiftUI_task task { get { return m_task; } }

            /// <summary>
            /// Reuses a queued row or clones the template, then copies the template's placement and
            /// activates the row.
            /// </summary>
            public PurchaseGiftUI_task GetInstance(bool ignoreSibling = false)
            {
                PurchaseGiftUI_task instance = null;
                if (mCachedInstances != null)
                {
                    while (instance == null && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null)
                {
                    instance = UnityEngine.Object.Instantiate(m_task);
                    instance.InternalInit();
                }

                Transform template = m_task.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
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

            /// <summary>
            /// Rejects null or already-queued rows, then hides the row and queues it.
            /// </summary>
            public bool CacheInstance(PurchaseGiftUI_task instance)
            {
                if (instance == null)
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<PurchaseGiftUI_task>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<PurchaseGiftUI_task> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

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
    }
}
