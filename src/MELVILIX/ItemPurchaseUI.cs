/*
 * Lists the scarce props in a ConsumeGroup that can be bought with diamonds. Each row has its own
 * buy button, and a buy-all button shows the total price. ShowProps stores the group and reason
 * and draws the list. While events are registered, every ItemChanged message redraws it, and the
 * window closes once nothing is left to buy. Each redraw recycles all rows into the pool and then
 * takes one per prop. Purchases go through gGameCtrl.DiamondExchangeScarce, and buy-all closes the
 * window only on Success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace MELVILIX
{
    public class ItemPurchaseUI : DYBaseUI
    {
        private ConsumeGroup _consumeGroup;
        /// <summary>
        /// Reason code passed unchanged to every DiamondExchangeScarce call.
        /// </summary>
        private int mReason;
        #region UI脚本（自动生成相关代码再次运行会被覆盖掉，如有修改需要先把UI脚本内容删除）
        //关闭
        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;
        /// <summary>
        /// 关闭
        /// </summary>
        public RectTransform_Button_Image_Container Close { get { return m_Close; } }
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
        public class RectTransform_ItemPurchaseUI_AwardItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private ItemPurchaseUI_AwardItem m_AwardItem;
            private Queue<ItemPurchaseUI_AwardItem> mCachedInstances;
            /// <summary>
            /// Rows handed out since the last recycle; these are the visible rows, while the queue
            /// holds the hidden ones.
            /// </summary>
            [NonSerialized] public List<ItemPurchaseUI_AwardItem> mCachedList = new List<ItemPurchaseUI_AwardItem>();
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public ItemPurchaseUI_AwardItem AwardItem { get { return m_AwardItem; } }
            /// <summary>
            /// A new clone gets InternalInit once, while reused rows skip it. The row is activated
            /// and recorded in mCachedList so it can later be recycled or destroyed.
            /// </summary>
            public ItemPurchaseUI_AwardItem GetInstance(bool ignoreSibling = false)
            {
                ItemPurchaseUI_AwardItem instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_AwardItem);
                    instance.InternalInit();
                }

                var sample = m_AwardItem.transform;
                var trans = instance.transform;
                trans.SetParent(sample.parent);
                trans.localPosition = sample.localPosition;
                trans.localRotation = sample.localRotation;
                trans.localScale = sample.localScale;
                // With false, each row goes just after the template, so successive calls stack in
                // reverse order; UpdateView passes true so rows follow the prop order.
                if (!ignoreSibling) trans.SetSiblingIndex(sample.GetSiblingIndex() + 1);
                else trans.SetAsLastSibling();
                
                instance.gameObject.SetActive(true);
                
                mCachedList.Add(instance);
                return instance;
            }
            public bool CacheInstance(ItemPurchaseUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<ItemPurchaseUI_AwardItem>();
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's own gameObject, queues each given row, and empties the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<ItemPurchaseUI_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Recycles every row currently shown. Rows already queued are skipped by
            /// CacheInstance's Contains check.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys only the rows still in mCachedList; rows already recycled into the queue
            /// are not destroyed here.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var node in mCachedList)
                {
                    if (node != null)
                    {
                        node.InternalRelease();
                        Destroy(node.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
        [SerializeField]
        private RectTransform_ItemPurchaseUI_AwardItem_Container m_AwardItem;
        /// <summary>
        /// AwardItem容器
        /// </summary>
        public RectTransform_ItemPurchaseUI_AwardItem_Container AwardItem { get { return m_AwardItem; } }
        //兑换按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_ExchangeBtn;
        /// <summary>
        /// 兑换按钮
        /// </summary>
        public RectTransform_Button_Image_Container ExchangeBtn { get { return m_ExchangeBtn; } }
        [SerializeField]
        private RectTransform_Text_Container m_ExchangePrice;
        /// <summary>
        /// 兑换价格
        /// </summary>
        public RectTransform_Text_Container ExchangePrice { get { return m_ExchangePrice; } }
        #endregion

        protected override void OnInit()
        {
              
            m_ExchangeBtn.SetOnClick(OnClickPurchaseAll);
            m_Close.SetOnClick(TouchClose);
        }
        
        

        protected override void OnRegEvent(bool isReg)
        {
            // The same handler is registered or removed depending on isReg.
            Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, OnItemChanged, isReg);
        }

        public void ShowProps(ConsumeGroup consume, int reseon)
        {
            _consumeGroup = consume;
            mReason = reseon;

            UpdateView(_consumeGroup.GetPurchaseProps());
        }

        /// <summary>
        /// The defaults let this serve as the ItemChanged handler; the arguments are ignored and
        /// the list is re-read from the group. ShowProps must have run first, since _consumeGroup
        /// is dereferenced.
        /// </summary>
        public void OnItemChanged(int itemId = 0, double oriVal = 0,  double curValue = 0)
        {
            var list = _consumeGroup.GetPurchaseProps();
            if (list.Count == 0)
            {
                TouchClose();
                return;
            }
            UpdateView(list);
        }

        private void UpdateView(List<PropInfo> propInfos)
        {
            // All rows are recycled before redrawing, so a shorter prop list leaves the extra rows
            // hidden.
            AwardItem.CacheInstanceList();
            foreach (var prop in propInfos)
            {
                var item = AwardItem.GetInstance(true);
                item.OnShow(prop, OnClickPurchase);
            }
            //刷新总价
            int totalPrice = _consumeGroup.GetPurchaseFoScarcePriceTotal();
            // Total comes from the group, not from adding up the row prices.
            m_ExchangePrice.SetText(UiTools.GetPriceDiamondFormat(totalPrice));
        }

        private void OnClickPurchase(PropInfo prop)
        {
            var list = new List<PropInfo>();
            list.Add(prop);
            // Buys one prop without closing; if items change, OnItemChanged redraws the list or
            // closes the window when nothing remains.
            Global.gApp.gGameCtrl.DiamondExchangeScarce(list, mReason, true);
        }

        private void OnClickPurchaseAll()
        {
            // Any result other than Success leaves the window open.
            if (Global.gApp.gGameCtrl.DiamondExchangeScarce(_consumeGroup.GetPurchaseProps(), mReason, true) == ExchangeResult.Success)
            {
                TouchClose();
            }
        }

        protected override void OnReleaseList()
        {
            // Destroys the rows still on display when the window's lists are released.
            AwardItem.ReleaseList();
        }
    }
}
