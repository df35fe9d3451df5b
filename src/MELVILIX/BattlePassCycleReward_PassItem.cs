/*
 * Draws one level of a cycle reward list with a free and a paid reward icon, and turns taps on
 * those icons into claims. OnInit must run first: it stores the shared DYBiweeklyTokenMgr and the
 * owning BattlePassCycleReward, builds both icons from the cycle's reward group at RewardIndex,
 * wires the buttons and calls RefreshUI. A tap either opens the icon's details, broadcasts a tip,
 * or goes through OnFreeBtn or OnPaidBtn to ReceiveCycleReward, after which the owner's RefreshUI
 * redraws the list.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
namespace MELVILIX
{
    public class BattlePassCycleReward_PassItem : DYBaseResUI
    {
        /// <summary>
        /// Zero-based position of this entry in the cycle's reward and condition arrays; the shown
        /// level number is RewardIndex + 1.
        /// </summary>
        public int RewardIndex { get; private set; }

        private BattlePassCycleReward m_PassCycleRewardUi;
        private DYBiweeklyTokenMgr m_BiweeklyTokenMgr;

        private ItemIconNode m_PaidItemIconNode;
        private ItemIconNode m_FreeItemIconNode;

        public void OnInit(BattlePassCycleReward passCycleRewardUi, DYBiweeklyTokenMgr biweeklyTokenMgr, int rewardIndex)
        {
            m_BiweeklyTokenMgr = biweeklyTokenMgr;
            m_PassCycleRewardUi = passCycleRewardUi;
            RewardIndex = rewardIndex;

            // Both reward arrays of the group are indexed by the same RewardIndex, so index 2
            // pulls freeReward[2] and paidReward[2]; in each reward row Reward[0] is the item id
            // and Reward[1] the amount passed through DYDropMgr.DropGoldCount to get the displayed
            // count.
            DYFF_BattlePassCycleItem curCfgData = m_BiweeklyTokenMgr.GetCycleCfgData();
            DYFF_BattlePassCycleRewardGroupItem rewardGroup = m_BiweeklyTokenMgr.GetCycleRewardGroup();
            DYFF_BattlePassCycleRewardItem freeCfg = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.freeReward[rewardIndex]);
            DYFF_BattlePassCycleRewardItem paidCfg = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.paidReward[rewardIndex]);

            m_PaidItemIconNode = CreateItemNode(true, ItemNodePaid.rectTransform, paidCfg.Reward[0], DYDropMgr.DropGoldCount(paidCfg.Reward[0], (double)paidCfg.Reward[1]));
            m_FreeItemIconNode = CreateItemNode(true, m_ItemNodeFree.rectTransform, freeCfg.Reward[0], DYDropMgr.DropGoldCount(freeCfg.Reward[0], (double)freeCfg.Reward[1]));
            // Shows the one-based level: RewardIndex 0 displays "1".
            PassText.text.text = (rewardIndex + 1).ToString();

            // Listeners are cleared before adding so calling OnInit again on the same entry does
            // not stack handlers that each run per tap.
            ItemNodePaid.button.onClick.RemoveAllListeners();
            ItemNodePaid.button.onClick.AddListener(OnItemNodePaid);

            m_ItemNodeFree.button.onClick.RemoveAllListeners();
            m_ItemNodeFree.button.onClick.AddListener(OnItemNodeFree);
            // texiao is shown only for levels whose keyNode entry in the cycle config is 1.
            texiao.gameObject.SetActive(curCfgData.keyNode[rewardIndex] == 1);
            RefreshUI(false);

            // Moving the entry to the end of its parent's children leaves entries in the order
            // OnInit was called on them.
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// isUnLock only switches saoguang; the backgrounds depend on the manager's current level
        /// alone, and exactly one of bglock, bgunlock and bgnow ends up active. With current level
        /// 3, RewardIndex 1 (level 2) gets bgunlock, RewardIndex 2 gets bgnow and RewardIndex 3
        /// gets bglock.
        /// </summary>
        public void RefreshUI(bool isUnLock)
        {
            if (isUnLock)
            {
                m_saoguang.gameObject.SetActive(true);
            }
            else
            {
                m_saoguang.gameObject.SetActive(false);
            }

            int curLevel = m_BiweeklyTokenMgr.GetCurLevel();
            //剩余奖项未解锁
            int curIndex = RewardIndex + 1;
            bglock.gameObject.SetActive(curLevel < curIndex);
            //已经解锁
            bgunlock.gameObject.SetActive(curLevel > curIndex && curLevel != curIndex);
            //你正处于改等级
            bgnow.gameObject.SetActive(curLevel == curIndex);
        }

        //付费领取
        private void OnPaidBtn()
        {
            // An already claimed paid index returns silently, and without the bought token
            // (IsBuyToken not 1) tip 1153 is broadcast instead of claiming. ReceiveCycleReward
            // gets false here for the paid track and true in OnFreeBtn; only a true result
            // triggers the owner's refresh.
            if (m_BiweeklyTokenMgr.GetLocalData().TokenReceives.Contains(RewardIndex))
            {
                return;
            }

            //付费购买
            if (m_BiweeklyTokenMgr.GetLocalData().IsBuyToken != 1)
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1153);
                return;
            }

            if (m_BiweeklyTokenMgr.ReceiveCycleReward(false, RewardIndex))
            {
                m_PassCycleRewardUi.RefreshUI(false);
            }
        }

        //免费领取
        private void OnFreeBtn()
        {
            // Same as OnPaidBtn without the token check: a claimed free index returns, otherwise
            // the manager claims and a true result refreshes the whole list.
            if (m_BiweeklyTokenMgr.GetLocalData().FreeReceives.Contains(RewardIndex))
            {
                return;
            }

            if (m_BiweeklyTokenMgr.ReceiveCycleReward(true, RewardIndex))
            {
                m_PassCycleRewardUi.RefreshUI(false);
            }
        }

        /// <summary>
        /// Tap handler for the free icon: it opens the item details while the reward is claimed or
        /// BattleCumulativeTime is below condition[RewardIndex], and claims only otherwise. With
        /// condition 600 and 450 accumulated the tap shows details; at 600 it calls OnFreeBtn.
        /// </summary>
        private void OnItemNodeFree()
        {

            DYFF_BattlePassCycleItem curCfgData = m_BiweeklyTokenMgr.GetCycleCfgData();
            DYFF_BattlePassCycleRewardGroupItem rewardGroup = m_BiweeklyTokenMgr.GetCycleRewardGroup();
            DYFF_BattlePassCycleRewardItem freeCfg = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.freeReward[RewardIndex]);
            if (m_BiweeklyTokenMgr.GetLocalData().FreeReceives.Contains(RewardIndex))
            {
                ShowItemTips(m_FreeItemIconNode);
                return;
            }

            if (m_BiweeklyTokenMgr.GetLocalData().BattleCumulativeTime < curCfgData.condition[RewardIndex])
            {
                ShowItemTips(m_FreeItemIconNode);
                return;
            }
            OnFreeBtn();
        }

        /// <summary>
        /// Same gating as OnItemNodeFree for the paid icon, with a purchase check last: claimed or
        /// short of the condition shows details, a met condition without the token shows tip 1153,
        /// and only then OnPaidBtn runs, repeating its own checks.
        /// </summary>
        private void OnItemNodePaid()
        {
            DYFF_BattlePassCycleItem curCfgData = m_BiweeklyTokenMgr.GetCycleCfgData();
            DYFF_BattlePassCycleRewardGroupItem rewardGroup = m_BiweeklyTokenMgr.GetCycleRewardGroup();
            DYFF_BattlePassCycleRewardItem freeCfg = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.paidReward[RewardIndex]);
            if (m_BiweeklyTokenMgr.GetLocalData().TokenReceives.Contains(RewardIndex))
            {
                ShowItemTips(m_PaidItemIconNode);
                return;
            }

            if (m_BiweeklyTokenMgr.GetLocalData().BattleCumulativeTime < curCfgData.condition[RewardIndex])
            {
                ShowItemTips(m_PaidItemIconNode);
                return;
            }

            //付费领取中有个购买所有字段
            if (m_BiweeklyTokenMgr.GetLocalData().IsBuyToken != 1)
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1153);
                return;
            }
            OnPaidBtn();
        }

        /// <summary>
        /// Gets an icon node under parent from DYUIResCfg, fills it with the reward id and count,
        /// and enables its background image only when isShowBg is true; OnInit passes true for both
        /// icons.
        /// </summary>
        private ItemIconNode CreateItemNode(bool isShowBg, RectTransform parent, int rewardId, double rewardCount)
        {
            var itemIconNode = DYUIResCfg.GetItemIconNode(parent);
            itemIconNode.Init(rewardId, rewardCount);
            itemIconNode.ItemBg.image.enabled = isShowBg;
            return itemIconNode;
        }

        private void ShowItemTips(ItemIconNode itemIconNode)
        {
            itemIconNode.ShowDetails();
        }
        #region 脚本工具生成的代码

        /// <summary>
        /// These fields are bound in the Unity inspector and read through matching get-only
        /// properties.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container  m_bglock ;
        public RectTransform_Image_Container  bglock => m_bglock;

        [SerializeField]
        private RectTransform_Image_Container  m_bgunlock ;
        public RectTransform_Image_Container  bgunlock => m_bgunlock;

        [SerializeField]
        private RectTransform_Image_Container  m_bgnow ;
        public RectTransform_Image_Container  bgnow => m_bgnow;

        /// <summary>
        /// The free and paid nodes serve twice: their RectTransform parents the icon node and their
        /// Button receives the tap handler set in OnInit.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container  m_ItemNodeFree ;
        public RectTransform_Button_Image_Container  ItemNodeFree => m_ItemNodeFree;

        [SerializeField]
        private RectTransform_Button_Image_Container  m_ItemNodePaid ;
        public RectTransform_Button_Image_Container  ItemNodePaid => m_ItemNodePaid;

        [SerializeField]
        private RectTransform_Container  m_texiao ;
        public RectTransform_Container  texiao => m_texiao;

        [SerializeField]
        private RectTransform_Text_Container  m_PassText ;
        public RectTransform_Text_Container  PassText => m_PassText;

        [SerializeField]
        private RectTransform_Container m_saoguang;
        public RectTransform_Container saoguang => m_saoguang;
        



        /// <summary>
        /// Each serializable group lets one inspector slot carry a GameObject with its
        /// RectTransform and UI component.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject  m_GameObject;
            public GameObject  gameObject=>m_GameObject;
            [SerializeField]
            private RectTransform  m_rectTransform;
            public RectTransform  rectTransform=>m_rectTransform;
            [SerializeField]
            private Button  m_button;
            public Button  button=>m_button;
            [SerializeField]
            private Image  m_image;
            public Image  image=>m_image;
        }
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject  m_GameObject;
            public GameObject  gameObject=>m_GameObject;
            [SerializeField]
            private RectTransform  m_rectTransform;
            public RectTransform  rectTransform=>m_rectTransform;
        }
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject  m_GameObject;
            public GameObject  gameObject=>m_GameObject;
            [SerializeField]
            private RectTransform  m_rectTransform;
            public RectTransform  rectTransform=>m_rectTransform;
            [SerializeField]
            private Image  m_image;
            public Image  image=>m_image;
        }
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject  m_GameObject;
            public GameObject  gameObject=>m_GameObject;
            [SerializeField]
            private RectTransform  m_rectTransform;
            public RectTransform  rectTransform=>m_rectTransform;
            [SerializeField]
            private Text  m_text;
            public Text  text=>m_text;
        }
        #endregion
    }
}
