/*
 * Fills and drives the parachute reward popup. Init asks the parachute manager for the current
 * reward and closes at once if there is none. Otherwise it shows layout 2 when the reward is an
 * upgrade material for the equipped weapon, and layout 1 in all other cases. Claim buttons start
 * an ad, while close buttons either close directly for gold or open a confirmation panel. Every
 * close passes through TouchClose, which calls GetReward so CloseParachute learns whether an ad
 * succeeded; any rewards it returns are shown in CommonGetItemUI.
 */
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
using MELVILIX.SDK;

namespace MELVILIX
{
    public partial class FallRewardsUI : DYBaseUI
    {
        /// <summary>
        /// Reset in every Init and set only by the ad callback, so closing without a finished ad
        /// reports false to CloseParachute.
        /// </summary>
        private bool m_WatchSucceed;
        /// <summary>
        /// The rank entry for the equipped weapon's quality; Init sets it before HasWeaponNode
        /// reads its cost arrays.
        /// </summary>
        private DYWeaponRankItem m_CurRankItem;
        /// <summary>
        /// The even index of the reward id in the selected cost array; HasWeaponNode writes it only
        /// on a match, and InitNode2 reads it.
        /// </summary>
        private int m_CurRankItemIndex;

        /// <summary>
        /// Decides whether closing skips the confirmation panel and whether layout 1 shows the
        /// double label or the claim label.
        /// </summary>
        private bool m_RewardIsGold;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_WatchSucceed = false;
            DYItemDTO itemDTO = Global.gApp.gSystemMgr.gParachuteDataMgr.GetNowReawrdData();
            if (itemDTO == null)
            {
                TouchClose();
                return;
            }

            m_RewardIsGold = HasGold(itemDTO);
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
            DYWeaponItemDTO equip = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            m_CurRankItem = Global.gApp.gGameData.WeaponRank.Get(equip.GetQuality());
            bool hashWeapon = HasWeaponNode(equip, itemItem);
            // Exactly one of the two layouts is active.
            m_node2BG.gameObject.SetActive(hashWeapon);
            m_node1BG.gameObject.SetActive(!hashWeapon);
            if (hashWeapon)
            {
                InitNode2(itemItem, itemDTO);
            }
            else
            {
                InitNode1(itemItem, itemDTO);
            }

