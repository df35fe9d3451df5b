/*
 * Popup that trades diamonds for a list of items the player lacks. DiamondsForItems prices each
 * requested item and builds a display row and an ExchangeItem record for it, then shows the total.
 * Gold is priced through the shop's gold price; other items use their diamond_exchange value per
 * unit. The exchange button deducts the total. If that fails it opens the buy-diamonds popup; if
 * it succeeds it grants every recorded item, shows the reward popup, runs the success callbacks
 * and closes. Init clears the price, callbacks and lists each time the window is opened.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace MELVILIX
{
    /// <summary>
    /// "道具定义，道具价值，行为类型"
    /// </summary>
    public class ExchangeItem
    {
        //道具ID
        public int ItemId;
        //道具数量
        public int ItemCount;

        //构造函数
        public ExchangeItem(int itemId, int itemCount)
        {
            ItemId = itemId;
            ItemCount = itemCount;
        }

        //构造函数
        public ExchangeItem(int itemId, double itemCount)
        {
            // Counts given as double go through EZMath.IDDoubleToInt; DiamondsForItems only passes
            // values already rounded up with Math.Ceiling.
            ItemId = itemId;
            ItemCount = EZMath.IDDoubleToInt(itemCount);
        }
    }

    public class CurrencyExchangeUI : DYBaseUI
    {
        //道具列表
        private List<CurrencyExchangeUI_AwardItem> m_RewardItems;
        //道具定义ID 道具数量
        private List<ExchangeItem> m_ExchangeItems;

        //兑换成功，进行的回调
        private Action m_SucceedAction;

        //获取需要的钻石数量
        private double m_DiamondCount;

        /// <summary>
        /// Passed to every DYItemDTO built here; Init sets it to 7 and DiamondsForItems overwrites
        /// it with the caller's value.
        /// </summary>
        private int m_BehaviorType;
        #region UI脚本（自动生成相关代码再次运行会被覆盖掉，如有修改需要先把UI脚本内容删除）
        [Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Button m_button;
            [SerializeField] private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
            public Image image { get { return m_image; } }
        }
        //关闭
        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;
        /// <summary>
        /// 关闭
        /// </summary>
        public RectTransform_Button_Image_Container Close { get { return m_Close; } }
        [Serializable]
        public class RectTransform_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }
        [SerializeField]
        private RectTransform_Container m_Center;
        /// <summary>
        /// Center容器
        /// </summary>
        public RectTransform_Container Center { get { return m_Center; } }
        [SerializeField]
        private RectTransform_Container m_ScrollNode;
        /// <summary>
        /// ScrollNode容器
        /// </summary>
        public RectTransform_Container ScrollNode { get { return m_ScrollNode; } }
        [SerializeField]
        private RectTransform_Container m_Content;
        /// <summary>
        /// Content容器
        /// </summary>
        public RectTransform_Container Content { get { return m_Content; } }
        [Serializable]
        public class RectTransform_CurrencyExchangeUI_AwardItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private CurrencyExchangeUI_AwardItem m_AwardItem;
            private Queue<CurrencyExchangeUI_AwardItem> mCachedInstances;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public CurrencyExchangeUI_AwardItem AwardItem { get { return m_AwardItem; } }
            /// <summary>
            /// Reuses a queued row if a live one exists, otherwise clones the template. Either way
            /// it places the row under the template's parent with the template's local transform,
            /// just after the template. The row is not activated here; InitUi does that and then
            /// moves it to the end.
            /// </summary>
            public CurrencyExchangeUI_AwardItem GetInstance()
            {
                CurrencyExchangeUI_AwardItem instance = null;
                if (mCachedInstances != null)
                {
                    // Unity objects that were destroyed compare equal to null through Equals, so
                    // dead entries are dequeued and dropped until a live one turns up or the queue
                    // empties.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                }

                if (instance == null || instance.Equals(null))
                    instance = GameObject.Instantiate(m_AwardItem);

                var sample = m_AwardItem.transform;
                var trans = instance.transform;
                trans.SetParent(sample.parent);
                trans.localPosition = sample.localPosition;
                trans.localRotation = sample.localRotation;
                trans.localScale = sample.localScale;
                trans.SetSiblingIndex(sample.GetSiblingIndex() + 1);
                return instance;
            }
            /// <summary>
            /// Returns false for a null or destroyed row and for one already queued, so a row is
            /// never queued twice; otherwise it hides the row and enqueues it.
            /// </summary>
            public bool CacheInstance(CurrencyExchangeUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<CurrencyExchangeUI_AwardItem>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
        }
        [SerializeField]
        private RectTransform_CurrencyExchangeUI_AwardItem_Container m_AwardItem;
        /// <summary>
        /// AwardItem容器
        /// </summary>
        public RectTransform_CurrencyExchangeUI_AwardItem_Container AwardItem { get { return m_AwardItem; } }
        //兑换按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_ExchangeBtn;
        /// <summary>
        /// 兑换按钮
        /// </summary>
        public RectTransform_Button_Image_Container ExchangeBtn { get { return m_ExchangeBtn; } }
        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Text m_text;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Text text { get { return m_text; } }
        }
        [SerializeField]
        private RectTransform_Text_Container m_ExchangePrice;
        /// <summary>
        /// 兑换价格
        /// </summary>
        public RectTransform_Text_Container ExchangePrice { get { return m_ExchangePrice; } }

        #endregion
        /// <summary>
        /// Resets the behavior type, total, callbacks and lists before base.Init runs, so a
        /// reopened window does not add to an earlier total.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            m_BehaviorType = 7;
            m_DiamondCount = 0;
            m_SucceedAction = null;

            m_RewardItems = new List<CurrencyExchangeUI_AwardItem>();
            m_ExchangeItems = new List<ExchangeItem>();

            base.Init(name, info);
            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            m_Close.button.onClick.AddListener(TouchClose);
            m_ExchangeBtn.button.onClick.AddListener(OnExchangeBtn);
        }

        public override void Release()
        {
            base.Release();
        }

        /// <summary>
        /// Call once per opening: the total is added to rather than reset here, and the callback is
        /// chained with +=, so a second call would sum both lists and run both callbacks.
        /// </summary>
        public void DiamondsForItems(List<DYItemDTO> itemList, int behaviorType, Action succeedAction = null)
        {
            m_BehaviorType = behaviorType;

            if (succeedAction != null)
            {
                m_SucceedAction += succeedAction;
            }

            // Hides the template so that only the clones made below are visible.
            AwardItem.gameObject.SetActive(false);

            for (int i = 0; i < itemList.Count; i++)
            {
                var itemEntry = Global.gApp.gGameData.ItemDataN.Get(itemList[i].itemId);
                // A known non-gold item with diamond_exchange 0 aborts the whole exchange with tip
                // 1267 and closes the window. Rows built for earlier items stay in the list. Items
                // missing from the table pass this check and cost 0.
                if (itemEntry != null && itemEntry.id != DYSpecialItemIdConstVal.GOLD && itemEntry.diamond_exchange == 0)
                {//不允许兑换 提示并关闭
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1267);
                    TouchClose();
                    return;
                }
                //计算获取总共需要的钻石
                double gold;
                // The requested amount is rounded up before pricing, so num 2.3 is priced, shown
                // and granted as 3 units.
                m_DiamondCount += GetItemExchangeDiamond(itemList[i].itemId, Math.Ceiling(itemList[i].num), out gold);

                double itemNum = itemList[i].num;
                // gold is nonzero only for the gold item, from the shop's price lookup; then the
                // shown and granted amount is the shop's gold figure instead of the requested num.
                if (gold > 0)
                {
                    itemNum = gold;
                }

                //生成兑换的可显示item
                CurrencyExchangeUI_AwardItem shopExchangeAward = AwardItem.GetInstance();
                shopExchangeAward.InitUi(itemList[i].itemId, Math.Ceiling(itemNum));
                m_RewardItems.Add(shopExchangeAward);

                //生成一份具体兑换的道具记录
                ExchangeItem itemExchange = new ExchangeItem(itemList[i].itemId, Math.Ceiling(itemNum));
                m_ExchangeItems.Add(itemExchange);
            }

            // The price text and colour are set before the zero check, so an empty or all-unknown
            // list still writes "0" before closing.
            m_ExchangePrice.text.text = m_DiamondCount.ToString();
            RefreshExchangePriceColor();

            // A zero total means nothing could be priced (empty list, unknown items), so the same
            // tip is shown and the window closes.
            if (m_DiamondCount == 0)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1267);
                TouchClose();
                return;
            }
        }

        /// <summary>
        /// Colours the price C853200FF when CanReduceItem says the player can pay, and RedColor
        /// otherwise. It is also handed to the buy-diamonds popup so the colour updates after
        /// diamonds are bought.
        /// </summary>
        private void RefreshExchangePriceColor()
        {
            DYItemDTO need = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, m_DiamondCount, m_BehaviorType);
            bool isCanReduce = Global.gApp.gGameItemFactory.CanReduceItem(need);
            m_ExchangePrice.text.color = isCanReduce ? DYColorUtil.C853200FF : DYColorUtil.RedColor;
        }

        private void OnExchangeBtn()
        {
            DYItemDTO need = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, m_DiamondCount, m_BehaviorType);
            // If ReduceItem returns false, nothing is granted and this window stays open behind
            // the buy-diamonds popup.
            if(!Global.gApp.gGameItemFactory.ReduceItem(need))
            {
                var buyDiamondsTipsUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI) as BuyDiamondsTipsUI;
                buyDiamondsTipsUI.SetAction(RefreshExchangePriceColor);
                return;
            }
            
            //生成道具对象
            List<DYItemDTO> awardItems = new List<DYItemDTO>();
            // Grants the rounded counts stored in m_ExchangeItems, not the caller's original nums.
            for (int i = 0; i < m_ExchangeItems.Count; i++)
            {
                var _item = DYItemDTO.CreateItemDto(m_ExchangeItems[i].ItemId, m_ExchangeItems[i].ItemCount, m_BehaviorType);
                Global.gApp.gGameItemFactory.AddItem(_item);
                
                awardItems.Add(_item);
            }
            
            //获得道具奖励展示弹窗
            (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI).ShowReward(awardItems, null, 2006);

            //兑换成功回调
            if (m_SucceedAction != null)
            {
                // Runs after the items are granted and the reward popup is opened, and before this
                // window closes.
                m_SucceedAction();
            }


            TouchClose();
        }

        /// <summary>
        /// 获取道具数量对应兑换的钻石数量
        /// </summary>
        /// <returns></returns>
        public static int GetItemExchangeDiamond(int itemId, double itemCount, out double gold)
        {
            gold = 0;
            var itemEntry = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if (itemEntry == null)
                return 0;

			if (itemEntry.id == DYSpecialItemIdConstVal.GOLD)
			{
				double crystal;
                Global.gApp.gSystemMgr.gShopMgr.GetGoldPrice(itemCount, out crystal, out gold);
                return (int)crystal;
			}

			return itemEntry.diamond_exchange * EZMath.IDDoubleToInt(itemCount);
        }

		/// <summary>
		/// 获取道具数量对应兑换的钻石数量
		/// </summary>
		/// <returns></returns>
		public static int GetItemExchangeDiamond(int itemId, double itemCount)
		{
            var itemEntry = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if (itemEntry == null)
                return 0;

            if (itemEntry.id == DYSpecialItemIdConstVal.GOLD)
            {
                double crystal, discount;
                Global.gApp.gSystemMgr.gShopMgr.GetGoldPrice(itemCount, out crystal, out discount);
                return (int)crystal;
            }

            return itemEntry.diamond_exchange * EZMath.IDDoubleToInt(itemCount);
        }
    }
}
