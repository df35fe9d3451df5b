/*
 * Panel shown when HasClickDailyold is false. It displays the DailyOld offer's reward item and
 * name, and its buy button opens a confirm dialog whose callback records the purchase and opens
 * the reward popup. InternalInit must run before InitUI because it creates the icon node. InitOnce
 * must also run before InitUI because it loads the config row that InitUI reads. InternalRelease
 * removes the button listener.
 */
using System;
using MELVILIX.DataMgr;
using MELVILIX.SDK;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DailyShopNode_DailyOldShop_DailyOldShopOpen : DYBaseResUI
    {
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
        #region RectT
        
        [Serializable]
        public class RectTransform_Button_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Button m_button;
            [SerializeField]
            private Text m_text;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
            public Text text { get { return m_text; } }
        }

        #region RectT
        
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

        #endregion

        #endregion
        [SerializeField]
        private RectTransform_Text_Container m_txt_dosShop_itemName;

        public RectTransform_Text_Container txt_dosShop_itemName { get { return m_txt_dosShop_itemName; } }

        [SerializeField]
        private RectTransform_Image_Container m_dsShop_ItemIcon;

        public RectTransform_Image_Container dsShop_ItemIcon { get { return m_dsShop_ItemIcon; } }
        [SerializeField]
        public RectTransform_Button_Text_Container m_btn_dosShop_buy;

        public RectTransform_Button_Text_Container btn_dosShop_buy { get { return m_btn_dosShop_buy; } }
        
        /// <summary>
        /// Offer config row, set by InitOnce from a fixed ID; null until then.
        /// </summary>
        public DYShopDailyOldItem dailyOldShopItem = null;
        private ItemIconNode m_ItemIconNode;

        public void InitOnce()
        {
            dailyOldShopItem = Global.gApp.gGameData.Shop_DailyOld.Get(Data.GameDatas.SHOP_DAILY_OLD_ID);
            // Removing before adding keeps a repeated InitOnce from stacking a second click
            // handler.
            btn_dosShop_buy.button.onClick.RemoveListener(OnBtnClickBuy);
            btn_dosShop_buy.button.onClick.AddListener(OnBtnClickBuy);
            // The button label is built from the offer's package value.
            btn_dosShop_buy.text.text = UiTools.GetCurrencyIconText(dailyOldShopItem.package);
        }

        public override void InternalInit()
        {
            base.InternalInit();
            // Creates the icon node under the icon slot's rect transform on each InternalInit
            // call.
            m_ItemIconNode = DYUIResCfg.GetItemIconNode(dsShop_ItemIcon.rectTransform);
        }

        /// <summary>
        /// Splits content on '|' into item ID and raw amount, the same way the close panel does and
        /// with the same parsing rules.
        /// </summary>
        public void InitUI()
        {
            var items = dailyOldShopItem.content.Split('|');
            m_ItemIconNode.Init(int.Parse(items[0]), DYDropMgr.DropGoldCount(int.Parse(items[0]), int.Parse(items[1])));

            m_ItemIconNode.SetShowDetails(true);

            txt_dosShop_itemName.text.text = UiTools.Localize(dailyOldShopItem.name);
            
        }

        public override void InternalRelease()
        {
            base.InternalRelease();
            btn_dosShop_buy.button.onClick.RemoveListener(OnBtnClickBuy);
        }

        /// <summary>
        /// Checks HasClickDailyold again at click time; if it is true, only tip 5008 is broadcast.
        /// Otherwise a confirm dialog built from the package value is shown. Only when its callback
        /// receives true does DailyShopSpecialFirstBuy run and the reward popup open with the raw
        /// content string.
        /// </summary>
        public void OnBtnClickBuy()
        {
            if(Global.gApp.gSystemMgr.gShopMgr.HasClickDailyold())
            { 
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID,5008);
            }else
            {
                    Action<bool> action = bb =>
                    {
                        if (bb)
                        {
                            Global.gApp.gSystemMgr.gShopMgr.DailyShopSpecialFirstBuy(dailyOldShopItem);
                            Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI_CommonGetItemUI_Tips_itemOpen,
                                new CommonGetItemUI_CommonGetItemUI_Tips_itemOpenEventArgs(new[]{dailyOldShopItem.content}));
                        }
                    };

                    UiTools.BuyItemTips(UiTools.GetDailyShopTipsStr(dailyOldShopItem.package),action,gameObject);
            }
        }
    }
}
