/*
 * One quest row in the activity window. InitUI binds it to a quest entry, rebuilds its reward
 * icons and wires the go and collect buttons. RefreshAll writes the title, progress text and fill,
 * then picks which widgets show based on the quest state. Collecting a reward may move the row on
 * to the next quest in the chain, after which the owner's sort callback reorders the rows by
 * GetSortWeight.
 */
using MELVILIX.DataMgr;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MELVILIX
{
    public class QuestChangeUI_task : DYBaseResUI
    {
        private DYEvent_QuestListItem m_QuestListItem;
        /// <summary>
        /// Icon nodes under rewardNode for the current quest; destroyed and rebuilt whenever the
        /// row moves to another quest.
        /// </summary>
        private List<ItemIconNode> m_Rewards;
        private Action m_SortAction;

        [SerializeField]
        private RectTransform_Image_Container m_rewardNode;
        public RectTransform_Image_Container rewardNode => m_rewardNode;
        [SerializeField]
        private RectTransform_Text_Container m_Title;
        public RectTransform_Text_Container Title => m_Title;
        [SerializeField]
        private RectTransform_Image_Container m_Progress;
        public RectTransform_Image_Container Progress => m_Progress;
        [SerializeField]
        private RectTransform_Image_Container m_img_Progresscontent;
        public RectTransform_Image_Container img_Progresscontent => m_img_Progresscontent;
        [SerializeField]
        private RectTransform_Image_Container m_img_contentFull;
        public RectTransform_Image_Container img_contentFull => m_img_contentFull;
        [SerializeField]
        private RectTransform_Text_Container m_txt_Num;
        public RectTransform_Text_Container txt_Num => m_txt_Num;
        [SerializeField]
        private RectTransform_Text_Container m_CompletedTxt;
        public RectTransform_Text_Container CompletedTxt => m_CompletedTxt;
        [SerializeField]
        private RectTransform_Image_Container m_completed;
        public RectTransform_Image_Container completed => m_completed;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_go;
        public RectTransform_Button_Image_Container btn_go => m_btn_go;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_collect;
        public RectTransform_Button_Image_Container btn_collect => m_btn_collect;
        [SerializeField]
        private RectTransform_Image_Container m_img_mask;
        public RectTransform_Image_Container img_mask => m_img_mask;

        public void InitUI(DYEvent_QuestListItem questListItem, Action sortAction)
        {
            InitData(questListItem);
            m_SortAction = sortAction;
            // Listeners are removed before being added, so re-initializing a pooled row leaves one
            // of each.
            m_btn_go.button.onClick.RemoveListener(OnClickGo);
            m_btn_go.button.onClick.AddListener(OnClickGo);
            m_btn_collect.button.onClick.RemoveListener(OnClickCollect);
            m_btn_collect.button.onClick.AddListener(OnClickCollect);
        }

        public void RefreshAll()
        {
            m_Title.SetText(Global.gApp.gSystemMgr.gActivityQuestMgr.GetQuestDesString(m_QuestListItem));
            m_txt_Num.SetText(Global.gApp.gSystemMgr.gActivityQuestMgr.GetCurString(m_QuestListItem));
            // Unity clamps fillAmount to 0..1, so the manager's proportion sets how full the bar
            // looks.
            m_img_Progresscontent.image.fillAmount = Global.gApp.gSystemMgr.gActivityQuestMgr.GetCurProportion(m_QuestListItem);

            RefreshState();
        }
        private void InitData(DYEvent_QuestListItem questListItem)
        {
            // The first call creates the list; later calls destroy the old reward icons so the
            // next quest's rewards replace them instead of adding to them.
            if (m_Rewards == null)
            {
                m_Rewards = new List<ItemIconNode>();
            }
            else
            {
                for (int i = 0; i < m_Rewards.Count; i++)
                {
                    Destroy(m_Rewards[i].gameObject);
                }
                m_Rewards.Clear();
            }

            m_QuestListItem = questListItem;

            //设置奖励
            for (int i = 0; i < questListItem.rewards.Length; i += 2)
            {
                // rewards is a flat list of item ID and count pairs read two at a time: {101, 5,
                // 202, 1} gives two icons, item 101 with 5 and item 202 with 1, each count first
                // passed through DropGoldCount.
                int itemId = questListItem.rewards[i];
                int cnt = questListItem.rewards[i + 1];

                ItemIconNode node = DYUIResCfg.GetItemIconNode(m_rewardNode.rectTransform);
                node.Init(itemId, DYDropMgr.DropGoldCount(itemId, cnt));
                node.SetShowDetails(true);
                m_Rewards.Add(node);
            }

            // Writes text and state for the quest just bound.
            RefreshAll();
        }
        void OnClickGo()
        {
            // A jumpPageID of 0 means the row has no destination, so the click does nothing.
            if (m_QuestListItem.jumpPageID != 0)
            {
                Global.gApp.gSystemMgr.DirectTo(m_QuestListItem.jumpPageID);
            }
        }

        void OnClickCollect()
        {
            // Acts only when HasGetQuestReward is true for this quest.
            if (Global.gApp.gSystemMgr.gActivityQuestMgr.HasGetQuestReward(m_QuestListItem))
            {
                List<DYItemDTO> itemlist;
                DYEvent_QuestListItem nextItem;
                // Claims the reward; nextItem is the follow-up quest when the manager returns one.
                itemlist = Global.gApp.gSystemMgr.gActivityQuestMgr.GetQuestReward(m_QuestListItem, out nextItem);
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                // Shows the claimed items in the shared reward popup with no close callback and
                // the value 2006.
                ui.ShowReward(itemlist, null, 2006);
                // With a follow-up quest the row is rebuilt for it, rewards included; otherwise it
                // only refreshes in place.
                if (nextItem != null)
                {
                    RefreshData(nextItem);
                }
                else
                {
                    RefreshAll();
                }

                // Lets the owning window re-sort, since this row's state and so its weight have
                // just changed.
                m_SortAction?.Invoke();
            }
        }

        void RefreshState()
        {
            // State 0 shows the go button, progress fill and count; state 1 shows the count, full
            // bar and collect button; state 2 shows only the completed mark and hides the whole
            // progress bar.
            int state = Global.gApp.gSystemMgr.gActivityQuestMgr.GetQuestState(m_QuestListItem);
            m_btn_go.gameObject.SetActive(state == 0);
            m_img_Progresscontent.gameObject.SetActive(state == 0);
            m_txt_Num.gameObject.SetActive(state == 0 || state == 1);
            m_img_contentFull.gameObject.SetActive(state == 1);
            m_btn_collect.gameObject.SetActive(state == 1);
            m_completed.gameObject.SetActive(state == 2);
            m_Progress.gameObject.SetActive(!(state == 2));
            // When CheckInvalid is true the mask covers only completed rows; otherwise it covers
            // every row that is not claimable, that is states 0 and 2.
            if(Global.gApp.gSystemMgr.gActivityQuestMgr.CheckInvalid())
            {
                m_img_mask.gameObject.SetActive(state == 2);
            }
            else
            {
                m_img_mask.SetActive(state != 1);
            }
            
        }

        void RefreshData(DYEvent_QuestListItem postQuestItem)
        {
            InitData(postQuestItem);
        }

        /// <summary>
        /// Maps state to a weight for the descending sort: claimable 1 becomes 2, unfinished 0
        /// becomes 1, completed 2 becomes 0, so claimable rows come first and completed rows last.
        /// </summary>
        public int GetSortWeight()
        {
            //可领取>未完成>已完成
            int state = Global.gApp.gSystemMgr.gActivityQuestMgr.GetQuestState(m_QuestListItem);
            if(state == 2)
            {
                return 0;
            }
            return state + 1;
        }
    }
}
