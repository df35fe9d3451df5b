/*
 * Drives a single gold sale entry that offers either a priced purchase or a free, ad-rewarded
 * grant. An item takes the ad path when its price array has one element or its first element is 0.
 * Otherwise price[0] is the item id of the currency and price[1] is the amount shown. InitUI(data)
 * stores the item and fills icons, content amount and the price or ad widgets. OnClickBuy runs the
 * ad flow or calls BuyGold. Update polls the shared ad cooldown every frame and stores it in m_Cd
 * for the countdown label and the cooldown tip.
 */
using System;
using MELVILIX.SDK;
using UnityEngine;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using MELVILIX.Shop;
    
namespace MELVILIX {
    public class GoldShopNode_goldSale :DYBaseResUI, IShop, IShopNodeItem<DYShop_GoldsSaleItem> {
        /// <summary>
        /// Set by InitUI(data); Update returns early while it is null, but the other methods read
        /// it without a check.
        /// </summary>
        private DYShop_GoldsSaleItem m_GoldsSaleItem;
        /// <summary>
        /// Last ad cooldown value read in Update; OnClickBuy formats it into the cooldown tip, so
        /// it is only as fresh as the last frame.
        /// </summary>
        private double m_Cd;

        [Serializable]
        public class RectTransform_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
        }

        [Serializable]
        public class RectTransform_Image_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
			