            ChangeLanguage();
        }
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // Listeners are added once per window instance. All three claim buttons share WatchAd,
            // so the confirmation panel's claim button goes through the same ad flow.
            m_btn_close1.button.onClick.AddListener(OpenConfirmNode);
            m_btn_close2.button.onClick.AddListener(OpenConfirmNode);
            m_btn_Claim1.button.onClick.AddListener(WatchAd);
            m_btn_Claim2.button.onClick.AddListener(WatchAd);
            m_btn_Claim3.button.onClick.AddListener(WatchAd);
            m_btn_lose.button.onClick.AddListener(CloseConfirmNode);
        }
        
        private void WatchAd()
        {
            // The result arrives later through WatchAdCallBack.
            Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(WatchAdCallBack, gameObject, DYAdClickType.parachute);
        }

        private void OpenConfirmNode()
        {
            // Gold skips the confirmation panel and closes right away without the ad.
            if (m_RewardIsGold)
            {
                TouchClose();
                return;
            }
            m_confirmNode.gameObject.SetActive(true);
        }

        private void CloseConfirmNode()
        {
            // Hides the panel before closing; TouchClose then runs GetReward.
            m_confirmNode.gameObject.SetActive(false);
            TouchClose();
        }

        private void WatchAdCallBack(bool watchSucceed)
        {
            m_WatchSucceed = watchSucceed;
            // A failed ad leaves the popup open so the player can try again or close it.
            if (watchSucceed)
            {
                TouchClose();
            }
        }

        public override void TouchClose()
        {
            // Runs before the base close on every close path, including the early return in Init.
            GetReward();
            base.TouchClose();
        }
        private void GetReward()
        {
            DYItemDTO rewards = Global.gApp.gSystemMgr.gParachuteDataMgr.CloseParachute(m_WatchSucceed);
            // A null result means there is nothing to show.
            if (rewards != null)
            {
                CommonGetItemUI commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                commonGetItemUI.ShowReward(rewards, DYBehaviorTypeConstVal.ParachuteReward);
            }
        }
        private void InitNode1(DYItemItem itemItem, DYItemDTO itemDTO)
        {
            InitCommon(m_img_rewards1.rectTransform, m_img_rewards1.button, m_txt_num1.text, itemItem, itemDTO.num);
            // Gold shows the double label; other rewards show the claim label.
            m_txt_claim1.gameObject.SetActive(!m_RewardIsGold);
            m_txt_double1.gameObject.SetActive(m_RewardIsGold);
        }
        private void InitNode2(DYItemItem itemItem, DYItemDTO itemDTO)
        {

            // Shows the reward as layout 1 does. It then builds a tip from tip 1155 with the
            // equipped weapon's star name colored by its quality, and makes one item clone for the
            // cost pair at m_CurRankItemIndex.
            InitCommon(m_img_rewards2.rectTransform, m_img_rewards2.button, m_txt_num2.text, itemItem, itemDTO.num);
            DYWeaponItemDTO equip = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            string weaponName = Extension.GetStarName(equip);
            weaponName = DYColorUtil.GetQualityColorRichText(Extension.GetUIShowQuality(equip), weaponName);
            m_txt_chipTips.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1155), weaponName);
            DYWeaponCfgItem weaponCfgItem = Global.gApp.gGameData.WeaponData.Get(equip.Id);
            // Rank 2 of the weapon's same-item entry selects sQuaItemCost, and any other rank
            // selects itemCost. HasWeaponNode chooses between the same two arrays, so the index it
            // found applies here.
            var costArr = Global.gApp.gGameData.ItemDataN.Get(weaponCfgItem.sameItem).rank == 2 ? m_CurRankItem.sQuaItemCost : m_CurRankItem.itemCost;
            // The cost array is read as pairs, with an id at the even index and its count at the next
            // one. The index + 1 must exist.
            if (costArr != null && m_CurRankItemIndex < costArr.Length - 1)
            {
                // With costArr [a, 5, b, 10] and index 2, the clone shows id b with count 10.
                m_item.GetInstance().FreshUi(EZMath.IDDoubleToInt(costArr[m_CurRankItemIndex]),
                costArr[m_CurRankItemIndex + 1]);
            }
        }

        private void InitCommon(Transform parent, Button rewardButton, Text rewardNumText, DYItemItem itemItem, double num)
        {
            // The icon node is created under parent, and the count text uses tip 1067 with the
            // amount formatted by FormateMoney. Clicking the icon opens the description for the id
            // and amount captured by the lambda.
            DYUIResCfg.GetItemIconNode(parent).Init(itemItem, 0);
            rewardNumText.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), UiTools.FormateMoney(num));
            rewardButton.onClick.AddListener(() => {
                ShowItemDesc(itemItem.id, num);
            });
        }

        private void ShowItemDesc(int rewardId, double rewardCount)
        {
            // 直接弹出ItemDescUI
            ItemDescUI itemDescUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            itemDescUI.ShowDes(rewardId, rewardCount);
        }
        /// <summary>
        /// Returns true only when three things hold: the equipped weapon is below max quality, the
        /// reward's showtype is WeaponQuality, and the reward id sits at an even index of itemCost
        /// (same-item rank 1) or sQuaItemCost (rank 2). Any other rank gives false. The loop steps
        /// over itemCost's length, and if the id matches more than once the last index wins.
        /// </summary>
        private bool HasWeaponNode(DYWeaponItemDTO equipWeapon, DYItemItem itemItem)
        {
            if (equipWeapon.GetQuality() < DYWeaponMgr.WeaponMaxQualityLv && itemItem.showtype == DYItemTypeConstVal.WeaponQuality)
            {
                DYWeaponCfgItem weaponCfgItem = Global.gApp.gGameData.WeaponData.Get(equipWeapon.Id);
                DYItemItem sameItemItem = Global.gApp.gGameData.ItemDataN.Get(weaponCfgItem.sameItem);
                bool hasWeapon = false;

                for (int i = 0; i < m_CurRankItem.itemCost.Length; i += 2)
                {
                    if (sameItemItem.rank == 1)
                    {
                        if (m_CurRankItem.itemCost[i] == itemItem.id)
                        {
                            m_CurRankItemIndex = i;
                            hasWeapon = true;
                        }
                    }
                    else if (sameItemItem.rank == 2)
                    {
                        if (m_CurRankItem.sQuaItemCost[i] == itemItem.id)
                        {
                            m_CurRankItemIndex = i;
                            hasWeapon = true;
                        }
                    }
                }
                return hasWeapon;
            }

            return false;
        }

        /// <summary>
        /// Only the GOLD special id counts as gold.
        /// </summary>
        private bool HasGold(DYItemDTO itemDTO)
        {
            if (itemDTO.itemId == DYSpecialItemIdConstVal.GOLD)
            {
                return true;
            }
            return false;
        }
    }

    
}
