/*
 * Drives the shop's equipment draw panel. The ad, single and ten draw buttons each send a request
 * to the shop draw manager. On success they open the result window and redraw the labels. Prices,
 * ticket counts, guarantee counts and daily ad progress are read fresh from that manager and game
 * data each time. The only local state is the ad cooldown, which Update reloads every frame
 * through RefreshAd and OnClickAdDraw reads for its wait message. InitOnce wires the buttons and
 * must run before any click, while InitUI and RefreshUI only rewrite displayed state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using MELVILIX.DataMgr;
using MELVILIX.Shop;
using MELVILIX.SDK;

namespace MELVILIX
{
    public class EquipDrawNode : DYBaseResUI, IShop
    {
        /// <summary>
        /// Remaining ad draw cooldown as returned by GetDrawAdCd. It starts at -1 and is
        /// overwritten every frame by RefreshAd. A value above zero shows the cooldown badge and
        /// makes a refused ad click report the wait.
        /// </summary>
        double m_AdDrawCD = -1;
        [SerializeField]
        private RectTransform_Image_Container m_img_title;
        [SerializeField]
        private RectTransform_Button_Image_Container m_adDrawNode;
        [SerializeField]
        private RectTransform_Image_Container m_img_rpTips;
        [SerializeField]
        private RectTransform_Text_Container m_txt_adTimesNum;
        [SerializeField]
        private RectTransform_Image_Container m_img_proBG;
        [SerializeField]
        private RectTransform_Text_Container m_txt_dayTimes;
        [SerializeField]
        private RectTransform_Image_Container m_img_cdBG;
        [SerializeField]
        private RectTransform_Text_Container m_txt_cdTime;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_adRules;
        [SerializeField]
        private RectTransform_Text_Container m_PoolTips;
        [SerializeField]
        private RectTransform_Button_Image_Container m_onceDrawNode;
        [SerializeField]
        private RectTransform_Image_Container m_img_diaRP;
        [SerializeField]
        private RectTransform_Text_Container m_txt_onceNotice;
        [SerializeField]
        private RectTransform_Text_Container m_txt_onceBoxPrice;
        [SerializeField]
        private RectTransform_Image_Container m_img_OncePriceIcon;
        [SerializeField]
        private RectTransform_Text_Container m_txt_onceBoxTickets;
        [SerializeField]
        private RectTransform_Image_Container m_img_OnceTicketsIcon;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_onceRules;
        [SerializeField]
        private RectTransform_Button_Container m_tenDrawNode;
        [SerializeField]
        private RectTransform_Image_Container m_img_10xRP;
        [SerializeField]
        private RectTransform_Text_Container m_txt_50xNotice;
        [SerializeField]
        private RectTransform_Container m_Node10x;
        [SerializeField]
        private RectTransform_Text_Container m_txt_10xNotice;
        [SerializeField]
        private RectTransform_Text_Container m_txt_tenBoxPrice;
        [SerializeField]
        private RectTransform_Image_Container m_img_TenPriceIcon;
        [SerializeField]
        private RectTransform_Text_Container m_txt_tenBoxTickets;
        [SerializeField]
        private RectTransform_Image_Container m_img_TenTicketsIcon;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_tenRules;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_preview;
        /// <summary>
        /// Fills the price and ticket labels, the ad counters and the pool title. The cooldown
        /// badge is not set here; the next Update sets it.
        /// </summary>
        public void InitUI()
        {
            RefreshText();
            RefreshADText();
            RefreshPoolTips();
            UiTools.AdapterMask(transform, gameObject);
        }

        /// <summary>
        /// Must run before the buttons are used. AddListener appends, so each further call adds
        /// another copy of every handler and a click would then fire each copy.
        /// </summary>
        public void InitOnce()
        {
            m_adDrawNode.button.onClick.AddListener(OnClickAdDraw);
            m_onceDrawNode.button.onClick.AddListener(OnClickOnceDraw);
            m_tenDrawNode.button.onClick.AddListener(OnClickTenDraw);
            m_btn_preview.button.onClick.AddListener(() =>
            {
                // Hands the draw manager's EquipToggleIds to the detail window. The cast result is
                // used without a null check, so OpenUI must return an EquipmentDetailUI for this
                // config.
                var equipmentDetailUI = (Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentDetailUI) as EquipmentDetailUI);
                equipmentDetailUI.EquipToggle(Global.gApp.gSystemMgr.gShopDrawMgr.EquipToggleIds);
            });

            // Each rules button opens the same rate window, passing only its own draw type.
            m_btn_adRules.button.onClick.AddListener(() =>
            {
                ShowRate(DataMgr.DrawType.AdDrawEquip);
            });
            m_btn_onceRules.button.onClick.AddListener(() =>
            {
                ShowRate(DataMgr.DrawType.OnceDrawEquip);
            });
            m_btn_tenRules.button.onClick.AddListener(() =>
            {
                ShowRate(DataMgr.DrawType.TenDrawEquip);
            });

        }

        /// <summary>
        /// One rate window serves all three draw types; the draw type given to InitUI decides what
        /// it shows.
        /// </summary>
        private void ShowRate(int drawType)
        {
            var drawRateUI = (Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawRateUI) as DrawRateUI);
            drawRateUI.InitUI(drawType);
        }

        /// <summary>
        /// Plays an ad only when the manager allows an ad draw; the draw itself happens later in
        /// WatchAadsReward. When not allowed, the daily count check comes first: no ad draws left
        /// shows tip 5003 and stops. Otherwise a positive cooldown shows tip 5016 with the
        /// formatted remaining time. If neither applies, the click does nothing.
        /// </summary>
        private void OnClickAdDraw()
        {
            if (Global.gApp.gSystemMgr.gShopDrawMgr.CanAdDraw(DataMgr.DrawType.AdDrawEquip))
            {
                Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(WatchAadsReward, gameObject, DYAdClickType.shop_drawEquip);
            }
            else
            {
                bool AdCount = Global.gApp.gSystemMgr.gShopDrawMgr.CheckADCount(DataMgr.DrawType.AdDrawEquip);
                if (AdCount == false)
                {
                    Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 5003);
                    return;
                }
                if (m_AdDrawCD > 0)
                {
                    Global.gApp.gMsgDispatcher.Broadcast<string>(MsgIds.ShowGameTipsByStr, string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5016),
                           Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_AdDrawCD)));
                }
            }

        }
        /// <summary>
        /// WatchAd callback. When watchSucceed is false nothing changes. On success the draw is
        /// made first, so the result window reads this draw's rewards, and then the ad counters are
        /// redrawn. The cooldown badge catches up on the next Update.
        /// </summary>
        private void WatchAadsReward(bool watchSucceed)
        {
            if (watchSucceed)
            {
                Global.gApp.gSystemMgr.gShopDrawMgr.ADDraw(DataMgr.DrawType.AdDrawEquip);
                OnOpenDrawOnceChipUI(DataMgr.DrawType.AdDrawEquip);
                RefreshADText();
            }
        }
        /// <summary>
        /// Guide step 2 of the EquipDraw guide is removed before drawing, whether or not the draw
        /// succeeds. A false result from Draw opens the buy-diamonds tip window instead of the
        /// result window.
        /// </summary>
        private void OnClickOnceDraw()
        {
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.EquipDraw, 2);
            if (Global.gApp.gSystemMgr.gShopDrawMgr.Draw(DataMgr.DrawType.OnceDrawEquip))
            {
                OnOpenDrawOnceChipUI(DataMgr.DrawType.OnceDrawEquip);
                RefreshText();
            }
            else
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
            }
        }

        /// <summary>
        /// Same flow as the single draw, but it does not touch the guide.
        /// </summary>
        private void OnClickTenDraw()
        {
            if (Global.gApp.gSystemMgr.gShopDrawMgr.Draw(DataMgr.DrawType.TenDrawEquip))
            {
                OnOpenDrawOnceChipUI(DataMgr.DrawType.TenDrawEquip);
                RefreshText();
            }
            else
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
            }
        }
        /// <summary>
        /// Must be called after the manager's draw, because it shows AllDrawReward as that draw
        /// left it. The close callback captures drawType, so the fly effect starts from the button
        /// that was pressed. The ad draw type matches no case, so ad draws never fly.
        /// </summary>
        private void OnOpenDrawOnceChipUI(int drawType)
        {
            var drawEquipOnceResultCompent = Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawEquipResultUI) as DrawEquipResultUI;
            drawEquipOnceResultCompent.ShowReward(Global.gApp.gSystemMgr.gShopDrawMgr.AllDrawReward, drawType);
            drawEquipOnceResultCompent.SetCloseCallback(() =>
            {
                // The activity state is checked when the result window closes, not when it opens.
                if (Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(DataMgr.ActivityType.ShopDrawUpPool))
                {
                    ShopUI shopUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.ShopUI) as ShopUI;

                    // The shop panel may not be open at close time; then no effect plays.
                    if (shopUI != null)
                    {
                        switch (drawType)
                        {
                            case DataMgr.DrawType.OnceDrawEquip:
                                shopUI.FlyEfffectEquipUpPool(m_onceDrawNode.rectTransform.position);
                                break;
                            case DataMgr.DrawType.TenDrawEquip:
                                shopUI.FlyEfffectEquipUpPool(m_tenDrawNode.rectTransform.position);
                                break;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Writes the progress and count strings, then uses the children of the progress background
        /// as markers and turns on the first count of them. For example, count 3 with 5 children
        /// activates children 0 to 2 and hides 3 and 4. A count at or above the child count
        /// activates them all.
        /// </summary>
        private void RefreshADText()
        {
            m_txt_dayTimes.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.GetADDrawCountProgressString(DataMgr.DrawType.AdDrawEquip);
            m_txt_adTimesNum.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.GetADDrawCountString(DataMgr.DrawType.AdDrawEquip);

            var count = Global.gApp.gSystemMgr.gShopDrawMgr.GetADDrawCount(DataMgr.DrawType.AdDrawEquip);
            for (int i = 0; i < m_img_proBG.rectTransform.childCount; i++)
            {
                if (i < count)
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
        /// For each draw size, HasTickets decides whether the ticket label or the diamond price
        /// label shows, never both. The red-dot images follow the same test.
        /// </summary>
        public void RefreshText()
        {
            m_img_diaRP.SetActive(Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.OnceDrawEquip));
            m_img_10xRP.SetActive(Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.TenDrawEquip));

            DYItemItem item = null;
            string tickets = "";
            //单抽
            if (Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.OnceDrawEquip))
            {
                m_txt_onceBoxTickets.gameObject.SetActive(true);
                m_txt_onceBoxPrice.gameObject.SetActive(false);
                item = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.EquipTickets);

                // Owned tickets over a fixed 1; for example, 3 owned gives "3/1".
                tickets = Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.EquipTickets) + "/" + 1;
                m_txt_onceBoxTickets.text.text = tickets;
                m_img_OnceTicketsIcon.image.sprite = LoadSprite(item.image_grow);
            }
            else
            {
                m_txt_onceBoxPrice.gameObject.SetActive(true);
                m_txt_onceBoxTickets.gameObject.SetActive(false);
                item = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.Diamond);
                m_txt_onceBoxPrice.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.OnceDrawEquipDiamond.ToString();
                m_img_OncePriceIcon.image.sprite = LoadSprite(item.image_grow);
            }

            //十抽
            if (Global.gApp.gSystemMgr.gShopDrawMgr.HasTickets(DataMgr.DrawType.TenDrawEquip))
            {
                m_txt_tenBoxTickets.gameObject.SetActive(true);
                m_txt_tenBoxPrice.gameObject.SetActive(false);
                item = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.EquipTickets);
                // Same form over 10; for example, 7 owned gives "7/10".
                tickets = Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.EquipTickets) + "/" + 10;
                m_txt_tenBoxTickets.text.text = tickets;
                m_img_TenTicketsIcon.image.sprite = LoadSprite(item.image_grow);
            }
            else
            {
                m_txt_tenBoxPrice.gameObject.SetActive(true);
                m_txt_tenBoxTickets.gameObject.SetActive(false);
                item = Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.Diamond);
                m_txt_tenBoxPrice.text.text = Global.gApp.gSystemMgr.gShopDrawMgr.TenDrawEquipDiamond.ToString();
                m_img_TenPriceIcon.image.sprite = LoadSprite(item.image_grow);
            }

            //距离下一次保底 
            int count = Global.gApp.gSystemMgr.gShopDrawMgr.GetDrawHeightGuaranteesCount(DataMgr.DrawType.TenDrawEquip);
            // Tip 1010 filled with the high guarantee count always goes to the 50x label. It
            // reaches the single notice only in the branch below.
            string showString = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1010), count);
            m_txt_50xNotice.text.text = showString;


            //如果大于10次才有保底
            if (count <= 10)
            {
                // At a count of 10 or less, the 10x node is hidden and the single notice reuses
                // the tip 1010 text. Above 10, the node shows and both the 10x and single notices
                // get tip 1244 filled with GetDrawGuaranteesCount. For example, 10 takes this
                // branch and 11 the other.
                m_txt_onceNotice.text.text = showString;
                m_Node10x.SetActive(false);
            }
            else
            {
                m_Node10x.SetActive(true);
                count = Global.gApp.gSystemMgr.gShopDrawMgr.GetDrawGuaranteesCount(DataMgr.DrawType.TenDrawEquip);
                showString = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1244), count);
                m_txt_10xNotice.text.text = showString;
                m_txt_onceNotice.text.text = showString;
            }
        }

        /// <summary>
        /// Runs every frame from Update. It reloads m_AdDrawCD and shows the badge with formatted
        /// time only while the cooldown is above zero. The ad red dot follows CanAdDraw
        /// independently of the cooldown.
        /// </summary>
        private void RefreshAd()
        {
            m_AdDrawCD = Global.gApp.gSystemMgr.gShopDrawMgr.GetDrawAdCd(DataMgr.DrawType.AdDrawEquip);
            if (m_AdDrawCD > 0)
            {
                m_img_cdBG.gameObject.SetActive(true);
                m_txt_cdTime.text.text = Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_AdDrawCD);
            }
            else
            {
                m_img_cdBG.gameObject.SetActive(false);
            }
            m_img_rpTips.gameObject.SetActive(Global.gApp.gSystemMgr.gShopDrawMgr.CanAdDraw(DataMgr.DrawType.AdDrawEquip));
        }
        /// <summary>
        /// Refreshes the ad counters and pool title but not prices or tickets; those change only
        /// through RefreshText.
        /// </summary>
        public void RefreshUI()
        {
            RefreshADText();
            RefreshPoolTips();
        }

        /// <summary>
        /// Pool tips and title never show together: the tips show while the ShopDrawUpPool activity
        /// is open, and the title shows otherwise.
        /// </summary>
        public void RefreshPoolTips()
        {
            m_PoolTips.SetActive(Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(DataMgr.ActivityType.ShopDrawUpPool));
            m_img_title.SetActive(Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(DataMgr.ActivityType.ShopDrawUpPool) == false);
        }
        /// <summary>
        /// Polling every frame lets the cooldown text count down and the badge hide without any
        /// event.
        /// </summary>
        private void Update()
        {
            RefreshAd();
        }
        /// <summary>
        /// Read-only access to the serialized containers, for code outside this class.
        /// </summary>
        public RectTransform_Image_Container img_title => m_img_title;

        public RectTransform_Button_Image_Container adDrawNode => m_adDrawNode;

        public RectTransform_Image_Container img_rpTips => m_img_rpTips;

        public RectTransform_Text_Container txt_adTimesNum => m_txt_adTimesNum;

        public RectTransform_Image_Container img_proBG => m_img_proBG;

        public RectTransform_Text_Container txt_dayTimes => m_txt_dayTimes;

        public RectTransform_Image_Container img_cdBG => m_img_cdBG;

        public RectTransform_Text_Container txt_cdTime => m_txt_cdTime;

        public RectTransform_Button_Image_Container btn_adRules => m_btn_adRules;

        public RectTransform_Text_Container PoolTips => m_PoolTips;

        public RectTransform_Button_Image_Container onceDrawNode => m_onceDrawNode;

        public RectTransform_Image_Container img_diaRP => m_img_diaRP;

        public RectTransform_Text_Container txt_onceNotice => m_txt_onceNotice;

        public RectTransform_Text_Container txt_onceBoxPrice => m_txt_onceBoxPrice;

        public RectTransform_Image_Container img_OncePriceIcon => m_img_OncePriceIcon;

        public RectTransform_Text_Container txt_onceBoxTickets => m_txt_onceBoxTickets;

        public RectTransform_Image_Container img_OnceTicketsIcon => m_img_OnceTicketsIcon;

        public RectTransform_Button_Image_Container btn_onceRules => m_btn_onceRules;

        public RectTransform_Button_Container tenDrawNode => m_tenDrawNode;

        public RectTransform_Image_Container img_10xRP => m_img_10xRP;

        public RectTransform_Text_Container txt_50xNotice => m_txt_50xNotice;

        public RectTransform_Container Node10x => m_Node10x;

        public RectTransform_Text_Container txt_10xNotice => m_txt_10xNotice;

        public RectTransform_Text_Container txt_tenBoxPrice => m_txt_tenBoxPrice;

        public RectTransform_Image_Container img_TenPriceIcon => m_img_TenPriceIcon;

        public RectTransform_Text_Container txt_tenBoxTickets => m_txt_tenBoxTickets;

        public RectTransform_Image_Container img_TenTicketsIcon => m_img_TenTicketsIcon;

        public RectTransform_Button_Image_Container btn_tenRules => m_btn_tenRules;

        public RectTransform_Button_Image_Container btn_preview => m_btn_preview;
    }
}
