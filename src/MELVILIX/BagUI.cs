/*
 * Shows the player's bag as a scrolling list of pooled item rows. BagUI fills its VirtualList with
 * the bag manager's items. The list asks the nested container for row views, and each row is a
 * BagUI_itemNode. The container clones the template row, keeps every clone it hands out in
 * mCachedList, and can park clones in a queue or destroy them. A row shows its item's icon and red
 * dot. Clicking it opens ItemDescUI, clears that item's red tip in the manager, and has the panel
 * refresh the red dots of all visible rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using DYProto;
using LitJson;

namespace MELVILIX
{
	/// <summary>
	/// A row view that the virtual list drives through UpdateElement, SetElementActive and
	/// GetElementTsf. The same instance is reused for different items.
	/// </summary>
	public class BagUI_itemNode : DYBaseResUI, IVirtualElementView
	{
		private ItemIconNode m_ItemIconNode;
		/// <summary>
		/// Both values stay at -1 until Init runs for the first time.
		/// </summary>
		private int m_ItemId = -1;
		private double m_ItemCount = -1;
		private BagUI m_BagUI;

		[SerializeField] private RectTransform_Image_Container m_rp;
		[SerializeField] private RectTransform_Button_Image_Container m_btn;

		public void Init(BagUI bagUI, int itemId, double num)
		{
			m_BagUI = bagUI;
			m_ItemId = itemId;
			m_ItemCount = num;
			// The icon node and the click listener are created only on the first Init, so a reused
			// row does not pile up extra onClick handlers.
			if (m_ItemIconNode == null)
			{
				m_ItemIconNode = DYUIResCfg.GetItemIconNode(gameObject.transform);
				// Earlier siblings draw behind later ones in Unity UI, so the icon is placed under
				// the row's other children, such as the red dot.
				m_ItemIconNode.transform.SetAsFirstSibling();
				m_btn.button.onClick.AddListener(OnShowDetails);
			}
			m_ItemIconNode.Init(itemId, num);
			FreshBagRedTips();
		}

		public void UpdateElement(IVirtualElementData data)
		{
			// Data of any other type is ignored. The owning panel is looked up again on every
			// update, and the `as` cast gives null unless the open panel is a BagUI.
			if (data is MELVILIX.DataMgr.DYBagItem)
			{
				var dyBagItem = data as MELVILIX.DataMgr.DYBagItem;
				var bagUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BagUI) as BagUI;
				Init(bagUI, dyBagItem.ItemId, dyBagItem.itemCount);
			}
		}

		public void SetElementActive(bool active)
		{
			gameObject.SetActive(active);
		}

		public Transform GetElementTsf()
		{
			return this.transform;
		}

		void OnShowDetails()
		{
			// The description panel is opened first and then given the item. The use button is
			// only enabled when the item's config has operate equal to 1.
			ItemDescUI uiItemDesc = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
			uiItemDesc.ShowDes(m_ItemId, m_ItemCount);
			if (Global.gApp.gGameData.ItemDataN.Get(m_ItemId).operate == 1)
			{
				uiItemDesc.SetUseTrue(OnTryUseItem);
			}
			// The tip is cleared in the manager before the panel refresh, so this row reads false
			// when it asks IsRedTipItem again.
			Global.gApp.gSystemMgr.gBagItemMgr.SetRedTipsState(m_ItemId, false);
			m_BagUI.FreshBagRedTips();
		}

		void OnTryUseItem()
		{
			Global.gApp.gSystemMgr.gBagItemMgr.TryUseItem(m_ItemId);
		}

		public void FreshBagRedTips()
		{
			// The red dot is shown or hidden from the manager's current answer on every call. It
			// holds no state of its own.
			m_rp.gameObject.SetActive(Global.gApp.gSystemMgr.gBagItemMgr.IsRedTipItem(m_ItemId));
		}

		public int GetItemId()
		{
			return m_ItemId;
		}

		public RectTransform_Image_Container rp
		{
			get
			{
				return m_rp;
			}
		}

		public RectTransform_Button_Image_Container btn
		{
			get
			{
				return m_btn;
			}
		}
	}


	/// <summary>
	/// The bag panel. It owns the virtual list and the row template container.
	/// </summary>
	public class BagUI : DYBaseUI
	{
		[SerializeField] private RectTransform_Image_Container m_mask;
		[SerializeField] private RectTransform_Container m_bg;
		[SerializeField] private RectTransform_Button_Image_Container m_close;
		[SerializeField] private RectTransform_BagUI_itemNode_Container m_itemNode;
		[SerializeField] private RectTransform_Container m_bagNull;

		public override void Init(string name, WndUICfg info)
		{
			base.Init(name, info);
			m_close.button.onClick.AddListener(TouchClose);
			ChangeLanguage();
			// New rows come from GetInstance(true), so each clone is moved to the end of the
			// template's parent rather than placed just after the template.
			mVirtualList.Init(itemNode.rectTransform, () =>
			{
				return m_itemNode.GetInstance(true);
			});
			// The list is filled as soon as the panel is initialised.
			FreshBagDetails();
		}

		public void FreshBagRedTips()
		{
			// Only rows that currently have a view are refreshed. Other items get their red dot
			// when UpdateElement runs Init for them.
			foreach (var item in mVirtualList.ViewList)
			{
				((BagUI_itemNode)item).FreshBagRedTips();
			}
		}

		public void FreshDstBagDetails(int itemId)
		{
			FreshBagDetails();
		}

		public void FreshBagDetails()
		{
			// The old data is cleared and every item is pushed again before UpdateList, so an
			// empty bag leaves the list with no entries.
			mVirtualList.ClearElementData();
			var ret = Global.gApp.gSystemMgr.gBagItemMgr.GetBagItems();
			foreach (var item in ret)
			{
				mVirtualList.PushElementData(item);
			}
			mVirtualList.UpdateList();
		}

		public RectTransform_Image_Container mask
		{
			get
			{
				return m_mask;
			}
		}

		public RectTransform_Container bg
		{
			get
			{
				return m_bg;
			}
		}

		public RectTransform_Button_Image_Container close
		{
			get
			{
				return m_close;
			}
		}

		public RectTransform_BagUI_itemNode_Container itemNode
		{
			get
			{
				return m_itemNode;
			}
		}

		public RectTransform_Container bagNull
		{
			get
			{
				return m_bagNull;
			}
		}

		readonly VirtualList mVirtualList = new VirtualList();



		/// <summary>
		/// Called from InternalRelease in the base class. It destroys every clone the container has
		/// handed out.
		/// </summary>
		protected override void OnReleaseList()
		{
			itemNode.ReleaseList();
		}

		[Serializable]
		public class RectTransform_BagUI_itemNode_Container
		{
			[UnityEngine.SerializeField]
			private GameObject m_GameObject;
			[UnityEngine.SerializeField]
			private RectTransform m_rectTransform;
			[UnityEngine.SerializeField]
			private BagUI_itemNode m_itemNode;

			[NonSerialized]
			public List<BagUI_itemNode> mCachedList = new List<BagUI_itemNode>();

			public GameObject gameObject
			{
				get
				{
					return this.m_GameObject;
				}
			}

			public RectTransform rectTransform
			{
				get
				{
					return this.m_rectTransform;
				}
			}

			public BagUI_itemNode itemNode
			{
				get
				{
					return this.m_itemNode;
				}
			}

			/// <summary>
			/// Holds parked instances. It is created on the first CacheInstance call.
			/// </summary>
			Queue<BagUI_itemNode> mCachedInstances;

			//创建/返回对应的容器对象
			public BagUI_itemNode GetInstance(bool ignoreSibling = false)
			{
				BagUI_itemNode ret = null;
				if (mCachedInstances != null)
				{
					// Equals(null) also catches Unity objects that have been destroyed but are
					// still referenced. Such dead entries are dequeued and dropped until a live
					// one turns up or the queue is empty.
					while ((ret == null || ret.Equals(null)) && mCachedInstances.Count > 0)
					{
						ret = mCachedInstances.Dequeue();
					}
				}
				if (ret == null || ret.Equals(null))
				{
					// Nothing reusable was found, so the template is cloned and InternalInit runs
					// the clone's OnInit.
					ret = GameObject.Instantiate(m_itemNode);
					ret.InternalInit();
				}
				Transform srcTsf = m_itemNode.transform;
				Transform dstTsf = ret.transform;
				// The clone takes the template's parent and local position, rotation and scale, so
				// it appears where the template sits.
				dstTsf.SetParent(srcTsf.parent);
				dstTsf.localPosition = srcTsf.localPosition;
				dstTsf.localRotation = srcTsf.localRotation;
				dstTsf.localScale = srcTsf.localScale;
				if (!ignoreSibling)
				{
					dstTsf.SetSiblingIndex(srcTsf.GetSiblingIndex() + 1);
				}
				else
				{
					dstTsf.SetAsLastSibling();
				}
				ret.gameObject.SetActive(true);
				// Instances taken from the queue are added here too, so ReleaseList also reaches
				// reused rows.
				mCachedList.Add(ret);
				return ret;
			}

			//将需要缓存的容器对象放回容器队列
			public bool CacheInstance(BagUI_itemNode instance)
			{
				// Null or destroyed instances are rejected and false is returned.
				if (instance == null || instance.Equals(null))
				{
					return false;
				}

				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<BagUI_itemNode>();
				}

				// An instance already in the queue is rejected, so it cannot be handed out twice.
				// Contains scans the whole queue.
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			//将动态列表中的缓存对象全部放回缓存队列
			public void CacheInstanceList(List<BagUI_itemNode> instanceList)
			{
				// Also hides the container's own GameObject before parking the given instances.
				// The passed list is emptied afterwards.
				this.gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}

			/// <summary>
			/// Same as the overload above, but it parks every instance recorded in mCachedList.
			/// </summary>
			public void CacheInstanceList()
			{
				this.gameObject.SetActive(false);
				foreach (var item in mCachedList)
				{
					CacheInstance(item);
				}
				mCachedList.Clear();
			}

			/// <summary>
			/// Destroys the recorded instances instead of parking them. Destroyed objects compare
			/// equal to null and are skipped. Queued instances that are not in mCachedList are left
			/// alone.
			/// </summary>
			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					if (item != null)
					{
						item.InternalRelease();
						UnityEngine.GameObject.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}
	}
}
