/*
 * One quest row, showing a quest's description, progress, reward icons and state-dependent
 * buttons. The owner calls InitOnce once per row and RefreshUI whenever it binds an item. The
 * collect button claims rewards through the manager, opens the shared item popup and calls back
 * with the day, so the owner can re-read states and re-sort. GetState exposes the state cached by
 * the last refresh for that sort.
 */
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class HeroDrawQuestUI_QuestUI : DYBaseResUI
    {
            
        [SerializeField] private RectTransform_Image_Container m_imgBG_completed;
        [SerializeField] private RectTransform_Text_Container m_LoginGame;
        [SerializeField] private RectTransform_Text_Container m_QuestInfoTxt;
        [SerializeField] private RectTransform_Image_Container m_progress_bg; 
        [SerializeField] private RectTransform_Image_Container m_passProgress;
        [SerializeField] private RectTransform_Text_Container m_passProgressText;
        [SerializeField] private RectTransform_Image_Container m_img_contentFull;
        [SerializeField] private RectTransform_Container m_RewardContent;  
        [SerializeField] private RectTransform_Button_Image_Container m_BtnCollect;
        [SerializeField] private RectTransform_Button_Image_Container m_BtnUndone;
        [SerializeField] private RectTransform_Image_Container m_completed;
        [SerializeField] private RectTransform_Image_Container m_completedbg;

        private Action<int> m_GetRewardCallBack;
        private DYHeroDrawQuestMgr m_HeroDrawQuestMgr;
        private DYHeroDrawQuestsItem m_DrawQuestsItem;
        private List<ItemIconNode> m_Rewards;
        /// <summary>
        /// Set only by RefreshState, so the value the owner sorts on reflects the last RefreshUI
        /// call.
        /// </summary>
        private int m_State;

        /// <summary>
        /// Removing each listener before adding it keeps a repeated call from registering OnCollect
        /// or OnGoOn twice. m_Rewards is created here, so RefreshUI relies on this having run
        /// first.
        /// </summary>
        public void InitOnce(Action<int> getRewardCallBack , DYHeroDrawQuestMgr heroDrawQuestMgr)
        {
            m_Rewards = new List<ItemIconNode>();
            m_GetRewardCallBack = getRewardCallBack;
            m_HeroDrawQuestMgr = heroDrawQuestMgr;
            m_BtnCollect.button.onClick.RemoveListener(OnCollect);
            m_BtnCollect.button.onClick.AddListener(OnCollect);
            m_BtnUndone.button.onClick.RemoveListener(OnGoOn);
            m_BtnUndone.button.onClick.AddListener(OnGoOn);
        }

        /// <summary>
        /// Claims the rewards for this quest's day and id. The popup opens only for a non-null,
        /// non-empty list, but the callback fires in every case so the owner re-reads states either
        /// way.
        /// </summary>
        private void OnCollect()
        {
            List<DYItemDTO> items = m_HeroDrawQuestMgr.GetRewards(m_DrawQuestsItem.day , m_DrawQuestsItem.id);
            if (items != null && items.Count > 0)
            {
                CommonGetItemUI win = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
                win.ShowReward(items , null , 2006);
            }
            m_GetRewardCallBack?.Invoke(m_DrawQuestsItem.day);
        }

        private void OnGoOn()
        {
            // Closes this quest window and the HeroDrawUI window together.
            Global.gApp.gUiMgr.CloseUI(DYUICfg.HeroDrawQuestUI);
            Global.gApp.gUiMgr.CloseUI(DYUICfg.HeroDrawUI);
        }
        /// <summary>
        /// Description, rewards and progress are reloaded only when a different item object is
        /// bound. Re-binding the same item only re-reads the state.
        /// </summary>
        public void RefreshUI(DYHeroDrawQuestsItem drawQuestsItem)
        {
            if (m_DrawQuestsItem == null || m_DrawQuestsItem != drawQuestsItem)
            {
                m_DrawQuestsItem = drawQuestsItem;
                m_QuestInfoTxt.text.text = m_HeroDrawQuestMgr.GetQuestDesString(m_DrawQuestsItem);
                RefreshReward();
                RefreshProgress();
            }
            RefreshState();
        }

        /// <summary>
        /// First counts id/count pairs in award; for example, a length of 4 gives 2. The icon list
        /// is then grown from the pool, or its surplus is hidden from the end. Each pair is decoded
        /// as in the owner's locked-day rewards and written to the icon at its index, which is
        /// shown and moved last.
        /// </summary>
        private void RefreshReward()
        {
            int awardsCount = 0;
            for (int i = 0; i < m_DrawQuestsItem.award.Length; i+=2)
            {
                awardsCount++;
            }
            if (m_Rewards.Count > awardsCount)
            {
                awardsCount = m_Rewards.Count - awardsCount;
                for (int i = 0; i < awardsCount; i++)
                {
                    m_Rewards[m_Rewards.Count - 1 - i].gameObject.SetActive(false);
                }
            }
            else if (m_Rewards.Count < awardsCount)
            {
                awardsCount = awardsCount - m_Rewards.Count;
                for (int i = 0; i < awardsCount; i++)
                {
                    ItemIconNode contents = DYUIResCfg.GetItemIconNode(m_RewardContent.rectTransform);
                    contents.SetShowDetails(true);
                    m_Rewards.Add(contents);
                }
            }

            int index = 0;
            for (int i = 0; i < m_DrawQuestsItem.award.Length; i+=2)
            {
                if (index < m_Rewards.Count)
                {
                    int itemId = EZMath.IDFloatToInt(m_DrawQuestsItem.award[i]);
                    var count = DYDropMgr.DropGoldCount(itemId, (double)m_DrawQuestsItem.award[i+1]);
                    m_Rewards[index].Init(itemId , count);
                    m_Rewards[index].gameObject.SetActive(true);
                    m_Rewards[index].transform.SetAsLastSibling();
                }
                index++;
            }
        }

        private void RefreshState()
        {
            // Reads the state by day and id, both passed as strings, and toggles widgets to match.
            // NONE shows the unfinished button and progress. CanGet shows progress, the completed
            // background, the full image and the collect button. EndGet shows only the two
            // completed marks.
            m_State = m_HeroDrawQuestMgr.GetState(m_DrawQuestsItem.day.ToString(), m_DrawQuestsItem.id.ToString());
            m_BtnUndone.gameObject.SetActive(m_State == HeroDrawQuestState.NONE);
            m_progress_bg.gameObject.SetActive(m_State == HeroDrawQuestState.NONE || m_State == HeroDrawQuestState.CanGet);
            m_imgBG_completed.gameObject.SetActive(m_State == HeroDrawQuestState.CanGet);
            m_BtnCollect.gameObject.SetActive(m_State == HeroDrawQuestState.CanGet);
            m_img_contentFull.gameObject.SetActive(m_State == HeroDrawQuestState.CanGet);
            m_completed.gameObject.SetActive(m_State == HeroDrawQuestState.EndGet);
            m_completedbg.gameObject.SetActive(m_State == HeroDrawQuestState.EndGet);
        }

        private void RefreshProgress()
        {
            // Both the fill amount and the label text come from the manager for the bound item.
            m_passProgress.image.fillAmount = m_HeroDrawQuestMgr.GetQuestProgressProportion(m_DrawQuestsItem);
            m_passProgressText.text.text = m_HeroDrawQuestMgr.GetQuestProgressStr(m_DrawQuestsItem);
        }

        public int GetState()
        {
            return m_State;
        }

        public RectTransform_Image_Container imgBG_completed => m_imgBG_completed;

        public RectTransform_Text_Container LoginGame => m_LoginGame;

        public RectTransform_Text_Container QuestInfoTxt => m_QuestInfoTxt;

        public RectTransform_Image_Container progress_bg => m_progress_bg;

        public RectTransform_Image_Container passProgress => m_passProgress;

        public RectTransform_Text_Container passProgressText => m_passProgressText;

        public RectTransform_Image_Container img_contentFull => m_img_contentFull;

        public RectTransform_Container RewardContent => m_RewardContent;

        public RectTransform_Button_Image_Container BtnCollect => m_BtnCollect;

        public RectTransform_Button_Image_Container BtnUndone => m_BtnUndone;

        public RectTransform_Image_Container completed => m_completed;

        public RectTransform_Image_Container completedbg => m_completedbg;
    }
}
