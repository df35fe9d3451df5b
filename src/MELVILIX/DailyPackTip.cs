/*
 * A popup that offers the bundled daily pack. On first initialization it shows the bundle's
 * localized price. Pressing the price button asks the daily pack manager to buy the bundle's pay
 * ID, and then the popup closes.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DailyPackTip : DYBaseUI
    {


        [SerializeField] RectTransform_Button_Image_Container m_Close = null;

        public RectTransform_Button_Image_Container Close { get { return m_Close; } }

        [SerializeField] RectTransform_Container m_rewardsNode = null;

        public RectTransform_Container rewardsNode { get { return m_rewardsNode; } }
        [SerializeField] RectTransform_Button_Image_Container m_btn_price = null;

        public RectTransform_Button_Image_Container btn_price { get { return m_btn_price; } }

        [SerializeField] RectTransform_Text_Container m_txt_price = null;

        public RectTransform_Text_Container txt_price { get { return m_txt_price; } }

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_price.button.onClick.AddListener(BuyPackGather);
            m_Close.SetOnClick(TouchClose);
            // The price text is set only once, from the charge SDK using the bundle pay ID, so a
            // price string that changes later is not picked up here.
            m_txt_price.SetText(Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(Global.gApp.gSystemMgr.gDailyPackMgr.BuyrPackGatherPayID));

        }


        void BuyPackGather()
        {
            Global.gApp.gSystemMgr.gDailyPackMgr.BuyDailyPack(Global.gApp.gSystemMgr.gDailyPackMgr.BuyrPackGatherPayID);
            // The popup closes straight after the purchase request, without waiting for its
            // outcome.
            TouchClose();
        }


        protected override void OnReleaseList()
        {
        }

    }
}
