/*
 * Drives a shop panel that draws weapon upgrade props in three ways: watching an ad, a single paid
 * draw and a ten-pull. InitOnce wires each draw button and each rules button, and InitUI fills the
 * texts. Every draw goes through the shop draw manager first; on success the result screen opens
 * with that manager's AllDrawReward and the matching texts refresh. If a paid draw fails, the
 * diamond purchase tip opens instead. Update polls the ad cooldown every frame into m_AdDrawCD,
 * which the ad button handler reads to explain why an ad draw is refused.
 */
using MELVILIX.Shop;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.SDK;

namespace MELVILIX
{
    public class WeaponChipNode : DYBaseResUI, IShop
    {
        /// <summary>
        /// Ad draw group: button, red dot, count texts, progress pips, cooldown overlay and rules
        /// button.
        /// </summary>
        [SerializeField] RectTransform_Button_Image_Container m_adDrawNode;
        [SerializeField] RectTransform_Image_Container m_img_rpTips;
        [SerializeField] RectTransform_Text_Container m_txt_adTimesNum;
        [SerializeField] RectTransform_Image_Container m_img_AD;
        [SerializeField] RectTransform_Image_Container m_img_adFreeTag;
        [SerializeField] RectTransform_Image_Container m_img_proBG;
        [SerializeField] RectTransform_Text_Container m_txt_dayTimes;
        [SerializeField] RectTransform_Image_Container m_img_cdBG;
        [SerializeField] RectTransform_Text_Container m_txt_cdTime;
        [SerializeField] RectTransform_Button_Image_Container m_btn_adRules;

        /// <summary>
        /// Single draw group: button, red dot, notice, diamond price or ticket count with icons,
        /// rules button.
        /// </summary>
        [SerializeField] RectTransform_Button_Image_Container m_onceDrawNode;
        [SerializeField] RectTransform_Image_Container m_img_diaRP;
        [SerializeField] RectTransform_Text_Container m_txt_onceNotice;
        [SerializeField] RectTransform_Text_Container m_txt_onceBoxPrice;
        [SerializeField] RectTransform_Image_Container m_img_OncePriceIcon;
        [SerializeField] RectTransform_Text_Container m_txt_onceBoxTickets;
        [SerializeField] RectTransform_Image_Container m_img_OnceTicketsIcon;
        [SerializeField] RectTransform_Button_Image_Container m_btn_onceRules;


        /// <summary>
        /// Ten draw group, laid out the same as the single draw group.
        /// </summary>
        [SerializeField] RectTransform_Button_Image_Container m_tenDrawNode;
        [SerializeField] RectTransform_Image_Container m_img_10xRP;
        [SerializeField] RectTransform_Text_Container m_txt_TenNotice;
        [SerializeField] RectTransform_Text_Container m_txt_tenBoxPrice;
        [SerializeField] RectTransform_Image_Container m_img_TenPriceIcon;
        [SerializeField] RectTransform_Text_Container m_txt_tenBoxTickets;
        [SerializeField] RectTransform_Image_Container m_img_TenTicketsIcon;
        [SerializeField] RectTransform_Button_Image_Container m_btn_tenRules;

        /// <summary>
        /// Fills the draw texts and ad counters. When the draw pool with id 21 is open, the
        /// layout's top padding becomes 35.
        /// </summary>
        public void InitUI()
        {
            RefreshText();
            RefreshADText();
            UiTools.AdapterMask(transform, gameObject);
            if (Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(21))
            {
                transform.GetComponent<VerticalLayoutGroup>().padding.top = 35;
            }
        
        }

