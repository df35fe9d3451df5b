/*
 * Shows a list of reward items and passes them to the common get-item window when closed.
 * SetChipExchange or AddChangeItem fills mItems and calls UpdateView, which pools every shown row
 * and then takes one row per entry. OnInit wires the claim button to TouchClose, so claiming and
 * closing follow the same path.
 */
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 对应预制件ChipExchange.prefab，并且纳入UIMgr管理
    /// </summary>
    public class ChipExchange : DYBaseUI
    {
        /// <summary>
        /// Maps item id to amount for the rows on screen. Each setter clears it first, so it holds
        /// only the latest call's items.
        /// </summary>
        private readonly Dictionary<int, double> mItems = new Dictionary<int, double>();
		/// <summary>
		/// Row pool built around the m_rewards template row. Rows handed out are tracked in
		/// mCachedList, and rows put back wait in mCachedInstances.
		/// </summary>
		[System.Serializable]
		public class RectTransform_ChipExchange_rewards_Container
		{
			public List<ChipExchange_rewards> mCachedList = new List<ChipExchange_rewards>();
			public GameObject gameObject
			{
				get{ return m_GameObject;}
			}
			[SerializeField] GameObject m_GameObject;
			public RectTransform rectTransform
			{
				get{ return m_rectTransform;}
			}
			[SerializeField] RectTransform m_rectTransform;
			public ChipExchange_rewards rewards
			{
				get{ return m_rewards;}
			}
			[SerializeField] ChipExchange_rewards m_rewards;
			Queue<ChipExchange_rewards> mCachedInstances;
			/// <summary>
			/// 获取缓存实例，没有则返回null。
			/// </summary>
			public ChipExchange_rewards GetInstance(bool ignoreSibling = false)
			{
				ChipExchange_rewards instance = null;
				// Skips queued entries that are null or compare equal to null. Example: with a
				// queue of a destroyed row followed by row B, the first is dropped and B is used.
				if(mCachedInstances != null)
				{
					// 移动优化替换list方式 安全处理
					while((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					  instance = mCachedInstances.Dequeue();
				}

				// Nothing reusable was queued, so a new copy of the template is made. InternalInit
				// runs only for these new copies, not for reused rows.
				if(instance == null || instance.Equals(null))
				{
					instance = Object.Instantiate<ChipExchange_rewards>(m_rewards);
					instance.InternalInit();
				}

				// 初始化对象层级
				var origin = m_rewards.transform;
				var target = instance.transform;
				// A reused row takes the template's parent and local transform again, so it lines
				// up with the template whatever it had before.
				target.SetParent(origin.parent);
				target.localPosition = origin.localPosition;
				target.localRotation = origin.localRotation;
				target.localScale = origin.localScale;
				// By default the row goes right after the template. With ignoreSibling it goes
				// last, which keeps rows in loop order as UpdateView adds them.
				if(!ignoreSibling)
					target.SetSiblingIndex(origin.GetSiblingIndex() + 1);
				else
					target.SetAsLastSibling();
				instance.gameObject.SetActive(true);

				mCachedList.Add(instance);
				return instance;
			}
			public bool CacheInstance(ChipExchange_rewards instance)
			{
				if(instance == null || instance.Equals(null))
					return false;

				if(mCachedInstances == null)
					mCachedInstances = new Queue<ChipExchange_rewards>();

				if(mCachedInstances.Contains(instance))
					return false;

				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}
			public void CacheInstanceList(List<ChipExchange_rewards> instanceList)
			{
				gameObject.SetActive(false);
				
				foreach(var instance in instanceList)
					CacheInstance(instance);
				
				instanceList.Clear();
			}
			public void CacheInstanceList()
			{
				gameObject.SetActive(false);
				
				foreach(var instance in mCachedList)
					CacheInstance(instance);
				
				mCachedList.Clear();
			}
			public void ReleaseList()
			{
				// Only rows still in mCachedList are released and destroyed. Rows already moved to
				// the queue are left as they are.
				foreach(var instance in mCachedList)
				{
					if(instance != null)
					{
						instance.InternalRelease();
						Object.Destroy(instance.gameObject);
					}
				}
				
				mCachedList.Clear();
			}
		}
		#region RectTransform
		[SerializeField] RectTransform_Container m_Content;
		[SerializeField] RectTransform_ChipExchange_rewards_Container m_rewards;
		[SerializeField] RectTransform_Button_Image_Container m_btn_claim;
		#endregion

		protected override void OnInit()
		{
			m_btn_claim.SetOnClick(TouchClose);
		}
		protected override void OnRelease()
		{
			Global.gApp.gSystemMgr.gCommonItemMgr.MarkChangeFlag(false);
		}
		
		/// <summary>
		/// 兑换
		/// </summary>
		public void SetChipExchange(int itemCount)
		{
			mItems.Clear();
			// The int count is stored as a double under the single key
			// DYWeaponMgr.WeaponTransitionNewItem, replacing any earlier items.
			mItems.Add(DYWeaponMgr.WeaponTransitionNewItem, itemCount);
			UpdateView();
		}
		public void AddChangeItem(Dictionary<int, double> items)
		{
			mItems.Clear();
			foreach(var item in items)
			{
				if(mItems.ContainsKey(item.Key))
				{
					mItems[item.Key] += item.Value;
				}
				else
				{
					mItems.Add(item.Key, item.Value);
				}
			}
			UpdateView();
		}

		void UpdateView()
		{
			// All current rows return to the pool first, so repeated calls do not stack rows from
			// earlier calls.
			rewards.CacheInstanceList();
			foreach(var item in mItems)
			{
				rewards.GetInstance(true).OnShow(item.Key, item.Value);
			}
		}
		public override void TouchClose()
		{
			List<DYItemDTO> itemList = new List<DYItemDTO>();
			foreach(var item in mItems)
			{
				var dto = DYItemDTO.GetItemDto(item.Key, item.Value, 55);
				itemList.Add(dto);
			}
			// With no items the reward window is skipped, but this window still closes below.
			if(itemList.Count > 0)
			{
				CommonGetItemUI gUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
				if(gUI != null)
				{
					gUI.ShowReward(itemList, null, 2006);
				}
			}
			base.TouchClose();
		}

		#region 属性获取
		/// <summary>
		/// 脚本对象 ChipExchange/Content
		/// </summary>
		public RectTransform_Container Content
		{
			get
			{
				return m_Content;
			}
		}
		public RectTransform_ChipExchange_rewards_Container rewards
		{
			get
			{
				return m_rewards;
			}
		}
		/// <summary>
		/// 脚本对象 ChipExchange/btn_claim
		/// </summary>
		public RectTransform_Button_Image_Container btn_claim
		{
			get
			{
				return m_btn_claim;
			}
		}
		#endregion    
		protected override void OnReleaseList()
		{
		    rewards.ReleaseList();
		}
    }
}
