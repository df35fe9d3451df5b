/*
 * Parts of the seven-day quest screen: a reward icon cell, a day tab and a quest row. The tab is a
 * plain class bound to existing child objects. It tracks whether its day is still locked, shows
 * its DayRed object when any quest of its day is in the Finished state, and on click asks the
 * owning screen to switch day. Each quest row reads its state from the seven-day quest manager and
 * toggles its progress bar, go, collect and completed visuals to match. Collecting a reward makes
 * the owning screen refresh before the reward popup opens.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using MELVILIX.DataMgr;
using UnityEngine.EventSystems;

namespace MELVILIX
{
    /// <summary>
    /// Item cell that builds its icon node under its own transform on first use and reuses it
    /// afterward.
    /// </summary>
    public class SevenDailyQuestsUI_itemNode : DYBaseResUI
    {
        private ItemIconNode iconNode;
        /// <summary>
        /// Fills the icon, shows the cell and moves it to the end, so cells appear in call order.
        /// </summary>
        public void OnInitUi(int itemId,double itemCount)
        {
            if (iconNode==null)
            {
                iconNode = DYUIResCfg.GetItemIconNode(transform);
            }
            iconNode.Init(itemId,itemCount);
            this.gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }
    }
    
    /// <summary>
    /// Not a component; it drives a tab object handed to OnInitUi, holding the children found there
    /// and the select marker.
    /// </summary>
    public class SevenDailyQuestsTabUI
    {
        private SevenDailyQuestsUI m_QuestsUI;
        private int m_Day;

        private GameObject m_DayRed;
        private GameObject m_DayLock;
        /// <summary>
        /// Set by UpdateLock; while true, the DayRed object stays hidden and clicks are refused.
        /// </summary>
        private bool m_LockState;
        private RectTransform m_UiTrfSelect;

        private DYSevenQuestMgr m_SevenQuestMgr;
        
        /// <summary>
        /// Looks up children named "DayRed" and "DayLock" under uiTrf, which must exist. It
        /// replaces every listener on the tab's Button with OnSelectTab, so repeated calls leave
        /// exactly one handler. The lock flag starts false until UpdateLock runs.
        /// </summary>
        public void OnInitUi(SevenDailyQuestsUI questsUI,int day, RectTransform uiTrf,RectTransform uiTrfSelect) 
        {
            m_SevenQuestMgr = Global.gApp.gSystemMgr.gSevenQuestMgr;
            m_LockState = false;
            m_QuestsUI = questsUI;
            m_Day = day;
            m_UiTrfSelect = uiTrfSelect;
            m_DayRed = uiTrf.Find("DayRed").gameObject;
            m_DayLock = uiTrf.Find("DayLock").gameObject;
            
            Button button = uiTrf.gameObject.GetComponent<Button>();
     
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(OnSelectTab);
        }
        
        
        /// <summary>
        /// Shows the select marker only on the tab whose day equals the given day.
        /// </summary>
        public void UpdateCurSelect(int cueSelect)
        {
            m_UiTrfSelect.gameObject.SetActive(cueSelect == m_Day);
        }

        /// <summary>
        /// Reads m_LockState, so call UpdateLock first. DayRed shows when at least one quest listed
        /// for this day is Finished, and the loop stops at the first such quest. The day must be a
        /// key of SevenDayQuestsByDay.
        /// </summary>
        public void UpdateRed()
        {
            var show = false;
            if (m_LockState)
            {
                m_DayRed.gameObject.SetActive(show);
                return;
            }
            List<DYSevenDayQuestsItem> equestsList = Global.gApp.gGameData.SevenDayQuestsByDay[m_Day];
            for (var i = 0; i < equestsList.Count; i++)
            {
                var questsIem = equestsList[i];
                if (m_SevenQuestMgr.GetQuestItemState(questsIem.id) == SevenQuestState.Finished)
                {
                    show = true;
                    break;
                }
            }
            m_DayRed.gameObject.SetActive(show);
        }

        /// <summary>
        /// A tab is locked when its day is later than the current day: with curDay 3, day 5 locks
        /// and day 3 does not.
        /// </summary>
        public void UpdateLock(int curDay)
        {
            m_LockState = curDay < m_Day;
            m_DayLock.gameObject.SetActive(m_LockState);
        }
        
        /// <summary>
        /// A locked tab broadcasts tip 8007 and does nothing else.
        /// </summary>
        private void OnSelectTab()
        {
            if (m_LockState)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 8007);
                return;
            }

            m_QuestsUI.UpdateSelectDay(m_Day);
        }
    }
    
    /// <summary>
    /// Quest row: OnInitUi binds it, FreshUi repaints it, and its two buttons jump to a page or
    /// collect the reward.
    /// </summary>
    public class SevenDailyQuestsUI_task:DYBaseResUI
    {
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


        public DYSevenDayQuestsItem QuestsItem;
        /// <summary>
        /// Cached state from the manager, rewritten by OnInitUi, UpdateState and FreshUi.
        /// </summary>
        public int QuestState;
        private SevenDailyQuestsUI m_QuestsUI;
        private DYSevenQuestMgr m_SevenQuestMgr;
        public void OnInitUi(SevenDailyQuestsUI questsUI, DYSevenDayQuestsItem questsItem)// 七日活动初始化
        {
            m_SevenQuestMgr = Global.gApp.gSystemMgr.gSevenQuestMgr;
            m_QuestsUI = questsUI;
            QuestsItem = questsItem;
            // Shows the row and moves it last, so rows follow call order.
            this.gameObject.SetActive(true);
            transform.SetAsLastSibling();
            QuestState = m_SevenQuestMgr.GetQuestItemState(questsItem.id);
            txt_questValue.text.text = questsItem.active.ToString();
            Title.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(QuestsItem.condition,questsItem.desc);
            // rewards[0] is the item ID and rewards[1] the raw amount for DropGoldCount; the icon
            // node is made once under the reward slot.
            if (m_ItemIconNode == null)
            {
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_RewardNode.rectTransform);
            }
            m_ItemIconNode.Init(QuestsItem.rewards[0],DYDropMgr.DropGoldCount(QuestsItem.rewards[0],QuestsItem.rewards[1]));
            m_ItemIconNode.SetShowDetails(true);
            FreshUi();
            // Removing before adding keeps one handler per button when a row is set up again.
            m_btn_go.button.onClick.RemoveListener(OnBtnGo);
            m_btn_go.button.onClick.AddListener(OnBtnGo);
            m_btn_collect.button.onClick.RemoveListener(OnBtnCollect);
            m_btn_collect.button.onClick.AddListener(OnBtnCollect);
        }
        
        private ItemIconNode m_ItemIconNode;
        [SerializeField]
        private RectTransform_Text_Container m_txt_questValue;

        public RectTransform_Text_Container txt_questValue { get { return m_txt_questValue; } }

        [SerializeField]
        private RectTransform_Text_Container m_Title;

        public RectTransform_Text_Container Title { get { return m_Title; } }

        [SerializeField]
        private RectTransform_Image_Container m_Progress;

        public RectTransform_Image_Container Progress { get { return m_Progress; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_Progresscontent;

        public RectTransform_Image_Container img_Progresscontent { get { return m_img_Progresscontent; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_Num;

        public RectTransform_Text_Container txt_Num { get { return m_txt_Num; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_contentFull;

        public RectTransform_Image_Container img_contentFull { get { return m_img_contentFull; } }

        [SerializeField]
        private RectTransform_Text_Container m_CompletedTxt;

        public RectTransform_Text_Container CompletedTxt { get { return m_CompletedTxt; } }

        [SerializeField]
        private RectTransform_Container m_ItemEffect;

        public RectTransform_Container ItemEffect { get { return m_ItemEffect; } }

        [SerializeField]
        private RectTransform_Image_Container m_Icon;

        public RectTransform_Image_Container Icon { get { return m_Icon; } }

        [SerializeField]
        private RectTransform_Container m_RewardNode;

        public RectTransform_Container RewardNode { get { return m_RewardNode; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_go;

        public RectTransform_Button_Image_Container btn_go { get { return m_btn_go; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_collect;

        public RectTransform_Button_Image_Container btn_collect { get { return m_btn_collect; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_closed;

        public RectTransform_Image_Container img_closed { get { return m_img_closed; } }

        [SerializeField]
        private RectTransform_Image_Container m_completedbg;

        public RectTransform_Image_Container completedbg { get { return m_completedbg; } }

        [SerializeField]
        private RectTransform_Image_Container m_completed;

        public RectTransform_Image_Container completed { get { return m_completed; } }
        /// <summary>
        /// Condition buffer passed to GenerateQuestRenderInfo; FreshUi writes only slot 0, with the
        /// quest's current value.
        /// </summary>
        private float[] m_CurCondition = new float[5];
        /// <summary>
        /// Refreshes the cached state without touching any visuals; call FreshUi to repaint.
        /// </summary>
        public void UpdateState()
        {
            QuestState = m_SevenQuestMgr.GetQuestItemState(QuestsItem.id);
        }
        /// <summary>
        /// Rereads state and progress on every call. UnFinished shows the partial bar and the
        /// number; any other state shows the full bar and the completed text. Get shows the
        /// completed marks and Finished shows the collect button. An UnFinished quest shows the go
        /// button until SystemTaskIsEnd returns true, and the closed image after that.
        /// </summary>
        public void FreshUi()
        {
            var nowMills = DateTimeUtil.GetMills(DateTime.Now);
            QuestState = m_SevenQuestMgr.GetQuestItemState(QuestsItem.id);
            m_img_Progresscontent.gameObject.SetActive(QuestState == SevenQuestState.UnFinished);
            m_txt_Num.gameObject.SetActive(QuestState == SevenQuestState.UnFinished);
            m_img_contentFull.gameObject.SetActive(QuestState != SevenQuestState.UnFinished);
            m_CompletedTxt.gameObject.SetActive(QuestState != SevenQuestState.UnFinished);
            
            var questDto = m_SevenQuestMgr.GetQuestItemDTOById(QuestsItem.id);
            
            m_CurCondition[0] = (float)questDto.Cur;
            var question = Global.gApp.gFilterFactory.GenerateQuestRenderInfo(QuestsItem.condition, m_CurCondition);
            
            // The bar's fill amount is taken straight from the render info built from the
            // condition and slot 0.
            m_img_Progresscontent.image.fillAmount = (float)question.GetProgress();
            m_txt_Num.text.text = question.GetProgressStr();
            m_completed.gameObject.SetActive(QuestState==SevenQuestState.Get);
            m_completedbg.gameObject.SetActive(QuestState==SevenQuestState.Get);
            m_img_closed.gameObject.SetActive(QuestState==SevenQuestState.UnFinished && m_SevenQuestMgr.SystemTaskIsEnd());
            m_btn_go.gameObject.SetActive(QuestState==SevenQuestState.UnFinished && !m_SevenQuestMgr.SystemTaskIsEnd());
            m_btn_collect.gameObject.SetActive(QuestState==SevenQuestState.Finished);
        }

        /// <summary>
        /// Jumps to the quest's configured page ID, passing true.
        /// </summary>
        private void OnBtnGo()
        {
            Global.gApp.gSystemMgr.DirectTo( QuestsItem.jumpPageID,true);
        }

        /// <summary>
        /// A null reward from the manager stops here, with no refresh and no popup. Otherwise the
        /// owning screen is refreshed first, then the reward popup opens.
        /// </summary>
        private void OnBtnCollect()
        {
            var itemDTO = m_SevenQuestMgr.GetQuestItemReward(QuestsItem.id);
            if (itemDTO == null)
            {
                return;
            }
            
            m_QuestsUI.FreshUi();
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
            ui.ShowReward(itemDTO,2006);
        }
    }
}