        /// <summary>
        /// Adds listeners without removing old ones, so this must run once per instance or each
        /// click fires its handler more than once.
        /// </summary>
        public void InitOnce()
        {
            
            m_adDrawNode.button.onClick.AddListener(OnClickAdDraw);
            m_onceDrawNode.button.onClick.AddListener(OnClickOnceDraw);
            m_tenDrawNode.button.onClick.AddListener(OnClickTenDraw);

            m_btn_adRules.button.onClick.AddListener(
                delegate
                {
                    ShowRate(DataMgr.DrawType.AdDrawWeaponUpgradeProp);
                });
            m_btn_onceRules.button.onClick.AddListener(
                delegate
                {
                    ShowRate(DataMgr.DrawType.OnceDrawWeaponUpgradeProp);
                });
            m_btn_tenRules.button.onClick.AddListener(
                delegate
                {
                    ShowRate(DataMgr.DrawType.TenDrawWeaponUpgradeProp);
                });
        }

        /// <summary>
        /// Opens the rate screen and passes it the draw type whose odds it should list.
        /// </summary>
        void ShowRate(int drawType)
        {
            var _ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawRateUI) as DrawRateUI;
            _ui.InitUI(drawType);
        }

        /// <summary>
        /// When an ad draw is allowed, the ad SDK is asked to play one and WatchAdsReward gets the
        /// outcome. When it is refused, the daily count check runs first and shows tip 5003. Only
        /// when the count is fine and the cooldown from the last Update is above zero does tip 5016
        /// appear with the remaining time.
        /// </summary>
        void OnClickAdDraw()
        {
            if (Global.gApp.gSystemMgr.gShopDrawMgr.CanAdDraw(DataMgr.DrawType.AdDrawWeaponUpgradeProp))
            {
                Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(WatchAdsReward, gameObject, DYAdClickType.shop_WeaponUpgradeProp);
            }
            else
            {
                if(!Global.gApp.gSystemMgr.gShopDrawMgr.CheckADCount(DataMgr.DrawType.AdDrawWeaponUpgradeProp))
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
                }
                else
                {
                    if (m_AdDrawCD > 0)
                    {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format( Global.gApp.gGameData.GetTipsInCurLanguage(5016), Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_AdDrawCD)));
                    }
                }
                
            }
        }

        /// <summary>
        /// A failed or skipped ad changes nothing. On success ADDraw runs before AllDrawReward is
        /// read, so the result screen shows this draw, and the ad counters then refresh.
        /// </summary>
        void WatchAdsReward(bool watchSucceed)
        {
            if (watchSucceed)
            {
                Global.gApp.gSystemMgr.gShopDrawMgr.ADDraw(DataMgr.DrawType.AdDrawWeaponUpgradeProp);
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawWeaponChipResultUI) as DrawWeaponChipResultUI;
                ui.ShowReward(Global.gApp.gSystemMgr.gShopDrawMgr.AllDrawReward, DataMgr.DrawType.AdDrawWeaponUpgradeProp);
                RefreshADText();
            }
        }

        void OnClickOnceDraw()
        {
            //引导
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponDraw, 4);
            // Draw returns false when the draw can't be paid for; that path opens the diamond
            // purchase tip, and the texts stay as they are.
            if (Global.gApp.gSystemMgr.gShopDrawMgr.Draw(DataMgr.DrawType.OnceDrawWeaponUpgradeProp))
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawWeaponChipResultUI) as DrawWeaponChipResultUI;
                ui.ShowReward(Global.gApp.gSystemMgr.gShopDrawMgr.AllDrawReward, DataMgr.DrawType.OnceDrawWeaponUpgradeProp);
                RefreshText();
            }
            else
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
            }
        }

        /// <summary>
        /// Same flow as the single draw but for the ten-pull type, with no guide step removed.
        /// </summary>
        void OnClickTenDraw()
        {
            if (Global.gApp.gSystemMgr.gShopDrawMgr.Draw(DataMgr.DrawType.TenDrawWeaponUpgradeProp))
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawWeaponChipResultUI) as DrawWeaponChipResultUI;
                ui.ShowReward(Global.gApp.gSystemMgr.gShopDrawMgr.AllDrawReward, DataMgr.DrawType.TenDrawWeaponUpgradeProp);
                RefreshText();

                
            }
            else
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
            }
        }

        /// <summary>
        /// For each paid draw, having tickets shows the red dot and a held/needed ticket count such
        /// as "7/10" with the ticket icon. Without tickets, the diamond price and diamond icon show
        /// instead. The notice under both buttons shares one text: tip 1009 filled with the
        /// guarantee count from GetDrawHeightGuaranteesCount(0).
        /// </summary>
        public void RefreshText()
        {
            m_img_diaRP.SetActive(Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.OnceDrawWeaponUpgradeProp));
            m_img_10xRP.SetActive(Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.TenDrawWeaponUpgradeProp));
            DYItemItem _iTem;
            string _str;
            // The ticket and price texts are toggled as a pair, so exactly one of them is visible
            // per button.
            if (Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.OnceDrawWeaponUpgradeProp))
            {
                
                m_txt_onceBoxTickets.gameObject.SetActive(true);
                m_txt_onceBoxPrice.gameObject.SetActive(false);
                _iTem = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.WeaponUpgradePropTickets);
                _str = Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.WeaponUpgradePropTickets) + "/" + 1;
                m_txt_onceBoxTickets.text.text = _str;
                m_img_OnceTicketsIcon.image.sprite = LoadSprite(_iTem.image_grow);
            }
            else
            {
                m_txt_onceBoxPrice.gameObject.SetActive(true);
                m_txt_onceBoxTickets.gameObject.SetActive(false);
                _iTem = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.Diamond);
                m_txt_onceBoxPrice.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.OnceDrawWeaponUpgradePropDiamond.ToString();
                m_img_OncePriceIcon.image.sprite = LoadSprite(_iTem.image_grow);
            }

            if (Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.TenDrawWeaponUpgradeProp))
            {
                m_txt_tenBoxTickets.gameObject.SetActive(true);
                m_txt_tenBoxPrice.gameObject.SetActive(false);
                _iTem = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.WeaponUpgradePropTickets);
                _str = Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.WeaponUpgradePropTickets) + "/" + 10;
                m_txt_tenBoxTickets.text.text = _str;
                m_img_TenTicketsIcon.image.sprite = LoadSprite(_iTem.image_grow);
            }
            else
            {
                m_txt_tenBoxPrice.gameObject.SetActive(true);
                m_txt_tenBoxTickets.gameObject.SetActive(false);
                _iTem = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.Diamond);
                m_txt_tenBoxPrice.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.TenDrawWeaponUpgradePropDiamond.ToString();
                m_img_TenPriceIcon.image.sprite = LoadSprite(_iTem.image_grow);
            }
            // Computed once and written to both notices, so the single and ten draws always show
            // the same count.
            var cout = Global.gApp.gSystemMgr.gShopDrawMgr.GetDrawHeightGuaranteesCount(0);
            var _tips = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1009), cout);
            m_txt_TenNotice.text.text = _tips;
            m_txt_onceNotice.text.text = _tips;
        }

        /// <summary>
        /// Writes the manager's progress and count strings, then lights the first n pips under
        /// m_img_proBG and hides the rest. With n = 2 and five pips, pips 0 and 1 are on and pips 2
        /// to 4 are off.
        /// </summary>
        private void RefreshADText()
        {
            m_txt_dayTimes.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.GetADDrawCountProgressString(DataMgr.DrawType.AdDrawWeaponUpgradeProp);
            m_txt_adTimesNum.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.GetADDrawCountString(DataMgr.DrawType.AdDrawWeaponUpgradeProp);
            var n = Global.gApp.gSystemMgr.gShopDrawMgr.GetADDrawCount(DataMgr.DrawType.AdDrawWeaponUpgradeProp);
            // Iterates over the pips actually present, so a count larger than the pip number
            // lights them all and never indexes past the last one.
            for (int i = 0; i < m_img_proBG.rectTransform.childCount; i++)
            {
                if (i < n)
                {
                    m_img_proBG.rectTransform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    m_img_proBG.rectTransform.GetChild(i).gameObject.SetActive(false);
                }

            }
        }

        /// <summary>
        /// Remaining ad cooldown from the most recent RefreshAd; starts at -1, which OnClickAdDraw
        /// treats as no cooldown until the first Update.
        /// </summary>
        private double m_AdDrawCD = -1;

        /// <summary>
        /// Runs every frame. A positive cooldown shows the overlay with the formatted remaining
        /// time, anything else hides it, and the ad red dot follows CanAdDraw.
        /// </summary>
        private void RefreshAd()
        {
            m_AdDrawCD = Global.gApp.gSystemMgr.gShopDrawMgr.GetDrawAdCd(DataMgr.DrawType.AdDrawWeaponUpgradeProp);
            if (m_AdDrawCD > 0)
            {
                m_img_cdBG.gameObject.SetActive(true);
                m_txt_cdTime.text.text = Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_AdDrawCD);
            }
            else
            {
                m_img_cdBG.gameObject.SetActive(false);
            }
            m_img_rpTips.gameObject.SetActive(Global.gApp.gSystemMgr.gShopDrawMgr.CanAdDraw(DataMgr.DrawType.AdDrawWeaponUpgradeProp));
            
        }
        private void Update()
        {
            RefreshAd();
        }

        /// <summary>
        /// Refreshes only the ad counters; ticket and price texts are refreshed by RefreshText
        /// after paid draws.
        /// </summary>
        public void RefreshUI()
        {
            RefreshADText();
            return;
        }

        #region 前端文件


        /// <summary>
        /// Read-only accessors returning the serialized containers above, one per field.
        /// </summary>
        public RectTransform_Button_Image_Container adDrawNode { get { return m_adDrawNode; } }

        public RectTransform_Image_Container img_rpTips { get { return m_img_rpTips; } }

        public RectTransform_Text_Container txt_adTimesNum { get { return m_txt_adTimesNum; } }

        public RectTransform_Image_Container img_AD { get { return m_img_AD; } }

        public RectTransform_Image_Container img_adFreeTag { get { return m_img_adFreeTag; } }

        public RectTransform_Image_Container img_proBG { get { return m_img_proBG; } }

        public RectTransform_Text_Container txt_dayTimes { get { return m_txt_dayTimes; } }

        public RectTransform_Image_Container img_cdBG { get { return m_img_cdBG; } }

        public RectTransform_Text_Container txt_cdTime { get { return m_txt_cdTime; } }

        public RectTransform_Button_Image_Container btn_adRules { get { return m_btn_adRules; } }

        public RectTransform_Button_Image_Container onceDrawNode { get { return m_onceDrawNode; } }

        public RectTransform_Image_Container img_diaRP { get { return m_img_diaRP; } }

        public RectTransform_Text_Container txt_onceNotice { get { return m_txt_onceNotice; } }

        public RectTransform_Text_Container txt_onceBoxPrice { get { return m_txt_onceBoxPrice; } }

        public RectTransform_Image_Container img_OncePriceIcon { get { return m_img_OncePriceIcon; } }

        public RectTransform_Text_Container txt_onceBoxTickets { get { return m_txt_onceBoxTickets; } }

        public RectTransform_Image_Container img_OnceTicketsIcon { get { return m_img_OnceTicketsIcon; } }

        public RectTransform_Button_Image_Container btn_onceRules { get { return m_btn_onceRules; } }

        public RectTransform_Button_Image_Container tenDrawNode { get { return m_tenDrawNode; } }

        public RectTransform_Image_Container img_10xRP { get { return m_img_10xRP; } }

        public RectTransform_Text_Container txt_TenNotice { get { return m_txt_TenNotice; } }

        public RectTransform_Text_Container txt_tenBoxPrice { get { return m_txt_tenBoxPrice; } }

        public RectTransform_Image_Container img_TenPriceIcon { get { return m_img_TenPriceIcon; } }

        public RectTransform_Text_Container txt_tenBoxTickets { get { return m_txt_tenBoxTickets; } }

        public RectTransform_Image_Container img_TenTicketsIcon { get { return m_img_TenTicketsIcon; } }

        public RectTransform_Button_Image_Container btn_tenRules { get { return m_btn_tenRules; } }



        #endregion
    }
}
