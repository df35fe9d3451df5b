/*
 * Builds one gold sale entry for each configured gold sale item by cloning a template entry
 * through a pooled container, and forwards one-time setup and refresh calls to every entry. InitUI
 * reads the sale items from game data. It takes an instance for each item, initialises it, appends
 * it after its siblings and activates it. InitOnce and RefreshUI walk m_GoldSales, which only
 * InitUI creates, so InitUI has to run first.
 */
using System;
using MELVILIX.Shop;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
    
namespace MELVILIX {
    public class GoldShopNode :DYBaseResUI, IShop {
        /// <summary>
        /// Entries built by the most recent InitUI, in the same order as the configured sale items.
        /// </summary>
        private List<GoldShopNode_goldSale> m_GoldSales;

        [Serializable]
        public class RectTransform_GoldShopNode_goldSale_Container { 
			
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
			private GoldShopNode_goldSale m_goldSale;
            public GoldShopNode_goldSale goldSale { 
				get { 
					return m_goldSale;
				}
			}
           #region Cache
           private Queue<GoldShopNode_goldSale> mCachedInstances;
            /// <summary>
            /// Reuses a cached instance when one is available, otherwise clones the template. It
            /// then gives the instance the template's parent and local position, rotation and
            /// scale, so every entry starts laid out like the template.
            /// </summary>
            public GoldShopNode_goldSale GetInstance() {
		    	GoldShopNode_goldSale newInstance = null;
                
                if(mCachedInstances != null) {
                    // Unity objects compare as false once destroyed, so this loop discards queued
                    // instances destroyed after caching and stops at the first live one.
                    while (!newInstance && mCachedInstances.Count > 0) {
                        newInstance = mCachedInstances.Dequeue();
                    }
                }            
                if(!newInstance) {
                    newInstance = UnityEngine.Object.Instantiate(m_goldSale);
                }
                
                Transform pattern = m_goldSale.transform;
 
                Transform newInstanceT = newInstance.transform;
                newInstanceT.SetParent(pattern.parent);
                newInstanceT.localPosition = pattern.localPosition;
                newInstanceT.localRotation = pattern.localRotation;
                newInstanceT.localScale = pattern.localScale;
                // Places the instance directly after the template; InitUI later moves it to the
                // end of the sibling list.
                newInstanceT.SetSiblingIndex(pattern.GetSiblingIndex()+1);
		    	return newInstance;
		    }
            
            /// <summary>
            /// Returns false for a null or destroyed instance and for one already queued, so
            /// nothing is pooled twice. Otherwise it deactivates the instance and queues it for
            /// GetInstance.
            /// </summary>
            public bool CacheInstance(GoldShopNode_goldSale instance) {
                if(!instance) {
                    return false;
                }
                if(mCachedInstances == null) {
                    mCachedInstances = new Queue<GoldShopNode_goldSale>();
                }
                if(mCachedInstances.Contains(instance)) {
                    return false;
                }
                
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
                
            }
            
            /// <summary>
            /// Pools every instance in the list, skipping rejected ones silently, then empties the
            /// caller's list so it no longer references pooled objects.
            /// </summary>
            public void CacheInstanceList(List<GoldShopNode_goldSale> instanceList) {
                
                foreach(GoldShopNode_goldSale instance in instanceList) {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
		    #endregion
        }


		[SerializeField]
		private RectTransform_GoldShopNode_goldSale_Container m_goldSale;
		public RectTransform_GoldShopNode_goldSale_Container goldSale {
			get {
				return m_goldSale;
			}
		}
		
        public void InitOnce() {
            foreach(GoldShopNode_goldSale n in m_GoldSales) {
                n.InitOnce();
            }
        }
    
        public void InitUI() {
            DYShop_GoldsSaleItem[] saleItems = Global.gApp.gGameData.Shop_GoldsSale.items;
            m_GoldSales = new List<GoldShopNode_goldSale>();
                
            foreach(DYShop_GoldsSaleItem item in saleItems) {
                var prefab = m_goldSale.GetInstance();
                prefab.InitUI(item);
                // Appending each new entry last keeps the on-screen order equal to the order of
                // saleItems.
                prefab.transform.SetAsLastSibling();
                m_GoldSales.Add(prefab);
                // Pooled instances are inactive, so each entry is shown only after InitUI has
                // filled it.
                prefab.gameObject.SetActive(true);
            }
        }
        
        public  void RefreshUI() {
            foreach(GoldShopNode_goldSale ui in m_GoldSales) {
                ui.RefreshUI();
            }
        }

    }
}
