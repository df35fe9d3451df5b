/*
 * Shows one reward box on the daily quests screen. Init binds the box to a DYQuestsRewardsItem and
 * its parent DailyQuestsUI and builds or reuses an item icon. RefreshState then reads the box
 * state from the quests manager to toggle the glow, the collected mark and the tween animations. A
 * click claims the box when the manager allows it, shows the claimed items and asks the parent to
 * refresh its red dots; otherwise it opens the item description. The nested serializable
 * containers group a GameObject, its RectTransform and an optional Text, Image or Button assigned
 * in the inspector.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;


namespace MELVILIX
{
    public class DailyQuestsUI_Box : DYBaseResUI
    {
        private DYQuestsRewardsItem m_QuestsRewardsItem;
        /// <summary>
        /// Compared against QuestState.CanGet and QuestState.EndGet in RefreshState and RefreshAni.
        /// </summary>
        private int m_State; //当前奖励状态  0不可领 1可领 2已领

        /// <summary>
        /// Parent screen, notified through RefreshRed after a claim.
        /// </summary>
        private DailyQuestsUI m_DailyQuestsUI;

        /// <summary>
        /// Created on the first Init and reused afterwards, so initializing the same box again adds
        /// no second icon.
        /// </summary>
        private ItemIconNode m_ItemIconNode;
        public void Init(DYQuestsRewardsItem questsRewardsItem, DailyQuestsUI dailyQuestsUI)
        {
            m_QuestsRewardsItem = questsRewardsItem;
            m_DailyQuestsUI = dailyQuestsUI;
            if (m_ItemIconNode == null)
            {
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_rewardNode.rectTransform);
            }
            
            // rewards[0] is the item id and rewards[1] the amount, converted by DropGoldCount. The
            // description popup uses the same pair and the same conversion.
            m_ItemIconNode.Init((int)m_QuestsRewardsItem.rewards[0],
                DataMgr.DYDropMgr.DropGoldCount((int)m_QuestsRewardsItem.rewards[0], m_QuestsRewardsItem.rewards[1]));
            // Removing before adding keeps exactly one OnClickReward listener, however often Init
            // runs.
            m_rewardNode.button.onClick.RemoveListener(OnClickReward);
            m_rewardNode.button.onClick.AddListener(OnClickReward);

            RefreshState();
        }

        /// <summary>
        /// 点击宝箱
        /// </summary>
        private void OnClickReward()
        {
            
            // The box is claimed only when the quests manager reports its reward available. The
            // dto from GetBoxItemReward is shown with tips id 2006, then this box's state and the
            // parent's red dot for this reward type are refreshed.
            if (Global.gApp.gSystemMgr.gQuestsMgr.HasGeBoxItemReward(m_QuestsRewardsItem.id))
            {
                DYItemDTO dto = Global.gApp.gSystemMgr.gQuestsMgr.GetBoxItemReward(m_QuestsRewardsItem);
                CommonGetItemUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                ui.ShowReward(dto, 2006);
                RefreshState();
                m_DailyQuestsUI.RefreshRed(m_QuestsRewardsItem.type);
            }
            else
            {
                // A box that can't be claimed just shows its reward's description, with the same
                // converted amount as the icon.
                ItemDescUI itemDescUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
                itemDescUI.ShowDes((int)(m_QuestsRewardsItem.rewards[0]), 
                    DataMgr.DYDropMgr.DropGoldCount((int)m_QuestsRewardsItem.rewards[0], m_QuestsRewardsItem.rewards[1]));
            }
        }

        /// <summary>
        /// 刷新状态
        /// </summary>
        public void RefreshState()
        {
            // State is read fresh from the manager on each call rather than tracked here, so
            // calling this after any outside change is enough to resync.
            m_State = Global.gApp.gSystemMgr.gQuestsMgr.GetQuestBoxState(m_QuestsRewardsItem.id);

            m_light_collect.gameObject.SetActive(m_State == QuestState.CanGet);
            m_box_collected.gameObject.SetActive(m_State == QuestState.EndGet);
            RefreshAni();
            // The label shows this box's target value.
            m_NumTxt.text.text = m_QuestsRewardsItem.target.ToString();
        }

        /// <summary>
        /// 刷新ani动画
        /// </summary>
        private void RefreshAni()
        {
            // Both the box and its glow may carry a DOTweenAnimation. A claimable box plays them;
            // every other state stops them.
            if (m_State == QuestState.CanGet)
            {
                var animation = m_rewardNode.gameObject.GetComponent<DOTweenAnimation>();
                PlayBoxAni(animation);
                animation = m_light_collect.gameObject.GetComponent<DOTweenAnimation>();
                PlayBoxAni(animation);
            }
            else
            {
                var animation = m_rewardNode.gameObject.GetComponent<DOTweenAnimation>();
                PauseBoxAni(animation);
                animation = m_light_collect.gameObject.GetComponent<DOTweenAnimation>();
                PauseBoxAni(animation);
            }
        }

        /// <summary>
        /// Restarting and then pausing rewinds the tween to its start and holds it there, so a box
        /// that is no longer claimable rests in its first pose. A missing component is skipped.
        /// </summary>
        private void PauseBoxAni(DOTweenAnimation animation)
        {

            if (animation != null)
            {
                animation.DORestart();
                animation.DOPause();
            }
        }

        /// <summary>
        /// Restarting first makes the animation run from its start on every refresh instead of
        /// resuming mid-way.
        /// </summary>
        private void PlayBoxAni(DOTweenAnimation animation)
        {
            if (animation != null)
            {
                animation.DORestart();
                animation.DOPlay();
            }
        }

        [SerializeField]
        RectTransform_Button_Image_Container m_rewardNode;

        [SerializeField]
        RectTransform_Container m_light_collect;

        [SerializeField]
        RectTransform_Image_Container m_box_collected;

        [SerializeField]
        RectTransform_Text_Container m_NumTxt;

        public RectTransform_Button_Image_Container rewardNode => m_rewardNode;
        public RectTransform_Container light_collect => m_light_collect;
        public RectTransform_Image_Container box_collected => m_box_collected;
        public RectTransform_Text_Container NumTxt => m_NumTxt;
        /// <summary>
        /// Inspector-assigned handle to a text object: its GameObject, RectTransform and Text,
        /// exposed read-only.
        /// </summary>
        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Text m_text;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Text text { get { return m_text; } }
        }
        /// <summary>
        /// Same pattern, holding an Image.
        /// </summary>
        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Image image { get { return m_image; } }
        }
        /// <summary>
        /// Same pattern, holding both a Button and its Image.
        /// </summary>
        [Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Button m_button;
            [SerializeField] private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
            public Image image { get { return m_image; } }
        }
        /// <summary>
        /// Same pattern with only the GameObject and RectTransform.
        /// </summary>
        [Serializable]
        public class RectTransform_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }
    }
}