			[SerializeField]
			private Image m_image;
            public Image image { 
				get { 
					return m_image;
				}
			}
        }

        [Serializable]
        public class RectTransform_Text_Container { 
			
			[SerializeField]
			private GameObject m_GameObject;
            public GameObject gameObject { 
				get { 
					return m_GameObject;
				}
			}
			
			[SerializeField]
			private RectTransform m_rectTransform;
            public RectTransform rectTransform { 
				get { 
					return m_rectTransform;
				}
			}
			
			[SerializeField]
			private Text m_text;
            public Text text { 
				get { 
					return m_text;
				}
			}
        }


		[SerializeField]
		private RectTransform_Image_Container m_goldSaleIcon;
		public RectTransform_Image_Container goldSaleIcon {
			get {
				return m_goldSaleIcon;
			}
		}
		
		[SerializeField]
		private RectTransform_Text_Container m_txt_goldSaleContentNum;
		public RectTransform_Text_Container txt_goldSaleContentNum {
			get {
				return m_txt_goldSaleContentNum;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_img_goldSaleContentIcon;
		public RectTransform_Image_Container img_goldSaleContentIcon {
			get {
				return m_img_goldSaleContentIcon;
			}
		}
		
		[SerializeField]
		private RectTransform_Text_Container m_txt_goldSalePriceNum;
		public RectTransform_Text_Container txt_goldSalePriceNum {
			get {
				return m_txt_goldSalePriceNum;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_img_goldSalePriceIcon;
		public RectTransform_Image_Container img_goldSalePriceIcon {
			get {
				return m_img_goldSalePriceIcon;
			}
		}
		
		[SerializeField]
		private RectTransform_Container m_img_goldAD;
		public RectTransform_Container img_goldAD {
			get {
				return m_img_goldAD;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_img_AD;
		public RectTransform_Image_Container img_AD {
			get {
				return m_img_AD;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_img_adFreeTag;
		public RectTransform_Image_Container img_adFreeTag {
			get {
				return m_img_adFreeTag;
			}
		}
		
		[SerializeField]
		private RectTransform_Text_Container m_txt_goldFree;
		public RectTransform_Text_Container txt_goldFree {
			get {
				return m_txt_goldFree;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_img_completed;
		public RectTransform_Image_Container img_completed {
			get {
				return m_img_completed;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_img_rpTips;
		public RectTransform_Image_Container img_rpTips {
			get {
				return m_img_rpTips;
			}
		}
		
		[SerializeField]
		private RectTransform_Text_Container m_txt_adTimesNum;
		public RectTransform_Text_Container txt_adTimesNum {
			get {
				return m_txt_adTimesNum;
			}
		}
		
		[SerializeField]
		private RectTransform_Image_Container m_img_cdBG;
		public RectTransform_Image_Container img_cdBG {
			get {
				return m_img_cdBG;
			}
		}
		
		[SerializeField]
		private RectTransform_Text_Container m_txt_cdTime;
		public RectTransform_Text_Container txt_cdTime {
			get {
				return m_txt_cdTime;
			}
		}
		
        public void InitOnce() {
		    
            // Removing before adding means repeated InitOnce calls leave exactly one OnClickBuy
            // listener. A Button component must sit on this object.
            transform.GetComponent<Button>().onClick.RemoveListener(OnClickBuy);
            transform.GetComponent<Button>().onClick.AddListener(OnClickBuy);
        }
    
        private void OnClickBuy() {
            // Ad-offer test. For example, a price of {0, 100} or any single-element price takes
            // this branch, while {x, 50} with x non-zero is bought for 50 of item x.
            if(m_GoldsSaleItem.price.Length == 1 || m_GoldsSaleItem.price[0] == 0) {
                // The ad flow continues only when HasClickAdGoldCD returns true; otherwise tip
                // 5016 is shown with m_Cd formatted as time.
                if(Global.gApp.gSystemMgr.gShopMgr.HasClickAdGoldCD()) {
                    // While ad grants are still available the ad plays and WatchAdsReward receives
                    // its result; otherwise tip 5003 is broadcast.
                    if(Global.gApp.gSystemMgr.gShopMgr.CheckAdGold(m_GoldsSaleItem)) {
                        Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(WatchAdsReward, gameObject, DYAdClickType.shop_gold);
                    } else {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
                    }
                } else {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5016), Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_Cd)));
                }
                // Ad items must never reach BuyGold, so the method ends here whatever the outcome.
                return;
            }
        
            // A null result means no purchase happened, and the diamonds tip UI opens instead of
            // the reward popup.
            DYItemDTO data = Global.gApp.gSystemMgr.gShopMgr.BuyGold(m_GoldsSaleItem);
            if(data != null) {
                CommonGetItemUI commonGetItem =
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                commonGetItem.ShowReward(data, 2006);
                RefreshNormalUI();
            } else {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
            }
        }

        /// <summary>
        /// Grants and shows the reward only when the ad finished successfully, then refreshes the
        /// sold state and the remaining-count labels.
        /// </summary>
        private void WatchAdsReward(bool watchSucceed) {
            if(watchSucceed) {
                var data = Global.gApp.gSystemMgr.gShopMgr.AdGold(m_GoldsSaleItem);
                CommonGetItemUI commonGetItem = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                commonGetItem.ShowReward(data, 2006);
                RefreshADUI();
            }
        }

        private void RefreshNormalUI() {
            int saleState = Global.gApp.gSystemMgr.gShopMgr.GetGoldState(m_GoldsSaleItem.id);
            Sale(saleState == ShopSaleState.Sale);
        }
        
        /// <summary>
        /// Besides the sold state, rewrites both ad count labels from the shop manager after each
        /// grant.
        /// </summary>
        private void RefreshADUI() {
            int saleState = Global.gApp.gSystemMgr.gShopMgr.GetGoldState(m_GoldsSaleItem.id);
            Sale(saleState == ShopSaleState.Sale);
            m_txt_goldFree.text.text = Global.gApp.gSystemMgr.gShopMgr.GetADGlodCountString(m_GoldsSaleItem);
            m_txt_adTimesNum.text.text = Global.gApp.gSystemMgr.gShopMgr.GetADGlodCount(m_GoldsSaleItem).ToString();
        }

        /// <summary>
        /// isShow is true when the shop state equals ShopSaleState.Sale. The ad badge (ad items) or
        /// the price text (priced items) is then hidden and the completed image shown; false
        /// reverses both.
        /// </summary>
        private void Sale(bool isShow) {
            if(m_GoldsSaleItem.price.Length == 1 || m_GoldsSaleItem.price[0] == 0) {
                m_img_goldAD.gameObject.SetActive(!isShow);
            } else {
                m_txt_goldSalePriceNum.gameObject.SetActive(!isShow);
            }
            m_img_completed.gameObject.SetActive(isShow);
        }
    
        public void InitUI(DYShop_GoldsSaleItem data) {
            m_GoldsSaleItem = data;
            InitUI();
        }
    
        public void InitUI() {
            // content[0] is the granted item id, used here for its image; content[1] is the amount
            // passed with it to the count formatter.
            DYItemItem goldItem = Global.gApp.gGameData.ItemDataN.Get(m_GoldsSaleItem.content[0]);
            m_goldSaleIcon.image.sprite = LoadSprite(m_GoldsSaleItem.icon);
            var effectContainer = m_GoldsSaleItem.effect;
            // The effect is given an order one above the shop UI's configured order.
            var effect = UiTools.GetEffect(effectContainer, m_goldSaleIcon.rectTransform, DYUICfg.gUIInfo[DYUICfg.ShopUI].Order + 1);
            
            UiTools.AdapterMask(transform,effect);
            m_img_goldSaleContentIcon.image.sprite = LoadSprite(goldItem.image_grow);
            m_txt_goldSaleContentNum.text.text = DYDropMgr.DropGoldCountString(this.m_GoldsSaleItem.content[0], this.m_GoldsSaleItem.content[1]).ToString();
        
            // Ad items hide the price, show the ad badge and fill the counters through
            // RefreshADUI, which also applies the sold state.
            if(m_GoldsSaleItem.price.Length == 1 || m_GoldsSaleItem.price[0] == 0) {
                m_txt_goldSalePriceNum.gameObject.SetActive(false);
                m_img_goldAD.gameObject.SetActive(true);
                RefreshADUI();
            } else {
                // This branch does not call Sale, so the completed image keeps its current state
                // until RefreshUI or a purchase refreshes it.
                DYItemItem priceItem = Global.gApp.gGameData.ItemDataN.Get(m_GoldsSaleItem.price[0]);
                m_img_goldAD.gameObject.SetActive(false);
                m_txt_goldSalePriceNum.gameObject.SetActive(true);
                m_txt_goldSalePriceNum.text.text = m_GoldsSaleItem.price[1].ToString();
                m_img_goldSalePriceIcon.image.sprite = LoadSprite(priceItem.image_grow);
            }
        }
    
        /// <summary>
        /// Applies the sold state and then rewrites the ad count labels, whatever the item's kind.
        /// </summary>
        public  void RefreshUI() {
            RefreshNormalUI();
            RefreshADUI();
        }

        /// <summary>
        /// Only ad items are polled. The cooldown is read every frame so the countdown label and
        /// the tip image follow it without any event.
        /// </summary>
        private void Update() {
            if(m_GoldsSaleItem == null) {
                return;
            }
            if(m_GoldsSaleItem.price.Length == 1 || m_GoldsSaleItem.price[0] == 0) {
                m_Cd = Global.gApp.gSystemMgr.gShopMgr.GetAdGoldCD();

                // While the cooldown is positive the countdown is shown and the tip image hidden.
                // At zero or below the countdown hides and the tip image shows only if CheckAdGold
                // allows another ad grant.
                if(m_Cd > 0) {
                    m_img_cdBG.gameObject.SetActive(true);
                    m_txt_cdTime.text.text = Global.gApp.gGameData.GetTimeMiniInCurLanguage2Second(m_Cd);
                    m_img_rpTips.gameObject.SetActive(false);
                    
                } else {
                    m_img_rpTips.gameObject.SetActive(Global.gApp.gSystemMgr.gShopMgr.CheckAdGold(m_GoldsSaleItem));
                    
                    m_img_cdBG.gameObject.SetActive(false);
                }
            }
        }
    }
}
