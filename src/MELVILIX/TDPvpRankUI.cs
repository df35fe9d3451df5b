/*
 * Drives a tower-PvP ranking screen. Init takes the season manager and measures the list layout,
 * then builds the rank list, the daily reward row and the perk panel from the season's rank entry
 * for the player's current rank tag. Four nested serializable containers pool row objects cloned
 * from a template: GetInstance reuses a queued live instance or instantiates the template next to
 * it, and CacheInstance hides an instance and queues it. Update polls about once per second to
 * refresh countdowns and the jump buttons, and to swap between the playable and settlement views
 * when the playable window opens or closes. Messages registered in OnRegEvent redraw the affected
 * parts when data, quest state, the player's name or energy change.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
	/// <summary>
	/// Holds serialized references to the screen's widgets, plus cached list geometry and the
	/// player's list position, and rebuilds pooled rows whenever season data changes.
	/// </summary>
	public class TDPvpRankUI : DYBaseUI
	{
		/// <summary>
		/// Pools daily reward rows cloned from the serialized template m_dayrewards; clones are
		/// parented and laid out relative to that template.
		/// </summary>
		[Serializable]
		public class RectTransform_TDPvpRankUI_dayrewards_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private TDPvpRankUI_dayrewards m_dayrewards;

			/// <summary>
			/// Created lazily by the first CacheInstance call. GetInstance treats a null queue the
			/// same as an empty pool.
			/// </summary>
			private Queue<TDPvpRankUI_dayrewards> mCachedInstances;

			public GameObject gameObject => m_GameObject;

			public RectTransform rectTransform => m_rectTransform;

			public TDPvpRankUI_dayrewards dayrewards => m_dayrewards;

			/// <summary>
			/// Unlike the img_line container, this does not activate the returned object and does
			/// not track it, so callers keep their own list and handle visibility.
			/// </summary>
			public TDPvpRankUI_dayrewards GetInstance(bool ignoreSibling = false)
			{
				TDPvpRankUI_dayrewards tDPvpRankUI_dayrewards = null;
				if (mCachedInstances != null)
				{
					// Dequeues until it finds a live entry, because a pooled object may have been
					// destroyed while it waited in the queue. The cast to UnityEngine.Object uses
					// Unity's overloaded equality, so a destroyed object compares equal to null
					// and is skipped.
					while ((UnityEngine.Object)tDPvpRankUI_dayrewards == (UnityEngine.Object)null || tDPvpRankUI_dayrewards.Equals(null))
					{
						if (mCachedInstances.Count <= 0)
						{
							break;
						}
						tDPvpRankUI_dayrewards = mCachedInstances.Dequeue();
					}
				}
				// Reached with an empty, missing or fully dead queue, so a fresh clone of the
				// template is made.
				if ((UnityEngine.Object)tDPvpRankUI_dayrewards == (UnityEngine.Object)null || tDPvpRankUI_dayrewards.Equals(null))
				{
					tDPvpRankUI_dayrewards = UnityEngine.Object.Instantiate(m_dayrewards);
				}
				// Copies the template's parent and local transform so the clone lands where the
				// template was laid out, whether it was reused or newly made.
				Transform transform = m_dayrewards.transform;
				Transform transform2 = tDPvpRankUI_dayrewards.transform;
				transform2.SetParent(transform.parent);
				transform2.localPosition = transform.localPosition;
				transform2.localRotation = transform.localRotation;
				transform2.localScale = transform.localScale;
				// By default the clone is inserted right after the template, so the most recently
				// fetched clone sits directly after it. With ignoreSibling the clone is appended
				// at the end of the parent instead, which keeps rows in the order they were
				// fetched.
				if (!ignoreSibling)
				{
					transform2.SetSiblingIndex(transform.GetSiblingIndex() + 1);
				}
				else
				{
					transform2.SetAsLastSibling();
				}
				return tDPvpRankUI_dayrewards;
			}

			/// <summary>
			/// Returns false for a null or destroyed instance, or for one already queued, so
			/// releasing the same object twice does not queue it twice. Otherwise it hides the
			/// instance and enqueues it. Contains scans the queue linearly.
			/// </summary>
			public bool CacheInstance(TDPvpRankUI_dayrewards instance)
			{
				if ((UnityEngine.Object)instance == (UnityEngine.Object)null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<TDPvpRankUI_dayrewards>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(value: false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			/// <summary>
			/// Hides the container's own m_GameObject, returns every listed instance to the pool
			/// (dead or duplicate entries are skipped by CacheInstance), then empties the caller's
			/// list so it no longer refers to pooled objects.
			/// </summary>
			public void CacheInstanceList(List<TDPvpRankUI_dayrewards> instanceList)
			{
				gameObject.SetActive(value: false);
				foreach (TDPvpRankUI_dayrewards instanceList2 in instanceList)
				{
					CacheInstance(instanceList2);
				}
				instanceList.Clear();
			}
		}

		/// <summary>
		/// Uses the same pooling scheme for separator lines, with two differences: fresh clones get
		/// InternalInit, and every instance handed out is activated and recorded in mCachedList so
		/// the container can later pool or destroy all of them at once.
		/// </summary>
		[Serializable]
		public class RectTransform_TDPvpRankUI_img_line_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private TDPvpRankUI_img_line m_img_line;

			private Queue<TDPvpRankUI_img_line> mCachedInstances;

			/// <summary>
			/// NonSerialized, so Unity does not save it with the object. It tracks instances
			/// currently handed out by GetInstance.
			/// </summary>
			[NonSerialized]
			public List<TDPvpRankUI_img_line> mCachedList = new List<TDPvpRankUI_img_line>();

			public GameObject gameObject => m_GameObject;

			public RectTransform rectTransform => m_rectTransform;

			public TDPvpRankUI_img_line img_line => m_img_line;

			/// <summary>
			/// Follows the same lookup and placement rules as the daily reward container's
			/// GetInstance, then activates the instance and adds it to mCachedList.
			/// </summary>
			public TDPvpRankUI_img_line GetInstance(bool ignoreSibling = false)
			{
				TDPvpRankUI_img_line tDPvpRankUI_img_line = null;
				if (mCachedInstances != null)
				{
					while ((UnityEngine.Object)tDPvpRankUI_img_line == (UnityEngine.Object)null || tDPvpRankUI_img_line.Equals(null))
					{
						if (mCachedInstances.Count <= 0)
						{
							break;
						}
						tDPvpRankUI_img_line = mCachedInstances.Dequeue();
					}
				}
				if ((UnityEngine.Object)tDPvpRankUI_img_line == (UnityEngine.Object)null || tDPvpRankUI_img_line.Equals(null))
				{
					// InternalInit runs only for newly instantiated clones; reused instances are
					// assumed to be initialised already.
					tDPvpRankUI_img_line = UnityEngine.Object.Instantiate(m_img_line);
					tDPvpRankUI_img_line.InternalInit();
				}
				Transform transform = m_img_line.transform;
				Transform transform2 = tDPvpRankUI_img_line.transform;
				transform2.SetParent(transform.parent);
				transform2.localPosition = transform.localPosition;
				transform2.localRotation = transform.localRotation;
				transform2.localScale = transform.localScale;
				if (!ignoreSibling)
				{
					transform2.SetSiblingIndex(transform.GetSiblingIndex() + 1);
				}
				else
				{
					transform2.SetAsLastSibling();
				}
				tDPvpRankUI_img_line.gameObject.SetActive(value: true);
				mCachedList.Add(tDPvpRankUI_img_line);
				return tDPvpRankUI_img_line;
			}

			public bool CacheInstance(TDPvpRankUI_img_line instance)
			{
				if ((UnityEngine.Object)instance == (UnityEngine.Object)null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<TDPvpRankUI_img_line>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(value: false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(List<TDPvpRankUI_img_line> instanceList)
			{
				gameObject.SetActive(value: false);
				foreach (TDPvpRankUI_img_line instanceList2 in instanceList)
				{
					CacheInstance(instanceList2);
				}
				instanceList.Clear();
			}

			/// <summary>
			/// Returns every tracked instance to the pool and clears the tracking list.
			/// UpdateRewardsNode calls this before it lays out separators again.
			/// </summary>
			public void CacheInstanceList()
			{
				gameObject.SetActive(value: false);
				foreach (TDPvpRankUI_img_line mCachedList in this.mCachedList)
				{
					CacheInstance(mCachedList);
				}
				this.mCachedList.Clear();
			}

			/// <summary>
			/// Unlike pooling, this calls InternalRelease and then Destroy on each tracked instance
			/// that is still live. Instances already waiting in mCachedInstances are not touched,
			/// and a later GetInstance skips any of them that have since been destroyed.
			/// </summary>
			public void ReleaseList()
			{
				foreach (TDPvpRankUI_img_line mCachedList in this.mCachedList)
				{
					if ((UnityEngine.Object)mCachedList != (UnityEngine.Object)null)
					{
						mCachedList.InternalRelease();
						UnityEngine.Object.Destroy(mCachedList.gameObject);
					}
				}
				this.mCachedList.Clear();
			}
		}

		/// <summary>
		/// Pools perk description rows, using the same scheme as the daily reward container.
		/// </summary>
		[Serializable]
		public class RectTransform_TDPvpRankUI_perks_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private TDPvpRankUI_perks m_perks;

			private Queue<TDPvpRankUI_perks> mCachedInstances;

			public GameObject gameObject => m_GameObject;

			public RectTransform rectTransform => m_rectTransform;

			public TDPvpRankUI_perks perks => m_perks;

			public TDPvpRankUI_perks GetInstance(bool ignoreSibling = false)
			{
				TDPvpRankUI_perks tDPvpRankUI_perks = null;
				if (mCachedInstances != null)
				{
					while ((UnityEngine.Object)tDPvpRankUI_perks == (UnityEngine.Object)null || tDPvpRankUI_perks.Equals(null))
					{
						if (mCachedInstances.Count <= 0)
						{
							break;
						}
						tDPvpRankUI_perks = mCachedInstances.Dequeue();
					}
				}
				if ((UnityEngine.Object)tDPvpRankUI_perks == (UnityEngine.Object)null || tDPvpRankUI_perks.Equals(null))
				{
					tDPvpRankUI_perks = UnityEngine.Object.Instantiate(m_perks);
				}
				Transform transform = m_perks.transform;
				Transform transform2 = tDPvpRankUI_perks.transform;
				transform2.SetParent(transform.parent);
				transform2.localPosition = transform.localPosition;
				transform2.localRotation = transform.localRotation;
				transform2.localScale = transform.localScale;
				if (!ignoreSibling)
				{
					transform2.SetSiblingIndex(transform.GetSiblingIndex() + 1);
				}
				else
				{
					transform2.SetAsLastSibling();
				}
				return tDPvpRankUI_perks;
			}

			public bool CacheInstance(TDPvpRankUI_perks instance)
			{
				if ((UnityEngine.Object)instance == (UnityEngine.Object)null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<TDPvpRankUI_perks>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(value: false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(List<TDPvpRankUI_perks> instanceList)
			{
				gameObject.SetActive(value: false);
				foreach (TDPvpRankUI_perks instanceList2 in instanceList)
				{
					CacheInstance(instanceList2);
				}
				instanceList.Clear();
			}
		}

		/// <summary>
		/// Pools ranking list rows, using the same scheme as the daily reward container.
		/// </summary>
		[Serializable]
		public class RectTransform_TDPvpRankUI_rankItem_Container
		{
			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private TDPvpRankUI_rankItem m_rankItem;

			private Queue<TDPvpRankUI_rankItem> mCachedInstances;

			public GameObject gameObject => m_GameObject;

			public RectTransform rectTransform => m_rectTransform;

			public TDPvpRankUI_rankItem rankItem => m_rankItem;

			public TDPvpRankUI_rankItem GetInstance(bool ignoreSibling = false)
			{
				TDPvpRankUI_rankItem tDPvpRankUI_rankItem = null;
				if (mCachedInstances != null)
				{
					while ((UnityEngine.Object)tDPvpRankUI_rankItem == (UnityEngine.Object)null || tDPvpRankUI_rankItem.Equals(null))
					{
						if (mCachedInstances.Count <= 0)
						{
							break;
						}
						tDPvpRankUI_rankItem = mCachedInstances.Dequeue();
					}
				}
				if ((UnityEngine.Object)tDPvpRankUI_rankItem == (UnityEngine.Object)null || tDPvpRankUI_rankItem.Equals(null))
				{
					tDPvpRankUI_rankItem = UnityEngine.Object.Instantiate(m_rankItem);
				}
				Transform transform = m_rankItem.transform;
				Transform transform2 = tDPvpRankUI_rankItem.transform;
				transform2.SetParent(transform.parent);
				transform2.localPosition = transform.localPosition;
				transform2.localRotation = transform.localRotation;
				transform2.localScale = transform.localScale;
				if (!ignoreSibling)
				{
					transform2.SetSiblingIndex(transform.GetSiblingIndex() + 1);
				}
				else
				{
					transform2.SetAsLastSibling();
				}
				return tDPvpRankUI_rankItem;
			}

			public bool CacheInstance(TDPvpRankUI_rankItem instance)
			{
				if ((UnityEngine.Object)instance == (UnityEngine.Object)null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<TDPvpRankUI_rankItem>();
				}
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}
				instance.gameObject.SetActive(value: false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(List<TDPvpRankUI_rankItem> instanceList)
			{
				gameObject.SetActive(value: false);
				foreach (TDPvpRankUI_rankItem instanceList2 in instanceList)
				{
					CacheInstance(instanceList2);
				}
				instanceList.Clear();
			}
		}

		/// <summary>
		/// Season manager fetched in Init. Every refresh reads local data and rank configuration
		/// through it, so Init must run before Update or any button or message handler.
		/// </summary>
		private MELVILIX.DataMgr.DYTowerPvpSeasonMgr m_TowerPvpRankMgr;

		/// <summary>
		/// Visible height of the rank list viewport, captured once in InitUiData and used as the
		/// visible window in UpdatePosBtnState.
		/// </summary>
		private float m_ListNodeHeight;

		/// <summary>
		/// One row's height plus the vertical layout spacing, i.e. the scroll distance per rank
		/// position.
		/// </summary>
		private float m_ListItemHeight;

		/// <summary>
		/// Number of whole rows that fit in the viewport. OnMyPosBtn uses it to clamp scrolling
		/// near the end of the list.
		/// </summary>
		private int m_ListMaxShowNum;

		/// <summary>
		/// Time.time of the last one-second tick in Update; it starts at zero.
		/// </summary>
		private float m_LastUpdateTime;

		/// <summary>
		/// The player's position in the list. InitRankUi sets it to 0 and RefreshRankUi sets it
		/// from GetRank. A negative value makes the scroll code fall back to the rank entry's
		/// playerNum.
		/// </summary>
		private int m_PlayerRankNum;

		/// <summary>
		/// Last observed playable state, compared on each tick to detect the moment the playable
		/// window opens or closes.
		/// </summary>
		private bool m_IsInPlayable;

		/// <summary>
		/// Daily reward rows currently shown; UpdateRewardsNode returns them to the pool and clears
		/// this list each time.
		/// </summary>
		private List<TDPvpRankUI_dayrewards> m_QuestItemUiList = new List<TDPvpRankUI_dayrewards>();

		/// <summary>
		/// Rank rows currently shown, in list order: index j holds position j + 1.
		/// </summary>
		private List<TDPvpRankUI_rankItem> m_RankItemUiList = new List<TDPvpRankUI_rankItem>();

		private List<TDPvpRankUI_perks> m_PerkItemUiList = new List<TDPvpRankUI_perks>();

		[SerializeField]
		private RectTransform_Image_Container m_rankIcon;

		[SerializeField]
		private RectTransform_Text_Container m_nametxt;

		[SerializeField]
		private RectTransform_Text_Container m_countdownTxt;

		[SerializeField]
		private RectTransform_Button_Image_Container m_bonusBtn;

		[SerializeField]
		private RectTransform_Image_Container m_bonusRP;

		[SerializeField]
		private RectTransform_Button_Image_Container m_overviewBtn;

		[SerializeField]
		private RectTransform_Image_Container m_overviewRP;

		[SerializeField]
		private RectTransform_Container m_rankNode;

		[SerializeField]
		private RectTransform_Image_Container m_rankListNode;

		[SerializeField]
		private RectTransform_Image_Container m_rankListViewport;

		[SerializeField]
		private RectTransform_Container m_rankNodeContent;

		[SerializeField]
		private RectTransform_TDPvpRankUI_rankItem_Container m_rankItem;

		[SerializeField]
		private RectTransform_Container m_promotionNode;

		[SerializeField]
		private RectTransform_Text_Container m_promotionDes;

		[SerializeField]
		private RectTransform_Container m_demoteNode;

		[SerializeField]
		private RectTransform_Text_Container m_demoteDesTxt;

		[SerializeField]
		private RectTransform_Container m_demoteTip;

		[SerializeField]
		private RectTransform_Text_Container m_txt_demoteTip;

		[SerializeField]
		private RectTransform_Image_Container m_myRank1Img;

		[SerializeField]
		private RectTransform_Image_Container m_myRank2Img;

		[SerializeField]
		private RectTransform_Image_Container m_myRank3Img;

		[SerializeField]
		private RectTransform_Image_Container m_myRankCommon;

		[SerializeField]
		private RectTransform_Text_Container m_myRankTxt;

		[SerializeField]
		private RectTransform_Image_Container m_img_myAvatar;

		[SerializeField]
		private RectTransform_Text_Container m_SelfNameTxt;

		[SerializeField]
		private RectTransform_Container m_mypowerNode;

		[SerializeField]
		private RectTransform_Text_Container m_myPowerTxt;

		[SerializeField]
		private RectTransform_Text_Container m_myScoreTxt;

		[SerializeField]
		private RectTransform_Text_Container m_promotionDesTip;

		[SerializeField]
		private RectTransform_Button_Image_Container m_myPosBtn;

		[SerializeField]
		private RectTransform_Button_Image_Container m_topPosBtn;

		[SerializeField]
		private RectTransform_Container m_dailyRewardsNode;

		[SerializeField]
		private RectTransform_TDPvpRankUI_dayrewards_Container m_dayrewards;

		[SerializeField]
		private RectTransform_TDPvpRankUI_img_line_Container m_img_line;

		[SerializeField]
		private RectTransform_Container m_settlementNode;

		[SerializeField]
		private RectTransform_Text_Container m_txt_settlementTime;

		[SerializeField]
		private RectTransform_Container m_menu;

		[SerializeField]
		private Transform_Container m_towerPVPNode;

		[SerializeField]
		private RectTransform_Button_Image_Container m_Btn_play;

		[SerializeField]
		private RectTransform_Text_Container m_txt_count;

		[SerializeField]
		private RectTransform_Text_Container m_txt_energyNum;

		[SerializeField]
		private RectTransform_Button_Image_Container m_btn_perkBG;

		[SerializeField]
		private RectTransform_Image_Container m_btn_perk;

		[SerializeField]
		private RectTransform_Button_Image_Container m_btnReturn;

		[SerializeField]
		private RectTransform_Container m_perkTipNode;

		[SerializeField]
		private RectTransform_TDPvpRankUI_perks_Container m_perks;

		public RectTransform_Image_Container rankIcon => m_rankIcon;

		public RectTransform_Text_Container nametxt => m_nametxt;

		public RectTransform_Text_Container countdownTxt => m_countdownTxt;

		public RectTransform_Button_Image_Container bonusBtn => m_bonusBtn;

		public RectTransform_Image_Container bonusRP => m_bonusRP;

		public RectTransform_Button_Image_Container overviewBtn => m_overviewBtn;

		public RectTransform_Image_Container overviewRP => m_overviewRP;

		public RectTransform_Container rankNode => m_rankNode;

		public RectTransform_Image_Container rankListNode => m_rankListNode;

		public RectTransform_Image_Container rankListViewport => m_rankListViewport;

		public RectTransform_Container rankNodeContent => m_rankNodeContent;

		public RectTransform_TDPvpRankUI_rankItem_Container rankItem => m_rankItem;

		public RectTransform_Container promotionNode => m_promotionNode;

		public RectTransform_Text_Container promotionDes => m_promotionDes;

		public RectTransform_Container demoteNode => m_demoteNode;

		public RectTransform_Text_Container demoteDesTxt => m_demoteDesTxt;

		public RectTransform_Container demoteTip => m_demoteTip;

		public RectTransform_Text_Container txt_demoteTip => m_txt_demoteTip;

		public RectTransform_Image_Container myRank1Img => m_myRank1Img;

		public RectTransform_Image_Container myRank2Img => m_myRank2Img;

		public RectTransform_Image_Container myRank3Img => m_myRank3Img;

		public RectTransform_Image_Container myRankCommon => m_myRankCommon;

		public RectTransform_Text_Container myRankTxt => m_myRankTxt;

		public RectTransform_Image_Container img_myAvatar => m_img_myAvatar;

		public RectTransform_Text_Container SelfNameTxt => m_SelfNameTxt;

		public RectTransform_Container mypowerNode => m_mypowerNode;

		public RectTransform_Text_Container myPowerTxt => m_myPowerTxt;

		public RectTransform_Text_Container myScoreTxt => m_myScoreTxt;

		public RectTransform_Text_Container promotionDesTip => m_promotionDesTip;

		public RectTransform_Button_Image_Container myPosBtn => m_myPosBtn;

		public RectTransform_Button_Image_Container topPosBtn => m_topPosBtn;

		public RectTransform_Container dailyRewardsNode => m_dailyRewardsNode;

		public RectTransform_TDPvpRankUI_dayrewards_Container dayrewards => m_dayrewards;

		public RectTransform_TDPvpRankUI_img_line_Container img_line => m_img_line;

		public RectTransform_Container settlementNode => m_settlementNode;

		public RectTransform_Text_Container txt_settlementTime => m_txt_settlementTime;

		public RectTransform_Container menu => m_menu;

		public Transform_Container towerPVPNode => m_towerPVPNode;

		public RectTransform_Button_Image_Container Btn_play => m_Btn_play;

		public RectTransform_Text_Container txt_count => m_txt_count;

		public RectTransform_Text_Container txt_energyNum => m_txt_energyNum;

		public RectTransform_Button_Image_Container btn_perkBG => m_btn_perkBG;

		public RectTransform_Image_Container btn_perk => m_btn_perk;

		public RectTransform_Button_Image_Container btnReturn => m_btnReturn;

		public RectTransform_Container perkTipNode => m_perkTipNode;

		public RectTransform_TDPvpRankUI_perks_Container perks => m_perks;

		/// <summary>
		/// Order matters here. The manager and playable flag are captured before base.Init, and
		/// InitUiData must measure the list geometry before any rows are built. InitRankUi hides
		/// the rank widgets, then RefreshUi redraws the header, rewards and perks, and rebuilds the
		/// list through PlayableTimeInfo when playable. Afterwards several popups can open one
		/// after another: the rename prompt, the settlement result and the new-season notice.
		/// </summary>
		public override void Init(string name, WndUICfg info)
		{
			m_TowerPvpRankMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
			m_IsInPlayable = m_TowerPvpRankMgr.IsInPlayableTime();
			base.Init(name, info);
			ChangeLanguage();
			InitUiData();
			UpdatePlayerName();
			InitRankUi();
			RefreshUi();
			if (Global.gApp.gSystemMgr.gPlayerDataMgr.IsNeedChangeName())
			{
				ChangeNameUI changeNameUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ChangeNameUI) as ChangeNameUI;
				changeNameUI.RefreshUi();
			}
			if (m_TowerPvpRankMgr.IsInPlayableTime() && m_TowerPvpRankMgr.IsShowRankSettlement())
			{
				Global.gApp.gUiMgr.OpenUI(DYUICfg.TDRankSettlement);
			}
			// The new-season check and ShowNewSeasonRemind both go through the manager for the
			// current season number, and ShowNewSeasonRemind runs before the popup opens.
			if (m_TowerPvpRankMgr.IsShowNewSeasonRemind(m_TowerPvpRankMgr.GetSeason()))
			{
				m_TowerPvpRankMgr.ShowNewSeasonRemind(m_TowerPvpRankMgr.GetSeason());
				TDNewSeason tDNewSeason = Global.gApp.gUiMgr.OpenUI(DYUICfg.TDNewSeason) as TDNewSeason;
				tDNewSeason.RefreshCurSeasonUi();
			}
		}

		/// <summary>
		/// Binds each button to its handler.
		/// </summary>
		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();
			m_btnReturn.SetOnClick(TouchClose);
			m_myPosBtn.SetOnClick(OnMyPosBtn);
			m_topPosBtn.SetOnClick(OnTopPosBtn);
			m_bonusBtn.SetOnClick(OnBonusBtn);
			m_overviewBtn.SetOnClick(OnOverviewBtn);
			m_btn_perkBG.SetOnClick(OnRankPerk);
			m_Btn_play.SetOnClick(OnPlayBtn);
		}

		/// <summary>
		/// Public entry point that rebuilds only the rank list and the player's badge.
		/// </summary>
		public void FirstOpenUi()
		{
			RefreshRankUi();
		}

		/// <summary>
		/// Redraws the header, the daily rewards and the perk panel. The rank list is rebuilt
		/// indirectly, because UpdateRankInfoNode calls PlayableTimeInfo.
		/// </summary>
		public void RefreshUi()
		{
			UpdateRankInfoNode();
			UpdateRewardsNode();
			UpdateRankPerk();
		}

		/// <summary>
		/// Throttled by comparing Time.time with m_LastUpdateTime, so the body runs on the first
		/// frame after more than one second has passed since the last tick, or since time zero at
		/// first.
		/// </summary>
		private void Update()
		{
			if (Time.time - m_LastUpdateTime > 1f)
			{
				m_LastUpdateTime = Time.time;
				UpdateTimeUi();
				UpdatePlayableTime();
				UpdatePosBtnState();
				// Nodes are toggled only when the playable state changes. Entering playable time
				// also rebuilds the list and may open the settlement popup. Leaving it only swaps
				// the two nodes.
				if (m_IsInPlayable != m_TowerPvpRankMgr.IsInPlayableTime())
				{
					m_IsInPlayable = m_TowerPvpRankMgr.IsInPlayableTime();
					m_towerPVPNode.SetActive(m_IsInPlayable);
					m_settlementNode.SetActive(!m_IsInPlayable);
					if (m_IsInPlayable)
					{
						RefreshRankUi();
						if (m_TowerPvpRankMgr.IsShowRankSettlement())
						{
							Global.gApp.gUiMgr.OpenUI(DYUICfg.TDRankSettlement);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the rank icon, the rank name and the promotion and demotion counts for the current
		/// rank entry, or hides them when the season has no entry for the player's rank tag. The
		/// promotion and demotion tips each appear only for counts above zero.
		/// </summary>
		private void UpdateRankInfoNode()
		{
			DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
			DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag);
			if (rankItemBySeasonIdAndRankTag == null)
			{
				m_promotionDesTip.SetActive(isActive: false);
				m_demoteTip.SetActive(isActive: false);
				m_rankIcon.SetActive(isActive: false);
				m_nametxt.SetActive(isActive: false);
			}
			else
			{
				m_promotionDesTip.SetActive(rankItemBySeasonIdAndRankTag.promotionNum > 0);
				if (rankItemBySeasonIdAndRankTag.promotionNum > 0)
				{
					m_promotionDesTip.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1305), rankItemBySeasonIdAndRankTag.promotionNum));
				}
				m_demoteTip.SetActive(rankItemBySeasonIdAndRankTag.demoteNum > 0);
				if (rankItemBySeasonIdAndRankTag.demoteNum > 0)
				{
					m_txt_demoteTip.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1306), rankItemBySeasonIdAndRankTag.demoteNum));
				}
				m_rankIcon.SetActive(isActive: true);
				m_rankIcon.SetSprite(LoadSprite(rankItemBySeasonIdAndRankTag.icon));
				m_nametxt.SetActive(isActive: true);
				m_nametxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(rankItemBySeasonIdAndRankTag.nameTips));
			}
			// Writes remaining challenges as (left/max) and colours the left count red once it
			// reaches zero. For example, max 5 with 5 used prints (0/5) in red. Math.Max stops an
			// overrun such as 6 used from showing -1.
			if (m_TowerPvpRankMgr.GetMaxChallengerCount() - m_TowerPvpRankMgr.GetLocalData().DayChallengerCount <= 0)
			{
				m_txt_count.SetText($"(<color=#FF0000>{Math.Max(0, m_TowerPvpRankMgr.GetMaxChallengerCount() - m_TowerPvpRankMgr.GetLocalData().DayChallengerCount)}</color>/{m_TowerPvpRankMgr.GetMaxChallengerCount()})");
			}
			else
			{
				m_txt_count.SetText($"({Math.Max(0, m_TowerPvpRankMgr.GetMaxChallengerCount() - m_TowerPvpRankMgr.GetLocalData().DayChallengerCount)}/{m_TowerPvpRankMgr.GetMaxChallengerCount()})");
			}
			// Also refreshes the energy text and the playable/settlement nodes, so this call can
			// rebuild the rank list as well.
			UpDateEnergyNum();
			PlayableTimeInfo();
		}

		/// <summary>
		/// The parameters only match the EnergyChanged message signature and are ignored. Shows the
		/// entry energy cost in the common colour, or in red when HasReducePhysicalPower returns
		/// false for that cost, the same check that makes OnPlayBtn open the energy popup.
		/// </summary>
		private void UpDateEnergyNum(int itemId = 0, double curValue = 0.0)
		{
			m_txt_energyNum.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterMainPassPhysicalPower));
			if (Global.gApp.gSystemMgr.gPhysicalPowerMgr.HasReducePhysicalPower(Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterMainPassPhysicalPower))
			{
				m_txt_energyNum.SetTextColor(DYColorUtil.Common);
			}
			else
			{
				m_txt_energyNum.SetTextColor(DYColorUtil.RedColor);
			}
		}

		/// <summary>
		/// Returns old perk rows to the pool, then adds one row for each of the season's rank
		/// entries whose first privilege id resolves and whose rank is at or below the player's
		/// current rank tag. For example, tag 3 with entries ranked 1 to 5, all carrying
		/// privileges, gives rows for 1, 2 and 3.
		/// </summary>
		private void UpdateRankPerk()
		{
			int season = m_TowerPvpRankMgr.GetSeason();
			int curRankTag = m_TowerPvpRankMgr.GetLocalData().CurRankTag;
			DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(season, curRankTag);
			m_btn_perkBG.SetActive(isActive: false);
			m_perkTipNode.SetActive(isActive: false);
			perks.CacheInstanceList(m_PerkItemUiList);
			if (rankItemBySeasonIdAndRankTag != null)
			{
				int num = 0;
				List<DYTowerPvp_RankItem> value = null;
				m_btn_perk.SetSprite(LoadSprite(rankItemBySeasonIdAndRankTag.icon));
				perks.gameObject.SetActive(value: false);
				DYPrivilege privileges = Global.gApp.gGameData.Privileges;
				if (Global.gApp.gGameData.TowerPvpRankMap.TryGetValue(season, out value))
				{
					for (int i = 0; i < value.Count; i++)
					{
						DYTowerPvp_RankItem dYTowerPvp_RankItem = value[i];
						// Entries with no privileges are skipped. Only the first privilege id of
						// each entry is displayed.
						if (dYTowerPvp_RankItem.privilege.Length == 0)
						{
							continue;
						}
						DYPrivilegeItem dYPrivilegeItem = privileges.Get(dYTowerPvp_RankItem.privilege[0]);
						if (dYPrivilegeItem != null && curRankTag >= dYTowerPvp_RankItem.rank)
						{
							num++;
							TDPvpRankUI_perks instance = perks.GetInstance();
							m_PerkItemUiList.Add(instance);
							instance.gameObject.SetActive(value: true);
							// SetAsLastSibling keeps rows in table order, because GetInstance
							// inserts each clone right after the template.
							instance.transform.SetAsLastSibling();
							instance.perkIcon.SetSprite(LoadSprite(DYUIResCfg.GetTDPerk(dYTowerPvp_RankItem.rank)));
							instance.duanTitle.SetText(DataMgr.DYTowerPvpSeasonMgr.GetTowerPvpRankTagName(dYTowerPvp_RankItem.rank));
							instance.perkDesc.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(dYPrivilegeItem.tips));
						}
					}
				}
				// The perk button shows only when at least one row was added. With no rank entry
				// it stays hidden from the reset above.
				m_btn_perkBG.SetActive(num > 0);
			}
		}

		/// <summary>
		/// Swaps the PvP node and the settlement node using the live playable state, but decides
		/// whether to rebuild the list from the cached m_IsInPlayable flag.
		/// </summary>
		private void PlayableTimeInfo()
		{
			m_towerPVPNode.SetActive(m_TowerPvpRankMgr.IsInPlayableTime());
			m_settlementNode.SetActive(!m_TowerPvpRankMgr.IsInPlayableTime());
			if (m_IsInPlayable)
			{
				RefreshRankUi();
			}
		}

		/// <summary>
		/// Runs only outside playable time. With a valid rank entry it fills the settlement
		/// countdown. Before the settlement stage start it counts down to that start. After the
		/// stage end it counts down from two 30-minute units minus the time elapsed since the end,
		/// so 20 minutes past the end shows 40 minutes. Between start and end, the text is cleared.
		/// </summary>
		private void UpdatePlayableTime()
		{
			if (!m_TowerPvpRankMgr.IsInPlayableTime())
			{
				DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
				if (m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag) != null)
				{
					double utcMills = DateTimeUtil.GetUtcMills();
					double num = DateTimeUtil.m_Minute_Mills * 30.0;
					double seasonSettlementStageStartTimeOut = 0.0;
					double seasonSettlementStageEndTimeOut = 0.0;
					m_TowerPvpRankMgr.GetInPlayableTime(out seasonSettlementStageStartTimeOut, out seasonSettlementStageEndTimeOut);
					if (utcMills < seasonSettlementStageStartTimeOut)
					{
						m_txt_settlementTime.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1362), Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(seasonSettlementStageStartTimeOut - utcMills)));
					}
					else if (utcMills > seasonSettlementStageEndTimeOut)
					{
						m_txt_settlementTime.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1362), Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(num * 2.0 - (utcMills - seasonSettlementStageEndTimeOut))));
					}
					else
					{
						m_txt_settlementTime.SetText("");
					}
				}
				else
				{
					m_txt_settlementTime.SetText("");
				}
			}
		}

		/// <summary>
		/// Outside playable time, or without a rank entry, the countdown is cleared. Otherwise it
		/// counts down to the end of the current season stage. Tip 1360 is used when
		/// localData.Stage equals the number of settlement periods in the season's group entry, and
		/// tip 1359 for earlier stages. Once the end has passed it shows 0.
		/// </summary>
		private void UpdateTimeUi()
		{
			if (!m_TowerPvpRankMgr.IsInPlayableTime())
			{
				m_countdownTxt.SetText("");
				return;
			}
			DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
			DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag);
			DYTowerPvp_groupItem dYTowerPvp_groupItem = Global.gApp.gGameData.TowerPvpGroup.Get(m_TowerPvpRankMgr.GetSeason());
			if (rankItemBySeasonIdAndRankTag == null)
			{
				m_countdownTxt.SetText("");
				return;
			}
			double utcMills = DateTimeUtil.GetUtcMills();
			double seasonStageStartTimeOut = 0.0;
			double seasonStageEndTimeOut = 0.0;
			m_TowerPvpRankMgr.GetTimeBySeasonStage(out seasonStageStartTimeOut, out seasonStageEndTimeOut);
			if (utcMills < seasonStageEndTimeOut)
			{
				if (localData.Stage == dYTowerPvp_groupItem.settlementPeriod.Length)
				{
					m_countdownTxt.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1360), Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(seasonStageEndTimeOut - utcMills)));
				}
				else
				{
					m_countdownTxt.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1359), Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(seasonStageEndTimeOut - utcMills)));
				}
			}
			else
			{
				m_countdownTxt.SetText(0);
			}
		}

		/// <summary>
		/// Opens the rank rewards popup for the current rank tag, but only while a season exists.
		/// </summary>
		private void OnBonusBtn()
		{
			if (m_TowerPvpRankMgr.IsExistSeason())
			{
				TDRankRewardsUI tDRankRewardsUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.TDRankRewardsUI) as TDRankRewardsUI;
				tDRankRewardsUI.RefreshUi(m_TowerPvpRankMgr.GetLocalData().CurRankTag);
			}
		}

		/// <summary>
		/// Opens the details popup, but only while a season exists.
		/// </summary>
		private void OnOverviewBtn()
		{
			if (m_TowerPvpRankMgr.IsExistSeason())
			{
				TdDetailsUI tdDetailsUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.TdDetailsUI) as TdDetailsUI;
				tdDetailsUI.RefreshUi();
			}
		}

		private void OnRankPerk()
		{
			UiTools.ShowTipNode(m_perkTipNode.gameObject, bIgnore: false);
		}

		/// <summary>
		/// Checks run in this order: playable time, a rank entry, remaining daily challenges
		/// (otherwise it broadcasts tip 5003), then energy for the challenge cost (otherwise it
		/// opens the energy popup). Only when all pass does it start the battle for the rank
		/// entry's passId. The (bool) cast is Unity's implicit check for a live object.
		/// </summary>
		private void OnPlayBtn()
		{
			if (m_TowerPvpRankMgr.IsInPlayableTime())
			{
				DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
				DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag);
				if (rankItemBySeasonIdAndRankTag != null)
				{
					if (m_TowerPvpRankMgr.GetLocalData().DayChallengerCount >= m_TowerPvpRankMgr.GetMaxChallengerCount())
					{
						Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 5003);
					}
					else if (!Global.gApp.gSystemMgr.gPhysicalPowerMgr.HasReducePhysicalPower(m_TowerPvpRankMgr.ChallengerPhysicalUutput))
					{
						GetEnergyUI getEnergyUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetEnergyUI) as GetEnergyUI;
						if ((bool)getEnergyUI)
						{
							getEnergyUI.ShowNotEnough();
						}
					}
					else
					{
						Global.gApp.gSystemMgr.gPassMgr.StarBattle(rankItemBySeasonIdAndRankTag.passId, 0);
					}
				}
			}
		}

		/// <summary>
		/// Resets the player's position and hides the row template, both jump buttons and all rank
		/// badges until RefreshRankUi fills them in.
		/// </summary>
		private void InitRankUi()
		{
			m_PlayerRankNum = 0;
			rankItem.gameObject.SetActive(value: false);
			m_myPosBtn.SetActive(isActive: false);
			m_topPosBtn.SetActive(isActive: false);
			m_myRank1Img.SetActive(isActive: false);
			m_myRank2Img.SetActive(isActive: false);
			m_myRank3Img.SetActive(isActive: false);
			m_myRankCommon.SetActive(isActive: false);
			m_myRankTxt.SetText("");
		}

		/// <summary>
		/// Returns all rows to the pool, then fetches one row per entry in localData.RankListData.
		/// UpdateRankList is called after the rows are allocated and before they are filled. Rows
		/// get 1-based positions, so entry index 0 shows rank 1.
		/// </summary>
		private void RefreshRankUi()
		{
			rankItem.CacheInstanceList(m_RankItemUiList);
			int num = 0;
			m_RankItemUiList.Clear();
			m_promotionNode.SetActive(isActive: false);
			m_demoteNode.SetActive(isActive: false);
			DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
			DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag);
			if (rankItemBySeasonIdAndRankTag != null)
			{
				List<DYTowerPvpRankItem> rankListData = localData.RankListData;
				for (int i = 0; i < rankListData.Count; i++)
				{
					m_RankItemUiList.Add(rankItem.GetInstance());
				}
				m_TowerPvpRankMgr.UpdateRankList();
				for (int j = 0; j < rankListData.Count; j++)
				{
					m_RankItemUiList[j].RefreshUi(j + 1, rankListData[j]);
				}
				// Moves both divider nodes to the end, then gives them explicit sibling indexes
				// below so they sit between rows.
				m_promotionNode.rectTransform.SetAsLastSibling();
				m_demoteNode.rectTransform.SetAsLastSibling();
				// The group size is playerNum, or number1 + number2 when playerNum is 0 or 1. For
				// example, playerNum 1 with number1 20 and number2 10 gives 30.
				num = rankItemBySeasonIdAndRankTag.playerNum;
				if (num <= 1)
				{
					num = rankItemBySeasonIdAndRankTag.number1 + rankItemBySeasonIdAndRankTag.number2;
				}
				// The demotion divider shows only when the list reaches the bottom demoteNum
				// slots. With a group of 30 and demoteNum 5 it needs more than 25 rows, and it is
				// placed at sibling index 30 - 5 + 1 = 26.
				m_demoteNode.SetActive(rankItemBySeasonIdAndRankTag.demoteNum > 0 && rankListData.Count > num - rankItemBySeasonIdAndRankTag.demoteNum);
				if (rankItemBySeasonIdAndRankTag.demoteNum > 0 && rankListData.Count > 0)
				{
					m_demoteNode.rectTransform.SetSiblingIndex(num - rankItemBySeasonIdAndRankTag.demoteNum + 1);
					m_demoteDesTxt.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1306), rankItemBySeasonIdAndRankTag.demoteNum));
				}
				// The promotion divider needs more rows than promotionNum and goes to sibling
				// index promotionNum + 1. For example, promotionNum 3 places it at index 4.
				m_promotionNode.SetActive(rankItemBySeasonIdAndRankTag.promotionNum > 0 && rankListData.Count > rankItemBySeasonIdAndRankTag.promotionNum);
				if (rankItemBySeasonIdAndRankTag.promotionNum > 0 && rankListData.Count > 0)
				{
					m_promotionNode.rectTransform.SetSiblingIndex(rankItemBySeasonIdAndRankTag.promotionNum + 1);
					m_promotionDes.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1305), rankItemBySeasonIdAndRankTag.promotionNum));
				}
				Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
				// Ranks 1 to 3 get their own badge images. Ranks 4 and above get the common badge.
				// Rank 0 or below shows no badge, but the number is still written.
				m_PlayerRankNum = m_TowerPvpRankMgr.GetRank();
				m_myRank1Img.SetActive(m_PlayerRankNum == 1);
				m_myRank2Img.SetActive(m_PlayerRankNum == 2);
				m_myRank3Img.SetActive(m_PlayerRankNum == 3);
				m_myRankCommon.SetActive(m_PlayerRankNum > 3);
				m_myRankTxt.SetText(m_PlayerRankNum);
			}
		}

		/// <summary>
		/// Scrolls the content so the player's row is near the top. The offset is (rank - 1) × row
		/// height, or (rows - visible rows) × row height once the rank reaches that limit. For
		/// example, with 40 rows, 5 visible and row height 110, rank 10 gives 990, while rank 38 is
		/// clamped to 35 × 110 = 3850.
		/// </summary>
		private void OnMyPosBtn()
		{
			DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
			DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag);
			if (rankItemBySeasonIdAndRankTag != null)
			{
				float num = 0f;
				int num2 = m_RankItemUiList.Count - m_ListMaxShowNum;
				int num3 = (m_PlayerRankNum < 0) ? rankItemBySeasonIdAndRankTag.playerNum : m_PlayerRankNum;
				num = ((num3 >= num2) ? ((float)num2 * m_ListItemHeight) : ((float)(num3 - 1) * m_ListItemHeight));
				int num4 = rankItemBySeasonIdAndRankTag.playerNum;
				if (num4 <= 1)
				{
					num4 = rankItemBySeasonIdAndRankTag.number1 + rankItemBySeasonIdAndRankTag.number2;
				}
				// The group size is derived the same way as in RefreshRankUi. Each divider that
				// sits above the player's row adds its own height: the demotion divider when the
				// player is in the demotion zone, and the promotion divider when the player is
				// below the promotion slots.
				if (rankItemBySeasonIdAndRankTag.demoteNum > 0 && num3 > num4 - rankItemBySeasonIdAndRankTag.demoteNum)
				{
					num += m_demoteNode.rectTransform.sizeDelta.y;
				}
				if (rankItemBySeasonIdAndRankTag.promotionNum > 0 && num3 > rankItemBySeasonIdAndRankTag.promotionNum)
				{
					num += m_promotionNode.rectTransform.sizeDelta.y;
				}
				m_rankNodeContent.rectTransform.localPosition = new Vector3(m_rankNodeContent.rectTransform.localPosition.x, num, m_rankNodeContent.rectTransform.localPosition.z);
				UpdatePosBtnState();
			}
		}

		/// <summary>
		/// Resets the content's y position to 0, the top of the list.
		/// </summary>
		private void OnTopPosBtn()
		{
			m_rankNodeContent.rectTransform.localPosition = new Vector3(m_rankNodeContent.rectTransform.localPosition.x, 0f, m_rankNodeContent.rectTransform.localPosition.z);
			UpdatePosBtnState();
		}

		/// <summary>
		/// Takes the absolute y of the player's row, or of the last row if the rank is out of
		/// range, or 0 when there are no rows. It then tests whether that y lies inside the visible
		/// window from content y to content y plus viewport height.
		/// </summary>
		private void UpdatePosBtnState()
		{
			DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
			DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag);
			if (rankItemBySeasonIdAndRankTag != null)
			{
				int num = (m_PlayerRankNum < 0) ? rankItemBySeasonIdAndRankTag.playerNum : m_PlayerRankNum;
				float num2 = 0f;
				num2 = ((num <= 0 || num > m_RankItemUiList.Count) ? ((m_RankItemUiList.Count <= 0) ? 0f : Math.Abs(m_RankItemUiList[m_RankItemUiList.Count - 1].transform.localPosition.y)) : Math.Abs(m_RankItemUiList[num - 1].transform.localPosition.y));
				bool flag = num2 < m_rankNodeContent.rectTransform.localPosition.y || num2 > m_rankNodeContent.rectTransform.localPosition.y + m_ListNodeHeight;
				// Outside the window the my-position button shows. Inside it, the top button shows
				// only once the list is scrolled more than 70 units. The & here is a
				// non-short-circuit AND on bools, with the same result as &&.
				m_myPosBtn.gameObject.SetActive(m_RankItemUiList.Count > 0 & flag);
				m_topPosBtn.gameObject.SetActive(m_RankItemUiList.Count > 0 && !flag && m_rankNodeContent.rectTransform.localPosition.y > 70f);
			}
		}

		/// <summary>
		/// Sets the avatar of the current fighting hero, the attack value and the score.
		/// ForceRebuildLayoutImmediate resizes the power node to its new text in the same frame.
		/// </summary>
		private void InitUiData()
		{
			DYHeroItem dYHeroItem = Global.gApp.gGameData.HeroDataN.Get(Global.gApp.gSystemMgr.gHeroMgr.GetCurFightHero());
			m_img_myAvatar.SetSprite(LoadSprite(dYHeroItem.icon));
			Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
			long attrValue = (long)Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(DataMgr.AttrType.Attack);
			m_myPowerTxt.SetText(attrValue.ToString());
			LayoutRebuilder.ForceRebuildLayoutImmediate(m_mypowerNode.rectTransform);
			m_myScoreTxt.SetText(m_TowerPvpRankMgr.GetLocalData().Score);
			// Geometry is captured once. The row height comes from the template's sizeDelta plus
			// the VerticalLayoutGroup spacing, so the content object must carry that component.
			// The visible count truncates, so a 650-unit viewport with 100 + 10 rows gives 5.
			m_ListNodeHeight = m_rankListViewport.rectTransform.rect.height;
			m_ListItemHeight = rankItem.rectTransform.sizeDelta.y + (float)((HorizontalOrVerticalLayoutGroup)m_rankNodeContent.gameObject.GetComponent<VerticalLayoutGroup>()).spacing;
			m_ListMaxShowNum = (int)(m_ListNodeHeight / m_ListItemHeight);
		}

		/// <summary>
		/// Handles TowerPvpDataChange. UpdateRankInfoNode can rebuild the list a second time
		/// through PlayableTimeInfo when playable.
		/// </summary>
		private void OnTowerPvpDataChange()
		{
			RefreshRankUi();
			UpdateRankInfoNode();
			UpdateRankPerk();
		}

		/// <summary>
		/// Shows tip 1375 when the stored player name is empty, otherwise the name itself.
		/// </summary>
		private void UpdatePlayerName()
		{
			m_SelfNameTxt.SetText(Global.gApp.gSystemMgr.gPlayerDataMgr.Name.Equals(string.Empty) ? Global.gApp.gGameData.GetTipsInCurLanguage(1375) : Global.gApp.gSystemMgr.gPlayerDataMgr.Name);
		}

		/// <summary>
		/// Returns all separators and reward rows to the pool, then walks the rank entry's
		/// dailyReward ids. Each id that has a quest item gets a row appended at the end, followed
		/// by a separator unless that id is last in the array. The separator check uses the array
		/// position, not the number of rows added.
		/// </summary>
		private void UpdateRewardsNode()
		{
			img_line.gameObject.SetActive(value: false);
			img_line.CacheInstanceList();
			dayrewards.gameObject.SetActive(value: false);
			dayrewards.CacheInstanceList(m_QuestItemUiList);
			m_QuestItemUiList.Clear();
			DYTowerPvpSeasonDTO localData = m_TowerPvpRankMgr.GetLocalData();
			DYTowerPvpQuest towerPvpQuest = localData.TowerPvpQuest;
			DYTowerPvp_RankItem rankItemBySeasonIdAndRankTag = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(m_TowerPvpRankMgr.GetSeason(), localData.CurRankTag);
			if (rankItemBySeasonIdAndRankTag != null)
			{
				for (int i = 0; i < rankItemBySeasonIdAndRankTag.dailyReward.Length; i++)
				{
					int id = rankItemBySeasonIdAndRankTag.dailyReward[i];
					DYTowerPvpQuestItem questItemDTOById = towerPvpQuest.GetQuestItemDTOById(id);
					if (questItemDTOById != null)
					{
						// ignoreSibling true appends rows at the end, so they keep dailyReward
						// order, and each separator is then moved after its row.
						TDPvpRankUI_dayrewards instance = dayrewards.GetInstance(true);
						instance.RefreshUi(questItemDTOById);
						m_QuestItemUiList.Add(instance);
						if (i < rankItemBySeasonIdAndRankTag.dailyReward.Length - 1)
						{
							TDPvpRankUI_img_line instance2 = img_line.GetInstance();
							instance2.transform.SetAsLastSibling();
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes isReg through to every registration, so the same handlers are added on register
		/// and removed on unregister. EnergyChanged carries (int, double), which matches
		/// UpDateEnergyNum's optional parameters.
		/// </summary>
		protected override void OnRegEvent(bool isReg)
		{
			base.OnRegEvent(isReg);
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.TowerPvpDataChange, OnTowerPvpDataChange, isReg);
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.TowerPvpQuestsStateChange, UpdateRewardsNode, isReg);
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.PlayerChangeName, UpdatePlayerName, isReg);
			Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.EnergyChanged, UpDateEnergyNum, isReg);
		}
	}
}
