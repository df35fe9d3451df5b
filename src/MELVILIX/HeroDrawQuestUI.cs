/*
 * Builds a day-tabbed quest panel. Quest config items are grouped by day, and each day gets a tab
 * taken from a pool. Selecting a tab lists that day's quests. For a day the manager does not yet
 * accept, it instead shows a locked notice with the combined rewards of that day's quests. Two
 * serializable pool containers hand out and take back tab and quest-row clones of a scene
 * prototype. Init must run InitUI before selecting a day, because selection reads
 * m_HeroDrawQuestsItemMap. Quest rows call RefreshAllUI after a collect, which re-reads their
 * states, re-sorts them and updates the tab's red dot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace MELVILIX
{
    public class HeroDrawQuestUI : DYBaseUI
    {
        /// <summary>
        /// Pairs one day's quest config items with the tab built for that day. The list is filled
        /// in config order as more items for the same day are found.
        /// </summary>
        public struct HeroDrawQuestsItemInfo
        {
            public List<DYHeroDrawQuestsItem> HeroDrawQuestsItems;
            public HeroDrawQuestUI_DayInfo HeroDrawQuestUI_DayInfo;

            public HeroDrawQuestsItemInfo(List<DYHeroDrawQuestsItem> heroDrawQuestsItems , HeroDrawQuestUI_DayInfo heroDrawQuestUI)
            {
                HeroDrawQuestsItems = heroDrawQuestsItems;
                HeroDrawQuestUI_DayInfo = heroDrawQuestUI;
            }
        }
        [Serializable]
        public class RectTransform_HeroDrawQuestUI_DayInfo_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;            
            [SerializeField]
            private HeroDrawQuestUI_DayInfo m_DayInfo;
            public HeroDrawQuestUI_DayInfo DayInfo => m_DayInfo;
            private Queue<HeroDrawQuestUI_DayInfo> mCachedInstances;
            
            /// <summary>
            /// Dequeues until it finds a live cached tab, because a destroyed Unity object can
            /// still sit in the queue while comparing equal to null. If none is left, it clones the
            /// prototype. Either way the instance is reparented beside the prototype, given its
            /// local position, rotation and scale, and placed directly after it in sibling order.
            /// Cached instances come back inactive, so callers activate the result.
            /// </summary>
            public HeroDrawQuestUI_DayInfo GetInstance()
            {
                HeroDrawQuestUI_DayInfo instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate<HeroDrawQuestUI_DayInfo>(m_DayInfo);           
                }
                Transform prototypeTransform = m_DayInfo.transform;
                Transform instanceTransform = instance.transform;
                instanceTransform.SetParent(prototypeTransform.parent);
                instanceTransform.localPosition = prototypeTransform.localPosition;
                instanceTransform.localRotation = prototypeTransform.localRotation;
                instanceTransform.localScale = prototypeTransform.localScale;
                instanceTransform.SetSiblingIndex(prototypeTransform.GetSiblingIndex()+1);
                return instance;
            }
		
            /// <summary>
            /// Returns false and does nothing for a null or destroyed instance, or for one already
            /// queued, so the same instance cannot be handed out twice by later GetInstance calls.
            /// Otherwise it hides the instance and queues it.
            /// </summary>
            public bool CacheInstance(HeroDrawQuestUI_DayInfo instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<HeroDrawQuestUI_DayInfo>();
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
            /// Hides the container's own GameObject and returns every listed instance to the pool,
            /// skipping any that CacheInstance rejects. It then empties the caller's list.
            /// </summary>
            public void CacheInstanceList(List<HeroDrawQuestUI_DayInfo> instanceList)
            {
                gameObject.SetActive(false);
                foreach(HeroDrawQuestUI_DayInfo instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }
        [Serializable]
        public class RectTransform_HeroDrawQuestUI_QuestUI_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;            
            [SerializeField]
            private HeroDrawQuestUI_QuestUI m_QuestUI;
            public HeroDrawQuestUI_QuestUI QuestUI => m_QuestUI;
            private Queue<HeroDrawQuestUI_QuestUI> mCachedInstances;
            
            /// <summary>
            /// Same live-instance search, fallback cloning and placement right after the prototype
            /// as the day tab pool's GetInstance.
            /// </summary>
            public HeroDrawQuestUI_QuestUI GetInstance()
            {
                HeroDrawQuestUI_QuestUI instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate<HeroDrawQuestUI_QuestUI>(m_QuestUI);           
                }
                Transform prototypeTransform = m_QuestUI.transform;
                Transform instanceTransform = instance.transform;
                instanceTransform.SetParent(prototypeTransform.parent);
                instanceTransform.localPosition = prototypeTransform.localPosition;
                instanceTransform.localRotation = prototypeTransform.localRotation;
                instanceTransform.localScale = prototypeTransform.localScale;
                instanceTransform.SetSiblingIndex(prototypeTransform.GetSiblingIndex() + 1);
                return instance;
            }
		
            public bool CacheInstance(HeroDrawQuestUI_QuestUI instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<HeroDrawQuestUI_QuestUI>();
                }
				
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
		
            public void CacheInstanceList(List<HeroDrawQuestUI_QuestUI> instanceList)
            {
                gameObject.SetActive(false);
                foreach(HeroDrawQuestUI_QuestUI instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        [SerializeField] private RectTransform_Text_Container m_TitleTxt;

        [SerializeField] private RectTransform_Button_Image_Container m_BtnC;
        [SerializeField] private RectTransform_Text_Container m_TLText;
        [SerializeField] private RectTransform_Text_Container m_RealTL;
        [SerializeField] private RectTransform_Text_Container m_OverTxt;

        [SerializeField] private RectTransform_Image_Container m_ScrollView;
        [SerializeField] private RectTransform_HeroDrawQuestUI_DayInfo_Container m_DayInfo;
        [SerializeField] private RectTransform_Image_Container m_Viewport;
        [SerializeField] private RectTransform_HeroDrawQuestUI_QuestUI_Container m_QuestUI;
        [SerializeField] private RectTransform_Container m_UnopenedNode;
        [SerializeField] private RectTransform_Text_Container m_UnopenedText;
        [SerializeField] private RectTransform_Container m_RewardNode;

        /// <summary>
        /// Starts at -1, so the first RefreshDayInfoSelect call for any other day passes its
        /// same-day early return.
        /// </summary>
        private int m_NowSelectDay = -1;

        private DYHeroDrawQuestMgr m_HeroDrawQuestMgr;
        /// <summary>
        /// Keyed by config day. It is built by InitUI and read by every later selection, refresh
        /// and locked-day reward lookup.
        /// </summary>
        private Dictionary<int, HeroDrawQuestsItemInfo> m_HeroDrawQuestsItemMap;
        /// <summary>
        /// Quest rows shown for the selected day. Their count is matched to that day's item count
        /// in InitQuestUI, and SortQuestUI reorders them by state.
        /// </summary>
        private List<HeroDrawQuestUI_QuestUI> m_HeroDrawQuestUI_Quests;
        /// <summary>
        /// Reward icons for the locked-day notice, reused across selections. Icons beyond the
        /// current reward count are hidden rather than removed.
        /// </summary>
        private List<ItemIconNode> m_UnopenedRewards;
        /// <summary>
        /// Order matters here. The lists and the manager reference are set before InitUI builds the
        /// tabs. The map must exist before RefreshDayInfoSelect runs. Both selection and scroll use
        /// the day the manager reports as current or as having a reward to collect.
        /// </summary>
        public override void Init(string name , WndUICfg info)
        {   
            base.Init(name , info);
            m_HeroDrawQuestUI_Quests = new List<HeroDrawQuestUI_QuestUI>();
            m_UnopenedRewards = new List<ItemIconNode>();
            m_HeroDrawQuestMgr = Global.gApp.gSystemMgr.gHeroDrawQuestMgr;
            InitUI();
            RefreshDayInfoSelect(m_HeroDrawQuestMgr.GetNowDayOrCanGetRewardDay());
            SlideScrollView(m_HeroDrawQuestMgr.GetNowDayOrCanGetRewardDay());
            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {  
            base.InitOnceInfo();
            m_BtnC.button.onClick.AddListener(TouchClose);
        }

        /// <summary>
        /// Walks the quest config in order and groups items by day. The first item seen for a day
        /// creates the map entry and a pooled tab. That tab is given the day, RefreshDayInfoSelect
        /// as its click handler, and a lock flag that is true when CompareNowDay rejects the day.
        /// It is then shown and moved to the end, so tabs appear in first-seen day order. Example:
        /// items for days 1, 1, 2 give two tabs, with day 1 holding two items.
        /// </summary>
        private void InitUI()
        {
            m_HeroDrawQuestsItemMap = new Dictionary<int, HeroDrawQuestsItemInfo>();
            foreach (DYHeroDrawQuestsItem item in Global.gApp.gGameData.HeroDrawQuests.items)
            {
                if (!m_HeroDrawQuestsItemMap.ContainsKey(item.day))
                {
                    List<DYHeroDrawQuestsItem> dyHeroDrawQuestsItems = new List<DYHeroDrawQuestsItem>();
                    dyHeroDrawQuestsItems.Add(item);
                    HeroDrawQuestUI_DayInfo heroDrawQuestUI_DayInfo = m_DayInfo.GetInstance();
                    heroDrawQuestUI_DayInfo.InitUI(item.day, RefreshDayInfoSelect, !m_HeroDrawQuestMgr.CompareNowDay(item.day), m_HeroDrawQuestMgr);
                    m_HeroDrawQuestsItemMap.Add(item.day , new HeroDrawQuestsItemInfo(dyHeroDrawQuestsItems , heroDrawQuestUI_DayInfo));
                    heroDrawQuestUI_DayInfo.gameObject.SetActive(true);
                    heroDrawQuestUI_DayInfo.transform.SetAsLastSibling();
                }
                else
                {
                    // The struct copy returned by the indexer shares the same List, so this Add
                    // updates the stored entry.
                    m_HeroDrawQuestsItemMap[item.day].HeroDrawQuestsItems.Add(item);
                }
            }
            
        }

        /// <summary>
        /// Ignores a repeat of the already selected day; otherwise it highlights only that day's
        /// tab. A day that CompareNowDay rejects gets the locked notice and no quest rows. An
        /// accepted day hides the notice, shows the viewport and fills it through InitQuestUI.
        /// </summary>
        private void RefreshDayInfoSelect(int day)
        {
            if (m_NowSelectDay == day)
            {
                return;
            }
            m_NowSelectDay = day;
            foreach (KeyValuePair<int, HeroDrawQuestsItemInfo> itemInfo in m_HeroDrawQuestsItemMap)
            {
                if (itemInfo.Key == day)
                {
                    itemInfo.Value.HeroDrawQuestUI_DayInfo.Selected(true);
                }
                else
                {
                    itemInfo.Value.HeroDrawQuestUI_DayInfo.Selected(false);
                }
            }

            if (!m_HeroDrawQuestMgr.CompareNowDay(day))
            {
                OpenUnopenedNode(day);
                return;
            }
            m_Viewport.gameObject.SetActive(true);
            m_UnopenedNode.gameObject.SetActive(false);
            InitQuestUI(day);
        }

        /// <summary>
        /// Snaps the tab strip to its left end for days up to 4 and to its right end otherwise. For
        /// example, day 3 gives 0 and day 5 gives 1. No position in between is ever set.
        /// </summary>
        private void SlideScrollView(int day)
        {
            if (day <= 4)
            {
                m_ScrollView.gameObject.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
            }
            else
            {
                m_ScrollView.gameObject.GetComponent<ScrollRect>().horizontalNormalizedPosition = 1;
            }
        }

        /// <summary>
        /// Shows the locked-day notice, whose text is the tip string formatted with the day. It
        /// then merges the awards of all that day's quests by item id.
        /// </summary>
        private void OpenUnopenedNode(int day)
        {
            m_Viewport.gameObject.SetActive(false);
            m_UnopenedNode.gameObject.SetActive(true);
            m_UnopenedText.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1190),day);
            Dictionary<int, float> awardList = new Dictionary<int, float>();
            foreach (KeyValuePair<int, HeroDrawQuestsItemInfo> item in m_HeroDrawQuestsItemMap)
            {
                if (item.Key == day)
                {
                    for (int j = 0; j < item.Value.HeroDrawQuestsItems.Count ; j++)
                    {
                        // award is a flat array of id/count pairs, so i steps by 2 and i + 1 holds
                        // the count. Ids are stored as floats and converted with
                        // EZMath.IDFloatToInt. Counts for the same id add up across quests, so two
                        // quests each giving 50 of one item yield a single entry of 100.
                        for (int i = 0; i < item.Value.HeroDrawQuestsItems[j].award.Length; i+=2)
                        {
                            int itemId = EZMath.IDFloatToInt(item.Value.HeroDrawQuestsItems[j].award[i]);
                            float count = item.Value.HeroDrawQuestsItems[j].award[i + 1];
                            if (awardList.ContainsKey(itemId))
                            {
                                awardList[itemId] += count;
                            }
                            else
                            {
                                awardList.Add(itemId , count);
                            }
                        }
                    }
                }
            }

            // Grows the icon list to the number of distinct rewards, or hides the surplus at the
            // end. For example, 5 icons and 3 rewards hide indexes 4 and 3.
            if (m_UnopenedRewards.Count < awardList.Count)
            {
                int cachedCount = awardList.Count - m_UnopenedRewards.Count;
                for (int j = 0; j < cachedCount; j++)
                {
                    ItemIconNode cachedInstance = DYUIResCfg.GetItemIconNode(m_RewardNode.rectTransform);
                    m_UnopenedRewards.Add(cachedInstance);
                }
            }
            else if(m_UnopenedRewards.Count > awardList.Count)
            {
                int setFalseCount = m_UnopenedRewards.Count - awardList.Count;
                for (int j = 0; j < setFalseCount; j++)
                {
                    m_UnopenedRewards[m_UnopenedRewards.Count - 1 - j].gameObject.SetActive(false);
                }    
            }

            // Each used icon gets its count through DYDropMgr.DropGoldCount, is made visible again
            // in case an earlier selection hid it, and is moved last. As a result, on-screen order
            // follows awardList's enumeration order. After the resize above there is at least one
            // icon per reward, so the index check always passes.
            int index = 0;
            foreach (KeyValuePair<int, float> keyValuePair in awardList)
            {
                if (index < m_UnopenedRewards.Count)
                {
                    var count = DYDropMgr.DropGoldCount(keyValuePair.Key, keyValuePair.Value);
                    m_UnopenedRewards[index].Init(keyValuePair.Key , count);
                    m_UnopenedRewards[index].SetShowDetails(true);
                    m_UnopenedRewards[index].gameObject.SetActive(true);
                    m_UnopenedRewards[index].transform.SetAsLastSibling();
                }
                index++;
            }
        }

        /// <summary>
        /// Logs and stops for a day with no config entry. Otherwise it resizes the row list to the
        /// day's item count, taking rows from the pool or returning surplus ones, and then fills
        /// them. For example, 3 rows for a day with 5 items adds 2.
        /// </summary>
        private void InitQuestUI(int day)
        {
            if (!m_HeroDrawQuestsItemMap.ContainsKey(day))
            {
                Debug.Log("任务天数越界");
                return;
            }
            if (m_HeroDrawQuestUI_Quests.Count < m_HeroDrawQuestsItemMap[day].HeroDrawQuestsItems.Count)
            {
                InstanceQuestUI(m_HeroDrawQuestsItemMap[day].HeroDrawQuestsItems.Count - m_HeroDrawQuestUI_Quests.Count);
            }
            else if (m_HeroDrawQuestUI_Quests.Count > m_HeroDrawQuestsItemMap[day].HeroDrawQuestsItems.Count)
            {
                CacheInstanceQuestUI(m_HeroDrawQuestUI_Quests.Count - m_HeroDrawQuestsItemMap[day].HeroDrawQuestsItems.Count);
            }
            RefreshQuestUI(day);
        }

        /// <summary>
        /// Binds rows to items by list index and then sorts them. Since sorting reorders the list,
        /// a row can be handed a different item on the next call, and RefreshUI then reloads that
        /// row's content.
        /// </summary>
        private void RefreshQuestUI(int day)
        {
            for (int i = 0; i < m_HeroDrawQuestsItemMap[day].HeroDrawQuestsItems.Count; i++)
            {
                if (m_HeroDrawQuestUI_Quests.Count > i)
                {
                    m_HeroDrawQuestUI_Quests[i].RefreshUI(m_HeroDrawQuestsItemMap[day].HeroDrawQuestsItems[i]);
                }
            }
            SortQuestUI(); 
        }

        /// <summary>
        /// Callback given to every quest row. After a collect, it re-reads that day's row states,
        /// re-sorts them and updates the day tab's red dot.
        /// </summary>
        private void RefreshAllUI(int day)
        {
            RefreshQuestUI(day);
            m_HeroDrawQuestsItemMap[day].HeroDrawQuestUI_DayInfo.RefreshRed();
        }

        /// <summary>
        /// Sorts rows ascending by the integer state each row cached in its last RefreshState.
        /// List.Sort is not stable, so rows with equal state may swap places. Each row is then
        /// moved to the end in turn, so sibling order matches list order.
        /// </summary>
        private void SortQuestUI()
        {    
            m_HeroDrawQuestUI_Quests.Sort((x , y) => x.GetState().CompareTo(y.GetState()));
            for (int i = 0; i < m_HeroDrawQuestUI_Quests.Count; i++)
            {
                m_HeroDrawQuestUI_Quests[i].transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Takes rows from the pool and gives each the refresh callback and the manager before it
        /// is first bound.
        /// </summary>
        private void InstanceQuestUI(int count)
        {
            for (int i = 0; i < count; i++)
            {
                HeroDrawQuestUI_QuestUI instance = m_QuestUI.GetInstance();
                instance.InitOnce(RefreshAllUI,m_HeroDrawQuestMgr);
                m_HeroDrawQuestUI_Quests.Add(instance);
                instance.gameObject.SetActive(true);
                instance.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Returns rows to the pool from the front of the list, which after the last sort holds the
        /// lowest states. The count check stops early if the list runs out.
        /// </summary>
        private void CacheInstanceQuestUI(int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (m_HeroDrawQuestUI_Quests.Count > 0)
                {
                    m_QuestUI.CacheInstance(m_HeroDrawQuestUI_Quests[0]);
                    m_HeroDrawQuestUI_Quests.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Rewrites the timer text every frame from gHeroDrawMgr.GetHeroDrawDt, regardless of which
        /// day is selected.
        /// </summary>
        private void  Update()
        {
            m_RealTL.text.text = Global.gApp.gSystemMgr.gHeroDrawMgr.GetHeroDrawDt();
        }
        
        public RectTransform_Text_Container TitleTxt => m_TitleTxt;

        public RectTransform_Button_Image_Container BtnC => m_BtnC;

        public RectTransform_Text_Container TLText => m_TLText;

        public RectTransform_Text_Container RealTL => m_RealTL;

        public RectTransform_Text_Container OverTxt => m_OverTxt;

        public RectTransform_Image_Container ScrollView => m_ScrollView;

        public RectTransform_HeroDrawQuestUI_DayInfo_Container DayInfo => m_DayInfo;

        public RectTransform_Image_Container Viewport => m_Viewport;

        public RectTransform_HeroDrawQuestUI_QuestUI_Container QuestUI => m_QuestUI;

        public RectTransform_Container UnopenedNode => m_UnopenedNode;

        public RectTransform_Text_Container UnopenedText => m_UnopenedText;

        public RectTransform_Container RewardNode => m_RewardNode;
    }
}
