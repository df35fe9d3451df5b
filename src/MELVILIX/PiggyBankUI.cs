/*
 * A piggy bank purchase window with a detail panel and a success panel. OnInit stores the bank
 * manager, wires the buy and close buttons, and creates a private DYTimerMgr that Update advances
 * every frame. RegEvent refreshes the view when the bank state changes, and on payment success it
 * swaps the detail panel for the success panel. UpdateView fills every graphic and number from the
 * current PigBankInfo. When the bank is full and has a positive buy end time, UpdateView also
 * starts a repeating countdown through UpdateBackCD. That countdown removes itself and refreshes
 * the view once the end time is no longer positive.
 */
using UnityEngine;
using UnityEngine.Events;
namespace MELVILIX
{
    public class PiggyBankUI : DYBaseUI
    {
        private MELVILIX.DataMgr.DYPiggyBankMgr m_BankMgr;
        protected override void OnInit()
        {
            // Update uses gTimerMgr on every frame and UpdateView uses m_BankMgr, so both are set
            // here before anything reads them.
            m_BankMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
            m_buy_btn.SetOnClick(ClickBuy);
            m_btn_close.SetOnClick(ClosePiggyBankUi);

            gTimerMgr = new DYTimerMgr();
        }

        /// <summary>
        /// The addListener flag is passed straight through, so one method handles both subscribing
        /// and unsubscribing for both events.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.PiggyBankStateChange, OnPiggyBankStateChange, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<MELVILIX.DataMgr.PigBankInfo>(MsgIds.PiggyBankPaySuccessCallbackForUI, OnPaySuccess, addListener);
        }

        public override void OnShow(IEventArgs args)
        {
            UpdateView();
        }

        /// <summary>
        /// timerId is the id of the countdown timer in gTimerMgr, and 0 means no countdown is
        /// running.
        /// </summary>
        int timerId = 0;
        public DYTimerMgr gTimerMgr;
        /// <summary>
        /// Advances this window's private timers by the frame delta, so countdown callbacks run on
        /// Unity's main thread during Update.
        /// </summary>
        private void Update()
        {
            gTimerMgr.DUpdate(Time.deltaTime);
        }

        public override void Release()
        {
            AutoCountDown.RemoveAutoCountDownTimer(ref m_PiggyBankCountDownTimerId);
            base.Release();
        }
        #region 回调

        /// <summary>
        /// 储蓄罐状态变化
        /// </summary>
        private void OnPiggyBankStateChange()
        {
            UpdateView();
        }
        private void ClickBuy()
        {
            m_BankMgr.HandleBuy();
        }
        private void ClosePiggyBankUi()
        {
            TouchClose();
        }
        private void OnPaySuccess(MELVILIX.DataMgr.PigBankInfo bankInfo)
        {
            // The countdown is stopped first because a later UpdateBackCD call could run
            // UpdateView. UpdateView would switch the panels back to the detail view.
            gTimerMgr.ZMWave_RemoveTimer(timerId);
            timerId = 0;
            m_detail.SetActive(false);
            m_succee.SetActive(true);
        }
        private void UpdateView()
        {
            MELVILIX.DataMgr.PigBankInfo config = m_BankMgr.GetBankInfo();

            bool isFull = config.IsFull();
            //base

            m_content.image.SetSprite(LoadSprite(config.GetBG()));
            m_piggybank_large_icon.SetSprite(LoadSprite(config.GetIconLarge()));

            m_multiple_txt.SetTips(config.GetMultipleTipsId());
            m_diamond_count.SetText(config.GetStorage(false));
            m_total_diamond_count.SetText(config.GetStorageMax());          //储蓄罐容量

            // Image.fillAmount is clamped by Unity to the 0 to 1 range, so progress outside that
            // range shows as empty or full.
            m_charge_pro.image.fillAmount = config.GetStorageProgress(false);

            // The gray buy overlay shows while the bank is not full, and the countdown shows only
            // when it is full.
            m_buy_btn_gray.gameObject.SetActive(!isFull);
            m_count_down.gameObject.SetActive(isFull);

            // A full bank with no positive end time shows the countdown panel but starts no timer.
            if(isFull && config.GetBuyEndTime()>0)
            {
                // Any earlier countdown is removed first so repeated refreshes don't stack several
                // timers that update the same text.
                if (timerId != 0)
                {
                    gTimerMgr.ZMWave_RemoveTimer(timerId);
                }
                // Calling the callback once immediately fills the time text without waiting for
                // the first timer tick.
                UpdateBackCD(0, true);
                // The timer is registered with arguments 1 and int.MaxValue, and its id is kept in
                // timerId so OnPaySuccess and UpdateBackCD can remove it.
                timerId = gTimerMgr.AddTimer(1, int.MaxValue, UpdateBackCD);
            }
            m_bug_price.SetText(config.GetPrice());

            //成功获取 打开储蓄罐部分
            m_suceess_diamond_count.SetText(config.GetStorageMax());
            m_wholeicon.SetSprite(LoadSprite(config.GetIcon()));
            m_brokenicon.SetSprite(LoadSprite(config.GetIconLargeBroken()));
            // Every refresh resets to the detail panel, so a state-change event after payment
            // switches the success panel back to detail.
            m_detail.SetActive(true);
            m_succee.SetActive(false);
        }

