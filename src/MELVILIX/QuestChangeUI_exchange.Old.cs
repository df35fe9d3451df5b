/*
 * One exchange row. InitUI stores a refresh callback and binds the row to an exchange entry,
 * building icons for the cost item and the reward item. RefreshAll then fills in the owned count,
 * the limit text and the button state. A click asks the quest manager to check and perform the
 * exchange, then shows the reward popup on success or a message box naming an item otherwise.
 */
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class QuestChangeUI_exchange : DYBaseResUI
    {
        /// <summary>
        /// Set by InitData and read by every other method, so InitUI must run first.
        /// </summary>
        private DYEvent_ExchangeItemItem m_ExchangeItemItem;
        private ItemIconNode m_ItemIconNode;
        private ItemIconNode m_ExchangeIconNode;
        private System.Action m_RefreshAction;
 

        public DYEvent_ExchangeItemItem ExchangeItemItem => m_ExchangeItemItem;

        [SerializeField]
        private RectTransform_Image_Container m_Item;
        public RectTransform_Image_Container Item => m_Item;
        [SerializeField]
        private RectTransform_Text_Container m_txt_itemCost;
        public RectTransform_Text_Container txt_itemCost => m_txt_itemCost;
        [SerializeField]
        private RectTransform_Image_Container m_ExchangItem;
        public RectTransform_Image_Container ExchangItem => m_ExchangItem;
        [SerializeField]
        private RectTransform_Text_Container m_txt_exchangeNum;
        public RectTransform_Text_Container txt_exchangeNum => m_txt_exchangeNum;
        [SerializeField]
        private RectTransform_Text_Container m_txt_limite;
        public RectTransform_Text_Container txt_limite => m_txt_limite;
        [SerializeField]
        private RectTransform_Button_Container m_BtnEchange;
        public RectTransform_Button_Container BtnEchange => m_BtnEchange;

        [SerializeField] 
        private RectTransform_Image_Container m_lockState; 
        public RectTransform_Image_Container lockState => m_lockState;


        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="exchangeItemItem"></param>
        /// <param name="refreshAction">刷新触发方法</param>
        public void InitUI(DYEvent_ExchangeItemItem exchangeItemItem, System.Action refreshAction)
        {
            // Removing before adding leaves exactly one OnClickExchange listener when a pooled row
            // is initialized again.
            m_RefreshAction = refreshAction;
            InitData(exchangeItemItem);
            m_BtnEchange.button.onClick.RemoveListener(OnClickExchange);
            m_BtnEchange.button.onClick.AddListener(OnClickExchange);
        }

        /// <summary>
        /// 刷新界面信息
        /// </summary>
        public void RefreshAll()
        {
            // Shows the player's current count of the cost item after an X, so owning 12 gives
            // X12.
            m_txt_itemCost.SetText($"X{Global.gApp.gGameItemFactory.GetItemCount(m_ExchangeItemItem.costItem)}");
            // The limit text comes from the quest manager's GetPassState for this entry.
            m_txt_limite.SetText("X" + Global.gApp.gSystemMgr.gActivityQuestMgr.GetPassState(m_ExchangeItemItem));//剩余/总数
            RefreshBtnState();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        void InitData(DYEvent_ExchangeItemItem exchangeItemItem)
        {
            m_ExchangeItemItem = exchangeItemItem;
            // Looks up both items' table entries; the cost icon shows the owned count and the
            // reward icon shows 0.
            DYItemItem Icost = Global.gApp.gGameData.ItemDataN.Get(exchangeItemItem.costItem);
            DYItemItem IExc = Global.gApp.gGameData.ItemDataN.Get(exchangeItemItem.item);

            // Each InitData call creates new icon nodes under Item and ExchangItem.
            m_ItemIconNode = DYUIResCfg.GetItemIconNode(Item.rectTransform);
            m_ExchangeIconNode = DYUIResCfg.GetItemIconNode(ExchangItem.rectTransform);

            m_ItemIconNode.Init(Icost, Global.gApp.gGameItemFactory.GetItemCount(exchangeItemItem.costItem));
            m_ItemIconNode.SetShowDetails(true);
            m_ExchangeIconNode.Init(IExc, 0);
            m_ExchangeIconNode.SetShowDetails(true);

            RefreshAll();

        }

        /// <summary>
        /// 点击兑换
        /// </summary>
        void OnClickExchange()
        {
            // Nothing happens unless CheckCanExchange passes; it also outputs the item used in the
            // failure message.
            if (Global.gApp.gSystemMgr.gActivityQuestMgr.CheckCanExchange(m_ExchangeItemItem, out DYItemItem itemItemMy))
            {
            
                // On success, shows the popup for num units of the reward item with an empty close
                // callback, then refreshes this row's counts and button.
                if (Global.gApp.gSystemMgr.gActivityQuestMgr.CheckExchangeSuccess(m_ExchangeItemItem))
                {
					var rewardData = new System.Collections.Generic.List<DYItemDTO>();
                    rewardData.Add(new DYItemDTO(m_ExchangeItemItem.item,m_ExchangeItemItem.num));
                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    ui.ShowReward(rewardData, () => {
                    });
                    RefreshAll();
                }
                else
                {
                    // On failure, the item's transform field is mapped to another table entry,
                    // whose name fills message 10048.
                    Global.gApp.gGameData.ItemDataN.TransformToName(itemItemMy.transform, out DYItemItem itemN);
                    Global.gApp.gUiMgr.ShowMsgBox(10048, itemN.name);
                }

            }
        }

        void RefreshBtnState()
        {
            // Hides the exchange button once CheckExchangeOut reports the entry as used up. On
            // Android the lockState image is hidden and shown along with the button; on other
            // platforms it is left unchanged.
            if (Global.gApp.gSystemMgr.gActivityQuestMgr.CheckExchangeOut(m_ExchangeItemItem))
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    m_lockState.SetActive(false);
                }
                m_BtnEchange.SetActive(false);
                return;
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                m_lockState.SetActive(true);
            }
            m_BtnEchange.SetActive(true);
        }
    }
}
