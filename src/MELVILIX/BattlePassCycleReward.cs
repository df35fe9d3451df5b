/*
 * Drives a cycle battle-pass window: a scrolling list of level rows with a mirrored top layer, a
 * progress bar tied to the current level's row, a floating preview of the next unclaimed key
 * reward, a panel for buying experience with diamonds, and a panel for past rewards waiting to be
 * collected. Init measures the layout, then RebuildUi creates one pass row and one top row per
 * level threshold from the cycle config and scrolls to the earliest row with something to claim,
 * and RefreshUI fills the level and experience readouts. Update, run from the scroll listener and
 * after a jump, keeps the top layer, progress bar, lock overlay, countdown and preview in step
 * with the list's scroll offset. All config and player data is read through the biweekly token
 * manager, and its data-reset and purchase-success messages trigger a rebuild or a refresh. Rows
 * come from small pooling containers that reuse deactivated instances before cloning new ones.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace MELVILIX
{
    /// <summary>
    /// Inspector-assigned containers below expose the typed components; the list fields further
    /// down hold the rows that RebuildUi and UpdateReissueRewardUi create from the pools.
    /// </summary>
    public class BattlePassCycleReward : DYBaseUI
    {
        /******************myself data***********************/
        private float m_ListItemHeight;
        /// <summary>
        /// Whole rows that fit in the viewport, truncated: a 600-high viewport with a row pitch of
        /// 110 gives 600 / 110 = 5.45, stored as 5. The pitch, m_ListItemHeight, is the row
        /// template height plus the layout spacing.
        /// </summary>
        private int m_ListMaxShowNum;

        /******************UI Reference**********************/
        [SerializeField] protected RectTransform_Image_Container m_PassScrollNode;
        public RectTransform_Image_Container PassScrollNode { get { return m_PassScrollNode; } }

        [SerializeField] protected RectTransform_Image_Container m_PassViewport;
        public RectTransform_Image_Container PassViewport { get { return m_PassViewport; } }

        /// <summary>
        /// Scrolled content of the pass list; its local y is read throughout as the scroll offset,
        /// growing as the list moves toward later rows, and is written directly when jumping to a
        /// row.
        /// </summary>
        [SerializeField] protected RectTransform_Container m_PassContent;
        public RectTransform_Container PassContent { get { return m_PassContent; } }

        /// <summary>
        /// Row template for the pass list together with its pool; instances are placed under the
        /// template's parent next to it.
        /// </summary>
        [SerializeField] protected RectTransform_BattlePassCycleReward_PassItem_Container m_PassItem;
        public RectTransform_BattlePassCycleReward_PassItem_Container PassItem { get { return m_PassItem; } }

        [SerializeField] protected RectTransform_Image_Container m_progressBarBg;
        public RectTransform_Image_Container progressBarBg { get { return m_progressBarBg; } }

        [SerializeField] protected RectTransform_Image_Container m_progressBar;
        public RectTransform_Image_Container progressBar { get { return m_progressBar; } }

        [SerializeField] protected RectTransform_Image_Container m_TopViewport;
        public RectTransform_Image_Container TopViewport { get { return m_TopViewport; } }

        /// <summary>
        /// Content of the top layer; UpdateProgressBar copies the pass content's position onto it
        /// so both layers scroll together.
        /// </summary>
        [SerializeField] protected RectTransform_Container m_TopContent;
        public RectTransform_Container TopContent { get { return m_TopContent; } }

        [SerializeField] protected RectTransform_BattlePassCycleReward_TopPassItem_Container m_TopPassItem;
        public RectTransform_BattlePassCycleReward_TopPassItem_Container TopPassItem { get { return m_TopPassItem; } }

        /// <summary>
        /// Marker moved among the pass content's children by sibling index next to the current
        /// level's row; its height is also subtracted from the lock overlay fill.
        /// </summary>
        [SerializeField] protected RectTransform_Image_Container m_line;
        public RectTransform_Image_Container line { get { return m_line; } }

        /// <summary>
        /// Filled image over the part of the bar not yet reached; its fill is kept as the
        /// complement of the progress fill.
        /// </summary>
        [SerializeField] protected RectTransform_Image_Container m_LockBgImage;
        public RectTransform_Image_Container LockBgImage { get { return m_LockBgImage; } }

        [SerializeField] protected RectTransform_Image_Container m_topBg;
        public RectTransform_Image_Container topBg { get { return m_topBg; } }

        [SerializeField] protected RectTransform_Text_Container m_bpname;
        public RectTransform_Text_Container bpname { get { return m_bpname; } }

        [SerializeField] protected RectTransform_Text_Container m_bptime;
        public RectTransform_Text_Container bptime { get { return m_bptime; } }

        [SerializeField] protected RectTransform_Image_Container m_PassBar;
        public RectTransform_Image_Container PassBar { get { return m_PassBar; } }

        [SerializeField] protected RectTransform_Text_Container m_Pass;
        public RectTransform_Text_Container Pass { get { return m_Pass; } }

        [SerializeField] protected RectTransform_Text_Container m_exp;
        public RectTransform_Text_Container exp { get { return m_exp; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_btn_buyexp;
        public RectTransform_Button_Image_Container btn_buyexp { get { return m_btn_buyexp; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_btn_replacereward;
        public RectTransform_Button_Image_Container btn_replacereward { get { return m_btn_replacereward; } }

        [SerializeField] protected RectTransform_Container m_CurPassProgress;
        public RectTransform_Container CurPassProgress { get { return m_CurPassProgress; } }

        [SerializeField] protected RectTransform_Text_Container m_CurPassText;
        public RectTransform_Text_Container CurPassText { get { return m_CurPassText; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_ActivateBtn;
        public RectTransform_Button_Image_Container ActivateBtn { get { return m_ActivateBtn; } }

        [SerializeField] protected RectTransform_Container m_texiao_bpicon;
        public RectTransform_Container texiao_bpicon { get { return m_texiao_bpicon; } }

        [SerializeField] protected RectTransform_Text_Container m_goldTitleTxt;
        public RectTransform_Text_Container goldTitleTxt { get { return m_goldTitleTxt; } }

        [SerializeField] protected RectTransform_Text_Container m_goldpay;
        public RectTransform_Text_Container goldpay { get { return m_goldpay; } }

        [SerializeField] protected RectTransform_Image_Container m_activateState;
        public RectTransform_Image_Container activateState { get { return m_activateState; } }

        /// <summary>
        /// Floating preview of the next unclaimed key reward below the visible rows; shown and
        /// filled by UpdateProgressBar, and tapping its background jumps the list to that row.
        /// </summary>
        [SerializeField] protected RectTransform_Container m_NextRewardNode;
        public RectTransform_Container NextRewardNode { get { return m_NextRewardNode; } }

        [SerializeField] protected RectTransform_Button_Container m_NextRewardBg;
        public RectTransform_Button_Container NextRewardBg { get { return m_NextRewardBg; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_NextRewardFree;
        public RectTransform_Button_Image_Container NextRewardFree { get { return m_NextRewardFree; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_NextRewardPaid;
        public RectTransform_Button_Image_Container NextRewardPaid { get { return m_NextRewardPaid; } }

        [SerializeField] protected RectTransform_Container m_NextRewardTexiao;
        public RectTransform_Container NextRewardTexiao { get { return m_NextRewardTexiao; } }

        [SerializeField] protected RectTransform_Text_Container m_NextRewardPassText;
        public RectTransform_Text_Container NextRewardPassText { get { return m_NextRewardPassText; } }

        [SerializeField] protected RectTransform_Container m_newHeroUnlock;
        public RectTransform_Container newHeroUnlock { get { return m_newHeroUnlock; } }

        [SerializeField] protected RectTransform_Container m_openNode;
        public RectTransform_Container openNode { get { return m_openNode; } }

        [SerializeField] protected RectTransform_Container m_HeroUnlockIcon;
        public RectTransform_Container HeroUnlockIcon { get { return m_HeroUnlockIcon; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_Unlockbtn_OK;
        public RectTransform_Button_Image_Container Unlockbtn_OK { get { return m_Unlockbtn_OK; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_btn_back;
        public RectTransform_Button_Image_Container btn_back { get { return m_btn_back; } }

        /// <summary>
        /// Panel for buying experience with diamonds; opened by OnBuyExp and closed by its back
        /// button or by a successful purchase.
        /// </summary>
        [SerializeField] protected RectTransform_Container m_BuyExp;
        public RectTransform_Container BuyExp { get { return m_BuyExp; } }

        [SerializeField] protected RectTransform_Text_Container m_lvbf;
        public RectTransform_Text_Container lvbf { get { return m_lvbf; } }

        [SerializeField] protected RectTransform_Text_Container m_lvaf;
        public RectTransform_Text_Container lvaf { get { return m_lvaf; } }

        [SerializeField] protected RectTransform_Text_Container m_BuyExpnum;
        public RectTransform_Text_Container BuyExpnum { get { return m_BuyExpnum; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_btn_BuyExplowerbg;
        public RectTransform_Button_Image_Container btn_BuyExplowerbg { get { return m_btn_BuyExplowerbg; } }

        [SerializeField] protected RectTransform_Image_Container m_btn_BuyExplower;
        public RectTransform_Image_Container btn_BuyExplower { get { return m_btn_BuyExplower; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_btn_BuyExpaddbg;
        public RectTransform_Button_Image_Container btn_BuyExpaddbg { get { return m_btn_BuyExpaddbg; } }

        [SerializeField] protected RectTransform_Image_Container m_btn_BuyExpadd;
        public RectTransform_Image_Container btn_BuyExpadd { get { return m_btn_BuyExpadd; } }

        [SerializeField] protected RectTransform_Slider_Container m_BuyExpSlider;
        public RectTransform_Slider_Container BuyExpSlider { get { return m_BuyExpSlider; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_buyexpBack;
        public RectTransform_Button_Image_Container buyexpBack { get { return m_buyexpBack; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_btn_BuyExpDiamond;
        public RectTransform_Button_Image_Container btn_BuyExpDiamond { get { return m_btn_BuyExpDiamond; } }

        [SerializeField] protected RectTransform_Text_Container m_BuyExpDiamond;
        public RectTransform_Text_Container BuyExpDiamond { get { return m_BuyExpDiamond; } }

        /// <summary>
        /// Panel listing past rewards waiting to be collected, opened by CheckReissueRewardUi and
        /// closed after collecting.
        /// </summary>
        [SerializeField] protected RectTransform_Container m_ReissueReward;
        public RectTransform_Container ReissueReward { get { return m_ReissueReward; } }

        [SerializeField] protected RectTransform_Container m_ReissueRewardScrollNode;
        public RectTransform_Container ReissueRewardScrollNode { get { return m_ReissueRewardScrollNode; } }

        [SerializeField] protected RectTransform_Container m_ReissueRewardContent;
        public RectTransform_Container ReissueRewardContent { get { return m_ReissueRewardContent; } }

        [SerializeField] protected RectTransform_BattlePassCycleReward_AwardItem_Container m_AwardItem;
        public RectTransform_BattlePassCycleReward_AwardItem_Container AwardItem { get { return m_AwardItem; } }

        [SerializeField] protected RectTransform_Button_Image_Container m_ReissueReward_receive;
        public RectTransform_Button_Image_Container ReissueReward_receive { get { return m_ReissueReward_receive; } }

        /******************data**********************/
        private List<BattlePassCycleReward_PassItem> m_RewardPassItem = new List<BattlePassCycleReward_PassItem>();
        /// <summary>
        /// Top-layer rows built in step with m_RewardPassItem, one per level threshold, so the same
        /// index addresses matching rows in both lists.
        /// </summary>
        private List<BattlePassCycleReward_TopPassItem> m_RewardTopPassItem = new List<BattlePassCycleReward_TopPassItem>();
        /// <summary>
        /// Pooled entries of the past-reward panel, rebuilt and sorted by UpdateReissueRewardUi.
        /// </summary>
        private List<BattlePassCycleReward_AwardItem> m_ReissueRewards = new List<BattlePassCycleReward_AwardItem>();

        /// <summary>
        /// Viewport height of the pass list, measured in Init; it caps the progress length and sets
        /// the offset used when jumping to a row.
        /// </summary>
        private float m_ListNodeHeight;
        /// <summary>
        /// List index of the row whose reward the preview currently shows, or -1 for none;
        /// RefreshUI resets it to -1 so the next update refills the preview.
        /// </summary>
        private int m_CurShowItemIndex;
        /// <summary>
        /// Row shown by the previous preview; when it equals the new row the entry animation is
        /// snapped to its end instead of replayed.
        /// </summary>
        private int m_LatstShowItemIndex;
        /// <summary>
        /// Icon nodes are created on first use under the preview slots and then re-initialised each
        /// time the previewed row changes.
        /// </summary>
        private ItemIconNode m_NextRewardFreeIcon;
        private ItemIconNode m_NextRewardPaidIcon;
        /// <summary>
        /// Content y seen by the last UpdateProgressBar pass; the preview search runs only when
        /// this differs. -100000 lies far outside any scroll offset, so assigning it forces the
        /// next pass to recompute.
        /// </summary>
        private float m_LastListPositionY;
        /// <summary>
        /// Height of the progress bar background; the fill amount is the progress length divided by
        /// this.
        /// </summary>
        private float m_ProgressBarHeight;
        /// <summary>
        /// Content-space distance from the list top to the middle of the current level's row; stays
        /// 0 until a level is reached.
        /// </summary>
        private float m_ProgressBarY;
        /// <summary>
        /// Scroll offset at or beyond which the preview is hidden: content height minus half a row,
        /// set in RebuildUi.
        /// </summary>
        private float m_PassContentShowNextMaxY;

        /// <summary>
        /// Source of all config and player data for this window; cached at the start of Init
        /// because every later step reads it.
        /// </summary>
        private MELVILIX.DataMgr.DYBiweeklyTokenMgr m_BiweeklyTokenMgr;
        /// <summary>
        /// Entry animation on the preview background, fetched from the same GameObject in Init.
        /// </summary>
        private DOTweenAnimation m_NextRewardAni;
        /// <summary>
        /// Experience still needed to reach the last threshold; the upper bound for one purchase.
        /// </summary>
        private int m_MaxBuyExpCount;
        /// <summary>
        /// Experience amount chosen on the slider, kept between 1 and m_MaxBuyExpCount.
        /// </summary>
        private int m_CurBuyExpCount;
        /// <summary>
        /// Slider component of the buy panel, cached by InitUiOne.
        /// </summary>
        private Slider m_BuyExpSliderComponent;



        /// <summary>
        /// Order matters: InitUiOne reads the config and caches the slider, RebuildUi needs the
        /// measured row pitch and viewport height, and RefreshUI needs the rows RebuildUi made. The
        /// indices and last position reset here make the first UpdateProgressBar pass rebuild the
        /// preview.
        /// </summary>
        public override void Init(string name, WndUICfg wndUIInfo)
        {
            m_CurShowItemIndex = -1;
            m_LatstShowItemIndex = -1;
            m_LastListPositionY = -100000f;
            m_NextRewardFreeIcon = null;
            m_NextRewardPaidIcon = null;

            m_BiweeklyTokenMgr = Global.gApp.gSystemMgr.gBiweeklyTokenMgr;

            base.Init(name, wndUIInfo);
            ChangeLanguage();

            {//计算布局参数
                m_ListNodeHeight = m_PassViewport.rectTransform.rect.height;
                // Spacing is read from the VerticalLayoutGroup on the content; without that
                // component the cast yields null and reading spacing throws.
                float vSpacing = (m_PassContent.gameObject.GetComponent<VerticalLayoutGroup>() as HorizontalOrVerticalLayoutGroup).spacing;
                // Row pitch is the template height plus the spacing, e.g. 100 + 10 = 110; scroll
                // and preview math divide offsets by this.
                m_ListItemHeight = m_PassItem.rectTransform.sizeDelta.y + vSpacing;
                m_ListMaxShowNum = (int)(m_ListNodeHeight / m_ListItemHeight);

                // Bar and lock overlay start empty until UpdateProgressBar places them.
                m_ProgressBarHeight = m_progressBarBg.rectTransform.rect.height;
                m_progressBar.image.fillAmount = 0f;
                m_LockBgImage.image.fillAmount = 0f;
                m_ProgressBarY = 0f;
            }

            m_NextRewardAni = m_NextRewardBg.gameObject.GetComponent<DOTweenAnimation>();

            InitUiOne();

            RebuildUi();

            RefreshUI(false);

            // All popups start hidden; CheckReissueRewardUi then reopens the past-reward panel
            // only when there are past rewards.
            m_NextRewardNode.gameObject.SetActive(false);
            m_newHeroUnlock.gameObject.SetActive(false);
            m_ReissueReward.gameObject.SetActive(false);

            m_btn_replacereward.gameObject.SetActive(false);
            m_BuyExp.gameObject.SetActive(false);

            SetMenuTab(5);

            CheckReissueRewardUi();
        }

        /// <summary>
        /// Wires every button, the press actions of the experience step buttons, the price label
        /// and the scroll listener, so each scroll change runs Update and the bar and preview
        /// follow the list.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            m_btn_back.button.onClick.AddListener(TouchClose);
            m_ActivateBtn.button.onClick.AddListener(OnActivaten);
            m_NextRewardBg.button.onClick.AddListener(OnNextRewardGoTo);
            m_ReissueReward_receive.button.onClick.AddListener(OnReissueRewardReceive);
            m_btn_buyexp.button.onClick.AddListener(OnBuyExp);
            // The lower and add buttons use ButtonOnPressed press actions instead of click
            // listeners.
            m_btn_BuyExplowerbg.gameObject.GetComponent<ButtonOnPressed>().PressAction = OnBuyExpLower;
            m_btn_BuyExpaddbg.gameObject.GetComponent<ButtonOnPressed>().PressAction = OnBuyExpAdd;
            m_buyexpBack.button.onClick.AddListener (OnBuyExpBack);
            m_btn_BuyExpDiamond.button.onClick.AddListener(OnBuyExpDiamond);

            // The price label shows the store string for the token product, fetched from the
            // charge SDK.
            m_goldpay.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr (m_BiweeklyTokenMgr.TokenPayId);

            m_PassScrollNode.gameObject.GetComponent<ScrollRect>().onValueChanged.AddListener(OnPassScrolListenerMethod);
        }

        public override void Release()
        {
            base.Release();
        }

        /// <summary>
        /// Re-reads player data into the existing rows without rebuilding them. isUnLock is passed
        /// to every row and, when true, scrolls the list back to the top; the purchase-success
        /// handler calls it that way. Resetting m_CurShowItemIndex and m_LastListPositionY forces
        /// the next UpdateProgressBar pass to recompute the preview even if the list did not move.
        /// </summary>
        public void RefreshUI(bool isUnLock)
        {
            m_CurShowItemIndex = -1;
            m_LastListPositionY = -100000f;

            // Bought-token visuals show when IsBuyToken is non-zero; the price title and price
            // show only while it is zero.
            m_texiao_bpicon.gameObject.SetActive(m_BiweeklyTokenMgr.GetLocalData().IsBuyToken != 0);
            m_goldTitleTxt.gameObject.SetActive(m_BiweeklyTokenMgr.GetLocalData().IsBuyToken == 0);
            m_goldpay.gameObject.SetActive(m_BiweeklyTokenMgr.GetLocalData().IsBuyToken == 0);
            m_activateState.gameObject.SetActive(m_BiweeklyTokenMgr.GetLocalData().IsBuyToken != 0);

            for (int i = 0; i < m_RewardPassItem.Count; ++i)
            {
                m_RewardPassItem[i].RefreshUI(isUnLock);
            }
            for (int i = 0; i < m_RewardTopPassItem.Count; ++i)
            {
                m_RewardTopPassItem[i].RefreshUI(isUnLock);
            }

            if (isUnLock)
            {
                m_PassContent.rectTransform.localPosition = new Vector3(m_PassContent.rectTransform.localPosition.x, 0, m_PassContent.rectTransform.localPosition.z);
            }

            //经验信息
            var battlePassCycleItem = m_BiweeklyTokenMgr.GetCycleCfgData();
            // BattleCumulativeTime is the accumulated experience compared against the condition
            // thresholds; levelIndex is -1 below the first threshold.
            int exp = m_BiweeklyTokenMgr.GetLocalData().BattleCumulativeTime;
            int levelIndex = m_BiweeklyTokenMgr.GetCurLevelIndex();
            // Below the first threshold the level reads 0 and the bar shows progress toward
            // condition[0], e.g. 30 of 100 fills 0.3.
            if(levelIndex == -1)
            {
                m_Pass.text.text = "0";
                m_exp.gameObject.SetActive(true);
                m_exp.text.text = string.Format("{0}/{1}", exp, battlePassCycleItem.condition[0]);
                m_PassBar.image.fillAmount = (float)exp / battlePassCycleItem.condition[0];
            }
            else if(levelIndex < battlePassCycleItem.condition.Length - 1)
            {
                m_Pass.text.text = (levelIndex + 1).ToString();
                m_exp.gameObject.SetActive(true);
                m_exp.text.text = string.Format("{0}/{1}", exp, battlePassCycleItem.condition[levelIndex + 1]);
                m_PassBar.image.fillAmount = (float)(exp - battlePassCycleItem.condition[levelIndex]) / (float)(battlePassCycleItem.condition[levelIndex + 1] - battlePassCycleItem.condition[levelIndex]);
            }
            else
            {
                // At the last threshold the experience text becomes a localised tip and the bar is
                // full.
                m_Pass.text.text = (levelIndex + 1).ToString();
                m_exp.gameObject.SetActive(true);
                m_exp.text.text = Global.gApp.gGameData.GetTipsInCurLanguage (52112);
                m_PassBar.image.fillAmount = 1f;
            }
            // The marker is hidden before any level is reached and otherwise moved to sibling
            // index levelIndex + 2 among the content's children.
            m_line.gameObject.SetActive(levelIndex >= 0);
            m_line.rectTransform.SetSiblingIndex(levelIndex + 2);
            if (levelIndex >= 0)
            {
                // Progress target: the negated local y of the current row plus half a row height,
                // e.g. y -350 with height 100 gives 400.
                m_ProgressBarY = -m_RewardPassItem[levelIndex].gameObject.transform.localPosition.y + (m_PassItem.rectTransform.sizeDelta.y / 2);
            }
        }

        /// <summary>
        /// Every scroll change runs the same work as Update, so bar, top layer and preview track
        /// the list.
        /// </summary>
        private void OnPassScrolListenerMethod(Vector2 value)
        {
            Update();
        }

        /// <summary>
        /// Called from the scroll listener and after a jump to the previewed row; runs the progress
        /// and preview pass, then the countdown.
        /// </summary>
        private void Update()
        {
            UpdateProgressBar();
            UpdateCountdown();
        }

        /// <summary>
        /// Shows the remaining cycle time, with the end taken as StartTime plus the cycle duration
        /// and compared in milliseconds, and offers the experience purchase once less than two days
        /// remain.
        /// </summary>
        private void UpdateCountdown()
        {
            var curTime = DateTimeUtil.GetMills(System.DateTime.Now);
            var endTime = m_BiweeklyTokenMgr.GetLocalData().StartTime + m_BiweeklyTokenMgr.BiweeklyTokenDuration;
            // Two days in milliseconds: 60 * 60 * 24 * 2 * 1000 = 172,800,000.
            var oneTime = (double)(60 * 60 * 24 * 2 * 1000);
            var subTime = endTime - curTime;
            if (curTime < endTime)
            {
                m_bptime.text.text = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(endTime - curTime);
            }
            else
            {
                // After the end the label shows zero instead of a negative span.
                m_bptime.text.text = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(0);
            }

            var battlePassCycleItem = m_BiweeklyTokenMgr.GetCycleCfgData();
            if (battlePassCycleItem == null)
            {
                m_btn_buyexp.gameObject.SetActive(false);
                return;
            }

            // The buy button shows only when less than two days remain (a passed end counts, since
            // subTime is then negative), the token has been bought (IsBuyToken == 1), and
            // experience is still below the last threshold.
            m_btn_buyexp.gameObject.SetActive(subTime < oneTime 
                && m_BiweeklyTokenMgr.GetLocalData().IsBuyToken == 1 
                && m_BiweeklyTokenMgr.GetLocalData().BattleCumulativeTime < battlePassCycleItem.condition[battlePassCycleItem.condition.Length - 1]);
        }

        /// <summary>
        /// The preview search runs only when the content y changed since the last pass; syncing the
        /// top layer and setting the bar and lock fills happen on every call.
        /// </summary>
        private void UpdateProgressBar()
        {
            var battlePassCycleItem = m_BiweeklyTokenMgr.GetCycleCfgData();
            if (battlePassCycleItem == null)
            {
                return;
            }

            if (m_LastListPositionY != m_PassContent.rectTransform.localPosition.y)
            {
                m_LastListPositionY = m_PassContent.rectTransform.localPosition.y;

                var curShowItemIndex = 0;
                // First row index just below the visible window: with offset 150, viewport 600 and
                // pitch 100, floor((150 + 600) / 100) = 7. Negative results clamp to 0.
                var startDrawI = (int)Mathf.Max(Mathf.Floor((m_PassContent.rectTransform.localPosition.y + m_ListNodeHeight) / m_ListItemHeight), 0);
                var rewardIndex = -1;
                List<int> freeReceives = m_BiweeklyTokenMgr.GetLocalData().TokenReceives;
                for (int i = startDrawI; i < m_RewardPassItem.Count; ++i)
                {
                    // The first row at or after that index whose reward is a key node (keyNode ==
                    // 1) and is not in TokenReceives becomes the preview target.
                    if (battlePassCycleItem.keyNode[m_RewardPassItem[i].RewardIndex] == 1 
                        && !freeReceives.Contains (m_RewardPassItem[i].RewardIndex))
                    {
                        curShowItemIndex = i;
                        rewardIndex = m_RewardPassItem[i].RewardIndex;
                        break;
                    }
                }

                // With no target, or with the list scrolled to m_PassContentShowNextMaxY or
                // beyond, the preview is hidden and both indices are cleared, so its next
                // appearance snaps in without animation.
                if (rewardIndex == -1 || m_PassContent.rectTransform.localPosition.y >= m_PassContentShowNextMaxY)
                {
                    m_CurShowItemIndex = -1;
                    m_LatstShowItemIndex = -1;
                    m_NextRewardNode.gameObject.SetActive(false);
                }
                else if (m_CurShowItemIndex != curShowItemIndex)
                {
                    // After the preview was hidden, recording the new row as last shown makes the
                    // animation below snap to its end instead of replaying.
                    if (m_LatstShowItemIndex == -1)
                    {
                        m_LatstShowItemIndex = curShowItemIndex;
                    }

                    m_CurShowItemIndex = curShowItemIndex;

                    // Reward ids come from the cycle reward group at rewardIndex; each slot shows
                    // Reward[0] as the item, with a count from DropGoldCount(Reward[0],
                    // Reward[1]).
                    var rewardGroupCfg = m_BiweeklyTokenMgr.GetCycleRewardGroup();
                    var freereward = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroupCfg.freeReward[rewardIndex]);
                    var paidreward = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroupCfg.paidReward[rewardIndex]);
                    if (m_NextRewardFreeIcon == null)
                    {
                        m_NextRewardFreeIcon = DYUIResCfg.GetItemIconNode(m_NextRewardFree.rectTransform);
                    }
                    m_NextRewardFreeIcon.Init(freereward.Reward[0], MELVILIX.DataMgr.DYDropMgr.DropGoldCount(freereward.Reward[0], freereward.Reward[1]));
                    if (m_NextRewardPaidIcon == null)
                    {
                        m_NextRewardPaidIcon = DYUIResCfg.GetItemIconNode(m_NextRewardPaid.rectTransform);
                    }
                    m_NextRewardPaidIcon.Init(paidreward.Reward[0], MELVILIX.DataMgr.DYDropMgr.DropGoldCount(paidreward.Reward[0], paidreward.Reward[1]));
                    m_NextRewardTexiao.gameObject.SetActive(battlePassCycleItem.keyNode[rewardIndex] == 1);
                    // Label shows the 1-based level of the previewed reward.
                    m_NextRewardPassText.text.text = (rewardIndex + 1).ToString();
                    m_NextRewardNode.gameObject.SetActive(true);
                    // Switching from one target row to another replays the entry animation;
                    // otherwise it jumps to its end state.
                    if (m_LatstShowItemIndex != curShowItemIndex)
                    {
                        m_NextRewardAni.DORestart();
                        m_NextRewardAni.DOPlay();
                    }
                    else
                    {
                        m_NextRewardAni.DOComplete();
                    }
                    m_LatstShowItemIndex = curShowItemIndex;
                }
            }

            // The top layer copies the pass content position on every pass so rows in both layers
            // line up.
            m_TopContent.rectTransform.localPosition = m_PassContent.rectTransform.localPosition;

            // Bar length is how far the current row's middle lies below the viewport top, clamped
            // to 0..viewport height. With m_ProgressBarY 400, offset 150 and viewport 600 the
            // length is 250, and a 600-high bar fills 250 / 600 ≈ 0.417.
            var progressLength = Mathf.Min(Mathf.Max(0, m_ProgressBarY - m_PassContent.rectTransform.localPosition.y), m_ListNodeHeight);
            m_progressBar.image.fillAmount = progressLength / m_ProgressBarHeight;

            // When any progress shows, the lock overlay also leaves room for the marker: 1 - 0.417
            // - 10 / 600 ≈ 0.567 for a 10-high marker; with no progress it covers the whole bar.
            if (progressLength > 0)
            {
                m_LockBgImage.image.fillAmount = (1 - (progressLength / m_ProgressBarHeight)) - m_line.rectTransform.sizeDelta.y / m_ListNodeHeight;
            }
            else
            {
                m_LockBgImage.image.fillAmount = (1 - (progressLength / m_ProgressBarHeight));
            }
        }

        /// <summary>
        /// Scrolls both layers so the previewed row sits half a viewport below the top edge: ny =
        /// -y - viewport / 2, so a row at y -850 with a 600 viewport gives 550. Uses the row chosen
        /// by UpdateProgressBar, then runs Update so the bar and preview match the new offset.
        /// </summary>
        private void OnNextRewardGoTo ()
        {
            var ny = -m_RewardPassItem[m_CurShowItemIndex].gameObject.GetComponent<RectTransform>().localPosition.y - m_ListNodeHeight / 2;
            m_PassContent.rectTransform.localPosition = new Vector3(m_PassContent.rectTransform.localPosition.x, ny, m_PassContent.rectTransform.localPosition.z);
            m_TopContent.rectTransform.localPosition = new Vector3(m_TopContent.rectTransform.localPosition.x, ny, m_TopContent.rectTransform.localPosition.z);
        
            Update();
        }

        /// <summary>
        /// Rebinds the buy panel slider to OnExpSliderValueChanged after removing earlier
        /// listeners, so the handler is attached once, and loads the cycle's top background sprite
        /// from the config.
        /// </summary>
        private void InitUiOne()
        {
            m_BuyExpSliderComponent = m_BuyExpSlider.gameObject.GetComponent<Slider>();
            m_BuyExpSliderComponent.onValueChanged.RemoveAllListeners();
            m_BuyExpSliderComponent.onValueChanged.AddListener(OnExpSliderValueChanged);

            var battlePassCycleItem = m_BiweeklyTokenMgr.GetCycleCfgData();
            m_topBg.image.sprite = LoadSprite (battlePassCycleItem.image_top, false);
        }

        /// <summary>
        /// Rebuilds every row from the cycle config and is rerun on a data reset. Old rows go back
        /// to the pools first; if either config is missing it stops there, leaving both lists
        /// empty. It then scrolls to show the earliest row with something to claim.
        /// </summary>
        private void RebuildUi()
        {
            m_ProgressBarY = 0f;

            // Pooling hides every current row and clears both lists, so the loop below starts
            // again from index 0.
            m_PassItem.CacheInstanceList(m_RewardPassItem);
            m_TopPassItem.CacheInstanceList(m_RewardTopPassItem);

            var battlePassCycleItem = m_BiweeklyTokenMgr.GetCycleCfgData();
            var rewardGroupCfg = m_BiweeklyTokenMgr.GetCycleRewardGroup();
            if (battlePassCycleItem == null || rewardGroupCfg == null)
            {
                return;
            }


            int level = m_BiweeklyTokenMgr.GetCurLevel();
            int levelIndex = m_BiweeklyTokenMgr.GetCurLevelIndex();
            m_CurPassText.text.text = level.ToString();
            m_PassItem.gameObject.SetActive(false);
            m_TopPassItem.gameObject.SetActive(false);
            int nextIndex = 0;
            int curLevelIndex = -1;
            // One pass row and one top row per threshold, each given its index i; nextIndex and
            // curLevelIndex take the current level when it falls in range.
            for (int i = 0; i < battlePassCycleItem.condition.Length; ++i)
            {
                var rewardItem = m_PassItem.GetInstance();
                rewardItem.OnInit(this, m_BiweeklyTokenMgr, i);
                m_RewardPassItem.Add(rewardItem);

                var topRewardItem = m_TopPassItem.GetInstance();
                topRewardItem.OnInit(this, m_BiweeklyTokenMgr, i);
                m_RewardTopPassItem.Add(topRewardItem);

                if (levelIndex == i)
                {
                    nextIndex = i;
                    curLevelIndex = i;
                }
            }
            // Rows before the current level are scanned for the first unclaimed reward: with the
            // token bought, a row missing from TokenReceives wins; otherwise, or when that part
            // was claimed, a row missing from FreeReceives wins. If none is found the target stays
            // at the current level.
            for (int i = 0; i < nextIndex; ++i)
            {
                if (!m_BiweeklyTokenMgr.GetLocalData().TokenReceives.Contains(m_RewardPassItem[i].RewardIndex) && m_BiweeklyTokenMgr.GetLocalData().IsBuyToken == 1)
                {
                    nextIndex = i;
                    break;
                }
                else if (!m_BiweeklyTokenMgr.GetLocalData().FreeReceives.Contains(m_RewardPassItem[i].RewardIndex))
                {
                    nextIndex = i;
                    break;
                }
            }

            m_line.gameObject.SetActive(levelIndex >= 0);
            m_line.rectTransform.SetSiblingIndex(levelIndex + 2);
            // Layout is rebuilt now so the new rows' local positions and the content height read
            // below are current.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_PassContent.rectTransform);
            // Scrolls one row above the target so it is not pinned to the top edge: target 4 with
            // pitch 100 gives 300; targets 0 and 1 give 0.
            var ny = Mathf.Max((nextIndex - 1) * m_ListItemHeight, 0);
            if (curLevelIndex >= 0)
            {
                m_ProgressBarY = -m_RewardPassItem[curLevelIndex].gameObject.transform.localPosition.y + (m_PassItem.rectTransform.sizeDelta.y / 2);
            }
            // Preview cut-off: content height minus half a row, e.g. 2000 - 50 = 1950.
            m_PassContentShowNextMaxY = m_PassContent.rectTransform.sizeDelta.y - m_ListItemHeight / 2;

            m_PassContent.rectTransform.localPosition = new Vector3(m_PassContent.rectTransform.localPosition.x, ny, m_PassContent.rectTransform.localPosition.z);
            // The top layer receives the same offset, with x and z taken from the pass content.
            m_TopContent.rectTransform.localPosition = new Vector3(m_PassContent.rectTransform.localPosition.x, ny, m_PassContent.rectTransform.localPosition.z);
        }

        private void OnActivaten()
        {
            // An already bought token shows tip 3058 instead of charging again.
            if (m_BiweeklyTokenMgr.GetLocalData().IsBuyToken == 1)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3058);
                return;
            }

            BuyToken();
        }

        /// <summary>
        /// Starts the store purchase of the token product; the result arrives through the
        /// BuyBiweeklyTokenProductSucess message handled in OnBuyProductSucess.
        /// </summary>
        public void BuyToken ()
        {
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct (m_BiweeklyTokenMgr.TokenPayId);
        }

        /// <summary>
        /// Adds or removes both manager messages according to addListener, alongside the base class
        /// events.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyBiweeklyTokenProductSucess, OnBuyProductSucess, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.BiweeklyTokenDataReset, OnBiweeklyTokenDataReset, addListener);
        }

        /// <summary>
        /// New cycle data: rows are rebuilt, readouts refreshed, popups closed and the past-reward
        /// panel reopened when rewards are waiting.
        /// </summary>
        private void OnBiweeklyTokenDataReset()
        {
            RebuildUi();
            RefreshUI(false);
            m_NextRewardNode.gameObject.SetActive(false);
            m_newHeroUnlock.gameObject.SetActive(false);
            m_BuyExp.gameObject.SetActive(false);

            CheckReissueRewardUi();
        }

        /// <summary>
        /// Ignores ids without pay data and purchases of other products; for the token it refreshes
        /// with isUnLock true, so rows get the unlock flag and the list returns to the top.
        /// </summary>
        private void OnBuyProductSucess(int payId)
        {
            var data = Global.gApp.gGameData.FF_PayData.Get(payId);
            if(data == null || data.id != m_BiweeklyTokenMgr.TokenPayId)
            {
                return;
            }

            RefreshUI(true);
        }

        /// <summary>
        /// Opens the past-reward panel only when PastReward has entries; otherwise the panel is
        /// left as it is.
        /// </summary>
        private void CheckReissueRewardUi()
        {
            if(m_BiweeklyTokenMgr.GetLocalData().PastReward.Count <= 0)
            {
                return;
            }

            UpdateReissueRewardUi();
        }

        /// <summary>
        /// Fills the panel with one entry per PastReward pair, parsing the key string as the item
        /// id and using the value as the count, then orders entries by the item config's sort
        /// value.
        /// </summary>
        private void UpdateReissueRewardUi()
        {
            m_AwardItem.gameObject.SetActive(false);
            m_AwardItem.CacheInstanceList(m_ReissueRewards);
            foreach(var item in m_BiweeklyTokenMgr.GetLocalData().PastReward)
            {
                var newItem = m_AwardItem.GetInstance();
                m_ReissueRewards.Add(newItem);
                newItem.gameObject.SetActive(true);
                DYUIResCfg.GetItemIconNode(newItem.transform).Init(Global.gApp.IntParse(item.Key), item.Value);
                newItem.InitUi(Global.gApp.IntParse(item.Key));
            }

            // Higher itemCfg.sort values come first.
            m_ReissueRewards.Sort((a, b) =>
            {
                return a.itemCfg.sort > b.itemCfg.sort ? -1 : 1;
            });

            // Moving each entry to the last sibling in sorted order makes the on-screen order
            // follow the sorted list.
            for (int i = 0; i < m_ReissueRewards.Count; ++i)
            {
                m_ReissueRewards[i].transform.SetAsLastSibling();
            }

            m_ReissueReward.gameObject.SetActive(true);
        }

        /// <summary>
        /// Granting is left to the manager; the panel closes right after the call.
        /// </summary>
        private void OnReissueRewardReceive()
        {
            m_BiweeklyTokenMgr.ReissueRewardReceive();
            m_ReissueReward.gameObject.SetActive(false);
        }

        /// <summary>
        /// Opens the buy panel with the amount reset to 1. The maximum is what remains to the last
        /// threshold, never below 0, and the slider minimum is one unit as a fraction: with 1000 -
        /// 880 = 120 left, minValue is 1/120 ≈ 0.0083 and each step equals one experience.
        /// </summary>
        private void OnBuyExp()
        {
            m_MaxBuyExpCount = 0;
            m_CurBuyExpCount = 1;

            var battlePassCycleItem = m_BiweeklyTokenMgr.GetCycleCfgData();
            if (battlePassCycleItem == null)
            {
                // Without a config the panel stays closed.
                return;
            }
            int exp = m_BiweeklyTokenMgr.GetLocalData().BattleCumulativeTime;
            m_MaxBuyExpCount = Mathf.Max(0, battlePassCycleItem.condition[battlePassCycleItem.condition.Length - 1] - exp);

            m_BuyExpSliderComponent.minValue = (1.0f / m_MaxBuyExpCount);
            m_BuyExpSliderComponent.value = m_BuyExpSliderComponent.minValue;
            // The current level is shown as the starting point; UpdateBuyExpUi fills in the level
            // after purchase.
            m_lvbf.text.text = m_BiweeklyTokenMgr.GetCurLevel().ToString();

            UpdateBuyExpUi();

            m_BuyExp.gameObject.SetActive(true);

        }

        /// <summary>
        /// Steps down one unit, pinning to the minimum once a further step would reach or pass it.
        /// With units of 1/120, 3/120 goes to 2/120 and 2/120 goes to 1/120.
        /// </summary>
        private void OnBuyExpLower()
        {
            if (m_BuyExpSliderComponent.value - m_BuyExpSliderComponent.minValue > m_BuyExpSliderComponent.minValue)
            {
                m_BuyExpSliderComponent.value -= m_BuyExpSliderComponent.minValue;
            }
            else
            {
                m_BuyExpSliderComponent.value = m_BuyExpSliderComponent.minValue;
            }
        }

        /// <summary>
        /// Steps up one unit and pins to 1.0 when the next step would reach the top.
        /// </summary>
        private void OnBuyExpAdd()
        {
            if (m_BuyExpSliderComponent.value + m_BuyExpSliderComponent.minValue < 1.0f)
            {
                m_BuyExpSliderComponent.value += m_BuyExpSliderComponent.minValue;
            }
            else
            {
                m_BuyExpSliderComponent.value = 1.0f;
            }
        }

        /// <summary>
        /// Maps slider position to an amount: value times the maximum, converted by
        /// EZMath.IDFloatToInt, then clamped to 1..max. With max 120 a value of 0.5 gives 60. When
        /// the maximum is 0 the second clamp leaves 0, which OnBuyExpDiamond refuses.
        /// </summary>
        private void OnExpSliderValueChanged(float sliderValue)
        {
            m_CurBuyExpCount = EZMath.IDFloatToInt(sliderValue * m_MaxBuyExpCount);
            if (m_CurBuyExpCount < 1)
            {
                m_CurBuyExpCount = 1;
            }

            if (m_CurBuyExpCount >= m_MaxBuyExpCount)
            {
                m_CurBuyExpCount = m_MaxBuyExpCount;
            }

            UpdateBuyExpUi();
        }

        private void OnBuyExpBack()
        {
            m_BuyExp.gameObject.SetActive (false);
        }

        /// <summary>
        /// Spends diamonds for the chosen amount; the cost is BuyExpDiamondCount times the amount.
        /// </summary>
        private void OnBuyExpDiamond()
        {
            if(m_CurBuyExpCount <= 0)
            {
                return;
            }
            {
                var itemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, m_BiweeklyTokenMgr.BuyExpDiamondCount * m_CurBuyExpCount, 40);
                // Short of diamonds: tip 1002 plus the diamond shop popup, which calls
                // BuyDiamondsSucceed after a purchase to refresh the cost colour.
                if (!Global.gApp.gGameItemFactory.CanReduceItem(itemDto))
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1002);
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI) as BuyDiamondsTipsUI).SetAction(BuyDiamondsSucceed);
                    return;
                }
            }

            // A false result from the manager keeps the panel open; on success it closes and the
            // readouts refresh.
            if (!m_BiweeklyTokenMgr.DiamondBuyExp(m_CurBuyExpCount))
            {
                return;
            }

            m_BuyExp.gameObject.SetActive(false);
            RefreshUI(false);
        }

        private void BuyDiamondsSucceed()
        {
            UpdateBuyExpUi();
        }

        /// <summary>
        /// Refreshes the buy panel: step buttons grey out at the bounds, the cost turns red when
        /// the player cannot pay, and the level after purchase is one more than the last threshold
        /// index reached by exp plus the amount. With thresholds 100, 250, 450, exp 200 and amount
        /// 60, 260 reaches indices 0 and 1, giving 2.
        /// </summary>
        private void UpdateBuyExpUi()
        {
            m_btn_BuyExplowerbg.image.SetGray(m_CurBuyExpCount <= 1);
            m_btn_BuyExpaddbg.image.SetGray(m_CurBuyExpCount >= m_MaxBuyExpCount);
            m_btn_BuyExplower.image.SetGray(m_CurBuyExpCount <= 1);
            m_btn_BuyExpadd.image.SetGray(m_CurBuyExpCount >= m_MaxBuyExpCount);

            m_BuyExpnum.text.text = (m_CurBuyExpCount).ToString();

            m_BuyExpDiamond.text.text = (m_BiweeklyTokenMgr.BuyExpDiamondCount * m_CurBuyExpCount).ToString();
            var itemDto = DYItemDTO.GetItemDto (DYSpecialItemIdConstVal.Diamond, m_BiweeklyTokenMgr.BuyExpDiamondCount * m_CurBuyExpCount, 40);
            m_BuyExpDiamond.text.color = Global.gApp.gGameItemFactory.CanReduceItem(itemDto) ? DYColorUtil.CommonBtnColor : DYColorUtil.RedColor;

            var battlePassCycleItem = m_BiweeklyTokenMgr.GetCycleCfgData();
            int exp = m_BiweeklyTokenMgr.GetLocalData().BattleCumulativeTime;
            int levelTarget = 0;
            for (int i = 0; i < battlePassCycleItem.condition.Length; ++i)
            {
                if (exp + m_CurBuyExpCount >= battlePassCycleItem.condition[i])
                {
                    levelTarget = i + 1;
                }
            }
            m_lvaf.text.text = levelTarget.ToString();
        }

        /// <summary>
        /// Template reference plus a queue of spare instances for the past-reward entries.
        /// </summary>
        [System.Serializable]
        public class RectTransform_BattlePassCycleReward_AwardItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private BattlePassCycleReward_AwardItem m_AwardItem;
            public BattlePassCycleReward_AwardItem AwardItem { get { return m_AwardItem; } }

            private Queue<BattlePassCycleReward_AwardItem> mCachedInstances;

            /// <summary>
            /// Reuses a queued instance if one is left, skipping entries that compare null under
            /// Unity's equality (destroyed objects), else clones the template. Either way the
            /// instance is parented with the template, given its local transform and placed right
            /// after it in sibling order, so instances fetched later sit ahead of earlier ones.
            /// Activation is left to the caller.
            /// </summary>
            public BattlePassCycleReward_AwardItem GetInstance()
            {
                BattlePassCycleReward_AwardItem instance = null;
                if (mCachedInstances != null)
                {
                    while (instance == null && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null)
                {
                    instance = Object.Instantiate(m_AwardItem);
                }
                Transform template = m_AwardItem.transform;
                Transform instanceTrans = instance.transform;
                instanceTrans.SetParent(template.parent);
                instanceTrans.localPosition = template.localPosition;
                instanceTrans.localRotation = template.localRotation;
                instanceTrans.localScale = template.localScale;
                instanceTrans.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            /// <summary>
            /// Returns false for null or for an instance already queued, so releasing twice does
            /// not queue it twice; otherwise hides it and queues it. The Contains check scans the
            /// whole queue.
            /// </summary>
            public bool CacheInstance(BattlePassCycleReward_AwardItem instance)
            {
                if (instance == null)
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<BattlePassCycleReward_AwardItem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's own object, pools every listed instance and empties the
            /// caller's list in place.
            /// </summary>
            public void CacheInstanceList(List<BattlePassCycleReward_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Same pooling as the award container, for pass-list rows; RebuildUi draws one per
        /// threshold.
        /// </summary>
        [System.Serializable]
        public class RectTransform_BattlePassCycleReward_PassItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private BattlePassCycleReward_PassItem m_PassItem;
            public BattlePassCycleReward_PassItem PassItem { get { return m_PassItem; } }

            private Queue<BattlePassCycleReward_PassItem> mCachedInstances;

            public BattlePassCycleReward_PassItem GetInstance()
            {
                BattlePassCycleReward_PassItem instance = null;
                if (mCachedInstances != null)
                {
                    while (instance == null && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null)
                {
                    instance = Object.Instantiate(m_PassItem);
                }
                Transform template = m_PassItem.transform;
                Transform instanceTrans = instance.transform;
                instanceTrans.SetParent(template.parent);
                instanceTrans.localPosition = template.localPosition;
                instanceTrans.localRotation = template.localRotation;
                instanceTrans.localScale = template.localScale;
                instanceTrans.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            public bool CacheInstance(BattlePassCycleReward_PassItem instance)
            {
                if (instance == null)
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<BattlePassCycleReward_PassItem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<BattlePassCycleReward_PassItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Same pooling again for top-layer rows, drawn in step with the pass rows.
        /// </summary>
        [System.Serializable]
        public class RectTransform_BattlePassCycleReward_TopPassItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private BattlePassCycleReward_TopPassItem m_TopPassItem;
            public BattlePassCycleReward_TopPassItem TopPassItem { get { return m_TopPassItem; } }

            private Queue<BattlePassCycleReward_TopPassItem> mCachedInstances;

            public BattlePassCycleReward_TopPassItem GetInstance()
            {
                BattlePassCycleReward_TopPassItem instance = null;
                if (mCachedInstances != null)
                {
                    while (instance == null && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null)
                {
                    instance = Object.Instantiate(m_TopPassItem);
                }
                Transform template = m_TopPassItem.transform;
                Transform instanceTrans = instance.transform;
                instanceTrans.SetParent(template.parent);
                instanceTrans.localPosition = template.localPosition;
                instanceTrans.localRotation = template.localRotation;
                instanceTrans.localScale = template.localScale;
                instanceTrans.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            public bool CacheInstance(BattlePassCycleReward_TopPassItem instance)
            {
                if (instance == null)
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<BattlePassCycleReward_TopPassItem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<BattlePassCycleReward_TopPassItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Inspector-filled bundle of a GameObject, its RectTransform and a Button; the other small
        /// containers below follow the same pattern with different components.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private Button m_button;
            public Button button { get { return m_button; } }
        }

        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private Button m_button;
            public Button button { get { return m_button; } }

            [SerializeField] private Image m_image;
            public Image image { get { return m_image; } }
        }

        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }

        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private Image m_image;
            public Image image { get { return m_image; } }
        }

        [System.Serializable]
        public class RectTransform_Slider_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private Slider m_slider;
            public Slider slider { get { return m_slider; } }
        }

        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField] private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField] private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField] private Text m_text;
            public Text text { get { return m_text; } }
        }
    }
}
