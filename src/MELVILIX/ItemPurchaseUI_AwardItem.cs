/*
 * One row of the scarce-item purchase list. OnInit wires the buy button and creates the icon node
 * once with details shown. OnShow stores the prop and the click callback, draws the icon from the
 * PropInfo, and shows the purchased count and the diamond price of the missing amount. Clicking
 * passes the stored prop back to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace MELVILIX
{
    public class ItemPurchaseUI_AwardItem : DYBaseResUI
    {
        private ItemIconNode mIconNode;

        private Action<PropInfo> mOnClickFunc;
        #region UI脚本（自动生成相关代码再次运行会被覆盖掉，如有修改需要先把UI脚本内容删除）
        //道具图标
        [SerializeField]
        private RectTransform_Image_Container m_Itemicon;
        /// <summary>
        /// 道具图标
        /// </summary>
        public RectTransform_Image_Container Itemicon { get { return m_Itemicon; } }
        //兑换按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_PurchaseBtn;
        /// <summary>
        /// 兑换按钮
        /// </summary>
        public RectTransform_Button_Image_Container PurchaseBtn { get { return m_PurchaseBtn; } }
        [SerializeField]
        private RectTransform_Text_Container m_ExchangePrice;
        /// <summary>
        /// 兑换价格
        /// </summary>
        public RectTransform_Text_Container ExchangePrice { get { return m_ExchangePrice; } }

        #endregion

        private PropInfo _propInfo;

        protected override void OnInit()
        {
            m_PurchaseBtn.SetOnClick(OnClickPurchase);
            mIconNode = DYUIResCfg.GetItemIconNode(m_Itemicon.rectTransform);
            mIconNode.SetShowDetails(true);
        }

        public void OnShow(PropInfo prop, Action<PropInfo> onClick)
        {
            _propInfo = prop;
            mOnClickFunc = onClick;
            
            ViewHelper.UpdateProp(mIconNode, prop);
            
            // Missing amount: needing 10 while holding 4 gives 6, and the price shown is for those
            // 6.
            var purchasedCount = prop.GetCount() - prop.GetHaveCount();
            // The icon number comes from GetPurchasedCount, a separate value from the missing
            // amount priced below.
            mIconNode.ItemNum.SetTextFormat(prop.GetPurchasedCount());
            string numText = UiTools.GetPriceDiamondFormat(prop.GetPurchasePrice(purchasedCount));
            m_ExchangePrice.SetText(numText);
        }

        private void OnClickPurchase()
        {
            // Does nothing before OnShow has stored a callback.
            mOnClickFunc?.Invoke(_propInfo);
        }
    }
}
