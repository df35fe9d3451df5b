/*
 * Drives a seven-day quest window made of three parts: a countdown to the activity end, seven day
 * tabs that each list that day's quests, and an eight-box reward track filled by an accumulated
 * active value. Init caches the quest manager and reward table and builds the progress intervals.
 * InitOnceInfo then builds the tabs, fills the box labels and icons, selects the current day
 * (capped at 7) and hooks up the buttons. Task rows and reward-tip item nodes come from two small
 * pools that reuse inactive clones of a template object. After a claim, or when the activity runs
 * out, FreshUi redraws the boxes, re-sorts the current tasks and refreshes tab locks and red dots.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class SevenDailyQuestsUI : DYBaseUI
    {
        /// <summary>
        /// Manager queried for the current day, the two end times, local data (active value and
        /// claimed box ids) and claim eligibility; it also performs the claim itself.
        /// </summary>
        private DYSevenQuestMgr m_SevenQuestMgr;
        private DYSevenDayQuests m_SevenDayQuests;
        /// <summary>
        /// Reward table. The code indexes items 0 to 7 directly, so it must hold at least eight
        /// entries, and each entry's rewards array holds id and value pairs.
        /// </summary>
        private DYSevenDayQuestsRewards m_SevenDayQuestsRewards;

        /// <summary>
        /// One controller per day tab, filled by InitDayTab; index i stands for day i + 1.
        /// </summary>
        private List<SevenDailyQuestsTabUI> m_DayTab = new List<SevenDailyQuestsTabUI>();
        /// <summary>
        /// Task rows currently shown for the selected day; they go back to the task pool on the
        /// next UpdateAllTask.
        /// </summary>
        private List<SevenDailyQuestsUI_task> m_AllTask = new List<SevenDailyQuestsUI_task>();

        /// <summary>
        /// Item nodes currently shown in the reward tips; ShowBoxReward returns them to the pool
        /// before building new ones.
        /// </summary>
        private List<SevenDailyQuestsUI_itemNode> m_RewardItemNode = new List<SevenDailyQuestsUI_itemNode>();
        /// <summary>
        /// Progress bar intervals. The key is an interval's lower active-value bound (0 or a box
        /// target), value[0] is its upper bound, and value[1] is the bar fraction reached at that
        /// upper bound.
        /// </summary>
        private Dictionary<int, float[]> m_ProgressData = new Dictionary<int, float[]>();

        /// <summary>
        /// Selected day, 1 to 7. InitOnceInfo sets it to 0 so that its first UpdateSelectDay call
        /// is not skipped by the same-day check.
        /// </summary>
        private int m_CurSelectDayTab;
        /// <summary>
        /// Set once the end-show time has passed; from then on UpdateTime does nothing.
        /// </summary>
        private bool m_IsEnd;
        /// <summary>
        /// Guards the switch to the ended tips and visibility so that the switch and its FreshUi
        /// run only once.
        /// </summary>
        private bool m_IsChangeEndTips;
        /// <summary>
        /// Seconds left before UpdateTime next recomputes the clock text; each call reduces it by
        /// Time.deltaTime.
        /// </summary>
        private float m_LastUpdateTime;


        /// <summary>
        /// Caches the manager and tables, then builds m_ProgressData before base initialisation.
        /// Example with targets 20, 40, ..., 160: key 0 maps to [20, 0.125], key 20 to [40, 0.25],
        /// key 40 to [60, 0.375], and so on up to key 140 mapping to [160, 1.0]; the last key, 160,
        /// maps to [99999, 2]. Each step is 0.125, one eighth of the bar per box. Dictionary.Add
        /// throws on a repeated key, so the targets must be distinct and the first target must not
        /// be 0.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            m_SevenQuestMgr = Global.gApp.gSystemMgr.gSevenQuestMgr;
            m_SevenDayQuests = Global.gApp.gGameData.SevenDayQuests;
            m_SevenDayQuestsRewards = Global.gApp.gGameData.SevenDayQuestsRewards;

            m_ProgressData.Clear();
            // The interval below the first target starts at 0 and ends at fraction 0.125.
            m_ProgressData.Add(0, new float[] { m_SevenDayQuestsRewards.items[0].target,0.125f });
            for (int i = 0; i < m_SevenDayQuestsRewards.items.Length - 1; i++)
            {
                // Entry for box i runs from its target to the next box's target and ends at (i +
                // 2) × 0.125: 0.25 for i = 0, 1.0 for i = 6.
                m_ProgressData.Add(m_SevenDayQuestsRewards.items[i].target,new float[] { m_SevenDayQuestsRewards.items[i+1].target, (i+2) * 0.125f });
            }
            // Entry above the last target has an upper bound of 99999 and fraction 2, so
            // UpdateActiveRewardNode computes a fill of at least 1.875 there. Image.fillAmount
            // clamps that to a full bar.
            m_ProgressData.Add(m_SevenDayQuestsRewards.items[m_SevenDayQuestsRewards.items.Length - 1].target, new float[] { 99999, 2f });


            base.Init(name, info);

            base.ChangeLanguage();
            // Zero makes the next UpdateTime pass refresh the clock text right away instead of
            // waiting out a delay.
            this.m_LastUpdateTime = 0;
        }

        /// <summary>
        /// One-time setup: hides the templates, tips and touch mask, shows the counting-down texts,
        /// fills the box track, builds the tabs, then selects the current day. Listeners are added
        /// with AddListener here, so running this twice would attach every handler twice.
        /// </summary>
        protected override void InitOnceInfo()
        {
            m_IsChangeEndTips = false;
            m_CurSelectDayTab = 0;

            // Hides the task row template; pooled rows are clones placed right after it.
            task.gameObject.SetActive(false);
            m_rewardTips.gameObject.SetActive(false);
            m_btn_touchMask.gameObject.SetActive(false);
            m_txt_tips.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(8003);
            m_timeLeft.gameObject.SetActive(true);
            m_txt_timeLeft.gameObject.SetActive(true);
            m_timeout.gameObject.SetActive(false);
            InitActiveRewardNode();
            // Order matters here and below. InitDayTab must run before UpdateCurDayDataUi and
            // UpdateSelectDay, because both loop over m_DayTab, which is empty until then.
            UpdateActiveRewardNode();

            InitDayTab();
            UpdateCurDayDataUi();

            int curDay = m_SevenQuestMgr.GetCurDay();
            // Capped at 7 because there are only seven tabs; a later day still shows day 7.
            curDay = curDay > 7 ? 7 : curDay;
            UpdateSelectDay(curDay);

            // Fills the time text immediately instead of leaving it to the next Update.
            UpdateTime();

            RegisterListeners();
            base.InitOnceInfo();

            m_btn_close.button.onClick.AddListener(TouchClose);

            m_Box1.button.onClick.AddListener(OnBtnBox1);
            m_Box2.button.onClick.AddListener(OnBtnBox2);
            m_Box3.button.onClick.AddListener(OnBtnBox3);
            m_Box4.button.onClick.AddListener(OnBtnBox4);
            m_Box5.button.onClick.AddListener(OnBtnBox5);
            m_Box6.button.onClick.AddListener(OnBtnBox6);
            m_Box7.button.onClick.AddListener(OnBtnBox7);
            m_Box8.button.onClick.AddListener(OnBtnBox8);
            m_btn_touchMask.button.onClick.AddListener(OnBtnTouchMask);
        }

        public override void Release()
        {
            base.Release();
            UnRegisterListeners();
        }

        public override void TouchClose()
        {
            base.TouchClose();
        }

        /// <summary>
        /// Runs the throttled countdown; UpdateTime decides whether anything changes on this call.
        /// </summary>
        private void Update()
        {
            UpdateTime();
        }

        /// <summary>
        /// Redraw after a state change, in this order: the box track, then a re-sort of the current
        /// day's tasks (which also refreshes their states), then tab locks and red dots. Called
        /// after a box claim and when the activity first turns to ended.
        /// </summary>
        public void FreshUi()
        {
            UpdateActiveRewardNode();
            SortAllTask();
            UpdateCurDayDataUi();
        }

        /// <summary>
        /// Countdown with three phases keyed on the current time. Before ActivityEndTime it shows
        /// the time left. Between ActivityEndTime and ActivityEndShowTime it shows the end-show
        /// countdown. After that it switches once and stops. Work happens only once
        /// m_LastUpdateTime has run down, so most calls only do a subtraction.
        /// </summary>
        private void UpdateTime()
        {
            if (!m_IsEnd)
            {
                // Time.deltaTime is the frame time in seconds.
                m_LastUpdateTime -= Time.deltaTime;
                if (m_LastUpdateTime <= 0)
                {
                    // Current local time, in the same unit as ActivityEndTime and
                    // DateTimeUtil.Day_Mills, which it is compared with and divided by below.
                    double timeNow = DateTimeUtil.GetMills(System.DateTime.Now);
                    if (timeNow < m_SevenQuestMgr.ActivityEndTime)
                    {
                        m_timeLeft.text.text = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(m_SevenQuestMgr.ActivityEndTime-timeNow);

                        // With more than a full day left, the next refresh delay comes from the
                        // gap between GetClockMills and the current time, plus 1, rather than from
                        // a fixed one-second tick.
                        if ((m_SevenQuestMgr.ActivityEndTime - timeNow) / DateTimeUtil.Day_Mills > 1)
                        {
                            m_LastUpdateTime = (float)(DateTimeUtil.GetClockMills(System.DateTime.Now) - timeNow + 1);
                        }
                        else
                        {
                            // Within one day of the end, the text is refreshed every second.
                            m_LastUpdateTime = 1;
                        }
                    }
                    else
                    {
                        // Past the end time but still within the show window, so the timeout
                        // countdown is shown instead.
                        if (timeNow < m_SevenQuestMgr.ActivityEndShowTime)
                        {
                            m_timeout.text.text = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(m_SevenQuestMgr.ActivityEndShowTime - timeNow, 8005);
                            m_LastUpdateTime = 1;

                            // First pass in the end phase: swaps the tips to tip 8004, hides the
                            // time-left pair, shows the timeout label, and calls FreshUi so the
                            // boxes, tasks and tabs are redrawn for the ended state.
                            if (!m_IsChangeEndTips)
                            {
                                m_IsChangeEndTips = true;
                                m_txt_tips.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(8004);
                                m_timeLeft.gameObject.SetActive(false);
                                m_txt_timeLeft.gameObject.SetActive(false);
                                m_timeout.gameObject.SetActive(true);

                                FreshUi();
                            }
                        }
                        else
                        {
                            // Same one-time switch for the case where the first check already
                            // falls after the show time, so the ended tips still appear before
                            // m_IsEnd stops further updates.
                            if (!m_IsChangeEndTips)
                            {
                                m_IsChangeEndTips = true;
                                m_txt_tips.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(8004);
                                m_timeLeft.gameObject.SetActive(false);
                                m_txt_timeLeft.gameObject.SetActive(false);
                                m_timeout.gameObject.SetActive(true);

                                FreshUi();
                            }

                            // No countdown remains to display, so UpdateTime becomes a no-op for
                            // the rest of this window's life.
                            m_IsEnd = true;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Creates the seven tab controllers, each given this window, its day number, the tab's
        /// rect and its selection marker rect. The order of Add matters: index i in m_DayTab is day
        /// i + 1.
        /// </summary>
        private void InitDayTab()
        {

            SevenDailyQuestsTabUI tabUi1 = new SevenDailyQuestsTabUI();
            tabUi1.OnInitUi(this, 1, m_Day1.rectTransform, m_DaySelect1.rectTransform);
            m_DayTab.Add(tabUi1);

            SevenDailyQuestsTabUI tabUi2 = new SevenDailyQuestsTabUI();
            tabUi2.OnInitUi(this, 2, m_Day2.rectTransform, m_DaySelect2.rectTransform);
            m_DayTab.Add(tabUi2);

            SevenDailyQuestsTabUI tabUi3 = new SevenDailyQuestsTabUI();
            tabUi3.OnInitUi(this, 3, m_Day3.rectTransform, m_DaySelect3.rectTransform);
            m_DayTab.Add(tabUi3);

            SevenDailyQuestsTabUI tabUi4 = new SevenDailyQuestsTabUI();
            tabUi4.OnInitUi(this, 4, m_Day4.rectTransform, m_DaySelect4.rectTransform);
            m_DayTab.Add(tabUi4);

            SevenDailyQuestsTabUI tabUi5 = new SevenDailyQuestsTabUI();
            tabUi5.OnInitUi(this, 5, m_Day5.rectTransform, m_DaySelect5.rectTransform);
            m_DayTab.Add(tabUi5);

            SevenDailyQuestsTabUI tabUi6 = new SevenDailyQuestsTabUI();
            tabUi6.OnInitUi(this, 6, m_Day6.rectTransform, m_DaySelect6.rectTransform);
            m_DayTab.Add(tabUi6);

            SevenDailyQuestsTabUI tabUi7 = new SevenDailyQuestsTabUI();
            tabUi7.OnInitUi(this, 7, m_Day7.rectTransform, m_DaySelect7.rectTransform);
            m_DayTab.Add(tabUi7);
        }

        /// <summary>
        /// Switches the task list to another day. A repeat of the selected day returns early, so
        /// tapping the current tab does no work. Otherwise every tab refreshes its selected look,
        /// the rows are rebuilt from the pool and sorted, and the task content is moved back to
        /// local y = 0.
        /// </summary>
        public void UpdateSelectDay(int selectDay)
        {
            if (m_CurSelectDayTab == selectDay)
            {
                return;
            }

            m_CurSelectDayTab = selectDay;

            for (int i = 0; i < m_DayTab.Count; i++)
            {
                m_DayTab[i].UpdateCurSelect(selectDay);
            }

            UpdateAllTask();
            SortAllTask();

            Vector3 taskPos = m_TaskContent.rectTransform.localPosition;
            taskPos.y = 0;
            m_TaskContent.rectTransform.localPosition = taskPos;
        }

        /// <summary>
        /// Writes each box's target under it, then sets the art of boxes 6 and 8 from the first
        /// item id of their rewards. Only these two boxes get icons set here.
        /// </summary>
        private void InitActiveRewardNode()
        {
            m_NumTxt1.text.text = m_SevenDayQuestsRewards.items[0].target.ToString();
            m_NumTxt2.text.text = m_SevenDayQuestsRewards.items[1].target.ToString();
            m_NumTxt3.text.text = m_SevenDayQuestsRewards.items[2].target.ToString();
            m_NumTxt4.text.text = m_SevenDayQuestsRewards.items[3].target.ToString();
            m_NumTxt5.text.text = m_SevenDayQuestsRewards.items[4].target.ToString();
            m_NumTxt6.text.text = m_SevenDayQuestsRewards.items[5].target.ToString();
            m_NumTxt7.text.text = m_SevenDayQuestsRewards.items[6].target.ToString();
            m_NumTxt8.text.text = m_SevenDayQuestsRewards.items[7].target.ToString();

            // Reward ids are stored as floats and converted to int ids with EZMath.IDFloatToInt
            // before lookup.
            DYItemItem itemCfg = Global.gApp.gGameData.ItemDataN.Get(EZMath.IDFloatToInt(m_SevenDayQuestsRewards.items[5].rewards[0]));
            // Box 6 art is set only when the lookup returns a config. Its rank badge is shown, and
            // given a sprite, only for rank Blue or higher.
            if (itemCfg)
            {
                m_ItemBg6.image.sprite = base.LoadSprite(DYUIResCfg.GetItemIconNodeBg(itemCfg.qua));
                m_icon6.image.sprite = base.LoadSprite(itemCfg.image_grow);
                m_ItemRank6.gameObject.SetActive(itemCfg.rank >= RankId.Blue);
                if (itemCfg.rank >= RankId.Blue)
                {
                    m_ItemRank6.image.sprite = base.LoadSprite(DYUIResCfg.GetItemIconNodeRank(itemCfg.rank));
                }
            }

            DYItemItem item8Cfg = Global.gApp.gGameData.ItemDataN.Get(EZMath.IDFloatToInt(m_SevenDayQuestsRewards.items[7].rewards[0]));
            // Box 8 takes its background from the item's UI show quality and its icon from
            // image_grow with "_i" appended. Box 6 uses qua and the plain image name.
            m_ItemBg8.image.sprite = base.LoadSprite(DYUIResCfg.GetItemIconNodeBg(item8Cfg.GetUIShowQuality()));
            m_icon8.image.sprite = base.LoadSprite(item8Cfg.image_grow+"_i");
            m_ItemRank8.gameObject.SetActive(item8Cfg.rank >= RankId.Blue);
            if (item8Cfg.rank >= RankId.Blue)
            {
                m_ItemRank8.image.sprite = base.LoadSprite(DYUIResCfg.GetItemIconNodeRank(item8Cfg.rank));
            }
        }

        /// <summary>
        /// Redraws the box track from the manager's local data: the current active value as text,
        /// the bar fill, and for each box a collected mark, a gray icon and a claim glow. The
        /// search picks the m_ProgressData entry whose key is below the value and whose upper bound
        /// is at or above it; with increasing targets only one entry can match. Example with
        /// targets 20 and 40: value 30 matches key 20 ([40, 0.25]), so percent is (30 − 20) / (40 −
        /// 20) = 0.5 and the fill is 0.125 + 0.5 × 0.125 = 0.1875.
        /// </summary>
        private void UpdateActiveRewardNode()
        {
            float curActiveValue = m_SevenQuestMgr.GetLocalData().ActiveValue;
            m_txt_curValue.text.text = curActiveValue.ToString();

            float leftValue = 0f;
            float rightValue = 0f;
            float progressBasic = 0f;
            foreach (var item in m_ProgressData)
            {
                if (curActiveValue > item.Key && curActiveValue <= item.Value[0])
                {
                    leftValue = item.Key;
                    rightValue = item.Value[0];
                    progressBasic = item.Value[1];
                }
            }

            float curPercent = (curActiveValue - leftValue) / (rightValue - leftValue);

            // value[1] is the fraction at the interval's upper bound, so subtracting 0.125 gives
            // the fraction at its lower bound. Each interval spans one eighth of the bar.
            m_progress.image.fillAmount = (progressBasic - 0.125f) + curPercent * 0.125f;

            // A box counts as collected when its id is in ActiveRewards, whatever the current
            // value is.
            bool isCollect1 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[0].id);
            bool isCollect2 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[1].id);
            bool isCollect3 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[2].id);
            bool isCollect4 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[3].id);
            bool isCollect5 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[4].id);
            bool isCollect6 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[5].id);
            bool isCollect7 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[6].id);
            bool isCollect8 = m_SevenQuestMgr.GetLocalData().ActiveRewards.Contains(m_SevenDayQuestsRewards.items[7].id);

            m_box_collected1.gameObject.SetActive(isCollect1);
            m_box_collected2.gameObject.SetActive(isCollect2);
            m_box_collected3.gameObject.SetActive(isCollect3);
            m_box_collected4.gameObject.SetActive(isCollect4);
            m_box_collected5.gameObject.SetActive(isCollect5);
            m_box_collected6.gameObject.SetActive(isCollect6);
            m_box_collected7.gameObject.SetActive(isCollect7);
            m_box_collected8.gameObject.SetActive(isCollect8);

            m_icon1.image.SetGray(isCollect1);
            m_icon2.image.SetGray(isCollect2);
            m_icon3.image.SetGray(isCollect3);
            m_icon4.image.SetGray(isCollect4);
            m_icon5.image.SetGray(isCollect5);
            m_icon6.image.SetGray(isCollect6);
            m_icon7.image.SetGray(isCollect7);
            m_icon8.image.SetGray(isCollect8);

            // The glow marks a box claimable by value: not yet collected, and the active value has
            // reached its target. A value exactly at the target counts.
            m_light_collect1.gameObject.SetActive((!isCollect1) && curActiveValue >= m_SevenDayQuestsRewards.items[0].target);
            m_light_collect2.gameObject.SetActive((!isCollect2) && curActiveValue >= m_SevenDayQuestsRewards.items[1].target);
            m_light_collect3.gameObject.SetActive((!isCollect3) && curActiveValue >= m_SevenDayQuestsRewards.items[2].target);
            m_light_collect4.gameObject.SetActive((!isCollect4) && curActiveValue >= m_SevenDayQuestsRewards.items[3].target);
            m_light_collect5.gameObject.SetActive((!isCollect5) && curActiveValue >= m_SevenDayQuestsRewards.items[4].target);
            m_light_collect6.gameObject.SetActive((!isCollect6) && curActiveValue >= m_SevenDayQuestsRewards.items[5].target);
            m_light_collect7.gameObject.SetActive((!isCollect7) && curActiveValue >= m_SevenDayQuestsRewards.items[6].target);
            m_light_collect8.gameObject.SetActive((!isCollect8) && curActiveValue >= m_SevenDayQuestsRewards.items[7].target);
        }

        /// <summary>
        /// Returns every current row to the task pool, then builds one row per quest listed for the
        /// selected day, in table order. It does not sort; UpdateSelectDay follows it with
        /// SortAllTask, which sets each row's state and order.
        /// </summary>
        public void UpdateAllTask()
        {
            for (int i = 0; i < m_AllTask.Count; i++)
            {
                // CacheInstance hides the row and skips nulls and rows already queued.
                task.CacheInstance(m_AllTask[i]);
            }
            m_AllTask.Clear();

            List<DYSevenDayQuestsItem> sevenDayQuestItems = Global.gApp.gGameData.SevenDayQuestsByDay[m_CurSelectDayTab];

            for (int i = 0; i < sevenDayQuestItems.Count; i++)
            {
                // A reused or new row comes back placed right after the template under the same
                // parent. OnInitUi then binds it to this window and its quest.
                SevenDailyQuestsUI_task taskUi = task.GetInstance();
                taskUi.OnInitUi(this, sevenDayQuestItems[i]);

                m_AllTask.Add(taskUi);
            }
        }

        /// <summary>
        /// Refreshes each row's QuestState and sorts the rows. It then redraws them and moves each
        /// one to the end of its parent in sorted order, so the child order follows the list.
        /// </summary>
        public void SortAllTask()
        {
            for (int i = 0; i < m_AllTask.Count; i++)
            {
                m_AllTask[i].UpdateState();
            }

            // Resulting order: Finished rows first, then UnFinished, then Get. Rows sharing a
            // state have no defined order among themselves.
            m_AllTask.Sort((a, b) =>
            {
                if (a.QuestState == SevenQuestState.Finished)
                {
                    if (b.QuestState != SevenQuestState.Finished)
                        return -1;
                }
                else
                {
                    if (b.QuestState == SevenQuestState.Finished)
                        return 1;
                }


                if (a.QuestState == SevenQuestState.UnFinished)
                {
                    if (b.QuestState == SevenQuestState.Get)
                        return -1;
                }
                else if (a.QuestState == SevenQuestState.Get)
                {
                    if (b.QuestState == SevenQuestState.UnFinished)
                        return 1;
                }

                return 1;
            });

            for (int i = 0; i < m_AllTask.Count; i++)
            {
                m_AllTask[i].FreshUi();
                // Applied in sorted order, this leaves the rows at the end of the parent in the
                // same order as m_AllTask.
                m_AllTask[i].transform.SetAsLastSibling();
            }
        }

        private void RegisterListeners()
        {

        }

        private void UnRegisterListeners()
        {

        }

        /// <summary>
        /// Every tab recomputes its lock from the manager's current day and refreshes its red dot;
        /// the day is then logged.
        /// </summary>
        private void UpdateCurDayDataUi()
        {
            int curDay = m_SevenQuestMgr.GetCurDay();
            for (int i = 0; i < m_DayTab.Count; i++)
            {
                m_DayTab[i].UpdateLock(curDay);
                m_DayTab[i].UpdateRed();
            }

            Global.Log("当前天数 " + curDay);
        }

        /// <summary>
        /// Each box handler passes its own rect, used to place the tips, and its zero-based index
        /// into the reward table.
        /// </summary>
        private void OnBtnBox1()
        {
            GetActiveReward(m_Box1.rectTransform, 0);
        }

        private void OnBtnBox2()
        {
            GetActiveReward(m_Box2.rectTransform, 1);
        }

        private void OnBtnBox3()
        {
            GetActiveReward(m_Box3.rectTransform, 2);
        }

        private void OnBtnBox4()
        {
            GetActiveReward(m_Box4.rectTransform, 3);
        }

        private void OnBtnBox5()
        {
            GetActiveReward(m_Box5.rectTransform, 4);
        }

        private void OnBtnBox6()
        {
            GetActiveReward(m_Box6.rectTransform, 5);
        }

        private void OnBtnBox7()
        {
            GetActiveReward(m_Box7.rectTransform, 6);
        }

        private void OnBtnBox8()
        {
            GetActiveReward(m_Box8.rectTransform, 7);
        }

        /// <summary>
        /// Box tap. If the manager does not allow claiming this box, the code shows what the box
        /// holds instead, based on the first reward item's showtype. A weapon opens the weapon info
        /// window with its action node closed. Equipment opens the equipment detail window with a
        /// temporary EquipInfo. Anything else pops the reward tips at the box's position with the
        /// touch mask behind them. If claiming is allowed, the manager claims by id and FreshUi
        /// redraws everything.
        /// </summary>
        private void GetActiveReward(RectTransform trf,int index)
        {
            if (!m_SevenQuestMgr.IsCanActiveReward(m_SevenDayQuestsRewards.items[index].id))
            {
                DYItemItem itemCfg = Global.gApp.gGameData.ItemDataN.Get(EZMath.IDFloatToInt(m_SevenDayQuestsRewards.items[index].rewards[0]));
                // Only the first reward (rewards[0]) decides which view opens, even when the box
                // holds several items.
                if (itemCfg.showtype == DYItemTypeConstVal.Weapon)
                {
                    DYWeaponCfgItem weaponCfg = Global.gApp.gGameData.WeaponData.Get(EZMath.IDFloatToInt(m_SevenDayQuestsRewards.items[index].rewards[0]));
                    InfoWeaponUI weaponUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.InfoWeaponUI, null) as InfoWeaponUI;
                    weaponUi.ShowWeaponInfo(weaponCfg, null);
                    weaponUi.CloseActionNode();
                    return;
                }
                if (itemCfg.showtype == DYItemTypeConstVal.Equipment)
                {
                    EquipInfo equipInfo = Global.gApp.gSystemMgr.gEquipMgr.GetTempByItemId(itemCfg.id);
                    Global.gApp.gUiMgr.OpenUI<EquipInfo, bool>(DYUICfg.EquipmentDetailUI, equipInfo, false);
                    return;
                }

                // The tips take the box's world position and are then filled with every reward
                // pair. The touch mask is shown so that a tap on it closes the tips through
                // OnBtnTouchMask.
                m_rewardTips.rectTransform.position = trf.position;
                ShowBoxReward(index);
                m_rewardTips.gameObject.SetActive(true);
                m_btn_touchMask.gameObject.SetActive(true);
            }
            else
            {
                // The manager is given the reward id. FreshUi then redraws from its local data, so
                // the collected mark appears once the id is in ActiveRewards.
                m_SevenQuestMgr.GetActiveReward(m_SevenDayQuestsRewards.items[index].id);

                FreshUi();
            }
        }

        /// <summary>
        /// Closes the reward tips and hides the mask that caught the tap.
        /// </summary>
        private void OnBtnTouchMask()
        {
            m_btn_touchMask.gameObject.SetActive(false);
            m_rewardTips.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the reward tips for box index: hides the item node template, returns earlier nodes
        /// to the pool, then creates one node per pair in rewards. The array is read two at a time
        /// (rewards[i] is a float id, rewards[i + 1] the value passed with it), so it needs an even
        /// length. Example: rewards {101, 5, 202, 1} gives two nodes, id 101 with 5 and id 202 with
        /// 1.
        /// </summary>
        public void ShowBoxReward(int index)
        {
            itemNode.gameObject.SetActive(false);
            itemNode.CacheInstanceList(m_RewardItemNode);
            for (int i = 0; i < m_SevenDayQuestsRewards.items[index].rewards.Length; i += 2)
            {
                SevenDailyQuestsUI_itemNode itemNodeUi = itemNode.GetInstance();
                itemNodeUi.OnInitUi(EZMath.IDFloatToInt(m_SevenDayQuestsRewards.items[index].rewards[i]), m_SevenDayQuestsRewards.items[index].rewards[i + 1]);
                m_RewardItemNode.Add(itemNodeUi);
            }
        }

        #region UiNode

        /// <summary>
        /// Serializable holder that lets Unity serialization assign a button node's GameObject,
        /// RectTransform, Button and Image together; the getters give read-only access. The
        /// container classes below follow the same pattern with other component sets.
        /// </summary>
        [Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            private Button m_button;
            public Button button { get { return m_button; } }

            [SerializeField]
            private Image m_image;
            public Image image { get { return m_image; } }

        }
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }

        /// <summary>
        /// Text node holder: GameObject, RectTransform and Text.
        /// </summary>
        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            private Text m_text;
            public Text text { get { return m_text; } }

        }
        [SerializeField]
        private RectTransform_Text_Container m_txt_timeLeft;
        public RectTransform_Text_Container txt_timeLeft { get { return m_txt_timeLeft; } }

        [SerializeField]
        private RectTransform_Text_Container m_timeLeft;
        public RectTransform_Text_Container timeLeft { get { return m_timeLeft; } }

        [SerializeField]
        private RectTransform_Text_Container m_timeout;
        public RectTransform_Text_Container timeout { get { return m_timeout; } }

        /// <summary>
        /// Image node holder, like the button holder but without a Button.
        /// </summary>
        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            private Image m_image;
            public Image image { get { return m_image; } }

        }
        [SerializeField]
        private RectTransform_Image_Container m_TaskNode;
        public RectTransform_Image_Container TaskNode { get { return m_TaskNode; } }

        /// <summary>
        /// Bare holder for nodes that are only moved, or shown and hidden.
        /// </summary>
        [Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

        }
        [SerializeField]
        private RectTransform_Container m_TaskContent;
        public RectTransform_Container TaskContent { get { return m_TaskContent; } }

        /// <summary>
        /// Holder for the task row template plus a pool of its clones. Rows handed back are kept
        /// inactive in a queue and reused by GetInstance before any new clone is made.
        /// </summary>
        [Serializable]
        public class RectTransform_SevenDailyQuestsUI_task_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            private SevenDailyQuestsUI_task m_task;
            public SevenDailyQuestsUI_task task { get { return m_task; } }

            /// <summary>
            /// Created on the first CacheInstance; stays null until something is returned.
            /// </summary>
            private Queue<SevenDailyQuestsUI_task> mCachedInstances;
            /// <summary>
            /// Returns a row positioned as a copy of the template. It dequeues until it finds a row
            /// that is neither null nor a destroyed Unity object (Equals(null) is true for
            /// destroyed objects), and clones the template only when the queue runs out. The row is
            /// placed under the template's parent with the template's local position, rotation and
            /// scale, right after it in sibling order. This method does not call SetActive on the
            /// row.
            /// </summary>
            public SevenDailyQuestsUI_task GetInstance()
            {
                SevenDailyQuestsUI_task instance = null;

                if (mCachedInstances != null)
                {
                    // Destroyed entries taken off here are dropped, not re-queued.
                    while (instance == null || instance.Equals(null))
                    {
                        if (!(mCachedInstances.Count > 0))
                            break;

                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = Instantiate(m_task);
                }

                Transform src = m_task.transform;
                Transform dest = instance.transform;

                dest.SetParent(src.parent);
                dest.localPosition = src.localPosition;
                dest.localRotation = src.localRotation;
                dest.localScale = src.localScale;
                // Just after the template; SortAllTask later moves task rows to the end of the
                // parent.
                dest.SetSiblingIndex(src.GetSiblingIndex() + 1);

                return instance;
            }

            /// <summary>
            /// Hides a row and queues it for reuse. Returns false and does nothing for a null or
            /// destroyed row, or for one already queued, so a double return cannot put one row in
            /// the queue twice.
            /// </summary>
            public bool CacheInstance(SevenDailyQuestsUI_task instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<SevenDailyQuestsUI_task>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Returns every row in the list to the pool and empties the list. It also hides the
            /// container's own GameObject on each call.
            /// </summary>
            public void CacheInstanceList(List<SevenDailyQuestsUI_task> instanceList)
            {
                this.gameObject.SetActive(false);

                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }
        }
        /// <summary>
        /// Task row pool; UpdateAllTask gives rows back to it and takes rows from it.
        /// </summary>
        [SerializeField]
        private RectTransform_SevenDailyQuestsUI_task_Container m_task;
        public RectTransform_SevenDailyQuestsUI_task_Container task { get { return m_task; } }

        /// <summary>
        /// Day tab roots 1 to 7; InitDayTab hands each rect, with its day number, to a tab
        /// controller.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_Day1;
        public RectTransform_Button_Image_Container Day1 { get { return m_Day1; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Day2;
        public RectTransform_Button_Image_Container Day2 { get { return m_Day2; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Day3;
        public RectTransform_Button_Image_Container Day3 { get { return m_Day3; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Day4;
        public RectTransform_Button_Image_Container Day4 { get { return m_Day4; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Day5;
        public RectTransform_Button_Image_Container Day5 { get { return m_Day5; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Day6;
        public RectTransform_Button_Image_Container Day6 { get { return m_Day6; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Day7;
        public RectTransform_Button_Image_Container Day7 { get { return m_Day7; } }

        /// <summary>
        /// Tip line, set from tip 8003 in InitOnceInfo and from tip 8004 once the activity has
        /// ended.
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_tips;
        public RectTransform_Text_Container txt_tips { get { return m_txt_tips; } }

        /// <summary>
        /// Bar whose fillAmount UpdateActiveRewardNode sets from m_ProgressData.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_progress;
        public RectTransform_Image_Container progress { get { return m_progress; } }

        [SerializeField]
        private RectTransform_Container m_ActiveIcon;
        public RectTransform_Container ActiveIcon { get { return m_ActiveIcon; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_curValue;
        public RectTransform_Text_Container txt_curValue { get { return m_txt_curValue; } }

        [SerializeField]
        private RectTransform_Container m_RewardNode;
        public RectTransform_Container RewardNode { get { return m_RewardNode; } }

        /// <summary>
        /// Box 1 group: the clickable box, its icon (grayed once collected), claim glow, target
        /// label and collected mark. Boxes 2 to 8 repeat this; 6 and 8 also have background and
        /// rank images set from their item.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_Box1;
        public RectTransform_Button_Image_Container Box1 { get { return m_Box1; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon1;
        public RectTransform_Button_Image_Container icon1 { get { return m_icon1; } }

        [SerializeField]
        private RectTransform_Container m_light_collect1;
        public RectTransform_Container light_collect1 { get { return m_light_collect1; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt1;
        public RectTransform_Text_Container NumTxt1 { get { return m_NumTxt1; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected1;
        public RectTransform_Image_Container box_collected1 { get { return m_box_collected1; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Box2;
        public RectTransform_Button_Image_Container Box2 { get { return m_Box2; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon2;
        public RectTransform_Button_Image_Container icon2 { get { return m_icon2; } }

        [SerializeField]
        private RectTransform_Container m_light_collect2;
        public RectTransform_Container light_collect2 { get { return m_light_collect2; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt2;
        public RectTransform_Text_Container NumTxt2 { get { return m_NumTxt2; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected2;
        public RectTransform_Image_Container box_collected2 { get { return m_box_collected2; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Box3;
        public RectTransform_Button_Image_Container Box3 { get { return m_Box3; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon3;
        public RectTransform_Button_Image_Container icon3 { get { return m_icon3; } }

        [SerializeField]
        private RectTransform_Container m_light_collect3;
        public RectTransform_Container light_collect3 { get { return m_light_collect3; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt3;
        public RectTransform_Text_Container NumTxt3 { get { return m_NumTxt3; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected3;
        public RectTransform_Image_Container box_collected3 { get { return m_box_collected3; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Box4;
        public RectTransform_Button_Image_Container Box4 { get { return m_Box4; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon4;
        public RectTransform_Button_Image_Container icon4 { get { return m_icon4; } }

        [SerializeField]
        private RectTransform_Container m_light_collect4;
        public RectTransform_Container light_collect4 { get { return m_light_collect4; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt4;
        public RectTransform_Text_Container NumTxt4 { get { return m_NumTxt4; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected4;
        public RectTransform_Image_Container box_collected4 { get { return m_box_collected4; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Box5;
        public RectTransform_Button_Image_Container Box5 { get { return m_Box5; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon5;
        public RectTransform_Button_Image_Container icon5 { get { return m_icon5; } }

        [SerializeField]
        private RectTransform_Container m_light_collect5;
        public RectTransform_Container light_collect5 { get { return m_light_collect5; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt5;
        public RectTransform_Text_Container NumTxt5 { get { return m_NumTxt5; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected5;
        public RectTransform_Image_Container box_collected5 { get { return m_box_collected5; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Box6;
        public RectTransform_Button_Image_Container Box6 { get { return m_Box6; } }

        [SerializeField]
        private RectTransform_Container m_light_collect6;
        public RectTransform_Container light_collect6 { get { return m_light_collect6; } }

        [SerializeField]
        private RectTransform_Image_Container m_ItemBg6;
        public RectTransform_Image_Container ItemBg6 { get { return m_ItemBg6; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon6;
        public RectTransform_Button_Image_Container icon6 { get { return m_icon6; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt6;
        public RectTransform_Text_Container NumTxt6 { get { return m_NumTxt6; } }

        [SerializeField]
        private RectTransform_Image_Container m_ItemRank6;
        public RectTransform_Image_Container ItemRank6 { get { return m_ItemRank6; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected6;
        public RectTransform_Image_Container box_collected6 { get { return m_box_collected6; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Box7;
        public RectTransform_Button_Image_Container Box7 { get { return m_Box7; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon7;
        public RectTransform_Button_Image_Container icon7 { get { return m_icon7; } }

        [SerializeField]
        private RectTransform_Container m_light_collect7;
        public RectTransform_Container light_collect7 { get { return m_light_collect7; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt7;
        public RectTransform_Text_Container NumTxt7 { get { return m_NumTxt7; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected7;
        public RectTransform_Image_Container box_collected7 { get { return m_box_collected7; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_Box8;
        public RectTransform_Button_Image_Container Box8 { get { return m_Box8; } }

        [SerializeField]
        private RectTransform_Image_Container m_ItemBg8;
        public RectTransform_Image_Container ItemBg8 { get { return m_ItemBg8; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_icon8;
        public RectTransform_Button_Image_Container icon8 { get { return m_icon8; } }

        [SerializeField]
        private RectTransform_Container m_light_collect8;
        public RectTransform_Container light_collect8 { get { return m_light_collect8; } }

        [SerializeField]
        private RectTransform_Image_Container m_ItemRank8;
        public RectTransform_Image_Container ItemRank8 { get { return m_ItemRank8; } }

        [SerializeField]
        private RectTransform_Text_Container m_NumTxt8;
        public RectTransform_Text_Container NumTxt8 { get { return m_NumTxt8; } }

        [SerializeField]
        private RectTransform_Image_Container m_box_collected8;
        public RectTransform_Image_Container box_collected8 { get { return m_box_collected8; } }

        /// <summary>
        /// Selection markers for tabs 1 to 7, passed with the tab rects to the tab controllers.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_DaySelect1;
        public RectTransform_Image_Container DaySelect1 { get { return m_DaySelect1; } }

        [SerializeField]
        private RectTransform_Image_Container m_DaySelect2;
        public RectTransform_Image_Container DaySelect2 { get { return m_DaySelect2; } }

        [SerializeField]
        private RectTransform_Image_Container m_DaySelect3;
        public RectTransform_Image_Container DaySelect3 { get { return m_DaySelect3; } }

        [SerializeField]
        private RectTransform_Image_Container m_DaySelect4;
        public RectTransform_Image_Container DaySelect4 { get { return m_DaySelect4; } }

        [SerializeField]
        private RectTransform_Image_Container m_DaySelect5;
        public RectTransform_Image_Container DaySelect5 { get { return m_DaySelect5; } }

        [SerializeField]
        private RectTransform_Image_Container m_DaySelect6;
        public RectTransform_Image_Container DaySelect6 { get { return m_DaySelect6; } }

        [SerializeField]
        private RectTransform_Image_Container m_DaySelect7;
        public RectTransform_Image_Container DaySelect7 { get { return m_DaySelect7; } }

        /// <summary>
        /// Reward tips panel, moved to the tapped box and shown while the touch mask is up.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_rewardTips;
        public RectTransform_Container rewardTips { get { return m_rewardTips; } }

        /// <summary>
        /// Item node holder with the same pooling as the task row holder: reuse of live queued
        /// nodes first, cloning only when the queue is empty, and placement right after the
        /// template.
        /// </summary>
        [Serializable]
        public class RectTransform_SevenDailyQuestsUI_itemNode_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            private SevenDailyQuestsUI_itemNode m_itemNode;
            public SevenDailyQuestsUI_itemNode itemNode { get { return m_itemNode; } }

            private Queue<SevenDailyQuestsUI_itemNode> mCachedInstances;
            public SevenDailyQuestsUI_itemNode GetInstance()
            {
                SevenDailyQuestsUI_itemNode instance = null;

                if (mCachedInstances != null)
                {
                    while (instance == null || instance.Equals(null))
                    {
                        if (!(mCachedInstances.Count > 0))
                            break;

                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = Instantiate(m_itemNode);
                }

                Transform src = m_itemNode.transform;
                Transform dest = instance.transform;

                dest.SetParent(src.parent);
                dest.localPosition = src.localPosition;
                dest.localRotation = src.localRotation;
                dest.localScale = src.localScale;
                dest.SetSiblingIndex(src.GetSiblingIndex() + 1);

                return instance;
            }

            public bool CacheInstance(SevenDailyQuestsUI_itemNode instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<SevenDailyQuestsUI_itemNode>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Like the task version, this hides the template holder too; ShowBoxReward has already
            /// hidden it just before.
            /// </summary>
            public void CacheInstanceList(List<SevenDailyQuestsUI_itemNode> instanceList)
            {
                this.gameObject.SetActive(false);

                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }
        }
        /// <summary>
        /// Pool for the reward tips items, used only by ShowBoxReward.
        /// </summary>
        [SerializeField]
        private RectTransform_SevenDailyQuestsUI_itemNode_Container m_itemNode;
        public RectTransform_SevenDailyQuestsUI_itemNode_Container itemNode { get { return m_itemNode; } }


        /// <summary>
        /// Mask shown behind the reward tips; tapping it runs OnBtnTouchMask.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_touchMask;
        public RectTransform_Button_Image_Container btn_touchMask { get { return m_btn_touchMask; } }

        #endregion UiNode
    }
}
