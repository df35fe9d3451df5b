/*
 * Shows one milestone box on the draw-pool progress bar: its required count, its reward icon, and
 * a state read from the manager by RewardInfo.Count. The code treats that state as 1 = claimable
 * (light on, click claims), 2 = collected (collected marker) and 0 (a quality effect for rank 2
 * and up). Init must run first, because RefreshState and OnClick use the icon node and RewardInfo
 * that Init sets.
 */
using UnityEngine;
using MELVILIX;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class RobotUpPoolNode_Box : DYBaseResUI
    {
        /// <summary>
        /// Set by Init. Its Count is the threshold used for state lookups and, in the parent panel,
        /// for the box's x position.
        /// </summary>
        public ActivityRobotPoolRewardInfo RewardInfo;
        private ItemIconNode m_ItemIconNode;
        public void Init(ActivityRobotPoolRewardInfo rewardInfo)
        {
            RewardInfo = rewardInfo;
            m_valueTxt.SetText(RewardInfo.Count);
            m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_RewardNode.rectTransform);
            m_ItemIconNode.Init(RewardInfo.ItemID, RewardInfo.ItemCount);
            m_ItemIconNode.SetOnClick(OnClick);
            RefreshState();
            // Includes inactive children, so every ActivityButton in the box is bound to the
            // activity currently active.
            var activityButtons = gameObject.GetComponentsInChildren<ActivityButton>(true);
            foreach (var activityButton in activityButtons)
            {
                activityButton.InitListener(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.NowActiveId);
            }
            
        }

        /// <summary>
        /// When the state is 1 it claims through GetRobotReward and shows the items, with 2006
        /// passed to ShowReward, then refreshes the box. A null item list shows nothing but still
        /// skips the details view. In any other state the click opens the item details.
        /// </summary>
        private void OnClick()
        {
            if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetRewardState(RewardInfo.Count) == 1)
            {
                var itemData = Global.gApp.gGameData.ItemDataN.Get(RewardInfo.ItemCount);
                var itemList = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetRobotReward(RewardInfo);
                if (itemList != null)
                {
                    var commonGetItemUI =
                        Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    commonGetItemUI.ShowReward(itemList, null, 2006);
                    RefreshState();
                }
                return;
            }
            m_ItemIconNode.ShowDetails();
        }

        public void RefreshState()
        {
            // The light is on only while the reward is claimable (state 1).
            m_light.SetActive(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetRewardState(RewardInfo.Count) == 1);
            //根据质量显示特效
            if (m_ItemIconNode.ItemItem.rank >= 2 && Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetRewardState(RewardInfo.Count) == 0)
            {
                // The quality effect shows only for rank 2 or above while the state is 0; a
                // missing effect child is skipped.
                if (TryGetEffect(out var effect))
                {
                    effect.gameObject.SetActive(true);
                }
            }
            else
            {
                // Every other case hides the effect if it exists.
                if (TryGetEffect(out var effect))
                {
                    effect.gameObject.SetActive(false);
                }
            }
            //设置特效层级
            UiTools.AdaptParticlesLayer(m_light.gameObject, DYUICfg.gUIInfo[DYUICfg.ShopUI].Order + 1, false);
            m_box_collected.SetActive(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetRewardState(RewardInfo.Count) == 2);
        }

        /// <summary>
        /// Looks for a child of the reward node whose name is the prefix plus the item's base
        /// quality; no such child returns false.
        /// </summary>
        private bool TryGetEffect(out Transform effect)
        {
            effect = m_RewardNode.rectTransform.Find("texiaopinzhi" + m_ItemIconNode.ItemItem.GetBaseQuality());
            return effect != null;
        }

        public RectTransform_Text_Container valueTxt => m_valueTxt;
        public RectTransform_Container light => m_light;
        public RectTransform_Container texiao_lingqutishi => m_texiao_lingqutishi;
        public RectTransform_Container RewardNode => m_RewardNode;
        public RectTransform_Image_Container box_collected => m_box_collected;
        #region  Header Begin
        #region  Footer Begin
        [SerializeField]
        private RectTransform_Text_Container m_valueTxt;
        [SerializeField]
        private RectTransform_Container m_light;
        [SerializeField]
        private RectTransform_Container m_texiao_lingqutishi;
        [SerializeField]
        private RectTransform_Container m_RewardNode;
        [SerializeField]
        private RectTransform_Image_Container m_box_collected;
        #endregion  Footer End
        #endregion  Header End
    }
}
