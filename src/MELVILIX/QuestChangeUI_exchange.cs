/*
 * One row of an activity exchange list. InitUI stores the exchange entry and a refresh callback,
 * builds the cost and reward icons once, then sets the count text and button state. A click
 * exchanges only when both the count-limit check and the cost check from gActivityExchangeItemMgr
 * pass. It then shows the obtained items, refreshes this row and invokes the callback so the owner
 * can update the rest. Fields in the generated regions are serialized UI references exposed
 * through read-only properties.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class QuestChangeUI_exchange : DYBaseResUI
    {
        private DYEvent_ExchangeItemItem m_ExchangeItemItem;
        private System.Action m_ExchangeRefreshAction;
        #region 代码生成
        [SerializeField]
		private RectTransform_Text_Container m_txt_Num;
        [SerializeField]
		private RectTransform_Container m_itemmoneyNode;
        [SerializeField]
		private RectTransform_Text_Container m_txt_deng;
        [SerializeField]
		private RectTransform_Container m_itemNode;
        [SerializeField]
		private RectTransform_Button_Image_Container m_btn_buy;
        [SerializeField]
		private RectTransform_Text_Container m_txt_buy;
        [SerializeField]
		private RectTransform_Image_Container m_img_closed;
        #endregion
        public void InitUI(DYEvent_ExchangeItemItem exchangeItemItem,System.Action action)
        {
            // Both are stored first because InitGiftNode, Refresh and OnExchange all read them.
            this.m_ExchangeItemItem = exchangeItemItem;
            this.m_ExchangeRefreshAction = action;
            InitGiftNode();
            Refresh();
            this.m_btn_buy.SetOnClick(OnExchange);
        }

        public void RefreshAll()
        {
            Refresh();
        }

        void OnExchange()
        {
            // These are the same two checks Refresh uses for graying, so clicking a grayed button
            // does nothing.
            if(Global.gApp.gSystemMgr.gActivityExchangeItemMgr.HsaExchangeMaxCount(this.m_ExchangeItemItem) && Global.gApp.gSystemMgr.gActivityExchangeItemMgr.HasExchangeCost(this.m_ExchangeItemItem))
            {
                List<DYItemDTO> itemdtos= Global.gApp.gSystemMgr.gActivityExchangeItemMgr.ExangeItem(this.m_ExchangeItemItem);
                CommonGetItemUI commonGetItemUI=Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
                commonGetItemUI.ShowReward(itemdtos, null, (int)DyGuideTriggerType.ExchangeSuccessButtonClose);
                // Runs after the exchange so the count text and gray state reflect the spent cost
                // and used count.
                Refresh();
                m_ExchangeRefreshAction?.Invoke();
            }
        }
       

        void InitGiftNode()
        {
            InitGiftNode(this.m_ExchangeItemItem.cost, this.m_itemmoneyNode.rectTransform);
            InitGiftNode(this.m_ExchangeItemItem.reward, this.m_itemNode.rectTransform);           
        }
       /// <summary>
       /// data is a flat list of id/count pairs, so its length must be even. For example, {1001, 5,
       /// 1002, 3} creates two icons: item 1001 with count 5 and item 1002 with count 3.
       /// </summary>
       void InitGiftNode(int[] data,Transform parent)
        {
            for (int i = 0; i < data.Length; i=i+2)
            {
                int itemid = data[i];
                int itemnum = data[i + 1];
               ItemIconNode itemIconNode = DYUIResCfg.GetItemIconNode(parent);
                itemIconNode.Init( itemid, itemnum);
                itemIconNode.SetShowDetails(true);
            }
        }

        void Refresh()
        {
            this.m_txt_Num.SetText(Global.gApp.gSystemMgr.gActivityExchangeItemMgr.GetExchangeCurCountStr(this.m_ExchangeItemItem));
            // Both checks are negated and OR-ed, so the button stays normal only when the cost can
            // be paid and the count check passes.
            this.m_btn_buy.image.SetGray(!Global.gApp.gSystemMgr.gActivityExchangeItemMgr.HasExchangeCost(this.m_ExchangeItemItem)||!Global.gApp.gSystemMgr.gActivityExchangeItemMgr.HsaExchangeMaxCount(this.m_ExchangeItemItem));
        }

        #region 代码生成
        public RectTransform_Text_Container txt_Num
        {
            get
            {
                return m_txt_Num;
            }
        }
		public RectTransform_Container itemmoneyNode
        {
            get
            {
                return m_itemmoneyNode;
            }
        }
		public RectTransform_Text_Container txt_deng
        {
            get
            {
                return m_txt_deng;
            }
        }
		public RectTransform_Container itemNode
        {
            get
            {
                return m_itemNode;
            }
        }
		public RectTransform_Button_Image_Container btn_buy
        {
            get
            {
                return m_btn_buy;
            }
        }
		public RectTransform_Text_Container txt_buy
        {
            get
            {
                return m_txt_buy;
            }
        }
		public RectTransform_Image_Container img_closed
        {
            get
            {
                return m_img_closed;
            }
        }
		#endregion
    }
}
