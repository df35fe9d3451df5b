/*
 * Drives a battle pass reward window for one selected pass group at a time. Init caches layout
 * sizes, picks a default group, builds the rows through ChangeUIInfo and then builds the group
 * tabs; UpdateSelectId rebuilds everything for a newly chosen group. Two paid tiers run side by
 * side: GetRewardDTO(1) goes with PayId[0], multiple[0], gain[0] and the m_paid panel, and
 * GetRewardDTO(2) with PayId[1], multiple[1], gain[1] and m_paid_top. A purchase starts through
 * the charge SDK, and the success message comes back to OnBuyProductSucess, which plays unlock
 * animations on every row. Update keeps the top list scrolled with the main list and recomputes
 * the progress fill from the cached row position m_ProgressBarY.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Shows two parallel row lists, one of BattlePassReward_PassItem and one of
    /// BattlePassReward_TopPassItem, built from the same config rows, plus a popup for buying the
    /// two paid tiers.
    /// </summary>
    public class BattlePassReward : DYBaseUI
    {
        /// <summary>
        /// Assigned first in Init, before anything that reads it, including GetDefaultTab and
        /// ChangeUIInfo.
        /// </summary>
        private DYBattlePassMgr m_BattlePassMgr;
	
        /// <summary>
        /// Key into BattlePassGroup, BattlePassTypeMap and GetPassItemDTOById; it is set by
        /// GetDefaultTab in Init and changed only through UpdateSelectId.
        /// </summary>
        private int m_CurSelectId;
        /// <summary>
        /// Viewport height, used in Update as the upper limit of the progress height that can be
        /// visible.
        /// </summary>
        private float m_ListNodeHeight;
        /// <summary>
        /// Row stride: row height plus the VerticalLayoutGroup spacing. ChangeUIInfo uses it to
        /// scroll the content to a row index.
        /// </summary>
        private float m_ListItemHeight;
        /// <summary>
        /// Full height of the progress bar background, the base of the fill ratio in Update.
        /// </summary>
        private float m_ProgressBarHeight;
        /// <summary>
        /// Content-space depth of the last reached row: its negated local y, or 0 when no row is
        /// reached.
        /// </summary>
        private float m_ProgressBarY;
        /// <summary>
        /// Effect instance under m_TopRewardImg; each ChangeUIInfo destroys it and creates a new
        /// one.
        /// </summary>
        private GameObject m_TopRewardEffect;
        /// <summary>
        /// One tab per BattlePassGroup entry, in config order.
        /// </summary>
        private List<BattlePassReward_group_tab> m_AllGroupTab = new List<BattlePassReward_group_tab>();
        /// <summary>
        /// Rows currently shown, in the same index order as BattlePassTypeMap[m_CurSelectId]; they
        /// go back to the pool at the start of each ChangeUIInfo.
        /// </summary>
        private List<BattlePassReward_PassItem> m_RewardPassItem = new List<BattlePassReward_PassItem>();
        private List<BattlePassReward_TopPassItem> m_RewardTopPassItem = new List<BattlePassReward_TopPassItem>();

        /// <summary>
        /// Icons in the tier 1 popup panel for rewards already reached; they are destroyed and
        /// rebuilt on every panel refresh.
        /// </summary>
        private List<ItemIconNode> m_PaidRewardItem = new List<ItemIconNode>();
        /// <summary>
        /// Icons in the tier 1 popup panel for the rewards of all rows.
        /// </summary>
        private List<ItemIconNode> m_PaidAllRewardItem = new List<ItemIconNode>();
        /// <summary>
        /// Tier 2 counterpart of m_PaidRewardItem.
        /// </summary>
        private List<ItemIconNode> m_PaidTopRewardItem = new List<ItemIconNode>();
        /// <summary>
        /// Tier 2 counterpart of m_PaidAllRewardItem.
        /// </summary>
        private List<ItemIconNode> m_PaidTopAllRewardItem = new List<ItemIconNode>();
        
	
        /// <summary>
        /// Opens the purchase popup unless both tiers are already bought, in which case nothing
        /// happens. ChangeUIInfo calls it for a key node.
        /// </summary>
        public void OpenBuyTokenUi()
        {
            var battlePassItemDTO = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            if (battlePassItemDTO.GetRewardDTO(1).IsBuyToken()
                && battlePassItemDTO.GetRewardDTO(2).IsBuyToken())
                return;
            UpdateBuyTokenNode();
            m_BuyTokenNode.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Click handler of ActivateBtn. If tier 1 is already bought it broadcasts tip 3058 instead
        /// of opening the popup. The popup still refreshes and shows both tier panels.
        /// </summary>
        private void OnActivaten()
        {
            var dto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            if (dto.GetRewardDTO(1).IsBuyToken())
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3058);
                return;
            }
            UpdateBuyTokenNode();
            m_BuyTokenNode.gameObject.SetActive(true);
        }

        /// <summary>
        /// Click handler of ActivateBtnTop; it does the same as OnActivaten but checks tier 2.
        /// </summary>
        private void OnActivatenTop()
        {
            var battlePassItemDTO = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            if (battlePassItemDTO.GetRewardDTO(2).IsBuyToken())
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3058);
                return;
            }
            UpdateBuyTokenNode();
            m_BuyTokenNode.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Both panels are refreshed before the popup is shown, so each panel hides itself when its
        /// tier is already bought.
        /// </summary>
        private void UpdateBuyTokenNode()
        {
            UpdatePaidBuyToken();
            UpdatePaidTopBuyToken();
        }
        /// <summary>
        /// Fills the tier 1 panel. The panel shows the price, the total of every row's paid reward,
        /// and the part of that total whose rows are already reached.
        /// </summary>
        private void UpdatePaidBuyToken()
        {
            var dto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            var cfg = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
            int curIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            // The panel is hidden once tier 1 is bought, leaving only the tier 2 panel in the
            // popup.
            m_paid.SetActive(!dto.GetRewardDTO(1).IsBuyToken());
            
            m_PaidDevalueNum.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(cfg.multiple[0]));
            if (!dto.GetRewardDTO(1).IsBuyToken())
            {
                // The panel tween restarts and plays on every refresh while the tier is unbought.
                m_paid.gameObject.GetComponent<DOTweenAnimation>().DORestart();
                m_paid.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
            // Rewards are summed by item id. allRewards counts every row, and curRewards only the
            // rows whose condition is at or below the main pass index. Example: rows (item 5 ×10,
            // condition 3), (item 5 ×20, condition 8) and (item 7 ×1, condition 10) with index 8
            // give all = {5:30, 7:1} and cur = {5:30}.
            Dictionary<int, int> curRewards = new Dictionary<int, int>();
            Dictionary<int, int> allRewards = new Dictionary<int, int>();
            var passItemTypeList = Global.gApp.gGameData.BattlePassTypeMap[m_CurSelectId];
            for(int i = 0; i < passItemTypeList.Count; ++i)
            {
                // paidReward holds a pair: element 0 is the item id and element 1 is the count.
                int reward1 = passItemTypeList[i].paidReward[0];
                int reward2 = passItemTypeList[i].paidReward[1];
                if (allRewards.ContainsKey(reward1))
                {
                    allRewards[reward1] += reward2;
                }
                else
                {
                    allRewards.Add(reward1, reward2);
                }

                if (curIndex >= passItemTypeList[i].condition)
                {
                    if (curRewards.ContainsKey(reward1))
                    {
                        curRewards[reward1] += reward2;
                    }
                    else
                    {
                        curRewards.Add(reward1, reward2);
                    }
                }
            }

            // Old icons are destroyed first so that opening the popup again does not duplicate
            // them.
            for (int i = 0; i < m_PaidRewardItem.Count; i++)
            {
                UnityEngine.Object.Destroy(m_PaidRewardItem[i].gameObject);
            }
            m_PaidRewardItem.Clear();
            
            for (int i = 0; i < m_PaidAllRewardItem.Count; i++)
            {
                UnityEngine.Object.Destroy(m_PaidAllRewardItem[i].gameObject);
            }
            m_PaidAllRewardItem.Clear();

            // One icon per distinct item id, shown in the dictionary's enumeration order.
            foreach (var item in allRewards)
            {
                ItemIconNode node1 = DYUIResCfg.GetItemIconNode(m_Paiditemnode_all.rectTransform);
                node1.Init(item.Key, item.Value);
                node1.SetShowDetails(true);
                m_PaidAllRewardItem.Add(node1);
            }
            foreach (var item in curRewards)
            {
                ItemIconNode node1 = DYUIResCfg.GetItemIconNode(m_Paiditemnode.rectTransform);
                node1.Init(item.Key, item.Value);
                node1.SetShowDetails(true);
                m_PaidRewardItem.Add(node1);
            }

            // The tier 2 panel's sprite comes from paybg here; UpdatePaidTopBuyToken does not set
            // it.
            m_paid_top.SetSprite(LoadSprite(cfg.paybg),false);
            // Shows gain[0] with a percent sign, so 30 shows as "30%".
            m_PaidDevalueNum.SetText(cfg.gain[0] + "%");
            // The price text comes from the charge SDK for the tier 1 product id.
            PaidBuyTokenText.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(cfg.PayId[0]);
        }
        /// <summary>
        /// Tier 2 counterpart of UpdatePaidBuyToken, using ToppaidReward, multiple[1], gain[1] and
        /// PayId[1]. It also checks whether any row's reward item has the Robot show type.
        /// </summary>
        private void UpdatePaidTopBuyToken()
        {
            var dto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            var cfg = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
            int curIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            m_paid_top.SetActive(!dto.GetRewardDTO(2).IsBuyToken());
            m_PaidTopDevalueNum.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(cfg.multiple[1]));
            if (!dto.GetRewardDTO(2).IsBuyToken())
            {
                m_paid_top.gameObject.GetComponent<DOTweenAnimation>().DORestart();
                m_paid_top.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
            }
            Dictionary<int, int> curRewards = new Dictionary<int, int>();
            Dictionary<int, int> allRewards = new Dictionary<int, int>();
            var passItemTypeList = Global.gApp.gGameData.BattlePassTypeMap[m_CurSelectId];
            // Holds the item id of the last row, in list order, whose reward item has the Robot
            // show type; 0 means none was found.
            int robot = 0;
            for(int i = 0; i < passItemTypeList.Count; ++i)
            {
                int reward1 = passItemTypeList[i].ToppaidReward[0];
                int reward2 = passItemTypeList[i].ToppaidReward[1];
                // Looks up each row's reward item in ItemDataN to read its show type.
                if (Global.gApp.gGameData.ItemDataN.Get(reward1).showtype == DYItemTypeConstVal.Robot)
                {
                    robot = reward1;
                }
                
                if (allRewards.ContainsKey(reward1))
                {
                    allRewards[reward1] += reward2;
                }
                else
                {
                    allRewards.Add(reward1, reward2);
                }

                if (curIndex >= passItemTypeList[i].condition)
                {
                    if (curRewards.ContainsKey(reward1))
                    {
                        curRewards[reward1] += reward2;
                    }
                    else
                    {
                        curRewards.Add(reward1, reward2);
                    }
                }
            }

            // The robot hint is visible only when a Robot item was found.
            m_robottips.SetActive(robot > 0);
            if (robot > 0)
            {
                var cfgdata = Global.gApp.gGameData.ItemDataN.Get(robot);
            }

            // Old tier 2 icons are destroyed before the rebuild, as in the tier 1 panel.
            for (int i = 0; i < m_PaidTopRewardItem.Count; i++)
            {
                UnityEngine.Object.Destroy(m_PaidTopRewardItem[i].gameObject);
            }
            m_PaidTopRewardItem.Clear();
            
            for (int i = 0; i < m_PaidTopAllRewardItem.Count; i++)
            {
                UnityEngine.Object.Destroy(m_PaidTopAllRewardItem[i].gameObject);
            }
            m_PaidTopAllRewardItem.Clear();

            
            foreach (var item in curRewards)
            {
                ItemIconNode node1 = DYUIResCfg.GetItemIconNode(m_PaidTopitemnode.rectTransform);
                node1.Init(item.Key, item.Value);
                node1.SetShowDetails(true);
                m_PaidTopRewardItem.Add(node1);
            }
            
            foreach (var item in allRewards)
            {
                ItemIconNode node1 = DYUIResCfg.GetItemIconNode(m_PaidTopitemnode_all.rectTransform);
                node1.Init(item.Key, item.Value);
                node1.SetShowDetails(true);
                m_PaidTopAllRewardItem.Add(node1);
            }
            // Shows gain[1] with a percent sign.
            m_PaidTopDevalueNum.SetText(cfg.gain[1] + "%");
            PaidTopBuyTokenText.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(cfg.PayId[1]);
        }
        /// <summary>
        /// Buy button of the tier 1 panel. If the tier is already owned it shows tip 3058;
        /// otherwise it starts the purchase of PayId[0]. The result arrives later as
        /// BuyPassRewardTokenProductSucess.
        /// </summary>
        private void OnPaidBuyTokenSure()
        {
            var dto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            if (dto.GetRewardDTO(1).IsBuyToken())
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3058);
                return;
            }
            var cfg = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(cfg.PayId[0]);
        }

        /// <summary>
        /// Buy button of the tier 2 panel; it buys PayId[1] under the same guard on
        /// GetRewardDTO(2).
        /// </summary>
        private void OnPaidTopBuyTokenSure()
        {
            var dto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            if (dto.GetRewardDTO(2).IsBuyToken())
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3058);
                return;
            }
            var cfg = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(cfg.PayId[1]);
        }

        /// <summary>
        /// Handles the purchase success message. Pay ids with no FF_PayData row are ignored, and a
        /// pay id matches only against the currently selected group's PayId entries. A match closes
        /// the popup and plays unlock type 1 or 2; any other id changes nothing.
        /// </summary>
        private void OnBuyProductSucess(int payId)
        {
            var dataPay = Global.gApp.gGameData.FF_PayData.Get(payId);
            if (dataPay == null)
            {
                return;
            }
            var cfg = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
            if (cfg.PayId[0] == payId)
            {
                m_BuyTokenNode.gameObject.SetActive(false);
                PlayUnLockAni(1);
            }
            else if(cfg.PayId[1] == payId)
            {
                m_BuyTokenNode.gameObject.SetActive(false);
                PlayUnLockAni(2);
            }
        }
        
        /// <summary>
        /// The tier indicators are refreshed before the rows animate. Afterwards the progress is
        /// recomputed with a zero scroll value, which the listener ignores.
        /// </summary>
        private void PlayUnLockAni(int type)
        {
            UpdateTokenUi();
            for (int i = 0; i < m_RewardPassItem.Count; i++)
            {
                m_RewardPassItem[i].PlayUnLockAni(type);
            }
            
            for (int i = 0; i < m_RewardTopPassItem.Count; i++)
            {
                m_RewardTopPassItem[i].PlayUnLockAni(type);
            }
            OnPassScrolListenerMethod(Vector2.zero);
        }
        /// <summary>
        /// Makes one tab per group. The first group is always visible; any later group is visible
        /// only once the main pass index reaches its first row's condition. If one tab or none is
        /// visible, every tab is hidden, so a single group shows no tab bar.
        /// </summary>
        private void InitPassGroup()
        {
            int curPassIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            // The tab container's GameObject is hidden so that only the created tabs can show.
            group_tab.gameObject.SetActive(false);
            var effectArr = Global.gApp.gGameData.BattlePassGroup.items;
            int showCount = 0;
            for (int i = 0; i < effectArr.Length; i++)
            {
                var item = effectArr[i];
                var group_tab_item = group_tab.GetInstance();
                group_tab_item.OnInit(this, item.id);
                if (i <= 0)
                {
                    group_tab_item.IsShow = true;
                    showCount++;
                }
                else
                {
                    // Example: with index 12 and a group whose first row needs 20, that group's
                    // tab is hidden and does not add to showCount.
                    int condition = Global.gApp.gGameData.BattlePassTypeMap[item.id][0].condition;
                    if (curPassIndex >= condition)
                    {
                        group_tab_item.IsShow = true;
                        showCount++;
                    }
                    else
                    {
                        group_tab_item.gameObject.SetActive(false);
                    }
                }
                m_AllGroupTab.Add(group_tab_item);
            }

            // This also hides the first tab, which was counted as shown.
            if (showCount <= 1)
            {
                for (int i = 0; i < m_AllGroupTab.Count; i++)
                {
                    m_AllGroupTab[i].gameObject.SetActive(false);
                }
            }
            UpdateGroupSelect();
        }
	
        /// <summary>
        /// Each tab compares its own id with m_CurSelectId to set its highlight.
        /// </summary>
        private void UpdateGroupSelect()
        {
            for (int i = 0; i < m_AllGroupTab.Count; i++)
            {
                m_AllGroupTab[i].UpdateGroupSelect(m_CurSelectId);
            }
        }
        /// <summary>
        /// Run through OnCheckPassRewardRed when the CheckPassRewardRed message arrives.
        /// </summary>
        private void UpdateGroupRed()
        {
            for (int i = 0; i < m_AllGroupTab.Count; i++)
            {
                m_AllGroupTab[i].UpdateGroupRed();
            }
        }
        
        #region 初始化
        /// <summary>
        /// The viewport, row and bar sizes are measured once here and reused by Update.
        /// m_CurSelectId must be set before ChangeUIInfo and InitPassGroup, since both read it.
        /// Passing true allows the key node popup on this first build only.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            m_BattlePassMgr = Global.gApp.gSystemMgr.gBattlePassMgr;
            base.Init(name, info);
            ChangeLanguage();
            m_ListNodeHeight = m_Viewport.rectTransform.rect.height;
            // Example: a 120-unit row with spacing 10 gives a stride of 130.
            m_ListItemHeight = PassItem.rectTransform.sizeDelta.y + ((VerticalLayoutGroup)m_Content.gameObject.GetComponent<VerticalLayoutGroup>()).spacing;
            m_ProgressBarHeight = m_progressBarBg.rectTransform.rect.height;
            progressBar.image.fillAmount = 0;
            LockBgImage.image.fillAmount = 0;
            m_ProgressBarY = 0;
            m_BuyTokenNode.gameObject.SetActive(false);
            SetMenuTab(EM_MenuTab.UIEXIT);
            m_CurSelectId = GetDefaultTab();
            ChangeUIInfo(true);
            InitPassGroup();
        }

        /// <summary>
        /// Hides the PassItem and TopPassItem source objects so that only the pooled copies show.
        /// It also wires the buttons; BuyTokenMake just closes the popup. Every scroll change of
        /// the pass list reruns the progress calculation.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            PassItem.gameObject.SetActive(false);
            TopPassItem.gameObject.SetActive(false);
            m_btn_back.SetOnClick(TouchClose);
            ActivateBtn.button.onClick.AddListener(OnActivaten);
            ActivateBtnTop.button.onClick.AddListener(OnActivatenTop);
            PaidBuyTokenSure.button.onClick.AddListener(OnPaidBuyTokenSure);
            PaidTopBuyTokenSure.button.onClick.AddListener(OnPaidTopBuyTokenSure);
            BuyTokenMake.button.onClick.AddListener(()=> m_BuyTokenNode.gameObject.SetActive(false));
            PassScrollNode.gameObject.GetComponent<ScrollRect>().onValueChanged.AddListener(OnPassScrolListenerMethod);
        }
        #endregion
        /// <summary>
        /// Rebuilds everything for m_CurSelectId: header art, effect, tier indicators, both row
        /// lists, scroll position and progress. With IsKeyNode set it may also open the purchase
        /// popup once.
        /// </summary>
        public void ChangeUIInfo(bool IsKeyNode = false)
        {
            var cfg = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            var passType = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
            var passItemTypeList = Global.gApp.gGameData.BattlePassTypeMap[m_CurSelectId];
            m_TopRewardImg.SetSprite(LoadSprite(passType.image_top), false);
            int curIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            int firstPassLimit = passItemTypeList[0].condition;
            int maxPassLimit = passItemTypeList[passItemTypeList.Count - 1].condition;
            m_CurPassText.text.text = curIndex.ToString();
            m_bg.image.color = DYColorUtil.GetColor(passType.bgcolor);
            // The tier indicators are updated before the rows are built.
            UpdateTokenUi();

            // The old effect is destroyed before the new one is created, so each group leaves
            // exactly one effect behind.
            if (m_TopRewardEffect != null)
            {
                GameObject.Destroy(m_TopRewardEffect);
                m_TopRewardEffect = null;
            }
            m_TopRewardEffect = Global.gApp.gResMgr.InstantiateObj(passType.effect,m_TopRewardImg.rectTransform);
            m_TopRewardEffect.transform.localPosition = Vector3.zero;
            UiTools.AdaptParticlesLayer(m_TopRewardEffect, 46, false);
            
            // index ends up as the last reached row plus one, unless the claim scan below lowers
            // it. currentPassIndex is the last reached row, or -1.
            int index = 0;
            int currentPassIndex = -1;
            var passItemTypeList1 = Global.gApp.gGameData.BattlePassTypeMap[m_CurSelectId];
            // Rows of the previous build go back to their pools; each pool also empties the list
            // it is given.
            PassItem.CacheInstanceList(m_RewardPassItem);
            TopPassItem.CacheInstanceList(m_RewardTopPassItem);
            DYFF_BattlePassItem keyitem = null;
            for(int i = 0; i < passItemTypeList1.Count; ++i)
            {
                var item = PassItem.GetInstance();
                item.OnInit(this,m_CurSelectId, m_BattlePassMgr, passItemTypeList1[i]);
                m_RewardPassItem.Add(item);
                
                var item2 = TopPassItem.GetInstance();
                item2.OnInit(this,m_CurSelectId, m_BattlePassMgr, passItemTypeList1[i]);
                m_RewardTopPassItem.Add(item2);
				
                // Checked for each row in list order, so the last row whose condition is reached
                // wins.
                if (curIndex >= item.PassItemCfg.condition)
                {
                    currentPassIndex = i;
                    index = i + 1;
                }

                // The key item is the row whose condition equals the index exactly.
                if (curIndex == item.PassItemCfg.condition)
                    keyitem = passItemTypeList1[i];
            }

            // Past the last threshold, the last row counts as the key item.
            if (keyitem == null && curIndex >= maxPassLimit)
                keyitem = passItemTypeList1[passItemTypeList1.Count - 1];

            // Finds the first reached row that still has an unclaimed reward in a bought tier.
            // Setting index to i also stops the outer loop, since i + 1 is no longer below index.
            // Example: rows 0 to 4 reached (index 5), tier 1 bought, and row 2 not claimed in it:
            // index becomes 2.
            for (int i = 0; i < index; i++)
            {
                for (int j = cfg.RewardItems.Count - 1; j >= 0; --j)
                {
                    if (cfg.RewardItems[j].IsReceives(m_RewardPassItem[i].PassItemCfg.id) == false)
                    {
                        var topPassRewardDto = cfg.RewardItems[j];
                        if (topPassRewardDto.IsBuyToken())
                        {
                            index = i;
                            break;
                        }
                    }
                }
            }
            
            m_LockBgImage.SetActive(false);
            m_line.SetActive(false);
            m_line2.SetActive(false);
            // Forces the layout to rebuild so that the row positions read next are current and not
            // from the previous group.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_Content.rectTransform);
            if (currentPassIndex >= 0)
            {
                // Once the last threshold is reached, the bar runs to the last row.
                if (curIndex >= maxPassLimit)
                {
                    // Row local y is negative going down the list, so it is negated into a
                    // positive depth.
                    m_ProgressBarY = -m_RewardPassItem[m_RewardPassItem.Count - 1].gameObject.transform.localPosition.y;
                }
                else
                {
                    m_ProgressBarY = -m_RewardPassItem[currentPassIndex].gameObject.transform.localPosition.y;    
                }
            }
            else
            {
                m_ProgressBarY = 0;
            }
            // Scrolls so that row index - 1 sits at the top, with a floor of 0. Example: index 5
            // and a stride of 130 give 520; index 0 or 1 gives 0.
            var tContentY = Mathf.Max((index - 1) * m_ListItemHeight,0);
            m_Content.rectTransform.localPosition = new Vector3(m_Content.rectTransform.localPosition.x, tContentY, m_Content.rectTransform.localPosition.z);
            // The top list copies the main list's x, y and z so that both stay aligned.
            m_TopContent.rectTransform.localPosition = new Vector3(m_Content.rectTransform.localPosition.x, tContentY, m_Content.rectTransform.localPosition.z);
            OnPassScrolListenerMethod(Vector2.zero);
            // The popup opens only on the Init build, only for a row with keyNode 1, and only
            // while the manager's IsKeyNodeTips flag is still false. The flag is set even if
            // OpenBuyTokenUi then returns early because both tiers are owned.
            if(IsKeyNode && keyitem != null)
            {
                if (keyitem.keyNode == 1)
                {
                    if (!m_BattlePassMgr.IsKeyNodeTips)
                    {
                        m_BattlePassMgr.IsKeyNodeTips = true;
                        OpenBuyTokenUi();
                    }
                }
            }
        }

        /// <summary>
        /// Public refresh: every row redraws itself, then the progress fill is recomputed.
        /// </summary>
        public void RefreshUI()
        {
            for (int i = 0; i < m_RewardPassItem.Count; i++)
            {
                m_RewardPassItem[i].RefreshUI();
            }
            
            for (int i = 0; i < m_RewardTopPassItem.Count; i++)
            {
                m_RewardTopPassItem[i].RefreshUI();
            }
            OnPassScrolListenerMethod(Vector2.zero);
        }
        /// <summary>
        /// Selecting the group that is already current does nothing. Otherwise the rows are rebuilt
        /// without the key node popup and the tab highlights are updated.
        /// </summary>
        public void UpdateSelectId(int newId)
        {
            if (m_CurSelectId == newId)
            {
                return;
            }
            m_CurSelectId = newId;
            ChangeUIInfo();
            UpdateGroupSelect();
        }

        /// <summary>
        /// Shows lock icons for unbought tiers, and effects and an activated marker for bought
        /// ones. The value texts show the localized multiple entries.
        /// </summary>
        void UpdateTokenUi()
        {
            var item = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
            var passType = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
            m_lockpaid.SetActive(!item.GetRewardDTO(1).IsBuyToken());
            m_texiao_paid.SetActive(item.GetRewardDTO(1).IsBuyToken());
            m_goldTitleTxt.SetActive(false);
            m_activateState.SetActive(item.GetRewardDTO(1).IsBuyToken());
            m_valuepaidNum.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(passType.multiple[0]));
            m_lockTop.SetActive(!item.GetRewardDTO(2).IsBuyToken());
            m_texiao_bpiconTop.SetActive(item.GetRewardDTO(2).IsBuyToken());
            m_goldTitleTxtTop.SetActive(false);
            m_activateStateTop.SetActive(item.GetRewardDTO(2).IsBuyToken());
            m_valueNumTop.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(passType.multiple[1]));
        }
        
        /// <summary>
        /// Runs every frame and also from the scroll listener. mCanvasOffsetY is half a row.
        /// maxoffset shrinks from half a row at scroll 0 down to 0 once the content has scrolled
        /// half a row, and the bar background's top is inset by that amount. The fill is the
        /// visible reached depth, limited to 0 through the viewport height and reduced by
        /// maxoffset, over the bar height minus maxoffset. Example: row 120, scroll 30,
        /// m_ProgressBarY 400, viewport 800 and bar 800 give maxoffset 30 and fill (370 - 30) /
        /// 770, about 0.44.
        /// </summary>
        private void Update()
        {
            m_TopContent.rectTransform.localPosition = m_Content.rectTransform.localPosition;
            float mCanvasOffsetY = PassItem.rectTransform.sizeDelta.y / 2;
            float maxoffsetPercent = 1 - Mathf.Max(Mathf.Min(1,m_Content.rectTransform.localPosition.y / mCanvasOffsetY), 0);
            float maxoffset = mCanvasOffsetY * maxoffsetPercent;
            m_progressBarBg.rectTransform.offsetMax = new Vector2(this.GetComponent<RectTransform>().offsetMax.x, -maxoffset);
            float curShowProgressHeight = Mathf.Min(Mathf.Max(0,m_ProgressBarY - m_Content.rectTransform.localPosition.y),m_ListNodeHeight) - maxoffset;
            // Image.fillAmount clamps to 0 through 1, so a negative result shows an empty bar.
            m_progressBar.image.fillAmount = curShowProgressHeight / (m_ProgressBarHeight - maxoffset);
        }
        /// <summary>
        /// The scroll value is ignored; the layout is recomputed from the current content position.
        /// </summary>
        private void OnPassScrolListenerMethod(Vector2 value)
        {
            Update();
        }

        void OnCheckPassRewardRed()
        {
            UpdateGroupRed();
        }
	    
        /// <summary>
        /// Picks the starting group. It takes the first group in config order with a red dot;
        /// failing that, the first group whose first-to-last condition range contains the main pass
        /// index; failing that, the first group. Example: groups 1–30 and 31–60, index 45, no red
        /// dots: the second group.
        /// </summary>
        int GetDefaultTab()
        {
            var cfgs = Global.gApp.gGameData.BattlePassGroup;
            for (int i = 0; i < cfgs.items.Length; i++)
            {
                var item = cfgs.items[i];
                if (m_BattlePassMgr.CheckPassGroupRed(item.id))
                {
                    return item.id;
                }
            }

            int curIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            for (int i = 0; i < cfgs.items.Length; i++)
            {
                var item = cfgs.items[i];
                var passItemTypeList = Global.gApp.gGameData.BattlePassTypeMap[item.id];
                int firstPassLimit = passItemTypeList[0].condition;
                int maxPassLimit = passItemTypeList[passItemTypeList.Count - 1].condition;
                if (curIndex >= firstPassLimit && curIndex <= maxPassLimit)
                {
                    return item.id;
                }
            }
            return cfgs.items[0].id;
        }

        /// <summary>
        /// The same call registers or removes both message handlers, depending on addListener.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyPassRewardTokenProductSucess,OnBuyProductSucess,addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CheckPassRewardRed, OnCheckPassRewardRed, addListener);
        }
        #region UI代码
		
        #region Source code
		

        [SerializeField] private RectTransform_Image_Container m_bg;
        public RectTransform_Image_Container bg
        {
            get{ return m_bg; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_probg;
        public RectTransform_Image_Container probg
        {
            get{ return m_probg; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_progressBarBg;
        public RectTransform_Image_Container progressBarBg
        {
            get{ return m_progressBarBg; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_progressBar;
        public RectTransform_Image_Container progressBar
        {
            get{ return m_progressBar; }
        }
		

        /// <summary>
        /// Its ScrollRect's value change drives the progress recalculation.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_PassScrollNode;
        public RectTransform_Image_Container PassScrollNode
        {
            get{ return m_PassScrollNode; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_Viewport;
        public RectTransform_Image_Container Viewport
        {
            get{ return m_Viewport; }
        }
		

        /// <summary>
        /// Holds the main rows; its local y is the scroll amount that ChangeUIInfo and Update use.
        /// </summary>
        [SerializeField] private RectTransform_Container m_Content;
        public RectTransform_Container Content
        {
            get{ return m_Content; }
        }
		

        [SerializeField] private RectTransform_BattlePassReward_PassItem_Container m_PassItem;
        public RectTransform_BattlePassReward_PassItem_Container PassItem
        {
            get{ return m_PassItem; }
        }
        /// <summary>
        /// Pool of copies of the m_PassItem source object. mCachedInstances queues inactive copies
        /// for reuse, and mCachedList records every copy handed out.
        /// </summary>
        [Serializable] public class RectTransform_BattlePassReward_PassItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private BattlePassReward_PassItem m_PassItem;
            private Queue<BattlePassReward_PassItem> mCachedInstances;
        

            public GameObject gameObject { get{ return m_GameObject; } }
            public RectTransform rectTransform { get{ return m_rectTransform; } }
            public BattlePassReward_PassItem PassItem { get{ return m_PassItem; } }

            /// <summary>
            /// Reuses a queued copy if one is alive; otherwise it makes a new one and runs
            /// InternalInit once on it. It copies the source's parent and local transform,
            /// activates the copy and records it. With ignoreSibling false, each copy goes directly
            /// after the source, so copies fetched later sit ahead of earlier ones in sibling
            /// order.
            /// </summary>
            public BattlePassReward_PassItem GetInstance(bool ignoreSibling = false)
            {
                BattlePassReward_PassItem instance = null;
                if (mCachedInstances != null)
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_PassItem);
                    instance.InternalInit();
                }

                var src = m_PassItem.transform;
                var dest = instance.transform;
                dest.SetParent(src.parent);
                dest.localPosition = src.localPosition;
                dest.localRotation = src.localRotation;
                dest.localScale = src.localScale;
                if (!ignoreSibling)
                    dest.SetSiblingIndex(src.GetSiblingIndex() + 1);
                else
                    dest.SetAsLastSibling();

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false for a destroyed copy or one already queued, so the same copy is never
            /// queued twice; any other copy is hidden and queued.
            /// </summary>
            public bool CacheInstance(BattlePassReward_PassItem instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<BattlePassReward_PassItem>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Also hides the GameObject of the container itself, then pools every copy in the
            /// caller's list and clears that list.
            /// </summary>
            public void CacheInstanceList(List<BattlePassReward_PassItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                    CacheInstance(instance);
                instanceList.Clear();
            }
            
            /// <summary>
            /// Same as the overload above, but works on mCachedList.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                    CacheInstance(instance);
                mCachedList.Clear();
            }
            
            /// <summary>
            /// NonSerialized keeps Unity from saving or restoring this runtime list.
            /// </summary>
            [NonSerialized]
            public List<BattlePassReward_PassItem> mCachedList = new List<BattlePassReward_PassItem>();

            /// <summary>
            /// Releases and destroys every copy recorded in mCachedList. Any of them still queued
            /// are then skipped by GetInstance's destroyed check.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                mCachedList.Clear();
            }
        }
		

        [SerializeField] private RectTransform_Image_Container m_line;
        public RectTransform_Image_Container line
        {
            get{ return m_line; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_TopViewport;
        public RectTransform_Image_Container TopViewport
        {
            get{ return m_TopViewport; }
        }
		

        [SerializeField] private RectTransform_Container m_TopContent;
        public RectTransform_Container TopContent
        {
            get{ return m_TopContent; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_line2;
        public RectTransform_Image_Container line2
        {
            get{ return m_line2; }
        }
		

        [SerializeField] private RectTransform_BattlePassReward_TopPassItem_Container m_TopPassItem;
        public RectTransform_BattlePassReward_TopPassItem_Container TopPassItem
        {
            get{ return m_TopPassItem; }
        }
        /// <summary>
        /// Pool for the top list rows; it works the same way as the PassItem container, with
        /// m_TopPassItem as the source.
        /// </summary>
        [Serializable] public class RectTransform_BattlePassReward_TopPassItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private BattlePassReward_TopPassItem m_TopPassItem;
            private Queue<BattlePassReward_TopPassItem> mCachedInstances;
        

            public GameObject gameObject { get{ return m_GameObject; } }
            public RectTransform rectTransform { get{ return m_rectTransform; } }
            public BattlePassReward_TopPassItem TopPassItem { get{ return m_TopPassItem; } }

            /// <summary>
            /// Fetches or creates a top row, places it after the source, activates it and records
            /// it, as the PassItem pool does.
            /// </summary>
            public BattlePassReward_TopPassItem GetInstance(bool ignoreSibling = false)
            {
                BattlePassReward_TopPassItem instance = null;
                if (mCachedInstances != null)
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_TopPassItem);
                    instance.InternalInit();
                }

                var src = m_TopPassItem.transform;
                var dest = instance.transform;
                dest.SetParent(src.parent);
                dest.localPosition = src.localPosition;
                dest.localRotation = src.localRotation;
                dest.localScale = src.localScale;
                if (!ignoreSibling)
                    dest.SetSiblingIndex(src.GetSiblingIndex() + 1);
                else
                    dest.SetAsLastSibling();

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Hides and queues a live top row that is not already queued.
            /// </summary>
            public bool CacheInstance(BattlePassReward_TopPassItem instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<BattlePassReward_TopPassItem>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container and pools every row in the given list, then clears the list.
            /// </summary>
            public void CacheInstanceList(List<BattlePassReward_TopPassItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                    CacheInstance(instance);
                instanceList.Clear();
            }
            
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                    CacheInstance(instance);
                mCachedList.Clear();
            }
            
            [NonSerialized]
            public List<BattlePassReward_TopPassItem> mCachedList = new List<BattlePassReward_TopPassItem>();

            /// <summary>
            /// Releases and destroys every top row this pool has handed out.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                mCachedList.Clear();
            }
        }
		

        [SerializeField] private RectTransform_Image_Container m_LockBgImage;
        public RectTransform_Image_Container LockBgImage
        {
            get{ return m_LockBgImage; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_TopRewardImg;
        public RectTransform_Image_Container TopRewardImg
        {
            get{ return m_TopRewardImg; }
        }
		

        [SerializeField] private RectTransform_Button_Image_Container m_ActivateBtn;
        public RectTransform_Button_Image_Container ActivateBtn
        {
            get{ return m_ActivateBtn; }
        }
		

        [SerializeField] private RectTransform_Container m_texiao_paid;
        public RectTransform_Container texiao_paid
        {
            get{ return m_texiao_paid; }
        }
		

        [SerializeField] private RectTransform_Container m_texiao_weijihuo;
        public RectTransform_Container texiao_weijihuo
        {
            get{ return m_texiao_weijihuo; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_goldTitleTxt;
        public RectTransform_Text_Container goldTitleTxt
        {
            get{ return m_goldTitleTxt; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_activateState;
        public RectTransform_Image_Container activateState
        {
            get{ return m_activateState; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_lockpaid;
        public RectTransform_Image_Container lockpaid
        {
            get{ return m_lockpaid; }
        }
		

        [SerializeField] private RectTransform_Button_Image_Container m_ActivateBtnTop;
        public RectTransform_Button_Image_Container ActivateBtnTop
        {
            get{ return m_ActivateBtnTop; }
        }
		

        [SerializeField] private RectTransform_Container m_texiao_bpiconTop;
        public RectTransform_Container texiao_bpiconTop
        {
            get{ return m_texiao_bpiconTop; }
        }
		

        [SerializeField] private RectTransform_Container m_texiao_weijihuoTop;
        public RectTransform_Container texiao_weijihuoTop
        {
            get{ return m_texiao_weijihuoTop; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_goldTitleTxtTop;
        public RectTransform_Text_Container goldTitleTxtTop
        {
            get{ return m_goldTitleTxtTop; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_activateStateTop;
        public RectTransform_Image_Container activateStateTop
        {
            get{ return m_activateStateTop; }
        }
		

        [SerializeField] private RectTransform_Image_Container m_lockTop;
        public RectTransform_Image_Container lockTop
        {
            get{ return m_lockTop; }
        }
		

        [SerializeField] private RectTransform_Container m_CurPassProgress;
        public RectTransform_Container CurPassProgress
        {
            get{ return m_CurPassProgress; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_CurPassText;
        public RectTransform_Text_Container CurPassText
        {
            get{ return m_CurPassText; }
        }
		

        [SerializeField] private RectTransform_Container m_valuepaid;
        public RectTransform_Container valuepaid
        {
            get{ return m_valuepaid; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_valuepaidNum;
        public RectTransform_Text_Container valuepaidNum
        {
            get{ return m_valuepaidNum; }
        }
		

        [SerializeField] private RectTransform_Container m_valueTop;
        public RectTransform_Container valueTop
        {
            get{ return m_valueTop; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_valueNumTop;
        public RectTransform_Text_Container valueNumTop
        {
            get{ return m_valueNumTop; }
        }
		

        [SerializeField] private RectTransform_Button_Image_Container m_btn_back;
        public RectTransform_Button_Image_Container btn_back
        {
            get{ return m_btn_back; }
        }
		

        /// <summary>
        /// Source object for the group tabs built by InitPassGroup.
        /// </summary>
        [SerializeField] private RectTransform_BattlePassReward_group_tab_Container m_group_tab;
        public RectTransform_BattlePassReward_group_tab_Container group_tab
        {
            get{ return m_group_tab; }
        }
        /// <summary>
        /// Pool for group tabs. Unlike the row pools, GetInstance here does not call InternalInit,
        /// does not activate the copy and does not record it, so the caller decides visibility.
        /// </summary>
        [Serializable] public class RectTransform_BattlePassReward_group_tab_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private BattlePassReward_group_tab m_group_tab;
            private Queue<BattlePassReward_group_tab> mCachedInstances;
        

            public GameObject gameObject { get{ return m_GameObject; } }
            public RectTransform rectTransform { get{ return m_rectTransform; } }
            public BattlePassReward_group_tab group_tab { get{ return m_group_tab; } }

            /// <summary>
            /// Returns a reused or new tab placed after the source, or last when ignoreSibling is
            /// set; its active state is left as it was.
            /// </summary>
            public BattlePassReward_group_tab GetInstance(bool ignoreSibling = false)
            {
                BattlePassReward_group_tab instance = null;
                if (mCachedInstances != null)
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                if (instance == null || instance.Equals(null))
                    instance = UnityEngine.Object.Instantiate(m_group_tab);

                var src = m_group_tab.transform;
                var dest = instance.transform;
                dest.SetParent(src.parent);
                dest.localPosition = src.localPosition;
                dest.localRotation = src.localRotation;
                dest.localScale = src.localScale;
                if (!ignoreSibling)
                    dest.SetSiblingIndex(src.GetSiblingIndex() + 1);
                else
                    dest.SetAsLastSibling();

                return instance;
            }

            /// <summary>
            /// Hides and queues a live tab that is not already queued.
            /// </summary>
            public bool CacheInstance(BattlePassReward_group_tab instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<BattlePassReward_group_tab>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<BattlePassReward_group_tab> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                    CacheInstance(instance);
                instanceList.Clear();
            }
        }
		

        /// <summary>
        /// Root of the purchase popup. OpenBuyTokenUi and the activate buttons show it;
        /// BuyTokenMake and a matching purchase success hide it.
        /// </summary>
        [SerializeField] private RectTransform_Container m_BuyTokenNode;
        public RectTransform_Container BuyTokenNode
        {
            get{ return m_BuyTokenNode; }
        }
		

        [SerializeField] private RectTransform_Button_Image_Container m_BuyTokenMake;
        public RectTransform_Button_Image_Container BuyTokenMake
        {
            get{ return m_BuyTokenMake; }
        }
		

        /// <summary>
        /// Tier 1 panel; it is hidden when that tier is bought and has a DOTweenAnimation that
        /// restarts on refresh.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_paid;
        public RectTransform_Image_Container paid
        {
            get{ return m_paid; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_PaidDevalueNum;
        public RectTransform_Text_Container PaidDevalueNum
        {
            get{ return m_PaidDevalueNum; }
        }
		

        [SerializeField] private RectTransform_Container m_Paiditemnode;
        public RectTransform_Container Paiditemnode
        {
            get{ return m_Paiditemnode; }
        }
		

        [SerializeField] private RectTransform_Container m_Paiditemnode_all;
        public RectTransform_Container Paiditemnode_all
        {
            get{ return m_Paiditemnode_all; }
        }
		

        [SerializeField] private RectTransform_Button_Image_Container m_PaidBuyTokenSure;
        public RectTransform_Button_Image_Container PaidBuyTokenSure
        {
            get{ return m_PaidBuyTokenSure; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_PaidBuyTokenText;
        public RectTransform_Text_Container PaidBuyTokenText
        {
            get{ return m_PaidBuyTokenText; }
        }
		

        /// <summary>
        /// Tier 2 panel. Its sprite is set while the tier 1 panel is refreshed.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_paid_top;
        public RectTransform_Image_Container paid_top
        {
            get{ return m_paid_top; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_PaidTopDevalueNum;
        public RectTransform_Text_Container PaidTopDevalueNum
        {
            get{ return m_PaidTopDevalueNum; }
        }
		

        /// <summary>
        /// Shown only when some row's tier 2 reward has the Robot show type.
        /// </summary>
        [SerializeField] private RectTransform_Container m_robottips;
        public RectTransform_Container robottips
        {
            get{ return m_robottips; }
        }
		

        [SerializeField] private RectTransform_Container m_PaidTopitemnode;
        public RectTransform_Container PaidTopitemnode
        {
            get{ return m_PaidTopitemnode; }
        }
		

        [SerializeField] private RectTransform_Container m_PaidTopitemnode_all;
        public RectTransform_Container PaidTopitemnode_all
        {
            get{ return m_PaidTopitemnode_all; }
        }
		

        [SerializeField] private RectTransform_Button_Image_Container m_PaidTopBuyTokenSure;
        public RectTransform_Button_Image_Container PaidTopBuyTokenSure
        {
            get{ return m_PaidTopBuyTokenSure; }
        }
		

        [SerializeField] private RectTransform_Text_Container m_PaidTopBuyTokenText;
        public RectTransform_Text_Container PaidTopBuyTokenText
        {
            get{ return m_PaidTopBuyTokenText; }
        }
		
    	#endregion
		#endregion
	}
}
