/*
 * Builds the daily shop list from the shop manager's daily item records, with one pooled sale
 * entry per record, and can later repaint those entries in place. The nested container owns the
 * template entry set in the scene and recycles its clones through a queue. It also keeps every
 * clone it has handed out, so they can be parked or destroyed as a group. InitUI must run before
 * InitOnce or RefreshUI, because only InitUI creates the list those two walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVILIX.DataMgr;
using MELVILIX.Shop;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DailyShopNode : DYBaseResUI, IShop
    {
        /// <summary>
        /// Entries created by InitUI, in the same order as the daily item records; RefreshUI pairs
        /// them with records by index.
        /// </summary>
        private List<DailyShopNode_dailyShopSale> m_DailyShopSales;

        /// <summary>
        /// Holds the template entry assigned in the inspector and the pool of its clones. Disabled
        /// clones wait in a queue for reuse, and every clone handed out since the last cache or
        /// release call is kept in a separate list.
        /// </summary>
        [Serializable]
        public class RectTransform_DailyShopNode_dailyShopSale_Container
        {
            [SerializeField]
            private GameObject m_GameObject;

            public GameObject gameObject { get { return m_GameObject; } }

            [SerializeField]
            private RectTransform m_rectTransform;

            public RectTransform rectTransform { get { return m_rectTransform; } }

            [SerializeField]
            private DailyShopNode_dailyShopSale m_dailyShopSale;

            public DailyShopNode_dailyShopSale dailyShopSale { get { return m_dailyShopSale; } }

            /// <summary>
            /// Created on the first CacheInstance call, so it stays null until something has been
            /// parked.
            /// </summary>
            private Queue<DailyShopNode_dailyShopSale> mCachedInstances;

            private List<DailyShopNode_dailyShopSale> mCachedList = new List<DailyShopNode_dailyShopSale>();

            /// <summary>
            /// Returns a reusable clone or a new one, placed beside the template. Queued clones
            /// that Unity has since destroyed compare equal to null, so they are dequeued and
            /// dropped until a live one turns up. If none does, the template is cloned and
            /// InternalInit runs on the new copy only; reused clones skip it.
            /// </summary>
            public DailyShopNode_dailyShopSale GetInstance(bool ignoreSibling = false)
            {
                DailyShopNode_dailyShopSale result = null;

                if (mCachedInstances != null)
                {
                    while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        result = mCachedInstances.Dequeue();
                    }
                }

                if (result == null || result.Equals(null))
                {
                    result = GameObject.Instantiate<DailyShopNode_dailyShopSale>(m_dailyShopSale);
                    result.InternalInit();
                }

                // Copies the template's parent and its local position, rotation and scale, so the
                // clone lands where the template sits.
                var sourceTransform = m_dailyShopSale.transform;
                var resultTransform = result.transform;

                resultTransform.SetParent(sourceTransform.parent);
                resultTransform.localPosition = sourceTransform.localPosition;
                resultTransform.localRotation = sourceTransform.localRotation;
                resultTransform.localScale = sourceTransform.localScale;

                // By default the clone goes right after the template in sibling order: with the
                // template at index 2, the clone takes index 3 and pushes earlier clones down.
                // With ignoreSibling set, it goes to the end instead.
                if (!ignoreSibling)
                {
                    resultTransform.SetSiblingIndex(sourceTransform.GetSiblingIndex() + 1);
                }
                else
                {
                    resultTransform.SetAsLastSibling();
                }

                result.gameObject.SetActive(true);

                mCachedList.Add(result);

                return result;
            }

            /// <summary>
            /// Deactivates one clone and queues it for reuse. Returns false for a null or destroyed
            /// object, and for one already in the queue, so a clone is never queued twice.
            /// </summary>
            public bool CacheInstance(DailyShopNode_dailyShopSale instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DailyShopNode_dailyShopSale>();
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
            /// Also hides the container's own GameObject, then parks each instance and empties the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<DailyShopNode_dailyShopSale> instanceList)
            {
                gameObject.SetActive(false);

                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Same as the overload, but for the clones this container handed out itself.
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
            /// Calls InternalRelease on each handed-out clone that is still alive and destroys it;
            /// clones already sitting in the queue are not touched.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }
        [SerializeField]
        private RectTransform_DailyShopNode_dailyShopSale_Container m_dailyShopSale;

        public RectTransform_DailyShopNode_dailyShopSale_Container dailyShopSale { get { return m_dailyShopSale; } }

        /// <summary>
        /// Relays InitOnce to every entry built by InitUI.
        /// </summary>
        public void InitOnce()
        {
            foreach (var item in m_DailyShopSales)
            {
                item.InitOnce();
            }
        }

        /// <summary>
        /// Starts a fresh list and builds one entry per daily item record, looking up each record's
        /// config row by its ID. Calling SetAsLastSibling right after GetInstance keeps on-screen
        /// order equal to record order.
        /// </summary>
        public void InitUI()
        {
            m_DailyShopSales = new List<DailyShopNode_dailyShopSale>();
            foreach (DYShopSaleItemDTO dailyShopDto in Global.gApp.gSystemMgr.gShopMgr.GetShopDailyItemDTOs())
            {
                var dailyShopSale = m_dailyShopSale.GetInstance();
                var data = Global.gApp.gGameData.Shop_Dailyshop.Get(dailyShopDto.ID);
                
                dailyShopSale.InitUI(data);
                dailyShopSale.transform.SetAsLastSibling();
                m_DailyShopSales.Add(dailyShopSale);
                dailyShopSale.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Repaints the existing entries with the current records by index, without creating or
        /// removing any. With 4 records and 3 entries, record index 3 gets no entry; with 2
        /// records, the third entry keeps its old data.
        /// </summary>
        public void RefreshUI()
        {
            var dtoList = Global.gApp.gSystemMgr.gShopMgr.GetShopDailyItemDTOs();
            for (var i = 0; i < dtoList.Count; i++)
            {
                if (i < m_DailyShopSales.Count)
                {
                    var data = Global.gApp.gGameData.Shop_Dailyshop.Get(dtoList[i].ID);
                    m_DailyShopSales[i].InitUI(data);
                }
            }
        }
    }
}
