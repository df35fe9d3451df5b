/*
 * One daily shop entry that is either bought with currency or obtained by watching an ad. An entry
 * counts as an ad entry when its price array has one element or its first price element is 0;
 * click handling, repainting, Sale and Update all repeat that test. InitUI(data) binds the config
 * row and paints everything. Later clicks and the IShop refresh only repaint the sale state and
 * counters, through RefreshNormalUI or RefreshADUI. For ad entries, Update polls the ad cooldown
 * every frame, toggles the timer and the rpTips image, and keeps the cooldown for the click
 * handler's wait message.
 */
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using MELVILIX.Shop;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.SDK;

namespace MELVILIX
{
    public class DailyShopNode_dailyShopSale : DYBaseResUI, IShop,IShopNodeItem<DYShop_DailyshopItem>
    {
        /// <summary>
        /// Config row bound by InitUI(data); Update skips all work while it is null.
        /// </summary>
        private DYShop_DailyshopItem m_DailyshopItem;
        private ItemIconNode m_ItemIconNode;

        /// <summary>
        /// Latest ad cooldown read in Update, in whatever unit GetTimeMiniInCurLanguage2Second
        /// takes. It is written only for ad entries and only after at least one frame has run.
        /// </summary>
        private double m_Cd;
        #region RectT

        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Text m_text;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Text text { get { return m_text; } }
        }

        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Image image { get { return m_image; } }
        }
        [SerializeField]
        private RectTransform_Image_Container m_dsSaleIcon;

        public RectTransform_Image_Container dsSaleIcon { get { return m_dsSaleIcon; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_itemName;

        public RectTransform_Text_Container txt_itemName { get { return m_txt_itemName; } }
        
        [SerializeField]
        private RectTransform_Text_Container m_txt_dsSalePriceNum;

        public RectTransform_Text_Container txt_dsSalePriceNum { get { return m_txt_dsSalePriceNum; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_dsSalePriceIcon;

        public RectTransform_Image_Container img_dsSalePriceIcon { get { return m_img_dsSalePriceIcon; } }
        [Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }
        [SerializeField]
        private RectTransform_Container m_img_dsAD;

        public RectTransform_Container img_dsAD { get { return m_img_dsAD; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_AD;

        public RectTransform_Image_Container img_AD { get { return m_img_AD; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_adFreeTag;

        public RectTransform_Image_Container img_adFreeTag { get { return m_img_adFreeTag; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_dsFree;

        public RectTransform_Text_Container txt_dsFree { get { return m_txt_dsFree; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_completed;

        public RectTransform_Image_Container img_completed { get { return m_img_completed; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_rpTips;

        public RectTransform_Image_Container img_rpTips { get { return m_img_rpTips; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_adTimesNum;

        public RectTransform_Text_Container txt_adTimesNum { get { return m_txt_adTimesNum; } }

        [SerializeField]
        private RectTransform_Image_Container m_img_cdBG;

        public RectTransform_Image_Container img_cdBG { get { return m_img_cdBG; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_cdTime;

        public RectTransform_Text_Container txt_cdTime { get { return m_txt_cdTime; } }

        [SerializeField]
        private RectTransform_Image_Container m_discountBG;

        public RectTransform_Image_Container discountBG { get { return m_discountBG; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_discount;

        public RectTransform_Text_Container txt_discount { get { return m_txt_discount; } }
        #endregion

        /// <summary>
        /// Hooks the entry's own Button; removing first keeps repeated calls from adding the
        /// handler twice.
        /// </summary>
        public void InitOnce()
        {
            var button = transform.GetComponent<Button>();
            button.onClick.RemoveListener(OnClickBuy);
            button.onClick.AddListener(OnClickBuy);
        }

        /// <summary>
        /// For an ad entry, an ad starts only when HasClickDailyold is true and CheckAdDailyClick
        /// allows another click. If the flag is true but no click is allowed, tip 5003 shows. If
        /// the flag is false, tip 5016 shows with the cooldown kept by Update.
        /// </summary>
        private void OnClickBuy()
        {
            if (m_DailyshopItem.price.Length == 1 || m_DailyshopItem.price[0] == 0)
            {
                if (Global.gApp.gSystemMgr.gShopMgr.HasClickDailyold())
                {
                    if (Global.gApp.gSystemMgr.gShopMgr.CheckAdDailyClick(m_DailyshopItem))
                    {
                        Action<bool> action = WatchAdsReward;
                        Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(action, gameObject,DYAdClickType.shop_daily);
                    }
                    else
                    {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
                    }
                }
                else
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5016), Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_Cd)));
                }

                return;
            }

            // Paid entries go through the same CheckAdDailyClick gate before buying; if it fails,
            // tip 5003 shows.
            if (Global.gApp.gSystemMgr.gShopMgr.CheckAdDailyClick(m_DailyshopItem))
            {
                List<DYItemDTO> items = Global.gApp.gSystemMgr.gShopMgr.BuyDailyShop(m_DailyshopItem);

                // A null item list means the purchase did not go through; the entry is repainted
                // only on success.
                if (items != null)
                {
                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
                    ui.ShowReward(items, null, 2006);
                    
                    RefreshNormalUI();
                }
                else
                {
                    // On failure, a gold price shows tip 1003 and any other currency opens
                    // BuyDiamondsTipsUI.
                    if (m_DailyshopItem.price[0] == DYSpecialItemIdConstVal.GOLD)
                    {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1003);
                    }
                    else
                    {
                      Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI, null);
                    }
                }
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
            }
        }

        /// <summary>
        /// Runs as the ad callback, and a false result changes nothing. On success, ADDailyShop
        /// grants the items, the reward popup opens, and the sale state and counters are repainted.
        /// </summary>
        private void WatchAdsReward(bool watchSucceed)
        {
            if (watchSucceed)
            {
                var items = Global.gApp.gSystemMgr.gShopMgr.ADDailyShop(m_DailyshopItem);

                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
                ui.ShowReward(items,2006);

                RefreshADUI();
            }
        }

        /// <summary>
        /// Asks the manager for this entry's sale state and passes true to Sale when it equals
        /// ShopSaleState.Sale.
        /// </summary>
        private void RefreshNormalUI()
        {
            int saleState = Global.gApp.gSystemMgr.gShopMgr.GetDailySaleState(m_DailyshopItem.id);
            
            Sale(saleState == ShopSaleState.Sale);
        }

        /// <summary>
        /// Besides the sale state, rewrites the free-count label and the ad-times number from the
        /// manager.
        /// </summary>
        private void RefreshADUI()
        {
            int saleState = Global.gApp.gSystemMgr.gShopMgr.GetDailySaleState(m_DailyshopItem.id);
            
            Sale(saleState == ShopSaleState.Sale);
            m_txt_dsFree.text.text = Global.gApp.gSystemMgr.gShopMgr.GetDailySaleCountString(m_DailyshopItem);
            m_txt_adTimesNum.text.text = Global.gApp.gSystemMgr.gShopMgr.GetDailySaleCount(m_DailyshopItem).ToString();  
        }

        /// <summary>
        /// When isShow is true, the AD badge (ad entries) or the price label (paid entries) hides
        /// and the completed mark shows; false reverses both.
        /// </summary>
        private void Sale(bool isShow)
        {
            if (m_DailyshopItem.price.Length == 1 || m_DailyshopItem.price[0] == 0)
            {
                m_img_dsAD.gameObject.SetActive(!isShow);
            }
            else
            {
                m_txt_dsSalePriceNum.gameObject.SetActive(!isShow);
            }
            m_img_completed.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Stores the row first, because the parameterless InitUI reads it.
        /// </summary>
        public void InitUI(DYShop_DailyshopItem data)
        {
            m_DailyshopItem = data;
            InitUI();
        }
        
        /// <summary>
        /// content[0] is the item ID and content[1] the raw amount passed to DropGoldCount. The
        /// icon node is built under the sale icon slot only on first use, then reused.
        /// </summary>
        public void InitUI()
        {
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(m_DailyshopItem.content[0]);//购买物品的data

            if (m_ItemIconNode == null)
            {
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_dsSaleIcon.rectTransform);
            }

            m_ItemIconNode.Init(itemItem.id, DYDropMgr.DropGoldCount(m_DailyshopItem.content[0], m_DailyshopItem.content[1]));
            m_txt_itemName.text.text = UiTools.Localize(itemItem.name);
            m_ItemIconNode.SetShowDetails(true);

            if (m_DailyshopItem.price.Length == 1 || m_DailyshopItem.price[0] == 0)  // 购买为广告
            {
                // Ad entries hide the price label for good, then paint the sale state and
                // counters.
                m_txt_dsSalePriceNum.gameObject.SetActive(false);
                RefreshADUI();
            }
            else
            {
                // For paid entries, price[0] is the currency item ID and price[1] the raw amount
                // formatted by DropGoldCountString; the price icon comes from that currency's
                // image.
                var priceItem = Global.gApp.gGameData.ItemDataN.Get(m_DailyshopItem.price[0]);

                m_img_dsAD.gameObject.SetActive(false);
                m_txt_dsSalePriceNum.text.text = DYDropMgr.DropGoldCountString(m_DailyshopItem.price[0], m_DailyshopItem.price[1]);
                m_img_dsSalePriceIcon.image.sprite = LoadSprite(priceItem.image_grow, false);

                RefreshNormalUI();
            }

            // A nonzero discount is a tip ID whose localized text becomes the discount label; 0
            // hides the discount badge.
            if (m_DailyshopItem.discount != 0)
            {
                m_discountBG.gameObject.SetActive(true);
                m_txt_discount.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(m_DailyshopItem.discount);
            }
            else
            {
                m_discountBG.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Repaints only the sale state and, for ad entries, the counters; item, price and discount
        /// visuals stay as InitUI left them.
        /// </summary>
        void IShop.RefreshUI()
        {
            if (m_DailyshopItem.price.Length == 1 || m_DailyshopItem.price[0] == 0)
            {
                RefreshADUI();
            }
            else
            {
                RefreshNormalUI();
            }
        }

        /// <summary>
        /// For ad entries with a positive cooldown, the timer shows with the formatted time and the
        /// rpTips image hides. At 0 or below, the timer hides and rpTips follows CheckAdDailyClick.
        /// Paid entries are left untouched.
        /// </summary>
        private void Update()
        {
            if (m_DailyshopItem == null)
            {
                return;
            }
            if (m_DailyshopItem.price.Length == 1 || m_DailyshopItem.price[0] == 0)
            {
                m_Cd = Global.gApp.gSystemMgr.gShopMgr.GetAdDailyCD();
                if (m_Cd > 0)
                {
                    m_img_cdBG.gameObject.SetActive(true);
                    m_txt_cdTime.text.text = Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_Cd);
                    m_img_rpTips.gameObject.SetActive(false);
                }
                else
                {
                    m_img_rpTips.gameObject.SetActive(Global.gApp.gSystemMgr.gShopMgr.CheckAdDailyClick(m_DailyshopItem));
                    m_img_cdBG.gameObject.SetActive(false);
                }
            }
        }
    }
}
