/*
 * Drives a Unity panel that lists daily or weekly quests from the global quest manager, with two
 * tab buttons, pooled task rows, a row of reward boxes, an activity fill bar, a red-dot badge per
 * tab and a countdown label. Init creates the row and box lists, then lets the manager's
 * claimable-reward tab pick the opening tab. Each tab handler stores the tab in m_CurQuestTitle
 * and resizes the pooled row and box lists to the manager's item counts. It then calls Init on
 * each entry with the matching data item and this panel, and sorts the rows by State. A
 * day-refresh message replays the current tab, and Update rewrites the visible countdown every
 * frame. The nested serializable containers hold inspector references, and two of them pool clones
 * of a template object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace MELVILIX
{
    public class DailyQuestsUI : DYBaseUI
    {
        /// <summary>
        /// Task rows currently shown; after a refresh, row i was initialized from the i-th quest
        /// item. Rows leave through m_task's pool, not by destruction.
        /// </summary>
        private List<DailyQuestsUI_task> m_UITasks;
        /// <summary>
        /// Reward boxes currently shown, kept the same way as m_UITasks but pooled through m_Box.
        /// </summary>
        private List<DailyQuestsUI_Box> m_UIBoxs;

        /// <summary>
        /// Holds a QuestTitle value and starts at the int default until a tab handler sets it;
        /// RefreshUI and Update do nothing when it matches none of their cases.
        /// </summary>
        private int m_CurQuestTitle;//当前的任务类型

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        [SerializeField]
        private RectTransform_Text_Container m_dayCountdown;
        [SerializeField]
        private RectTransform_Text_Container m_weekCountdown;
        [SerializeField]
        private RectTransform_Image_Container m_TaskNode;
        [SerializeField]
        private RectTransform_DailyQuestsUI_task_Container m_task;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Dailies;
        [SerializeField]
        private RectTransform_Image_Container m_Daileselected;
        [SerializeField]
        private RectTransform_Image_Container m_DailiesRed;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Weeklies;
        [SerializeField]
        private RectTransform_Image_Container m_Weeklyselected;
        [SerializeField]
        private RectTransform_Image_Container m_WeekliesRed;
        [SerializeField]
        private RectTransform_Image_Container m_content;
        [SerializeField]
        private RectTransform_Button_Container m_ActiveIcon;
        [SerializeField]
        private RectTransform_Text_Container m_txt_curValue;
        [SerializeField]
        private RectTransform_Container m_RewardNode;
        [SerializeField]
        private RectTransform_DailyQuestsUI_Box_Container m_Box;

        /// <summary>
        /// Order matters: the lists must exist before CheckCut, because a tab handler indexes and
        /// sorts them, and base.Init runs only after the panel content is filled.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            // Asks the quest manager to run its lock check before any quest lists are read for
            // display.
            Global.gApp.gSystemMgr.gQuestsMgr.CheckQuestOnLock();
            InitUI();
            CheckCut();
            // Passes a literal 0 to RefreshRed, which updates whichever badges its matching
            // QuestTitle case covers.
            RefreshRed(0);
            ChangeLanguage();
            base.Init(name, info);
        }

        /// <summary>
        /// Wires the two tab buttons and the close button once, separately from Init.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_Dailies.button.onClick.AddListener(OnClickDaily);
            m_Weeklies.button.onClick.AddListener(OnClickWeek);
            m_btn_close.button.onClick.AddListener(TouchClose);
        }

        /// <summary>
        /// Opens the tab the manager reports as having a claimable reward; on None no tab is
        /// selected, so no rows or boxes are built and no tab marker is shown.
        /// </summary>
        private void CheckCut()
        {
            switch (Global.gApp.gSystemMgr.gQuestsMgr.CanGetRewardQuestTitle()) {
                case QuestTitle.Daily:
                    OnClickDaily();
                    break;
                case QuestTitle.Week:
                    OnClickWeek();
                    break;
                case QuestTitle.None:
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Sets the tab before CutSelected, which reads it, and fills rows before SoltQuestUI so
        /// the sort sees freshly initialized states; the daily countdown label is shown and the
        /// weekly one hidden.
        /// </summary>
        private void OnClickDaily()
        {
            m_CurQuestTitle = QuestTitle.Daily;
            CutSelected();
            RefreshQuestUI(QuestTitle.Daily);
            RefreshBoxProgress(QuestTitle.Daily);
            m_dayCountdown.gameObject.SetActive(true);
            m_weekCountdown.gameObject.SetActive(false);
            SoltQuestUI();
        }

        /// <summary>
        /// Weekly counterpart of OnClickDaily, with the same required order of steps.
        /// </summary>
        private void OnClickWeek()
        {
            m_CurQuestTitle = QuestTitle.Week;
            CutSelected();
            RefreshQuestUI(QuestTitle.Week);
            RefreshBoxProgress(QuestTitle.Week);
            m_dayCountdown.gameObject.SetActive(false);
            m_weekCountdown.gameObject.SetActive(true);
            SoltQuestUI();
        }

        /// <summary>
        /// Shows exactly the selection marker whose tab equals m_CurQuestTitle; any other value
        /// hides both.
        /// </summary>
        private void CutSelected()
        {
            m_Daileselected.gameObject.SetActive(m_CurQuestTitle == QuestTitle.Daily);
            m_Weeklyselected.gameObject.SetActive(m_CurQuestTitle == QuestTitle.Week);
        }

        private void InitUI()
        {
            m_UITasks = new List<DailyQuestsUI_task>();
            m_UIBoxs = new List<DailyQuestsUI_Box>();
        }

        /// <summary>
        /// Sorts rows by ascending State, then moves each to the last sibling in list order, so the
        /// layout order follows the sort; for example states 2, 0, 1 end up displayed as 0, 1, 2.
        /// List.Sort is not stable, so rows with equal State may swap places.
        /// </summary>
        public void SoltQuestUI()
        {
            m_UITasks.Sort((DailyQuestsUI_task x, DailyQuestsUI_task y) =>
            {
                return x.State.CompareTo(y.State);
            });
            for (int i = 0; i < m_UITasks.Count; i++)
            {
                m_UITasks[i].transform.SetAsLastSibling();
            }
        }
        /// <summary>
        /// Public entry that refreshes rows plus that tab's badge; any value other than Daily or
        /// Week does nothing.
        /// </summary>
        public void RefreshQuestUI(int questTitle)
        {
            switch (questTitle)
            {
                case QuestTitle.Daily:
                    RefreshDailyQuestUI();
                    RefreshRed(QuestTitle.Daily);
                    break;
                case QuestTitle.Week:
                    RefreshWeekQuestUI();
                    RefreshRed(QuestTitle.Week);
                    break;
                default:
                    break;
            }
        }

        private void RefreshDailyQuestUI()
        {
            // Resizes the rows before filling them, since RefreshQuestUIData indexes m_UITasks by
            // position.
            CheckTaskUICount(Global.gApp.gSystemMgr.gQuestsMgr.DailyQuestItems.Count);
            RefreshQuestUIData(Global.gApp.gSystemMgr.gQuestsMgr.DailyQuestItems);
        }

        private void RefreshWeekQuestUI()
        {
            CheckTaskUICount(Global.gApp.gSystemMgr.gQuestsMgr.WeekQuestItems.Count);
            RefreshQuestUIData(Global.gApp.gSystemMgr.gQuestsMgr.WeekQuestItems);
        }

        /// <summary>
        /// Relies on CheckTaskUICount having made m_UITasks exactly as long as questsItems; a
        /// shorter row list would throw when indexed.
        /// </summary>
        private void RefreshQuestUIData(List<DYQuestsItem> questsItems)
        {
            int i = 0;
            foreach (var item in questsItems)
            {
                m_UITasks[i].Init(item, this);
                i++;
            }
        }

        /// <summary>
        /// Grows the list by taking rows from the pool and shrinks it by returning rows from the
        /// front. Example: 5 rows and count 3 gives dis 2, so rows 0 and 1 are cached and removed
        /// and rows 2 to 4 stay. An equal count leaves the list untouched.
        /// </summary>
        private void CheckTaskUICount(int count)
        {
            if (m_UITasks.Count < count)
            {
                var dis = count - m_UITasks.Count;
                for (int i = 0; i < dis; i++)
                {
                    // GetInstance places the row right after the template; SetAsLastSibling then
                    // moves it to the end, and SetActive is needed because pooled rows come back
                    // inactive.
                    DailyQuestsUI_task tmp = m_task.GetInstance();
                    tmp.gameObject.SetActive(true);
                    tmp.transform.SetAsLastSibling();
                    m_UITasks.Add(tmp);
                }
            }
            else if (m_UITasks.Count > count)
            {
                // Every row removed here is passed to CacheInstance first, so it is deactivated
                // and kept for reuse instead of being lost.
                int dis = m_UITasks.Count - count;
                for (int i = 0; i < dis; i++)
                {
                    m_task.CacheInstance(m_UITasks[i]);
                }
                m_UITasks.RemoveRange(0, dis);
            }
        }

        /// <summary>
        /// Sets the bar without animation. Activity is divided by 100f, so 45 gives a fill of 0.45
        /// and 100 or more fills the bar, since Image clamps fillAmount to 0 to 1. The label shows
        /// the raw value, and the boxes are rebuilt afterwards.
        /// </summary>
        private void RefreshBoxProgress(int questTitle)
        {
            if (questTitle == QuestTitle.Daily)
            {
                m_content.image.fillAmount = Global.gApp.gSystemMgr.gQuestsMgr.GetDailyActive() / 100f;
                m_txt_curValue.text.text = Global.gApp.gSystemMgr.gQuestsMgr.GetDailyActive().ToString();
            }
            else 
            {
                m_content.image.fillAmount = Global.gApp.gSystemMgr.gQuestsMgr.GetWeekActive() / 100f;
                m_txt_curValue.text.text = Global.gApp.gSystemMgr.gQuestsMgr.GetWeekActive().ToString();
            }
            RefreshBox(questTitle);
        }

        /// <summary>
        /// Animated form of RefreshBoxProgress. DOTween moves the fill to the new value over 0.4 s
        /// for daily or 0.5 s for weekly and rebuilds the boxes and badge on every tween update.
        /// The number label jumps to the final value at once. Any value other than Daily takes the
        /// weekly branch.
        /// </summary>
        public void RefreshDynamicBoxProgress(int questTitle)
        {
            if (questTitle == QuestTitle.Daily)
            {
                m_content.image.DOFillAmount(Global.gApp.gSystemMgr.gQuestsMgr.GetDailyActive() / 100f, 0.4f).OnUpdate(() =>
                {
                    RefreshBox(questTitle);
                });
                m_txt_curValue.text.text = Global.gApp.gSystemMgr.gQuestsMgr.GetDailyActive().ToString();
            }
            else
            {
                m_content.image.DOFillAmount(Global.gApp.gSystemMgr.gQuestsMgr.GetWeekActive() / 100f, 0.5f).OnUpdate(() =>
                {
                    RefreshBox(questTitle);
                });
                m_txt_curValue.text.text = Global.gApp.gSystemMgr.gQuestsMgr.GetWeekActive().ToString();
            }

        }

        /// <summary>
        /// Rebuilds the boxes and refreshes that tab's badge; other values do nothing.
        /// </summary>
        private void RefreshBox(int questTitle)
        {
            switch (questTitle) {
                case QuestTitle.Daily:
                    RefreshDailyBoxUI();
                    RefreshRed(QuestTitle.Daily);
                    break;
                case QuestTitle.Week:
                    RefreshWeekBoxUI();
                    RefreshRed(QuestTitle.Week);
                    break;
            }
        }

        private void RefreshDailyBoxUI()
        {
            // Resizes the boxes before filling them, as with the task rows.
            CheckBoxUICount(Global.gApp.gSystemMgr.gQuestsMgr.DailyQuestsRewardsItems.Count);
            RefreshBoxUIData(Global.gApp.gSystemMgr.gQuestsMgr.DailyQuestsRewardsItems);
        }

        private void RefreshWeekBoxUI()
        {
            CheckBoxUICount(Global.gApp.gSystemMgr.gQuestsMgr.WeekQuestsRewardsItems.Count);
            RefreshBoxUIData(Global.gApp.gSystemMgr.gQuestsMgr.WeekQuestsRewardsItems);
        }

        /// <summary>
        /// Requires m_UIBoxs to already match questsRewards in length.
        /// </summary>
        private void RefreshBoxUIData(List<DYQuestsRewardsItem> questsRewards)
        {
            int i = 0;
            foreach (var item in questsRewards)
            {
                m_UIBoxs[i].Init(item, this);
                i++;
            }
        }

        /// <summary>
        /// Same grow and shrink rules as CheckTaskUICount, applied to reward boxes and the m_Box
        /// pool; removal again takes boxes from the front of the list.
        /// </summary>
        private void CheckBoxUICount(int count)
        {
            if (m_UIBoxs.Count < count)
            {
                var dis = count - m_UIBoxs.Count;
                for (int i = 0; i < dis; i++)
                {
                    DailyQuestsUI_Box tmp = m_Box.GetInstance();
                    tmp.gameObject.SetActive(true);
                    tmp.transform.SetAsLastSibling();
                    m_UIBoxs.Add(tmp);
                }
            }
            else if (m_UIBoxs.Count > count)
            {
                int dis = m_UIBoxs.Count - count;
                for (int i = 0; i < dis; i++)
                {
                    m_Box.CacheInstance(m_UIBoxs[i]);
                }
                m_UIBoxs.RemoveRange(0, dis);
            }
        }

        /// <summary>
        /// None updates both badges, Daily or Week only its own, and any other value leaves both as
        /// they are; each badge shows while the manager reports a reward can be claimed.
        /// </summary>
        public void RefreshRed(int questTitle)
        {
            switch (questTitle) {
                case QuestTitle.None:
                    m_DailiesRed.gameObject.SetActive(Global.gApp.gSystemMgr.gQuestsMgr.CanGetDailyReward());
                    m_WeekliesRed.gameObject.SetActive(Global.gApp.gSystemMgr.gQuestsMgr.CanGetWeekReward());
                    break;
                case QuestTitle.Daily:
                    m_DailiesRed.gameObject.SetActive(Global.gApp.gSystemMgr.gQuestsMgr.CanGetDailyReward());
                    break;
                case QuestTitle.Week:
                    m_WeekliesRed.gameObject.SetActive(Global.gApp.gSystemMgr.gQuestsMgr.CanGetWeekReward());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// DayRefresh handler; replays the current tab's click handler so rows, boxes, bar and
        /// badges reload, and does nothing when no tab is selected.
        /// </summary>
        private void RefreshUI()
        {
            switch (m_CurQuestTitle) {
                case QuestTitle.None:
                    break;
                case QuestTitle.Daily:
                    OnClickDaily();
                    break;
                case QuestTitle.Week:
                    OnClickWeek();
                    break;
            }
        }

        /// <summary>
        /// Public pass-throughs to the base class's protected touch-mask methods.
        /// </summary>
        public void AddMask()
        {
            AddTouchMask();
        }

        public void RemoveMask()
        {
            RemoveTouchMask();
        }

        /// <summary>
        /// Called with true to register and false to unregister the DayRefresh handler together
        /// with the base class events.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.DayRefresh, new Callback(RefreshUI), addListener);
        }

        /// <summary>
        /// Runs every frame and writes only the countdown label of the current tab. The daily label
        /// gets a localized tip looked up by id, and the weekly label gets the manager's string.
        /// Nothing is written before a tab is chosen.
        /// </summary>
        private void Update()
        {
            switch (m_CurQuestTitle)
            {
                case QuestTitle.Daily:
                    m_dayCountdown.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(5006);
                    break;
                case QuestTitle.Week:
                    m_weekCountdown.text.text = Global.gApp.gSystemMgr.gQuestsMgr.GetWeekDtString();
                    break;
            }
        }

        /// <summary>
        /// Read-only access to the inspector-assigned containers for code outside the class.
        /// </summary>
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }
        public RectTransform_Text_Container dayCountdown { get { return m_dayCountdown; } }
        public RectTransform_Text_Container weekCountdown { get { return m_weekCountdown; } }
        public RectTransform_Image_Container TaskNode { get { return m_TaskNode; } }
        public RectTransform_DailyQuestsUI_task_Container task { get { return m_task; } }
        public RectTransform_Button_Image_Container Dailies { get { return m_Dailies; } }
        public RectTransform_Image_Container Daileselected { get { return m_Daileselected; } }
        public RectTransform_Image_Container DailiesRed { get { return m_DailiesRed; } }
        public RectTransform_Button_Image_Container Weeklies { get { return m_Weeklies; } }
        public RectTransform_Image_Container Weeklyselected { get { return m_Weeklyselected; } }
        public RectTransform_Image_Container WeekliesRed { get { return m_WeekliesRed; } }
        public RectTransform_Image_Container content { get { return m_content; } }
        public RectTransform_Button_Container ActiveIcon { get { return m_ActiveIcon; } }
        public RectTransform_Text_Container txt_curValue { get { return m_txt_curValue; } }
        public RectTransform_Container RewardNode { get { return m_RewardNode; } }
        public RectTransform_DailyQuestsUI_Box_Container Box { get { return m_Box; } }

        /// <summary>
        /// Each serializable container groups a GameObject, its RectTransform and at most one
        /// component, assigned in the inspector and exposed only through getters.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Button m_button;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
        }

        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Button m_button;
            [SerializeField]
            private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
            public Image image { get { return m_image; } }
        }

        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }

        /// <summary>
        /// Besides the references, keeps a lazily created queue of inactive box clones made from
        /// the m_Box template.
        /// </summary>
        [System.Serializable]
        public class RectTransform_DailyQuestsUI_Box_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private DailyQuestsUI_Box m_Box;
            private Queue<DailyQuestsUI_Box> mCachedInstances;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public DailyQuestsUI_Box Box { get { return m_Box; } }

            /// <summary>
            /// Dequeues until it finds a live instance. Equals(null) also catches Unity objects
            /// that were destroyed while still queued, and those are dropped. When none is found,
            /// it clones the template. The result gets the template's parent and local transform
            /// and sits right after it, but is not activated here.
            /// </summary>
            public DailyQuestsUI_Box GetInstance()
            {
                DailyQuestsUI_Box instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate<DailyQuestsUI_Box>(m_Box);
                }
                Transform template = m_Box.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            /// <summary>
            /// Returns false for a null or destroyed instance and for one already queued, which
            /// prevents double entries. Otherwise it deactivates and enqueues the instance.
            /// Contains scans the whole queue.
            /// </summary>
            public bool CacheInstance(DailyQuestsUI_Box instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DailyQuestsUI_Box>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
        }

        /// <summary>
        /// Same pooling scheme as the box container, for task rows cloned from the m_task template.
        /// </summary>
        [System.Serializable]
        public class RectTransform_DailyQuestsUI_task_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private DailyQuestsUI_task m_task;
            private Queue<DailyQuestsUI_task> mCachedInstances;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public DailyQuestsUI_task task { get { return m_task; } }

            /// <summary>
            /// Same lookup as the box GetInstance: skip dead queued entries, clone m_task if none
            /// is left, copy the template's placement and leave activation to the caller.
            /// </summary>
            public DailyQuestsUI_task GetInstance()
            {
                DailyQuestsUI_task instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate<DailyQuestsUI_task>(m_task);
                }
                Transform template = m_task.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            /// <summary>
            /// Same rules as the box CacheInstance: rejects null, destroyed or already queued rows
            /// and otherwise deactivates and enqueues them.
            /// </summary>
            public bool CacheInstance(DailyQuestsUI_task instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DailyQuestsUI_task>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
        }

        /// <summary>
        /// Image container; its fill is what the activity bar and its tweens change.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Image image { get { return m_image; } }
        }

        /// <summary>
        /// Text container used for the countdowns and the activity value label.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Text m_text;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Text text { get { return m_text; } }
        }

    }
}
