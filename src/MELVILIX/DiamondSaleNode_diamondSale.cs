/*
 * Drives one purchasable diamond row in the shop. InitUI(data) stores the table entry and fills
 * the icon, effect, content icon, amount and price from it; RefreshUI then decides whether the
 * first-purchase tip shows. InitOnce binds the row's Button to a buy request keyed by payId. A
 * payId of 0 marks an entry without a price: the price text is hidden and the ad image keeps its
 * state.
 */
using MELVILIX.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DiamondSaleNode_diamondSale : DYBaseResUI, IShop, IShopNodeItem<DYShop_DiamondsSaleItem>
    {
        [SerializeField]
        private RectTransform_Image_Container m_diamondSaleIcon;
        [SerializeField]
        private RectTransform_Text_Container m_txt_diamondSaleContentNum;
        [SerializeField]
        private RectTransform_Image_Container m_img_diamondSaleContentIcon;
        [SerializeField]
        private RectTransform_Image_Container m_img_1stTips;
        [SerializeField]
        private RectTransform_Text_Container m_txt_tipsNum;
        [SerializeField]
        private RectTransform_Text_Container m_txt_diamondSalePriceNum;
        [SerializeField]
        private RectTransform_Image_Container m_img_diamondAD;
        [SerializeField]
        private RectTransform_Text_Container m_txt_diamondFree;

        /// <summary>
        /// Set only by InitUI(data); the parameterless InitUI, RefreshUI and the click handler all
        /// read it, so it must be set before any of them runs.
        /// </summary>
        public DYShop_DiamondsSaleItem DiamondsSale { get; private set; }

        /// <summary>
        /// Removing before adding keeps a single listener even if InitOnce runs more than once.
        /// </summary>
        public void InitOnce()
        {
            // Expects a Button component on the row's own object.
            Button button = transform.GetComponent<Button>();
            button.onClick.RemoveListener(OnClickBuy);
            button.onClick.AddListener(OnClickBuy);
        }

        private void OnClickBuy()
        {
            // Only forwards the payId; the purchase itself is handled by the shop manager.
            Global.gApp.gSystemMgr.gShopMgr.BuyDimonds(DiamondsSale.payId);
        }

        public void InitUI()
        {
            // Only the first id in content drives the content icon.
            DYItemItem contentItem = Global.gApp.gGameData.ItemDataN.Get(DiamondsSale.content[0]);
            m_diamondSaleIcon.image.sprite = LoadSprite(DiamondsSale.icon, false);
            // The effect gets the shop UI's sort order plus one, and AdapterMask then fits it to
            // this row's mask.
            GameObject effect = UiTools.GetEffect(DiamondsSale.effect, m_diamondSaleIcon.rectTransform, DYUICfg.gUIInfo[DYUICfg.ShopUI].Order + 1);
            UiTools.AdapterMask(transform, effect);
            m_img_diamondSaleContentIcon.image.sprite = LoadSprite(contentItem.image_grow, false);
            m_txt_diamondSaleContentNum.text.text = Global.gApp.gSystemMgr.gShopMgr.GetDiamondCountStr(DiamondsSale);
            // payId 0 means there is no price: the price text is hidden and the method returns
            // before touching the ad image.
            if (DiamondsSale.payId == 0)
            {
                m_txt_diamondSalePriceNum.gameObject.SetActive(false);
                return;
            }
            // Priced entries hide the ad image and show the SDK's price string for this payId.
            m_img_diamondAD.gameObject.SetActive(false);
            m_txt_diamondSalePriceNum.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(DiamondsSale.payId);
        }

        public void InitUI(DYShop_DiamondsSaleItem data)
        {
            // Order matters: DiamondsSale must be set before InitUI reads it, and RefreshUI runs
            // after the static fields are filled.
            DiamondsSale = data;
            InitUI();
            RefreshUI();
        }

        public void RefreshUI()
        {
            // Fewer than one recorded charge for this payId means no purchase yet; a count of 0
            // shows the tip and 1 hides it.
            bool isFirstCharge = Global.gApp.gSystemMgr.gProductDataMgr.GetTotalChargeTimes(DiamondsSale.payId) < 1;
            m_img_1stTips.gameObject.SetActive(isFirstCharge);
            if (isFirstCharge)
            {
                // Uses the same diamond count string as the content amount, with a plus sign in
                // front.
                m_txt_tipsNum.text.text = "+" + Global.gApp.gSystemMgr.gShopMgr.GetDiamondCountStr(DiamondsSale);
            }
        }

        public RectTransform_Image_Container diamondSaleIcon
        {
            get { return m_diamondSaleIcon; }
        }

        public RectTransform_Text_Container txt_diamondSaleContentNum
        {
            get { return m_txt_diamondSaleContentNum; }
        }

        public RectTransform_Image_Container img_diamondSaleContentIcon
        {
            get { return m_img_diamondSaleContentIcon; }
        }

        public RectTransform_Image_Container img_1stTips
        {
            get { return m_img_1stTips; }
        }

        public RectTransform_Text_Container txt_tipsNum
        {
            get { return m_txt_tipsNum; }
        }

        public RectTransform_Text_Container txt_diamondSalePriceNum
        {
            get { return m_txt_diamondSalePriceNum; }
        }

        public RectTransform_Image_Container img_diamondAD
        {
            get { return m_img_diamondAD; }
        }

        public RectTransform_Text_Container txt_diamondFree
        {
            get { return m_txt_diamondFree; }
        }

        /// <summary>
        /// Inspector-filled bundle of an object, its RectTransform and its Image.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Image m_image;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public Image image
            {
                get { return m_image; }
            }
        }

        /// <summary>
        /// Inspector-filled bundle of an object, its RectTransform and its Text.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Text m_text;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public Text text
            {
                get { return m_text; }
            }
        }
    }
}