        /// <summary>
        /// Both parameters are ignored. The signature only has to match the timer callback, and the
        /// end time is read fresh from the manager on every tick.
        /// </summary>
        private void UpdateBackCD(float f,bool b)
        {
            //以储蓄罐解冻时间为主
            double endTime = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();
            if (endTime > 0)
            {
                m_hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(endTime));
            }
            else
            {
                // When the end time reaches 0 or below, the timer is removed and UpdateView runs.
                // Because GetBuyEndTime is then no longer positive, no new countdown is started.
                gTimerMgr.ZMWave_RemoveTimer(timerId);
                UpdateView();
            }
        }
        int m_PiggyBankCountDownTimerId = -1;
        #endregion
        #region UI Element Declaration

        /// <summary>
        /// The serialized references below are assigned in the Unity inspector, and each one is
        /// exposed through a read-only property.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_mask;
        public RectTransform_Image_Container mask
        { get { return m_mask; } }

        [SerializeField]
        private RectTransform_Container m_detail;
        public RectTransform_Container detail
        { get { return m_detail; } }

        [SerializeField]
        private RectTransform_Image_Container m_content;
        public RectTransform_Image_Container content
        { get { return m_content; } }

        [SerializeField]
        private RectTransform_Image_Container m_piggybank_large_icon;
        public RectTransform_Image_Container piggybank_large_icon
        { get { return m_piggybank_large_icon; } }

        [SerializeField]
        private RectTransform_Image_Container m_charge_pro;
        public RectTransform_Image_Container charge_pro
        { get { return m_charge_pro; } }

        [SerializeField]
        private RectTransform_Text_Container m_diamond_count;
        public RectTransform_Text_Container diamond_count
        { get { return m_diamond_count; } }

        [SerializeField]
        private RectTransform_Text_Container m_total_diamond_count;
        public RectTransform_Text_Container total_diamond_count
        { get { return m_total_diamond_count; } }

        [SerializeField]
        private RectTransform_Text_Container m_description;
        public RectTransform_Text_Container description
        { get { return m_description; } }

        [SerializeField]
        private RectTransform_Text_Container m_tile_txt;
        public RectTransform_Text_Container tile_txt
        { get { return m_tile_txt; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        public RectTransform_Button_Image_Container btn_close
        { get { return m_btn_close; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_buy_btn;
        public RectTransform_Button_Image_Container buy_btn
        { get { return m_buy_btn; } }

        [SerializeField]
        private RectTransform_Image_Container m_buy_btn_gray;
        public RectTransform_Image_Container buy_btn_gray
        { get { return m_buy_btn_gray; } }

        [SerializeField]
        private RectTransform_Text_Container m_bug_price;
        public RectTransform_Text_Container bug_price
        { get { return m_bug_price; } }

        [SerializeField]
        private RectTransform_Image_Container m_count_down;
        public RectTransform_Image_Container count_down
        { get { return m_count_down; } }

        [SerializeField]
        private RectTransform_Text_Container m_hh_txt;
        public RectTransform_Text_Container hh_txt
        { get { return m_hh_txt; } }

        [SerializeField]
        private RectTransform_Text_Container m_multiple_txt;
        public RectTransform_Text_Container multiple_txt
        { get { return m_multiple_txt; } }

        [SerializeField]
        private RectTransform_Container m_succee;
        public RectTransform_Container succee
        { get { return m_succee; } }

        [SerializeField]
        private RectTransform_Image_Container m_wholeicon;
        public RectTransform_Image_Container wholeicon
        { get { return m_wholeicon; } }

        [SerializeField]
        private RectTransform_Image_Container m_brokenicon;
        public RectTransform_Image_Container brokenicon
        { get { return m_brokenicon; } }

        [SerializeField]
        private RectTransform_Text_Container m_suceess_diamond_count;
        public RectTransform_Text_Container suceess_diamond_count
        { get { return m_suceess_diamond_count; } }

        [SerializeField]
        private RectTransform_Text_Container m_succee_des;
        public RectTransform_Text_Container succee_des
        { get { return m_succee_des; } }
        #endregion

        #region 释放代码

        /// <summary>
        /// 释放列表数据
        /// </summary>
        protected override void OnReleaseList()
        {
        }
        #endregion
    }
}
