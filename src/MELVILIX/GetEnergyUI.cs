/*
 * Lets the player buy physical power either by watching an ad or by spending diamonds, both
 * through the shared physical-power manager. Init fetches the manager, fills the fixed amount and
 * price labels and the remaining-attempt tips, then localises; the button listeners are wired
 * once. A successful purchase adds power, plays a reward fly effect from the pressed button,
 * refreshes the tips and closes the panel. When a limit is hit, tip 5003 is broadcast instead.
 */
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
namespace MELVILIX
{
    public class GetEnergyUI : DYBaseUI
    {
        [SerializeField]
        private RectTransform_Text_Container m_txt_title = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_title { get { return m_txt_title; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_notEnough = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_notEnough { get { return m_txt_notEnough; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_Close = default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container btn_Close { get { return m_btn_Close; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_adNum = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_adNum { get { return m_txt_adNum; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_adBuy = default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container btn_adBuy { get { return m_btn_adBuy; } }
        [SerializeField]
        private RectTransform_Image_Container m_img_AD = default(RectTransform_Image_Container);
        public RectTransform_Image_Container img_AD { get { return m_img_AD; } }
        [SerializeField]
        private RectTransform_Image_Container m_img_adFreeTag = default(RectTransform_Image_Container);
        public RectTransform_Image_Container img_adFreeTag { get { return m_img_adFreeTag; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_adTimes = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_adTimes { get { return m_txt_adTimes; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_diaNum = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_diaNum { get { return m_txt_diaNum; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_diaBuy= default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container btn_diaBuy { get { return m_btn_diaBuy; } }
        [SerializeField]
        private RectTransform_Text_Container m_diaPrice = default(RectTransform_Text_Container);
        public RectTransform_Text_Container diaPrice { get { return m_diaPrice; } }
        [SerializeField]
        private RectTransform_Text_Container m_txt_diaTimes = default(RectTransform_Text_Container);
        public RectTransform_Text_Container txt_diaTimes { get { return m_txt_diaTimes; } }

        /// <summary>
        /// Assigned in Init before InitUI and RefreshUI, and both of them read it.
        /// </summary>
        DYPhysicalPowerMgr m_PhysicalPowerMgr;
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_PhysicalPowerMgr = Global.gApp.gSystemMgr.gPhysicalPowerMgr;
            InitUI();
            RefreshUI();
            ChangeLanguage();
        }
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_Close.button.onClick.AddListener(TouchClose);
            m_btn_adBuy.button.onClick.AddListener(OnAdBuy);
            m_btn_diaBuy.button.onClick.AddListener(OnDiaBuy);
        }
        /// <summary>
        /// The same tip format 1067 is used for the price and for both power amounts, each filled
        /// with one number.
        /// </summary>
        void InitUI()
        {
            m_diaPrice.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), m_PhysicalPowerMgr.GetDiamondBuyPhysicalPowerPrice());
            m_txt_diaNum.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), m_PhysicalPowerMgr.DiamondBuyPhysicalPowerCount);
            m_txt_adNum.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), m_PhysicalPowerMgr.AdBuyBuyPhysicalPowerCount);
            RefreshTxt();
        }
        /// <summary>
        /// The colour follows whatever ReduceDiamond returns: the common colour when true, red when
        /// false.
        /// </summary>
        void RefreshTxt()
        {
            if (m_PhysicalPowerMgr.ReduceDiamond())
            {
                m_diaPrice.SetTextColor(DYColorUtil.Common);
            }
            else
            {
                m_diaPrice.SetTextColor(DYColorUtil.RedColor);
            }
        }
        /// <summary>
        /// Only the remaining-attempt tips change after a purchase, which is why FlyEffect calls
        /// this instead of InitUI.
        /// </summary>
        void RefreshUI()
        {
            m_txt_adTimes.text.text = m_PhysicalPowerMgr.GetCanAdBuyCountTips();
            m_txt_diaTimes.text.text = m_PhysicalPowerMgr.GetCanDiamondBuyCountTips();
        }

        /// <summary>
        /// The ad runs only while NotAdButLimit returns true, and its result arrives in
        /// WatchAdsReward.
        /// </summary>
        void OnAdBuy()
        {
            if (m_PhysicalPowerMgr.NotAdButLimit())
            {
                Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(WatchAdsReward, this.gameObject, SDK.DYAdClickType.physicalpower);
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
            }
        }
        /// <summary>
        /// A failed ad changes nothing and leaves the panel open. On success the ad amount is added
        /// with source 1, while the diamond path passes 2.
        /// </summary>
        void WatchAdsReward(bool watchSucceed)
        {
            if (watchSucceed)
            {
                var _dto=m_PhysicalPowerMgr.AddPhysicalPower(m_PhysicalPowerMgr.AdBuyBuyPhysicalPowerCount, 1);
                FlyEffect(_dto, m_btn_adBuy.rectTransform);
                TouchClose();
            }
        }
        /// <summary>
        /// Checks the limit first, then diamonds. When ReduceDiamond returns false, the diamond
        /// tips panel opens instead, and its action re-runs RefreshTxt so the price colour can
        /// update.
        /// </summary>
        void OnDiaBuy()
        {
            if (m_PhysicalPowerMgr.NotDiamondBuyLimit())
            {
                if (m_PhysicalPowerMgr.ReduceDiamond())
                {
                    FlyEffect(m_PhysicalPowerMgr.AddPhysicalPower(m_PhysicalPowerMgr.DiamondBuyPhysicalPowerCount, 2), m_btn_diaBuy.rectTransform);
                    TouchClose();
                }
                else
                {
                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI, null) as BuyDiamondsTipsUI;
                    ui.SetAction(()=> {
                        RefreshTxt();
                    });
                }
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
            }
        }
        /// <summary>
        /// A null result from AddPhysicalPower skips both the effect and the tip refresh. Otherwise
        /// the reward is queued, locked to the open CommonUI, and flown from the button's world
        /// position at 0.8 scale.
        /// </summary>
        void FlyEffect(DYItemDTO itemDTO ,Transform btnTransform)
        {
            if (itemDTO == null) return;
            Global.gApp.gUiMgr.AddRewardEffect(itemDTO.itemId, itemDTO.num);
            var _common = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            Global.gApp.gUiMgr.LockRewardEffect(_common);
            Global.gApp.gUiMgr.ShowRewardEffect(btnTransform.position, _common, Vector3.one * 0.8f);
            RefreshUI();
        }
        /// <summary>
        /// An opener can call this after Init to show the not-enough text in place of the title.
        /// </summary>
        public void ShowNotEnough()
        {
            m_txt_title.SetActive(false);
            m_txt_notEnough.SetActive(true);
        }
    }
}
