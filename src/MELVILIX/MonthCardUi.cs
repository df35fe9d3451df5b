/*
 * Shows two month-card offers side by side, read from config ids 1001 and 1002, each with buy,
 * claim-daily-reward and countdown widgets. Init reads both configs and fills the fixed reward and
 * price texts. It then builds each card's panel through UpdateDiamondMonthCardNode and
 * UpdateAdMonthCardNode. Every frame, UpdateTime rebuilds a panel when the manager's owned-state
 * differs from the cached flag, and it refreshes the remaining-time texts. Purchases arrive
 * through the BuyMonthCardSucess message. A refresh caused by a purchase, a claim or a detected
 * state change also broadcasts FreshMainUi.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class MonthCardUi : DYBaseUI
    {

        /// <summary>
        /// Supplies owned-state, end times, daily-claim state and hold-reward amounts for both
        /// cards. It is assigned in Init from the global system manager.
        /// </summary>
        private DataMgr.DYMonthCardMgr m_MonthCardMgr;

        //月卡配置表
        private DYFF_MonthlyCardItem m_CommonMonthCard;
        /// <summary>
        /// Config of the second card (id 1002), which drives the Ad widgets. Its payId is matched
        /// in OnPurchasedSucceed and passed to BuyProduct.
        /// </summary>
        private DYFF_MonthlyCardItem m_SuperMonthCardCard;


        //当前月卡状态
        private bool m_CurCommonMonthCardState;
        /// <summary>
        /// Cached owned-state of the second card. UpdateTime compares it against the manager each
        /// frame, so a purchase or expiry triggers a rebuild.
        /// </summary>
        private bool m_CurSuperMonthCardCardState;
        /// <summary>
        /// Init resets this to false, and only ShowUiByBattle sets it to true. When it is true,
        /// TouchClose also closes CommonUI and MainUI.
        /// </summary>
        bool m_IsShowUiByBattle;

        //钻石月卡未激活
        [SerializeField] private RectTransform_Image_Container m_inactivated;
        //钻石月卡激活后布局
        [SerializeField] private RectTransform_Image_Container m_DiamondCountdown;
        //倒计时
        [SerializeField] private RectTransform_Text_Container m_DiamondDay;
        //基础服务布局
        [SerializeField] private RectTransform_Container m_Diamond101;
        /// <summary>
        /// A privilege row is shown only when its id appears in the card's privilege list. Rows 101
        /// and 103 also carry a reward preview, which is visible only while the card is not owned.
        /// </summary>
        [SerializeField] private RectTransform_Text_Container m_txt_Diamond101;
        [SerializeField] private RectTransform_Image_Container m_diamondreward101;
        [SerializeField] private RectTransform_Text_Container m_diamondreward101text;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Diamond102;
        [SerializeField] private RectTransform_Text_Container m_txt_Diamond102;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Diamond103;
        [SerializeField] private RectTransform_Text_Container m_txt_Diamond103;
        [SerializeField] private RectTransform_Image_Container m_diamondreward103;
        [SerializeField] private RectTransform_Text_Container m_diamondreward103text;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Diamond104;
        [SerializeField] private RectTransform_Text_Container m_txt_Diamond104;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Diamond105;
        [SerializeField] private RectTransform_Text_Container m_txt_Diamond105;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Diamond106;
        [SerializeField] private RectTransform_Text_Container m_txt_Diamond106;

        //购买奖励
        [SerializeField] private RectTransform_Text_Container m_DiamondBuyReward;
        //每天奖励
        [SerializeField] private RectTransform_Text_Container m_DiamondDayReward;
        //总计奖励
        [SerializeField] private RectTransform_Text_Container m_DiamondTotalReward;


        //超级广告月卡未激活
        [SerializeField] private RectTransform_Image_Container m_adinactivated;
        //广告月卡激活后布局
        [SerializeField] private RectTransform_Image_Container m_AdCountdown;
        //倒计时
        [SerializeField] private RectTransform_Text_Container m_AdDay;
        //购买奖励
        [SerializeField] private RectTransform_Text_Container m_AdBuyReward;
        //每天奖励
        [SerializeField] private RectTransform_Text_Container m_AdDayReward;
        //基础服务布局
        [SerializeField] private RectTransform_Container m_Ad101;
        /// <summary>
        /// These are the same privilege rows for the second card, with the same id rules as the
        /// first card's rows.
        /// </summary>
        [SerializeField] private RectTransform_Text_Container m_txt_Ad101;
        [SerializeField] private RectTransform_Image_Container m_Ad101reward;
        [SerializeField] private RectTransform_Text_Container m_Ad101rewardtext;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Ad103;
        [SerializeField] private RectTransform_Text_Container m_txt_Ad103;
        [SerializeField] private RectTransform_Image_Container m_Ad103reward;
        [SerializeField] private RectTransform_Text_Container m_Ad103rewardtext;
        //基础服务布局
        [SerializeField] private RectTransform_Container m_Ad102;
        [SerializeField] private RectTransform_Text_Container m_txt_Ad102;
        //基础服务布局
        [SerializeField] private RectTransform_Container m_Ad104;
        [SerializeField] private RectTransform_Text_Container m_txt_Ad104;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Ad105;
        [SerializeField] private RectTransform_Text_Container m_txt_Ad105;

        //基础服务布局
        [SerializeField] private RectTransform_Container m_Ad106;
        [SerializeField] private RectTransform_Text_Container m_txt_Ad106;

        //总计奖励
        [SerializeField] private RectTransform_Text_Container m_AdTotalReward;
        //返回按鈕
        [SerializeField] private RectTransform_Button_Image_Container m_Back;

        //钻石月卡
        [SerializeField] private RectTransform_Image_Container m_diamondlock;
        [SerializeField] private RectTransform_Container m_diamondunlock;
        [SerializeField] private RectTransform_Text_Container m_Diamondvalue;
        /// <summary>
        /// The buy and receive buttons exclude each other. Buy shows while the card is not owned,
        /// and receive shows while it is. The ash image and the red dot flip with whether today's
        /// reward can be claimed.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_DiamondBuyBtn;
        [SerializeField] private RectTransform_Text_Container m_diamond_price;
        [SerializeField] private RectTransform_Button_Image_Container m_DiamondReceiveBtn;
        [SerializeField] private RectTransform_Image_Container m_DiamondReceiveBtnAsh;
        [SerializeField] private RectTransform_Text_Container m_DiamondReceiveBtnText;
        [SerializeField] private RectTransform_Image_Container m_DiamondReceiveRed;


        //广告月卡
        [SerializeField] private RectTransform_Image_Container m_adlock;
        [SerializeField] private RectTransform_Container m_adunlock;
        [SerializeField] private RectTransform_Text_Container m_Advalue;
        [SerializeField] private RectTransform_Button_Image_Container m_AdBuyBtn;
        [SerializeField] private RectTransform_Text_Container m_ad_price;
        [SerializeField] private RectTransform_Button_Image_Container m_AdReceiveBtn;
        [SerializeField] private RectTransform_Image_Container m_AdReceiveBtnAsh;
        [SerializeField] private RectTransform_Text_Container m_AdReceiveBtnText;
        [SerializeField] private RectTransform_Image_Container m_AdReceiveRed;

        /// <summary>
        /// Read-only accessors over the serialized references. They expose the same objects that
        /// the methods below update.
        /// </summary>
        public RectTransform_Image_Container inactivated => m_inactivated;
        public RectTransform_Image_Container DiamondCountdown => m_DiamondCountdown;
        public RectTransform_Text_Container DiamondDay => m_DiamondDay;
        public RectTransform_Container Diamond101 => m_Diamond101;
        public RectTransform_Text_Container txt_Diamond101 => m_txt_Diamond101;
        public RectTransform_Image_Container diamondreward101 => m_diamondreward101;
        public RectTransform_Text_Container diamondreward101text => m_diamondreward101text;
        public RectTransform_Container Diamond102 => m_Diamond102;
        public RectTransform_Text_Container txt_Diamond102 => m_txt_Diamond102;
        public RectTransform_Container Diamond103 => m_Diamond103;
        public RectTransform_Text_Container txt_Diamond103 => m_txt_Diamond103;
        public RectTransform_Image_Container diamondreward103 => m_diamondreward103;
        public RectTransform_Text_Container diamondreward103text => m_diamondreward103text;
        public RectTransform_Container Diamond104 => m_Diamond104;
        public RectTransform_Text_Container txt_Diamond104 => m_txt_Diamond104;
        public RectTransform_Container Diamond105 => m_Diamond105;
        public RectTransform_Text_Container txt_Diamond105 => m_txt_Diamond105;
        public RectTransform_Container Diamond106 => m_Diamond106;
        public RectTransform_Text_Container txt_Diamond106 => m_txt_Diamond106;

        public RectTransform_Text_Container DiamondBuyReward => m_DiamondBuyReward;
        public RectTransform_Text_Container DiamondDayReward => m_DiamondDayReward;
        public RectTransform_Text_Container DiamondTotalReward => m_DiamondTotalReward;


        public RectTransform_Image_Container adinactivated => m_adinactivated;
        public RectTransform_Image_Container AdCountdown => m_AdCountdown;
        public RectTransform_Text_Container AdDay => m_AdDay;
        public RectTransform_Text_Container AdBuyReward => m_AdBuyReward;
        public RectTransform_Text_Container AdDayReward => m_AdDayReward;
        public RectTransform_Container Ad101 => m_Ad101;
        public RectTransform_Text_Container txt_Ad101 => m_txt_Ad101;
        public RectTransform_Image_Container Ad101reward => m_Ad101reward;
        public RectTransform_Text_Container Ad101rewardtext => m_Ad101rewardtext;
        public RectTransform_Container Ad103 => m_Ad103;
        public RectTransform_Text_Container txt_Ad103 => m_txt_Ad103;
        public RectTransform_Image_Container Ad103reward => m_Ad103reward;
        public RectTransform_Text_Container Ad103rewardtext => m_Ad103rewardtext;
        public RectTransform_Container Ad102 => m_Ad102;
        public RectTransform_Text_Container txt_Ad102 => m_txt_Ad102;
        public RectTransform_Container Ad104 => m_Ad104;
        public RectTransform_Text_Container txt_Ad104 => m_txt_Ad104;
        public RectTransform_Container Ad105 => m_Ad105;
        public RectTransform_Text_Container txt_Ad105 => m_txt_Ad105;
        public RectTransform_Container Ad106 => m_Ad106;
        public RectTransform_Text_Container txt_Ad106 => m_txt_Ad106;
        public RectTransform_Text_Container AdTotalReward => m_AdTotalReward;
        public RectTransform_Button_Image_Container Back => m_Back;


        public RectTransform_Image_Container diamondlock => m_diamondlock;
        public RectTransform_Container diamondunlock => m_diamondunlock;
        public RectTransform_Text_Container Diamondvalue => m_Diamondvalue;
        public RectTransform_Button_Image_Container DiamondBuyBtn => m_DiamondBuyBtn;
        public RectTransform_Text_Container diamond_price => m_diamond_price;
        public RectTransform_Button_Image_Container DiamondReceiveBtn => m_DiamondReceiveBtn;
        public RectTransform_Image_Container DiamondReceiveBtnAsh => m_DiamondReceiveBtnAsh;
        public RectTransform_Text_Container DiamondReceiveBtnText => m_DiamondReceiveBtnText;
        public RectTransform_Image_Container DiamondReceiveRed => m_DiamondReceiveRed;


        public RectTransform_Image_Container adlock => m_adlock;
        public RectTransform_Container adunlock => m_adunlock;
        public RectTransform_Text_Container Advalue => m_Advalue;
        public RectTransform_Button_Image_Container AdBuyBtn => m_AdBuyBtn;
        public RectTransform_Text_Container ad_price => m_ad_price;
        public RectTransform_Button_Image_Container AdReceiveBtn => m_AdReceiveBtn;
        public RectTransform_Image_Container AdReceiveBtnAsh => m_AdReceiveBtnAsh;
        public RectTransform_Text_Container AdReceiveBtnText => m_AdReceiveBtnText;
        public RectTransform_Image_Container AdReceiveRed => m_AdReceiveRed;

		protected override void OnReleaseList()
		{}

		#region 界面打开时的处理逻辑
		public override void Init(string name, WndUICfg info)
		{
            // Both card configs are fetched before base.Init, so the reward texts, prices and node
            // builders below can read them.
            m_MonthCardMgr = Global.gApp.gSystemMgr.gMonthCardMgr;
            m_CommonMonthCard = Global.gApp.gGameData.MonthlyCard.Get(1001);
            m_SuperMonthCardCard = Global.gApp.gGameData.MonthlyCard.Get(1002);

            base.Init(name, info);

            base.ChangeLanguage();

            // Reset on every open. ShowUiByBattle sets it only after the window has been opened.
            m_IsShowUiByBattle = false;

            SetMenuTab((int)UiEnum.MenuTabID.OTHERS);


            // Fills the purchase, daily and total texts. The total counts 30 daily claims plus the
            // one-time purchase reward: reward 300 and dailyreward 100 give 100*30+300 = 3300.
            m_DiamondBuyReward.text.text = m_CommonMonthCard.reward.ToString();

            //每天奖励
            m_DiamondDayReward.text.text = m_CommonMonthCard.dailyreward.ToString();
            //总计奖励
            m_DiamondTotalReward.SetText(m_CommonMonthCard.dailyreward * 30 + m_CommonMonthCard.reward);

		    // The second card's texts use the same formula, taking its own reward and dailyreward.
		    m_AdBuyReward.text.text = m_SuperMonthCardCard.reward.ToString();

            //每天奖励
            m_AdDayReward.text.text = m_SuperMonthCardCard.dailyreward.ToString();
            //总计奖励
            m_AdTotalReward.SetText(m_SuperMonthCardCard.dailyreward * 30 + m_SuperMonthCardCard.reward);

			// Prices come from the charge SDK as display strings, looked up by each card's payId.
			// The same payId is later used for BuyProduct and for matching purchase messages.
			m_diamond_price.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(m_CommonMonthCard.payId);
			m_ad_price.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(m_SuperMonthCardCard.payId);

            // Both builders also set the cached owned-state flags, so UpdateTime's first frame
            // does not see a false change.
            UpdateDiamondMonthCardNode();
		    UpdateAdMonthCardNode();
		}

        /// <summary>
        /// Wires the buttons and the purchase listener. The listener added here is removed in
        /// Release, so the two calls must stay paired.
        /// </summary>
        protected override void InitOnceInfo()
        {
            RegisterListeners();
            base.InitOnceInfo();

            // Back goes through TouchClose, so a window opened from battle also closes the extra
            // windows.
            m_Back.button.onClick.AddListener(TouchClose);

		    m_DiamondBuyBtn.button.onClick.AddListener(OnDiamondBuyBtn);
		    m_AdBuyBtn.button.onClick.AddListener(OnAdBuyBtn);

            m_DiamondReceiveBtn.button.onClick.AddListener(OnDiamondReceiveBtn);
		    m_AdReceiveBtn.button.onClick.AddListener(OnAdReceiveBtn);

        }

        public override void Release()
        {
            // The base release runs before the purchase listener is removed.
            base.Release();
            UnRegisterListeners();
        }
        #endregion

        /// <summary>
        /// When opened from battle, closes CommonUI (opened in ShowUiByBattle) and MainUI before
        /// the base close.
        /// </summary>
        public override void TouchClose()
        {
            if (m_IsShowUiByBattle == true)
            {
                Global.gApp.gUiMgr.CloseUI(DYUICfg.CommonUI);
                Global.gApp.gUiMgr.CloseUI(DYUICfg.MainUI);
            }
            base.TouchClose();
        }

		/// <summary>
		/// Polled every frame, so countdowns tick and an expiry is noticed without any message.
		/// </summary>
		void Update()
		{
		    UpdateTime();
		}

		/// <summary>
		/// Must be called after the window is opened, because Init resets the flag. It opens
		/// CommonUI, reapplies the OTHERS menu tab, then marks the flag that TouchClose checks.
		/// </summary>
		public void ShowUiByBattle()
		{
            Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonUI, (IEventArgs)null);
		    SetMenuTab((int)UiEnum.MenuTabID.OTHERS);
		    m_IsShowUiByBattle = true;
		}

		void UpdateTime()
		{
		    // Current local time in the units returned by GetMills. The stored end times are
		    // compared against it directly, so they must be in the same units.
		    double decimalTimeDao = DateTimeUtil.GetMills(System.DateTime.Now);
            // A mismatch between manager and cache means the owned-state changed since the last
            // rebuild. The builder updates the cached flag, so each change is broadcast only once.
            if (m_MonthCardMgr.IsExistCommonMonthCard() != m_CurCommonMonthCardState)
            {
                m_CurCommonMonthCardState = m_MonthCardMgr.IsExistCommonMonthCard();
                UpdateDiamondMonthCardNode();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
            }
            if (m_MonthCardMgr.IsExistSuperMonthCard() != m_CurSuperMonthCardCardState)
            {
                m_CurSuperMonthCardCardState = m_MonthCardMgr.IsExistSuperMonthCard();
                UpdateAdMonthCardNode();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
            }

		    // A countdown is shown only for an owned card. If the end time has passed while the
		    // manager still reports the card as owned, the text is blanked instead. Example: end
		    // 5000 and now 2000 pass 3000 to the time formatter.
		    if (m_CurCommonMonthCardState)
		    {
		        double decimalTimeDaoCommon = m_MonthCardMgr.GetLocalData().CommonMonthCardEndTime;

                if (decimalTimeDaoCommon <= decimalTimeDao)
                {
                    m_DiamondDay.text.text = "";
                }
                else
                {
                    m_DiamondDay.text.text = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(decimalTimeDaoCommon - decimalTimeDao);
                }
		    }

		    // Same countdown rule for the second card, using its own end time.
		    if (m_CurSuperMonthCardCardState)
		    {
		        double decimalTimeDaoSuper = m_MonthCardMgr.GetLocalData().SuperMonthCardEndTime;

                if (decimalTimeDaoSuper <= decimalTimeDao)
                {
                    m_AdDay.text.text = "";
                }
                else
                {
                    m_AdDay.text.text = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(decimalTimeDaoSuper - decimalTimeDao);
                }
		    }
		}

        /// <summary>
        /// Rebuilds the first card's panel from config and manager state. The cached flag is set
        /// first, so the UpdateTime call at the end finds no change and does not call back into
        /// this method.
        /// </summary>
        private void UpdateDiamondMonthCardNode()
        {
            m_CurCommonMonthCardState = m_MonthCardMgr.IsExistCommonMonthCard();

            m_inactivated.gameObject.SetActive(!m_MonthCardMgr.IsExistCommonMonthCard());
            m_DiamondCountdown.gameObject.SetActive(m_MonthCardMgr.IsExistCommonMonthCard());

            // All rows are hidden first. Rows whose id is missing from this card's privilege list
            // therefore stay hidden, and ids outside 101–106 have no effect.
            m_Diamond101.gameObject.SetActive(false);
            m_Diamond102.gameObject.SetActive(false);
            m_Diamond103.gameObject.SetActive(false);
            m_Diamond104.gameObject.SetActive(false);
            m_Diamond105.gameObject.SetActive(false);
            m_Diamond106.gameObject.SetActive(false);

            m_diamondlock.gameObject.SetActive(!m_MonthCardMgr.IsExistCommonMonthCard());
            m_diamondunlock.gameObject.SetActive(m_MonthCardMgr.IsExistCommonMonthCard());

            // The privilege list is read as flat (id, value) pairs, stepping by 2, so its length
            // must be even or privilege[i + 1] runs out of range. For example, {101, 5, 106, 120}
            // shows rows 101 and 106.
            for (int i = 0; i < m_CommonMonthCard.privilege.Length; i += 2)
            {
                int id = m_CommonMonthCard.privilege[i];
                int value = m_CommonMonthCard.privilege[i + 1];

                if (id == 101)
                {
                    m_Diamond101.gameObject.SetActive(true);
                    m_txt_Diamond101.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9001), value);
                    // The preview shows only while the card is not owned. Its amount is the
                    // manager's hold hang reward, formatted as money.
                    m_diamondreward101.gameObject.SetActive(!m_MonthCardMgr.IsExistCommonMonthCard());
                    m_diamondreward101text.text.text = UiTools.FormateMoney(m_MonthCardMgr.GetMonthCardHoldHangRewards());
                }
                else if (id == 102)
                {
                    m_Diamond102.gameObject.SetActive(true);
                    m_txt_Diamond102.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9002), value);
                }
                else if (id == 103)
                {
                    m_Diamond103.gameObject.SetActive(true);
                    m_txt_Diamond103.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9003), value);
                    // Same rule as row 101, but this preview reads the hold pass reward.
                    m_diamondreward103.gameObject.SetActive(!m_MonthCardMgr.IsExistCommonMonthCard());
                    m_diamondreward103text.text.text = UiTools.FormateMoney(m_MonthCardMgr.GetMonthCardHoldPassRewards());
                }
                else if (id == 104)
                {
                    m_Diamond104.gameObject.SetActive(true);
                    m_txt_Diamond104.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9004), value);
                }
                else if (id == 105)
                {
                    m_Diamond105.gameObject.SetActive(true);
                    // This row's tip text takes no value, so the paired value is not used here.
                    m_txt_Diamond105.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(9005);
                }
                else if (id == 106)
                {
                    m_Diamond106.gameObject.SetActive(true);
                    // The value is divided by 60 with integer division before formatting, so 150
                    // gives 2 and 59 gives 0.
                    m_txt_Diamond106.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9025), value / 60);
                }
            }

            // The multiple field is used as a tips id, so the label shows a looked-up string, not
            // a number.
            m_Diamondvalue.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(m_CommonMonthCard.multiple);


            // Passing false selects this card in the daily-reward calls. The red dot shows when
            // today's reward is claimable and the ash overlay shows otherwise. The label picks tip
            // 3062 or 1065 from the same state.
            m_DiamondBuyBtn.gameObject.SetActive(!m_MonthCardMgr.IsExistCommonMonthCard());
            m_DiamondReceiveBtn.gameObject.SetActive(m_MonthCardMgr.IsExistCommonMonthCard());
            m_DiamondReceiveRed.gameObject.SetActive(m_MonthCardMgr.GetMonthCardDailyRewardsState(false));
            m_DiamondReceiveBtnAsh.gameObject.SetActive(!m_MonthCardMgr.GetMonthCardDailyRewardsState(false));
            m_DiamondReceiveBtnText.text.text = m_MonthCardMgr.GetMonthCardDailyRewardsState(false) ? Global.gApp.gGameData.GetTipsInCurLanguage(3062) : Global.gApp.gGameData.GetTipsInCurLanguage(1065);

            // Refreshes the countdown right away instead of waiting for the next frame.
            UpdateTime();
        }

        /// <summary>
        /// Mirrors UpdateDiamondMonthCardNode for the second card, with the same row ids and tips,
        /// and passes true to the daily-reward calls. Its 101 and 103 previews read the same
        /// manager hold-reward values as the first card.
        /// </summary>
        private void UpdateAdMonthCardNode()
        {
            m_CurSuperMonthCardCardState = m_MonthCardMgr.IsExistSuperMonthCard();

            m_adinactivated.gameObject.SetActive(!m_MonthCardMgr.IsExistSuperMonthCard());
            m_AdCountdown.gameObject.SetActive(m_MonthCardMgr.IsExistSuperMonthCard());

            //基础服务布局
            m_Ad101.gameObject.SetActive(false);
            m_Ad102.gameObject.SetActive(false);
            m_Ad103.gameObject.SetActive(false);
            m_Ad104.gameObject.SetActive(false);
            m_Ad105.gameObject.SetActive(false);
            m_Ad106.gameObject.SetActive(false);

            m_adlock.gameObject.SetActive(!m_MonthCardMgr.IsExistSuperMonthCard());
            m_adunlock.gameObject.SetActive(m_MonthCardMgr.IsExistSuperMonthCard());

            // Same even-length (id, value) pair rule as the first card's privilege list.
            for (int i = 0; i < m_SuperMonthCardCard.privilege.Length; i += 2)
            {
                int id = m_SuperMonthCardCard.privilege[i];
                int value = m_SuperMonthCardCard.privilege[i + 1];

                if (id == 101)
                {
                    m_Ad101.gameObject.SetActive(true);
                    m_txt_Ad101.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9001), value);
                    m_Ad101reward.gameObject.SetActive(!m_MonthCardMgr.IsExistSuperMonthCard());
                    m_Ad101rewardtext.text.text = UiTools.FormateMoney(m_MonthCardMgr.GetMonthCardHoldHangRewards());
                }
                else if (id == 102)
                {
                    m_Ad102.gameObject.SetActive(true);
                    m_txt_Ad102.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9002), value);
                }
                else if (id == 103)
                {
                    m_Ad103.gameObject.SetActive(true);
                    m_txt_Ad103.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9003), value);
                    m_Ad103reward.gameObject.SetActive(!m_MonthCardMgr.IsExistSuperMonthCard());
                    m_Ad103rewardtext.text.text = UiTools.FormateMoney(m_MonthCardMgr.GetMonthCardHoldPassRewards());
                }
                else if (id == 104)
                {
                    m_Ad104.gameObject.SetActive(true);
                    m_txt_Ad104.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9004), value);
                }
                else if (id == 105)
                {
                    m_Ad105.gameObject.SetActive(true);
                    m_txt_Ad105.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(9005);
                }
                else if (id == 106)
                {
                    m_Ad106.gameObject.SetActive(true);
                    m_txt_Ad106.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9025), value / 60);
                }
            }

            m_Advalue.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(m_SuperMonthCardCard.multiple);


            // Buy and receive visibility, red dot, ash overlay and label follow the same rules as
            // the first card, here for the second card.
            m_AdBuyBtn.gameObject.SetActive(!m_MonthCardMgr.IsExistSuperMonthCard());
            m_AdReceiveBtn.gameObject.SetActive(m_MonthCardMgr.IsExistSuperMonthCard());
            m_AdReceiveRed.gameObject.SetActive(m_MonthCardMgr.GetMonthCardDailyRewardsState(true));
            m_AdReceiveBtnAsh.gameObject.SetActive(!m_MonthCardMgr.GetMonthCardDailyRewardsState(true));
            m_AdReceiveBtnText.text.text = m_MonthCardMgr.GetMonthCardDailyRewardsState(true) ? Global.gApp.gGameData.GetTipsInCurLanguage(3062) : Global.gApp.gGameData.GetTipsInCurLanguage(1065);

            // Updates the countdown at once, as the first builder does.
            UpdateTime();
        }


		private void OnDiamondBuyBtn()
		{
		    // Only starts the purchase. The panel changes only when BuyMonthCardSucess arrives
		    // with a matching payId.
		    Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(m_CommonMonthCard.payId);
		}

        private void OnAdBuyBtn()
        {
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(m_SuperMonthCardCard.payId);
        }

        /// <summary>
        /// Handles BuyMonthCardSucess. A payId matching neither card is ignored. If both configs
        /// shared a payId, only the first card would refresh.
        /// </summary>
        private void OnPurchasedSucceed(int payId)
        {
            if (payId == m_CommonMonthCard.payId)
            {
                UpdateDiamondMonthCardNode();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
            }
            else if (payId == m_SuperMonthCardCard.payId)
            {
                UpdateAdMonthCardNode();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
            }
        }

        private void OnDiamondReceiveBtn()
        {
            // If nothing can be claimed, broadcasts tip id 1006 and stops without calling the
            // manager.
            if (!m_MonthCardMgr.GetMonthCardDailyRewardsState(false))
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1006);
                return;
            }

            // The panel and main UI refresh only when the manager reports that the claim
            // succeeded.
            if (m_MonthCardMgr.ReceiveMonthCardDailyRewards(false))
            {
                UpdateDiamondMonthCardNode();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
            }
        }

        /// <summary>
        /// Same claim flow as OnDiamondReceiveBtn, but passes true to select the second card.
        /// </summary>
        private void OnAdReceiveBtn()
        {
            if (!m_MonthCardMgr.GetMonthCardDailyRewardsState(true))
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1006);
                return;
            }

            if (m_MonthCardMgr.ReceiveMonthCardDailyRewards(true))
            {
                UpdateAdMonthCardNode();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
            }
        }

        /// <summary>
        /// Called from InitOnceInfo. The handler receives the purchased payId.
        /// </summary>
        void RegisterListeners()
        {
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.BuyMonthCardSucess, OnPurchasedSucceed);
        }

        void UnRegisterListeners()
        {
            // Called from Release, and must remove the same handler that RegisterListeners added.
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.BuyMonthCardSucess, OnPurchasedSucceed);
        }
    }
}
