/*
 * Builds and drives a two-tab activity window: one tab lists quest rows and the other lists
 * exchange rows, each row cloned from a pooled template container. Init closes the window when no
 * quest activity is active. Otherwise it builds the quest rows; it builds the reward icons and
 * exchange rows only when an exchange activity is also active, and hides the tab buttons when none
 * is. The tab buttons swap which node and timer label are visible and refresh that tab's rows, and
 * quest rows call back into SortQuest after a reward is collected. Red dots follow the
 * ActivityQuest message, and Update rewrites both countdown labels every frame.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class QuestChangeUI : DYBaseUI
    {
        /// <summary>
        /// Pools copies of the serialized exchange row template. GetInstance hands out a reused or
        /// new copy and records it in mCachedList, CacheInstance parks a copy hidden in a queue for
        /// reuse, and ReleaseList destroys the copies that were handed out.
        /// </summary>
        [Serializable]
        public class RectTransform_QuestChangeUI_exchange_Container
        {
            /// <summary>
            /// Copies currently handed out by GetInstance; NonSerialized so Unity does not save it,
            /// and it is emptied by CacheInstanceList() and ReleaseList.
            /// </summary>
            [NonSerialized]
            public List<QuestChangeUI_exchange> mCachedList = new List<QuestChangeUI_exchange>();
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;
            /// <summary>
            /// Template row kept in the scene; it is only cloned, never handed out itself, and its
            /// transform supplies the parent, local pose and sibling position for every copy.
            /// </summary>
            [SerializeField] private QuestChangeUI_exchange m_exchange;
            public QuestChangeUI_exchange exchange => m_exchange;

            /// <summary>
            /// Hidden copies waiting for reuse; created by the first CacheInstance call, so it
            /// stays null until something is cached.
            /// </summary>
            private Queue<QuestChangeUI_exchange> mCachedInstances;

            public QuestChangeUI_exchange GetInstance(bool ignoreSibling = false)
            {
                QuestChangeUI_exchange instance = null;
                if (null != mCachedInstances)
                {
                    // Dequeues until a live copy turns up: Equals(null) is true for a Unity object
                    // that has been destroyed, so destroyed copies are dropped from the queue
                    // rather than reused.
                    while ((null == instance || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                // The queue was empty or held only destroyed copies, so the template is cloned and
                // its InternalInit runs; reused copies skip InternalInit.
                if (null == instance || instance.Equals(null))
                {
                    instance = GameObject.Instantiate<QuestChangeUI_exchange>(m_exchange);
                    instance.InternalInit();
                }

                Transform newTrans = m_exchange.transform;
                Transform curTrans = instance.transform;
                // Parents the copy to the template's parent and copies its local position,
                // rotation and scale, so the copy sits where the template was laid out.
                curTrans.SetParent(newTrans.parent);

                curTrans.localPosition = newTrans.localPosition;
                curTrans.localRotation = newTrans.localRotation;
                curTrans.localScale = newTrans.localScale;
                if (!ignoreSibling)
                {
                    // By default each copy goes right after the template, and with ignoreSibling
                    // it goes to the end. With the template at index 2, the first copy lands at 3
                    // and the second copy at 3 pushes the first to 4, so copies taken one after
                    // another end up in reverse order unless the caller reorders them.
                    curTrans.SetSiblingIndex(newTrans.GetSiblingIndex() + 1);
                }
                else
                {
                    curTrans.SetAsLastSibling();
                }

                // Reused copies were deactivated by CacheInstance, so this shows them again.
                instance.gameObject.SetActive(true);

                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(QuestChangeUI_exchange instance)
            {
                // Null or destroyed copies are refused with false, so a destroyed object never
                // enters the queue.
                if (null == instance || instance.Equals(null)) { return false; }

                if (null == mCachedInstances)
                {
                    mCachedInstances = new Queue<QuestChangeUI_exchange>();
                }

                // A copy already in the queue is refused so it cannot be handed out twice;
                // Contains scans the whole queue.
                if (mCachedInstances.Contains(instance)) { return false; }

                instance.gameObject.SetActive(false);

                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<QuestChangeUI_exchange> instanceList)
            {
                // Hides the container's own game object as well as each copy, then empties the
                // caller's list; mCachedList is not touched by this overload.
                gameObject.SetActive(false);

                foreach (var inst in instanceList)
                {
                    CacheInstance(inst);
                }

                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                // Parks every copy handed out so far and empties mCachedList, so a later
                // ReleaseList no longer sees them; they wait in the queue for GetInstance.
                gameObject.SetActive(false);

                foreach (var inst in mCachedList)
                {
                    CacheInstance(inst);
                }

                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                // Destroys the game object of every copy in mCachedList after its InternalRelease;
                // copies already moved to the queue are not in that list and are left as they are.
                foreach (var inst in mCachedList)
                {
                    // Unity's overloaded != treats destroyed copies as null, so those are skipped.
                    if (inst != null)
                    {
                        inst.InternalRelease();
                        UnityEngine.Component.Destroy(inst.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Same pooling as the exchange container, cloning the task row template instead.
        /// </summary>
        [Serializable]
        public class RectTransform_QuestChangeUI_task_Container
        {
            [NonSerialized]
            public List<QuestChangeUI_task> mCachedList = new List<QuestChangeUI_task>();
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;
            [SerializeField] private QuestChangeUI_task m_task;
            public QuestChangeUI_task task => m_task;

            private Queue<QuestChangeUI_task> mCachedInstances;

            public QuestChangeUI_task GetInstance(bool ignoreSibling = false)
            {
                QuestChangeUI_task instance = null;
                if (null != mCachedInstances)
                {
                    while ((null == instance || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (null == instance || instance.Equals(null))
                {
                    instance = GameObject.Instantiate<QuestChangeUI_task>(m_task);
                    instance.InternalInit();
                }

                Transform newTrans = m_task.transform;
                Transform curTrans = instance.transform;
                curTrans.SetParent(newTrans.parent);

                curTrans.localPosition = newTrans.localPosition;
                curTrans.localRotation = newTrans.localRotation;
                curTrans.localScale = newTrans.localScale;
                if (!ignoreSibling)
                {
                    curTrans.SetSiblingIndex(newTrans.GetSiblingIndex() + 1);
                }
                else
                {
                    curTrans.SetAsLastSibling();
                }

                instance.gameObject.SetActive(true);

                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(QuestChangeUI_task instance)
            {
                if (null == instance || instance.Equals(null)) { return false; }

                if (null == mCachedInstances)
                {
                    mCachedInstances = new Queue<QuestChangeUI_task>();
                }

                if (mCachedInstances.Contains(instance)) { return false; }

                instance.gameObject.SetActive(false);

                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<QuestChangeUI_task> instanceList)
            {
                gameObject.SetActive(false);

                foreach (var inst in instanceList)
                {
                    CacheInstance(inst);
                }

                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);

                foreach (var inst in mCachedList)
                {
                    CacheInstance(inst);
                }

                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                foreach (var inst in mCachedList)
                {
                    if (inst != null)
                    {
                        inst.InternalRelease();
                        UnityEngine.Component.Destroy(inst.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Scene references set in the inspector; each private m_ field is exposed through a
        /// read-only property of the same name without the prefix.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_bg;
        public RectTransform_Image_Container bg => m_bg;
        [SerializeField]
        private RectTransform_Text_Container m_TitleTxt;
        public RectTransform_Text_Container TitleTxt => m_TitleTxt;
        [SerializeField]
        private RectTransform_Button_Image_Container m_close;
        public RectTransform_Button_Image_Container close => m_close;
        [SerializeField]
        private RectTransform_Container m_texiao;
        /// <summary>
        /// Parent for the background effect that InitQuest creates from the event's first UiEffect.
        /// </summary>
        public RectTransform_Container texiao => m_texiao;
        [SerializeField]
        private RectTransform_Image_Container m_img_rewardIcon;
        /// <summary>
        /// Parent for the reward icon nodes that Init builds from the exchange event's
        /// expireExchange list.
        /// </summary>
        public RectTransform_Image_Container img_rewardIcon => m_img_rewardIcon;
        [SerializeField]
        private RectTransform_Container m_QuestNode;
        public RectTransform_Container QuestNode => m_QuestNode;
        /// <summary>
        /// Countdown label for the quest tab. RefreshQuest shows it and hides txt_timeLeft2, and
        /// the exchange tab does the reverse, while Update writes both value texts every frame.
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_timeLeft1;
        public RectTransform_Text_Container txt_timeLeft1 => m_txt_timeLeft1;
        [SerializeField]
        private RectTransform_Text_Container m_timeLeft1;
        public RectTransform_Text_Container timeLeft1 => m_timeLeft1;
        [SerializeField]
        private RectTransform_Image_Container m_TaskNode;
        public RectTransform_Image_Container TaskNode => m_TaskNode;
        [SerializeField]
        private RectTransform_Container m_TaskContent;
        public RectTransform_Container TaskContent => m_TaskContent;
        /// <summary>
        /// Pool for quest rows, filled by InitQuest.
        /// </summary>
        [SerializeField]
        private RectTransform_QuestChangeUI_task_Container m_task;
        public RectTransform_QuestChangeUI_task_Container task => m_task;
        [SerializeField]
        private RectTransform_Container m_ExchangeNode;
        public RectTransform_Container ExchangeNode => m_ExchangeNode;
        [SerializeField]
        private RectTransform_Text_Container m_txt_timeLeft2;
        public RectTransform_Text_Container txt_timeLeft2 => m_txt_timeLeft2;
        [SerializeField]
        private RectTransform_Text_Container m_timeLeft2;
        public RectTransform_Text_Container timeLeft2 => m_timeLeft2;
        [SerializeField]
        private RectTransform_Image_Container m_ExchangeItemNode;
        public RectTransform_Image_Container ExchangeItemNode => m_ExchangeItemNode;
        [SerializeField]
        private RectTransform_Container m_ExchangeContent;
        public RectTransform_Container ExchangeContent => m_ExchangeContent;
        /// <summary>
        /// Pool for exchange rows, filled by InitExchange.
        /// </summary>
        [SerializeField]
        private RectTransform_QuestChangeUI_exchange_Container m_exchange;
        public RectTransform_QuestChangeUI_exchange_Container exchange => m_exchange;

        /// <summary>
        /// Holds the two tab buttons; Init hides it when no exchange activity is active, leaving
        /// only the quest view.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_BtnNode;
        public RectTransform_Container BtnNode => m_BtnNode;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Quest;
        public RectTransform_Button_Image_Container Quest => m_Quest;
        /// <summary>
        /// Highlight image of the quest tab. RefreshQuest and RefreshExchange toggle the two
        /// highlight images, and RefresbRed toggles the two red-dot images below.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_questSelected;
        public RectTransform_Image_Container questSelected => m_questSelected;
        [SerializeField]
        private RectTransform_Image_Container m_questRed;
        public RectTransform_Image_Container questRed => m_questRed;
        [SerializeField]
        private RectTransform_Text_Container m_txt_quest;
        public RectTransform_Text_Container txt_quest => m_txt_quest;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Exchange;
        public RectTransform_Button_Image_Container Exchange => m_Exchange;
        [SerializeField]
        private RectTransform_Image_Container m_exchangeSelected;
        public RectTransform_Image_Container exchangeSelected => m_exchangeSelected;
        [SerializeField]
        private RectTransform_Image_Container m_exchangeRed;
        public RectTransform_Image_Container exchangeRed => m_exchangeRed;
        [SerializeField]
        private RectTransform_Text_Container m_txt_exchange;
        public RectTransform_Text_Container txt_exchange => m_txt_exchange;

        /// <summary>
        /// Destroys all handed-out exchange and task rows when the base class releases its lists.
        /// </summary>
        protected override void OnReleaseList()
        {
            exchange.ReleaseList();
            task.ReleaseList();
        }

        /// <summary>
        /// Quest rows in display order; SortQuest reorders this list and the rows' siblings
        /// together.
        /// </summary>
        private List<QuestChangeUI_task> m_QuestChanges;
        /// <summary>
        /// Exchange rows in the order InitExchange created them.
        /// </summary>
        private List<QuestChangeUI_exchange> m_ExchangeItems;
        /// <summary>
        /// Reward icon nodes that listen for item changes; stays null when no exchange activity is
        /// active, which Release checks for.
        /// </summary>
        private List<ItemIconNode> m_RewardIconNodes;

        /// <summary>
        /// Order matters here. The row lists must exist before InitQuest and InitExchange add rows,
        /// InitTab changes sprites only when both activities are active, and RefreshQuest then
        /// opens the quest tab as the default.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            m_QuestChanges = new List<QuestChangeUI_task>();
            m_ExchangeItems = new List<QuestChangeUI_exchange>();


            // -1 is the no-activity value: without a quest activity the window closes at once and
            // nothing else is built.
            if (Global.gApp.gSystemMgr.gActivityQuestMgr.NowActiveId == -1)
            {
                TouchClose();
                return;
            }

            //活动存在
            InitQuest();
            // The exchange side is optional; without an active exchange activity the tab buttons
            // are hidden, and the reward icons and exchange rows are never created.
            if (Global.gApp.gSystemMgr.gActivityExchangeItemMgr.NowActiveId == -1)
            {
                m_BtnNode.SetActive(false);
            }
            else
            {
                m_BtnNode.SetActive(true);

                DYEvent_EventListItem eventInfo = Global.gApp.gGameData.EventListData.Get(Global.gApp.gSystemMgr.gActivityExchangeItemMgr.NowActiveId);
                m_RewardIconNodes = new List<ItemIconNode>();
                // expireExchange holds item IDs, and an ID with no item table entry is skipped.
                // Each other ID gets an icon node under img_rewardIcon that shows the player's
                // current count, has details enabled and carries an item-changed listener, which
                // Release removes.
                foreach (var s_item in eventInfo.expireExchange)
                {
                    DYItemItem itemInfo = Global.gApp.gGameData.ItemDataN.Get(s_item);
                    if (itemInfo == null)
                    {
                        continue;
                    }
                    ItemIconNode node = DYUIResCfg.GetItemIconNode(m_img_rewardIcon.rectTransform);
                    node.Init(itemInfo, Global.gApp.gGameItemFactory.GetItemCount(itemInfo.id));
                    node.SetShowDetails(true);
                    node.AddListenerItemChanged();
                    m_RewardIconNodes.Add(node);
                }

                InitExchange(); 

            }

            InitTab();
            RefreshQuest();
            RefresbRed();
            ChangeLanguage();
            //刷新滑动快速
            m_TaskContent.rectTransform.DOLocalMoveY(0, 0.1f).SetDelay(0.2f);
        }

        /// <summary>
        /// 初始化切换按钮的图片
        /// </summary>
        void InitTab()
        {
            // Tab sprites come from the quest manager's cycle entry and are set only when both
            // activities are active, since otherwise the tab buttons are hidden. The first element
            // of TabOff and of TabOn gives the unselected and the selected sprite for both tabs.
            if (Global.gApp.gSystemMgr.gActivityExchangeItemMgr.NowActiveId != -1 && Global.gApp.gSystemMgr.gActivityQuestMgr.NowActiveId != -1)
            {
                var questCycleItem = Global.gApp.gSystemMgr.gActivityQuestMgr._questListCycleItem;

                if (questCycleItem != null)
                {
                    m_Quest.SetSprite(LoadSprite(questCycleItem.TabOff[0]), false);
                    m_questSelected.SetSprite(LoadSprite(questCycleItem.TabOn[0]), false);

                    m_Exchange.SetSprite(LoadSprite(questCycleItem.TabOff[0]), false);
                    m_exchangeSelected.SetSprite(LoadSprite(questCycleItem.TabOn[0]), false);
                }
            }
        }

        protected override void InitOnceInfo()
        {
            // Wires the clicks once: the quest and exchange buttons switch tabs, and close runs
            // TouchClose.
            base.InitOnceInfo();


            m_Quest.SetOnClick(RefreshQuest);
            m_Exchange.SetOnClick(RefreshExchange);
            m_close.SetOnClick(TouchClose);
        }

        void RefreshQuest()
        {
            // Switches to the quest tab: shows the quest node, its highlight and timer label, and
            // turns the quest label white and the exchange label grey. It then refreshes every row
            // and re-sorts, so row order follows each row's current state.
            m_QuestNode.SetActive(true);
            m_ExchangeNode.SetActive(false);
            m_questSelected.SetActive(true);
            m_exchangeSelected.SetActive(false);

            m_txt_timeLeft1.SetActive(true);
            m_txt_timeLeft2.SetActive(false);

            m_txt_quest.SetTextColor(Color.white);
            m_txt_exchange.SetTextColor(new Color(0.69f, 0.69f, 0.69f, 1));

            foreach (var ch in m_QuestChanges)
            {
                ch.RefreshAll();
            }

            //排序
            SortQuest();
        }

        void InitQuest()
        {
            // Creates one pooled row per quest item returned by the manager; a null list closes
            // the window, and an empty list creates no rows.
            List<DYEvent_QuestListItem> questItems = Global.gApp.gSystemMgr.gActivityQuestMgr.GetNowExcuteQuestItems();

            if (questItems == null)
            {
                TouchClose();
                return;
            }

            // When CheckOpen succeeds, the event entry supplies the first UiEffect as a background
            // effect under texiao, the title in the current language, and the background sprite
            // looked up by activity ID.
            if (Global.gApp.gSystemMgr.gActivityQuestMgr.CheckOpen(out DYEvent_EventListItem eventitem))
            {
                if (eventitem.UiEffect.Length != 0)
                {
                    //获取活动背景特效  
                    UiTools.GetEffect(eventitem.UiEffect[0], texiao.rectTransform);
                }
                TitleTxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(eventitem.TitleTips));
                bg.SetSprite(LoadSprite(Global.gApp.gSystemMgr.gActivityMgr.GetActivityBgByActID(eventitem.id)), false);
            }

            foreach (var item in questItems)
            {
                // Each row gets the first taskbg sprite when there is one, its quest data and
                // SortQuest as its callback; SetAsLastSibling keeps rows in list order instead of
                // the reversed order GetInstance would give.
                QuestChangeUI_task ch = m_task.GetInstance();
                if (eventitem.taskbg.Length != 0)
                {
                    ch.gameObject.GetComponent<Image>().sprite = LoadSprite(eventitem.taskbg[0]);
                }
                ch.InitUI(item, new Action(SortQuest));
                ch.transform.SetAsLastSibling();
                m_QuestChanges.Add(ch);
            }
        }

        void SortQuest()
        {
            // Orders rows by descending GetSortWeight, then moves each to the end in that order so
            // sibling order matches the list. For example, weights 1, 2, 0 (unfinished, claimable,
            // completed) become 2, 1, 0. List.Sort is not stable, so rows with equal weight may
            // swap places.
            m_QuestChanges.Sort((x, y) =>
            {
                return y.GetSortWeight() - x.GetSortWeight();
            });

            foreach (var ch in m_QuestChanges)
            {
                ch.transform.SetAsLastSibling();
            }
        }

        void RefreshExchange()
        {
            // Mirror of RefreshQuest for the exchange tab; here the rows are refreshed but not
            // re-sorted.
            m_QuestNode.SetActive(false);
            m_ExchangeNode.SetActive(true);
            m_questSelected.SetActive(false);
            m_exchangeSelected.SetActive(true);

            m_txt_timeLeft1.SetActive(false);
            m_txt_timeLeft2.SetActive(true);

            m_txt_quest.SetTextColor(new Color(0.69f, 0.69f, 0.69f, 1));
            m_txt_exchange.SetTextColor(Color.white);

            RefreshExchangeState();
        }

        void RefreshExchangeState()
        {
            // Refreshes every exchange row; this method is also handed to each row as its refresh
            // callback.
            foreach (var ch in m_ExchangeItems)
            {
                ch.RefreshAll();
            }
        }

        void InitExchange()
        {
            // Sorts the returned list in place by ascending order, so orders 3, 1, 2 become 1, 2,
            // 3, then appends one pooled row per entry in that order.
            List<DYEvent_ExchangeItemItem> exchangeItems = Global.gApp.gSystemMgr.gActivityExchangeItemMgr.GetNowExcuteExchangeItems();
            exchangeItems.Sort((x, y) =>
            {
                return x.order - y.order;
            });
			
            foreach (var item in exchangeItems)
            {
                QuestChangeUI_exchange ch = m_exchange.GetInstance();
                ch.InitUI(item, new Action(RefreshExchangeState));
                ch.transform.SetAsLastSibling();
                m_ExchangeItems.Add(ch);
            }
        }

        /// <summary>
        /// 刷新红点
        /// </summary>
        void RefresbRed()
        {
            // Each red dot is updated only while its activity is active; when the ID is -1 the dot
            // keeps its previous state. This also runs on every ActivityQuest message.
            if (Global.gApp.gSystemMgr.gActivityQuestMgr.NowActiveId != -1)
            {
                m_questRed.SetActive(Global.gApp.gSystemMgr.gActivityQuestMgr.IsRed());
            }
            if (Global.gApp.gSystemMgr.gActivityExchangeItemMgr.NowActiveId != -1)
            {
                m_exchangeRed.SetActive(Global.gApp.gSystemMgr.gActivityExchangeItemMgr.IsRed());
            }
        }
 

        public override void Release()
        {
            // After the base release, removes the item-changed listeners added in Init; the list
            // is null when no exchange activity was active.
            base.Release();
            if (m_RewardIconNodes != null && m_RewardIconNodes.Count > 0)
            {
                foreach (var item in m_RewardIconNodes)
                {
                    item.RemoveListenerItemChanged();
                }
            }
        }

        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            // addListener decides whether RefresbRed is added to or removed from the ActivityQuest
            // message.
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ActivityQuest, new Callback(RefresbRed), addListener);
        }

        void Update()
        {
            // Writes both countdown texts from their managers every frame, whichever tab is
            // showing.
            m_timeLeft1.SetText(Global.gApp.gSystemMgr.gActivityQuestMgr.GetDt());
            m_timeLeft2.SetText(Global.gApp.gSystemMgr.gActivityExchangeItemMgr.GetDt());
        }
    }

}
