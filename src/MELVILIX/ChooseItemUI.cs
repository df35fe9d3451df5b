/*
 * Shows a chooser for an optional-box item. InitData looks up the box's drop entries and spawns
 * one pooled entry per item through the nested container. Entries whose weapon or hero the player
 * already owns get their lock shown and are moved to the end, then the first entry without a lock
 * is preselected. Each entry's toggle routes through ItemIconOnClick, which leaves only the
 * clicked entry highlighted and records its reward. The choose button hands that reward to the
 * callback given to InitData and closes, while the cancel and quick-close buttons only close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MELVILIX
{
	public class ChooseItemUI : DYBaseUI
	{
		[SerializeField] private RectTransform_Button_Image_Container m_fastClose;
		[SerializeField] private RectTransform_Text_Container m_txt_rewardsTimes;
		private List<ChooseItemUI_FastOfflineReward> m_FastOfflineRewards;
		[SerializeField] private RectTransform_ChooseItemUI_FastOfflineReward_Container m_FastOfflineReward;
		[SerializeField] private RectTransform_Button_Image_Container m_cancelBtn;
		[SerializeField] private RectTransform_Button_Image_Container m_chooseBtn;

		/// <summary>
		/// Button handlers are bound here rather than in InitData, so they read m_Action and
		/// m_Reward as they stand when clicked.
		/// </summary>
		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();
			ChangeLanguage();

			m_fastClose.SetOnClick(TouchClose);
			m_cancelBtn.SetOnClick(TouchClose);
			m_chooseBtn.SetOnClick(GetReward);
		}

		/// <summary>
		/// Callback from InitData, replaced on each call; when it is null, choosing only closes the
		/// panel.
		/// </summary>
		private Action<DYItemDTO> m_Action;

		/// <summary>
		/// Passes the currently selected reward, which is null if InitData selected nothing (for
		/// example when every entry is locked), then closes.
		/// </summary>
		private void GetReward()
		{
			m_Action?.Invoke(m_Reward);
			TouchClose();
		}

		/// <summary>
		/// Reward of the selected entry; cleared by InitData and set only by ItemIconOnClick.
		/// </summary>
		private DYItemDTO m_Reward;

		/// <summary>
		/// Nothing is built unless the item's showtype is OptionalBox, and a box with no dropID
		/// closes the panel right away. Each call starts a fresh m_FastOfflineRewards list, so
		/// locking and selection only consider entries created by this call. Drop ids that resolve
		/// to no drop record are skipped.
		/// </summary>
		public void InitData(int itemID, Action<DYItemDTO> action)
		{
			m_Action = action;
			m_Reward = null;
			DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemID);
			if (itemItem.showtype == DYItemTypeConstVal.OptionalBox)
			{
				if (itemItem.dropID != null)
				{
					m_FastOfflineRewards = new List<ChooseItemUI_FastOfflineReward>();
					for (int i = 0; i < itemItem.dropID.Length; i++)
					{
						DYDropItem drop = Global.gApp.gGameData.DropData.Get(itemItem.dropID[i]);
						if (drop != null)
						{
							InitItemIconNode(drop.prop, drop.num);
						}
					}

					// Tracks whether an entry has been preselected, so only the first unlocked
					// entry in creation order gets picked.
					bool init = false;
					foreach (var item in m_FastOfflineRewards)
					{
						// Only weapon and hero entries can be locked; other item types stay
						// unlocked.
						switch (item._itemItem.showtype)
						{
							case DYItemTypeConstVal.Weapon:
								// A weapon the weapon manager already holds gets its lock shown
								// and is moved behind all other entries.
								if (Global.gApp.gSystemMgr.gWeaponMgr.GetItemById(item._itemItem.id) != null)
								{
									item.lockItem.SetActive(true);
									item.transform.SetAsLastSibling();
								}
								break;
							case DYItemTypeConstVal.Hero:
								// The hero id is stored as a float in the item's first param and
								// converted with EZMath.IDFloatToInt before lookup.
								DYHeroItem hero = Global.gApp.gGameData.HeroDataN.Get(EZMath.IDFloatToInt(item._itemItem.param[0]));
								// 已拥有美人
								if (hero != null && Global.gApp.gSystemMgr.gHeroMgr.IsOwnedHero(hero.id))
								{
									item.lockItem.SetActive(true);
									item.transform.SetAsLastSibling();
								}
								break;
						}

						// 如果没解锁&&没被点击过，就初始化一个未被解锁的
						if (!item.lockItem.gameObject.activeSelf && !init)
						{
							// Preselection goes through the same path as a click, so the
							// highlight, toggle state and m_Reward are set together.
							this.ItemIconOnClick(item);
							init = true;
						}
					}
				}
				else
				{
					TouchClose();
				}
			}
		}

		/// <summary>
		/// Pairs each item id with every second value of num, so item i takes num[i * 2]. For
		/// itemID {A, B, C} and num {5, x, 8, y, 2, z}, the counts are 5, 8 and 2. If num has fewer
		/// than twice as many values as itemID, the whole drop adds no entry.
		/// </summary>
		void InitItemIconNode(int[] itemID, int[] num)
		{
			if (num.Length >= itemID.Length * 2)
			{
				for (int i = 0; i < itemID.Length; i++)
				{
					InitItemIconNode(itemID[i], num[i * 2]);
				}
			}
		}

		/// <summary>
		/// Takes a pooled entry, fills it, and wires its toggle to select it. Moving it to the last
		/// sibling overrides the container's placement right after the template, so entries appear
		/// in drop order.
		/// </summary>
		void InitItemIconNode(int itemID, float count)
		{
			var details = m_FastOfflineReward.GetInstance();
			details.InitUI(itemID, count);

			details.img_choose.toggle.isOn = false;
			// The listener ignores false because ItemIconOnClick itself turns the other toggles
			// off, which fires this event with show false.
			details.img_choose.toggle.onValueChanged.AddListener((bool show) =>
			{
				if (show)
				{
					ItemIconOnClick(details);
				}
			});
			details.transform.SetAsLastSibling();
			m_FastOfflineRewards.Add(details);
		}

		/// <summary>
		/// Compares by reference against m_FastOfflineRewards, so an entry not in the list only
		/// clears every highlight and leaves m_Reward unchanged.
		/// </summary>
		private void ItemIconOnClick(ChooseItemUI_FastOfflineReward fastOfflineReward)
		{
			for (int i = 0; i < m_FastOfflineRewards.Count; i++)
			{
				if (m_FastOfflineRewards[i] == fastOfflineReward)
				{
					m_FastOfflineRewards[i].lightbg.SetActive(true);
					m_FastOfflineRewards[i].img_choose.toggle.isOn = true;
					// Disabling the chosen toggle stops the player from switching it off directly,
					// so one entry stays chosen until another is clicked.
					m_FastOfflineRewards[i].img_choose.toggle.enabled = false;
					m_Reward = m_FastOfflineRewards[i]._reward;
				}
				else
				{
					m_FastOfflineRewards[i].lightbg.SetActive(false);
					m_FastOfflineRewards[i].img_choose.toggle.isOn = false;
					m_FastOfflineRewards[i].img_choose.toggle.enabled = true;
				}
			}
		}


		#region auto generate
		public RectTransform_Button_Image_Container fastClose { get { return m_fastClose; } }
		public RectTransform_Text_Container txt_rewardsTimes { get { return m_txt_rewardsTimes; } }
		public RectTransform_ChooseItemUI_FastOfflineReward_Container FastOfflineReward { get { return m_FastOfflineReward; } }
		public RectTransform_Button_Image_Container cancelBtn { get { return m_cancelBtn; } }
		public RectTransform_Button_Image_Container chooseBtn { get { return m_chooseBtn; } }

		/// <summary>
		/// Destroys every entry the container has handed out; entries parked in its queue are not
		/// touched here.
		/// </summary>
		protected override void OnReleaseList()
		{
			FastOfflineReward.ReleaseList();
		}

		/// <summary>
		/// Pool for copies of the reward-entry template. GetInstance reuses queued copies or clones
		/// the template, and places each copy beside the template under the same parent.
		/// </summary>
		[System.Serializable]
		public class RectTransform_ChooseItemUI_FastOfflineReward_Container
		{
			/// <summary>
			/// Every instance handed out by GetInstance, kept until CacheInstanceList or
			/// ReleaseList clears it.
			/// </summary>
			[System.NonSerialized] public List<ChooseItemUI_FastOfflineReward> mCachedList = new List<ChooseItemUI_FastOfflineReward> ();
			[SerializeField] GameObject m_GameObject;
			[SerializeField] RectTransform m_rectTransform;
			[SerializeField] ChooseItemUI_FastOfflineReward m_FastOfflineReward;
			/// <summary>
			/// Hidden instances waiting for reuse; created on the first CacheInstance call.
			/// </summary>
			private Queue<ChooseItemUI_FastOfflineReward> mCachedInstances;
			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public ChooseItemUI_FastOfflineReward FastOfflineReward { get { return m_FastOfflineReward; } }

			public ChooseItemUI_FastOfflineReward GetInstance(bool ignoreSibling = false)
			{
				ChooseItemUI_FastOfflineReward instance = null;
				if (mCachedInstances != null)
				{
					// Destroyed Unity objects compare equal to null through Equals(null), so
					// queued copies whose objects were destroyed are dropped until a live one is
					// found or the queue is empty.
					while (instance == null || instance.Equals(null))
					{
						if (mCachedInstances.Count > 0)
						{
							instance = mCachedInstances.Dequeue();
						}
						else
						{
							break;
						}
					}
				}

				if (instance == null || instance.Equals(null))
				{
					instance = GameObject.Instantiate<ChooseItemUI_FastOfflineReward>(m_FastOfflineReward);
					instance.InternalInit();
				}

				// The copy takes the template's parent and its local position, rotation and scale.
				// By default each copy sits right after the template, so later calls land before
				// earlier ones; ignoreSibling puts the copy at the end instead.
				Transform targetTsf = m_FastOfflineReward.transform;
				var copyTsf = instance.transform;
				copyTsf.SetParent(targetTsf.parent);
				copyTsf.localPosition = targetTsf.localPosition;
				copyTsf.localRotation = targetTsf.localRotation;
				copyTsf.localScale = targetTsf.localScale;
				if (!ignoreSibling)
				{
					copyTsf.SetSiblingIndex(targetTsf.GetSiblingIndex() + 1);
				}
				else
				{
					copyTsf.SetAsLastSibling();
				}
				instance.gameObject.SetActive(true);
				mCachedList.Add(instance);
				return instance;
			}

			/// <summary>
			/// Returns false for null or destroyed instances and for ones already queued, so an
			/// instance is never queued twice; otherwise it is hidden and queued.
			/// </summary>
			public bool CacheInstance(ChooseItemUI_FastOfflineReward instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}

				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<ChooseItemUI_FastOfflineReward>();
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
			/// Also hides the container's own GameObject; the given list is emptied, but
			/// mCachedList is left as it is.
			/// </summary>
			public void CacheInstanceList(List<ChooseItemUI_FastOfflineReward> instanceList)
			{
				this.gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}

			/// <summary>
			/// Hides the container's GameObject and parks every handed-out instance for reuse.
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
			/// Destroyed objects are skipped by the null check, and the list is emptied either way.
			/// </summary>
			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					if (item != null)
					{
						item.InternalRelease();
						GameObject.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}
		#endregion
	}
}
