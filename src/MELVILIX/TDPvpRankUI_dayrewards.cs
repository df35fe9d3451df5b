/*
 * Shows one daily quest row: the quest text, a received mark, a claimable highlight and a reward
 * icon. RefreshUi fills these from the quest config looked up by the DTO's ID and creates the icon
 * node only once. Clicking the icon claims the reward through the season manager when the quest is
 * finished, and otherwise opens the item details.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 这是一个自动产生的类,详见DYBaseUI
    /// </summary>
    public class TDPvpRankUI_dayrewards : DYBaseUI
    {
        private DYTowerPvpQuestItem m_QuestItemDto;
        private ItemIconNode m_IconNode;
        [SerializeField] private RectTransform_Image_Container m_received;
        [SerializeField] private RectTransform_Text_Container m_txt_quest;
        [SerializeField] private RectTransform_Container m_lightDT;
        [SerializeField] private RectTransform_Container m_texiao_lingqutishi;

        public void RefreshUi(DYTowerPvpQuestItem questItemDto)
        {
            // Kept so OnClickItem can read the quest's ID and state.
            m_QuestItemDto = questItemDto;
            var questConfig = Global.gApp.gGameData.TowerPvpQuest.Get(m_QuestItemDto.ID);
            m_txt_quest.text.text = Global.gApp.gFilterFactory.GetUnFinishTips(questConfig.condition, questConfig.title);
            // Get marks an already received reward, while Finished lights the row as ready to
            // claim; other states show neither.
            m_received.SetActive(m_QuestItemDto.State == TowerPvpQuestState.Get);
            m_lightDT.SetActive(m_QuestItemDto.State == TowerPvpQuestState.Finished);
            UiTools.AdaptParticlesLayer(m_texiao_lingqutishi.gameObject, 62); 
            // Built only on the first refresh, so later refreshes reuse it and do not bind the
            // click handler again. As first sibling it sits before the row's other children.
            if (m_IconNode == null)
            {
                m_IconNode = DYUIResCfg.GetItemIconNode(transform);
                m_IconNode.transform.SetAsFirstSibling();
                m_IconNode.SetOnClick(OnClickItem);
            }
            // The first two rewards entries are passed as a pair to the icon.
            m_IconNode.Init(questConfig.rewards[0], questConfig.rewards[1]);
            gameObject.SetActive(true);
            // Moves the row to the end of its parent's children, so rows follow the order of their
            // RefreshUi calls.
            transform.SetAsLastSibling();
        }
        
        private void OnClickItem()
        {
            // Every state except Finished, including already received, only shows item details.
            if (m_QuestItemDto.State != TowerPvpQuestState.Finished)
            {
                m_IconNode.ShowDetails();
            }
            else
            {
                Global.gApp.gSystemMgr.gTowerPvpSeasonMgr.ReceiveQuestRewards(m_QuestItemDto.ID);
            }
        }

        public RectTransform_Image_Container received
        {
            get { return m_received; }
        }

        public RectTransform_Text_Container txt_quest
        {
            get { return m_txt_quest; }
        }

        public RectTransform_Container lightDT
        {
            get { return m_lightDT; }
        }

        public RectTransform_Container texiao_lingqutishi
        {
            get { return m_texiao_lingqutishi; }
        }
        
        protected override void OnReleaseList()
        {
        }
    }
}
