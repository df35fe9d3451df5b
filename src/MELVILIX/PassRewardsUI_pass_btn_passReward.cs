/*
 * One reward slot on a pass row, bound to a pass and a reward index. OnInit creates the item icon
 * under m_item and routes its clicks to OnClickReward. UpdateView reads the index's pair from
 * timeRewards: the time at 2*index and the reward id at 2*index+1. It then shows the minutes text,
 * the locked, claimable or claimed visuals, and the reward item. Clicking a claimable slot claims
 * it, opens the common reward popup and refreshes this slot; clicking any other slot only opens
 * the item detail.
 */
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.Events;
namespace MELVILIX
{
    public class PassRewardsUI_pass_btn_passReward : DYBaseResUI
    {
        /// <summary>
        /// The icon node is created once in OnInit, and every UpdateView re-initializes it with the
        /// current reward.
        /// </summary>
        private ItemIconNode _itemIcon;
        protected override void OnInit()
        {
            _itemIcon = DYUIResCfg.GetItemIconNode(m_item.rectTransform);
            _itemIcon.transform.SetAsFirstSibling();//上下层级不同
            _itemIcon.SetOnClick(OnClickReward);
        }

        /// <summary>
        /// mTabPass and mRewardIndex are set together by OnShow and must both be set before
        /// UpdateView or a click runs.
        /// </summary>
        private DYPassItem mTabPass;
        private int mRewardIndex;

        public void OnShow(DYPassItem passTab,int index)
        {
            this.mTabPass       = passTab;
            this.mRewardIndex   = index;
            UpdateView();
        }
        private void UpdateView()
        {
            // The odd slot of the pair is the reward id. It is combined with the pass id to look
            // up the per-pass claim state.
            DYPassRewardsItemDTO passRewardsItemDTO =
                Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(mTabPass.id, mTabPass.timeRewards[mRewardIndex*2+1]);
            
            // The even slot is divided by 60 with integer division, so 300 gives 5 and 90 gives 1.
            int mins = mTabPass.timeRewards[mRewardIndex * 2] / 60;
            
            Extension.SetTips(m_txt_times.text,1076,mins);

            if (passRewardsItemDTO.state == (int) DYPassRewardsState.Lock)           //锁住
            {
                m_lightDT.gameObject.SetActive(false);
                m_img_received.gameObject.SetActive(false);
                m_img_duihao.gameObject.SetActive(false);
            }
            else if (passRewardsItemDTO.state == (int) DYPassRewardsState.UnClaim)   //可领取
            {
                m_lightDT.gameObject.SetActive(true);
                m_img_received.gameObject.SetActive(false);
                m_img_duihao.gameObject.SetActive(false);
            }
            else                                                                     //已领取
            {
                m_lightDT.gameObject.SetActive(false);
                img_received.gameObject.SetActive(true);
                m_img_duihao.gameObject.SetActive(true);
            }
            // The red-point marker appears only for a claimable reward, the same case in which the
            // highlight is shown.
            m_img_RP_item.gameObject.SetActive(passRewardsItemDTO.state == (int)DYPassRewardsState.UnClaim);

            var passRewardsItem = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItem(mTabPass.timeRewards[mRewardIndex * 2 + 1]);
            // content[0] is the item type and content[1] is the base amount. DropGoldCount also
            // takes the pass id to compute the displayed count.
            int itemType = passRewardsItem.content[0];
            double count = DYDropMgr.DropGoldCount(itemType, passRewardsItem.content[1],mTabPass.id);
            _itemIcon.Init(itemType, count);
        }

        private void OnClickReward()
        {
            // 1.没有领取过
            // 领取奖励
            int passId       = mTabPass.id;
            int timeRewardId = mTabPass.timeRewards[mRewardIndex * 2 + 1];
            var passRewardsItemDto = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(passId, timeRewardId);
            
            DYPassRewardsItem passRewardsItem = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItem(timeRewardId);
            if (passRewardsItemDto.state == (int)DYPassRewardsState.UnClaim)
            {
                // The claim call takes the reward index, while the state lookups above use the
                // reward id from the odd slot.
                var dyItemDtos = Global.gApp.gSystemMgr.gPassRewardsMgr.ReceiveRewardVB(passId, mRewardIndex);
                var earnUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                if (earnUI != null)
                {
                    earnUI.ShowReward(dyItemDtos, null, DYBehaviorTypeConstVal.PASS_REWARDS);
                } 
                // Only this slot is refreshed after claiming, and other slots keep their current
                // display.
                UpdateView();
            }
            else
            {
                // Locked and claimed slots only open an item detail view. The amount here comes
                // from DropGoldCount without the pass id.
                int type = passRewardsItem.content[0];
                double count = DYDropMgr.DropGoldCount(type, passRewardsItem.content[1]);
                UiTools.ShowItemDetail(type,count);
            }
        }

        #region UI Element Declaration

        [SerializeField]
        private RectTransform_Container m_item;
        public RectTransform_Container item
        { get { return m_item; } }

        [SerializeField]
        private RectTransform_Image_Container m_lightDT;
        public RectTransform_Image_Container lightDT
        { get { return m_lightDT; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_received;
        public RectTransform_Image_Container img_received
        { get { return m_img_received; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_duihao;
        public RectTransform_Image_Container img_duihao
        { get { return m_img_duihao; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_times;
        public RectTransform_Text_Container txt_times
        { get { return m_txt_times; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_RP_item;
        public RectTransform_Image_Container img_RP_item
        { get { return m_img_RP_item; } }
        #endregion
    }
}
