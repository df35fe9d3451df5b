/*
 * Builds and maintains the diamond sale list in the shop. InitUI reads every entry of the
 * Shop_DiamondsSale table, takes one pooled or cloned row per entry from the serialized container,
 * and keeps the rows in m_DiamondSales. InitOnce and RefreshUI then pass the call on to those
 * rows, so both need InitUI to have run first, because that is where the list is created. When a
 * purchase succeeds, OnPurchasedSucceed shows the granted reward and refreshes only the row whose
 * payId matches. The nested container type pools row instances and clones its template when the
 * queue holds no live one.
 */
using System.Collections.Generic;
using MELVILIX.Shop;
using UnityEngine;

namespace MELVILIX
{
    public class DiamondSaleNode : DYBaseResUI, IShop
    {
        /// <summary>
        /// Rows in table order; null until InitUI runs, and replaced rather than appended to on
        /// each InitUI call.
        /// </summary>
        private List<DiamondSaleNode_diamondSale> m_DiamondSales;

        /// <summary>
        /// Holds the row template and its pool; every row in the list comes from here.
        /// </summary>
        [SerializeField]
        private RectTransform_DiamondSaleNode_diamondSale_Container m_diamondSale;

        /// <summary>
        /// Wires each row's click handler; calling it before InitUI throws, because m_DiamondSales
        /// is still null then.
        /// </summary>
        public void InitOnce()
        {
            foreach (DiamondSaleNode_diamondSale diamondSale in m_DiamondSales)
            {
                diamondSale.InitOnce();
            }
        }

        public void InitUI()
        {
            DYShop_DiamondsSaleItem[] items = Global.gApp.gGameData.Shop_DiamondsSale.items;
            m_DiamondSales = new List<DiamondSaleNode_diamondSale>();
            foreach (DYShop_DiamondsSaleItem item in items)
            {
                // GetInstance places the row right after the template but leaves its active state
                // alone, hence the explicit SetActive below.
                DiamondSaleNode_diamondSale node = m_diamondSale.GetInstance();
                node.InitUI(item);
                m_DiamondSales.Add(node);
                node.gameObject.SetActive(true);
                // GetInstance inserts each row just after the template, so moving it to the end is
                // what keeps the rows in table order.
                node.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Acts only when the shop manager holds a BuyDiamond reward; with none, no popup appears
        /// and no row is refreshed.
        /// </summary>
        public void OnPurchasedSucceed(int payID)
        {
            DYItemDTO reward = Global.gApp.gSystemMgr.gShopMgr.BuyDiamond;
            if (reward != null)
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI).ShowReward(reward, 2006);
                // Matching on payId picks the bought row so its first-purchase tip can update; a
                // payId with no matching row refreshes nothing.
                DiamondSaleNode_diamondSale node = m_DiamondSales.Find(x => x.DiamondsSale.payId == payID);
                if (node != null)
                {
                    node.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Re-checks every row's first-purchase tip; requires InitUI to have filled m_DiamondSales.
        /// </summary>
        public void RefreshUI()
        {
            foreach (DiamondSaleNode_diamondSale diamondSale in m_DiamondSales)
            {
                diamondSale.RefreshUI();
            }
        }

        public RectTransform_DiamondSaleNode_diamondSale_Container diamondSale
        {
            get { return m_diamondSale; }
        }

        [System.Serializable]
        public class RectTransform_DiamondSaleNode_diamondSale_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private DiamondSaleNode_diamondSale m_diamondSale;

            private Queue<DiamondSaleNode_diamondSale> mCachedInstances;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public DiamondSaleNode_diamondSale diamondSale
            {
                get { return m_diamondSale; }
            }

            /// <summary>
            /// Dequeues until it finds a row whose object still exists (Unity reports a destroyed
            /// object as Equals(null)); otherwise it clones the template. In both cases the row
            /// takes the template's parent and local position, rotation and scale, and sits in the
            /// sibling slot right after the template.
            /// </summary>
            public DiamondSaleNode_diamondSale GetInstance()
            {
                DiamondSaleNode_diamondSale instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = Object.Instantiate(m_diamondSale);
                }
                Transform template = m_diamondSale.transform;
                Transform instanceTransform = instance.transform;
                instanceTransform.SetParent(template.parent);
                instanceTransform.localPosition = template.localPosition;
                instanceTransform.localRotation = template.localRotation;
                instanceTransform.localScale = template.localScale;
                instanceTransform.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            /// <summary>
            /// Returns false for a null or destroyed row and for one already queued, so a row is
            /// never pooled twice; otherwise it hides the row and queues it.
            /// </summary>
            public bool CacheInstance(DiamondSaleNode_diamondSale instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DiamondSaleNode_diamondSale>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the whole container, pools every row in the list and empties the caller's
            /// list.
            /// </summary>
            public void CacheInstanceList(List<DiamondSaleNode_diamondSale> instanceList)
            {
                gameObject.SetActive(false);
                foreach (DiamondSaleNode_diamondSale instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }
    }
}
