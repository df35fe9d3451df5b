/*
 * Builds and runs the end-of-battle settlement screen. Init hides the root behind a touch mask and
 * grants the battle rewards into a pooled list. It then fills the month card, rank perk, play time
 * and distance widgets and starts the piggy bank flow; a 0.2-second timer later removes the mask
 * and reveals the root. When the bank gained diamonds, an animation node shows first and its
 * counters tween after 3.5 seconds; otherwise the result view shows at once. All timers live on a
 * private DYTimerMgr ticked from Update and are removed in Release, and TouchClose is held back by
 * LimitNext until the piggy bank sequence has been seen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class TDBattleSettlement : DYBaseUI
	{
		/// <summary>
		/// Pool of perk entries cloned from the serialized template m_perks; clones share the
		/// template's parent and local transform, and recycled ones wait in a queue until handed
		/// out again.
		/// </summary>
		[System.Serializable]
		public class RectTransform_TDBattleSettlement_perks_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			public GameObject gameObject => m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;
			public RectTransform rectTransform => m_rectTransform;


			[SerializeField]
			private TDBattleSettlement_perks m_perks;
			public TDBattleSettlement_perks perks => m_perks;


			private System.Collections.Generic.Queue<TDBattleSettlement_perks> mCachedInstances;

			public TDBattleSettlement_perks GetInstance(bool ignoreSibling = false)
			{
				TDBattleSettlement_perks result = null;
				if (mCachedInstances != null)
				{
					// Queued entries whose Unity object was destroyed compare equal to null
					// through UnityEngine.Object's overloaded equality, so they are dropped here
					// until a live one or an empty queue is reached.
					while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
					{
						result = mCachedInstances.Dequeue();
					}
				}

				if (result == null || result.Equals(null))
				{
					// Instantiate<T> requires a UnityEngine.Object, which is why the Equals(null)
					// checks above also catch destroyed entries; this pool does not activate the
					// clone, so callers must call SetActive(true).
					result = GameObject.Instantiate(m_perks);
				}

				Transform origin = m_perks.transform;
				Transform instTrans = result.transform;
				instTrans.SetParent(origin.parent);
				instTrans.localPosition = origin.localPosition;
				instTrans.localRotation = origin.localRotation;
				instTrans.localScale = origin.localScale;
				if (!ignoreSibling)
				{
					// Each call puts the instance right after the template, so repeated calls
					// reverse order: with the template at index 2, the first instance goes to 3
					// and the second also takes 3, pushing the first to 4. Passing ignoreSibling
					// appends instead and keeps call order.
					instTrans.SetSiblingIndex(origin.GetSiblingIndex() + 1);
				}
				else
				{
					instTrans.SetAsLastSibling();
				}

				return result;
			}

			/// <summary>
			/// Returns false for a null or destroyed instance or one already queued, so an entry is
			/// never queued twice; otherwise hides it and queues it for reuse.
			/// </summary>
			public bool CacheInstance(TDBattleSettlement_perks instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}

				if (mCachedInstances == null)
				{
					mCachedInstances = new System.Collections.Generic.Queue<TDBattleSettlement_perks>();
				}

				if (mCachedInstances.Contains(instance))
				{
					return false;
				}

				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(System.Collections.Generic.List<TDBattleSettlement_perks> instanceList)
			{
				// Hides the container's own GameObject as well, and GetInstance does not turn it
				// back on.
				gameObject.SetActive(false);
				foreach (var instance in instanceList)
				{
					CacheInstance(instance);
				}
				instanceList.Clear();
			}
		}

		[SerializeField]
		private RectTransform_Container m_RootNode;
		public RectTransform_Container RootNode => m_RootNode;


		[SerializeField]
		private Transform_Container m_pigNode;
		public Transform_Container pigNode => m_pigNode;


		[SerializeField]
		private RectTransform_Container m_PiggyBankanim;
		public RectTransform_Container PiggyBankanim => m_PiggyBankanim;


		[SerializeField]
		private RectTransform_Image_Container m_icon;
		public RectTransform_Image_Container icon => m_icon;


		[SerializeField]
		private RectTransform_Container m_ani;
		public RectTransform_Container ani => m_ani;


		[SerializeField]
		private RectTransform_Container m_getdiamond;
		public RectTransform_Container getdiamond => m_getdiamond;


		[SerializeField]
		private RectTransform_Text_Container m_resnum;
		public RectTransform_Text_Container resnum => m_resnum;


		[SerializeField]
		private RectTransform_Container m_progress;
		public RectTransform_Container progress => m_progress;


		[SerializeField]
		private RectTransform_Image_Container m_progress_bg;
		public RectTransform_Image_Container progress_bg => m_progress_bg;


		[SerializeField]
		private RectTransform_Image_Container m_LvProgress;
		public RectTransform_Image_Container LvProgress => m_LvProgress;


		[SerializeField]
		private RectTransform_Text_Container m_percentage_text;
		public RectTransform_Text_Container percentage_text => m_percentage_text;


		[SerializeField]
		private RectTransform_Container m_normalNode;
		public RectTransform_Container normalNode => m_normalNode;


		[SerializeField]
		private RectTransform_Text_Container m_timetext;
		public RectTransform_Text_Container timetext => m_timetext;


		[SerializeField]
		private RectTransform_Text_Container m_distance;
		public RectTransform_Text_Container distance => m_distance;


		[SerializeField]
		private RectTransform_Container m_ScrollNode;
		public RectTransform_Container ScrollNode => m_ScrollNode;


		[SerializeField]
		private RectTransform_Container m_Content;
		public RectTransform_Container Content => m_Content;


		/// <summary>
		/// Same pooling as the perk container, plus InternalInit on fresh clones, activation on
		/// hand-out, and tracking of every handed-out entry in mCachedList so the whole set can be
		/// recycled or destroyed at once.
		/// </summary>
		[System.Serializable]
		public class RectTransform_TDBattleSettlement_RewardItems_Container
		{
			[SerializeField]
			private GameObject m_GameObject;
			public GameObject gameObject => m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;
			public RectTransform rectTransform => m_rectTransform;


			[SerializeField]
			private TDBattleSettlement_RewardItems m_RewardItems;
			public TDBattleSettlement_RewardItems RewardItems => m_RewardItems;

			/// <summary>
			/// Holds the entries currently handed out, not the pooled ones; OnWatchAd walks it to
			/// play the doubling effect on each displayed reward.
			/// </summary>
			[System.NonSerialized]
			public System.Collections.Generic.List<TDBattleSettlement_RewardItems> mCachedList = new System.Collections.Generic.List<TDBattleSettlement_RewardItems>();

			private System.Collections.Generic.Queue<TDBattleSettlement_RewardItems> mCachedInstances;

			public TDBattleSettlement_RewardItems GetInstance(bool ignoreSibling = false)
			{
				TDBattleSettlement_RewardItems result = null;
				if (mCachedInstances != null)
				{
					while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
					{
						result = mCachedInstances.Dequeue();
					}
				}

				if (result == null || result.Equals(null))
				{
					result = GameObject.Instantiate(m_RewardItems);
					// Only new clones get InternalInit; entries taken from the queue keep their
					// earlier initialization.
					result.InternalInit();
				}
				Transform origin = m_RewardItems.transform;
				Transform instTrans = result.transform;
				instTrans.SetParent(origin.parent);
				instTrans.localPosition = origin.localPosition;
				instTrans.localRotation = origin.localRotation;
				instTrans.localScale = origin.localScale;
				if (!ignoreSibling)
				{
					instTrans.SetSiblingIndex(origin.GetSiblingIndex() + 1);
				}
				else
				{
					instTrans.SetAsLastSibling();
				}
				result.gameObject.SetActive(true);
				mCachedList.Add(result);
				return result;
			}

			public bool CacheInstance(TDBattleSettlement_RewardItems instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}

				if (mCachedInstances == null)
				{
					mCachedInstances = new System.Collections.Generic.Queue<TDBattleSettlement_RewardItems>();
				}

				if (mCachedInstances.Contains(instance))
				{
					return false;
				}

				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(System.Collections.Generic.List<TDBattleSettlement_RewardItems> instanceList)
			{
				gameObject.SetActive(false);
				foreach (var instance in instanceList)
				{
					CacheInstance(instance);
				}
				instanceList.Clear();
			}

			/// <summary>
			/// Recycles every entry handed out since the last clear; AddItem calls it before
			/// refilling so a second fill does not stack entries on old ones.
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
			/// Destroys the handed-out entries instead of pooling them, calling InternalRelease
			/// first; entries already in the queue are left as they are.
			/// </summary>
			public void ReleaseList()
			{
				foreach (var instance in mCachedList)
				{
					if (instance != null)
					{
						instance.InternalRelease();
						GameObject.Destroy(instance.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}


		[SerializeField]
		private RectTransform_TDBattleSettlement_RewardItems_Container m_RewardItems;
		public RectTransform_TDBattleSettlement_RewardItems_Container RewardItems => m_RewardItems;


		[SerializeField]
		private RectTransform_Button_Image_Container m_rankPerk;
		public RectTransform_Button_Image_Container rankPerk => m_rankPerk;


		[SerializeField]
		private RectTransform_Button_Image_Container m_Btn2;
		public RectTransform_Button_Image_Container Btn2 => m_Btn2;


		[SerializeField]
		private RectTransform_Button_Image_Container m_Btn1;
		public RectTransform_Button_Image_Container Btn1 => m_Btn1;


		[SerializeField]
		private RectTransform_Text_Container m_Btn2txt;
		public RectTransform_Text_Container Btn2txt => m_Btn2txt;


		[SerializeField]
		private RectTransform_Image_Container m_CmIcon3;
		public RectTransform_Image_Container CmIcon3 => m_CmIcon3;


		[SerializeField]
		private RectTransform_Text_Container m_CmNum3;
		public RectTransform_Text_Container CmNum3 => m_CmNum3;


		[SerializeField]
		private Transform_Container m_Activity;
		public Transform_Container Activity => m_Activity;


		[SerializeField]
		private RectTransform_Button_Image_Container m_monthlycard;
		public RectTransform_Button_Image_Container monthlycard => m_monthlycard;


		[SerializeField]
		private RectTransform_Container m_monthlycardinactivated;
		public RectTransform_Container monthlycardinactivated => m_monthlycardinactivated;


		[SerializeField]
		private RectTransform_Text_Container m_monthlycardgoldreward;
		public RectTransform_Text_Container monthlycardgoldreward => m_monthlycardgoldreward;


		[SerializeField]
		private RectTransform_Container m_monthlycardactivated;
		public RectTransform_Container monthlycardactivated => m_monthlycardactivated;


		[SerializeField]
		private RectTransform_Text_Container m_monthlycardaddition;
		public RectTransform_Text_Container monthlycardaddition => m_monthlycardaddition;


		[SerializeField]
		private RectTransform_Button_Image_Container m_PiggyBank;
		public RectTransform_Button_Image_Container PiggyBank => m_PiggyBank;


		[SerializeField]
		private RectTransform_Image_Container m_full_icon;
		public RectTransform_Image_Container full_icon => m_full_icon;


		[SerializeField]
		private RectTransform_Container m_time;
		public RectTransform_Container time => m_time;


		[SerializeField]
		private RectTransform_Image_Container m_count_down;
		public RectTransform_Image_Container count_down => m_count_down;


		[SerializeField]
		private RectTransform_Text_Container m_hh_txt;
		public RectTransform_Text_Container hh_txt => m_hh_txt;


		[SerializeField]
		private RectTransform_Text_Container m_Destxt;
		public RectTransform_Text_Container Destxt => m_Destxt;


		[SerializeField]
		private RectTransform_Container m_perkTipNode;
		public RectTransform_Container perkTipNode => m_perkTipNode;


		[SerializeField]
		private RectTransform_TDBattleSettlement_perks_Container m_perks;
		public RectTransform_TDBattleSettlement_perks_Container perks => m_perks;


		/// <summary>
		/// Compared against the current state of the piggy bank Animator's layer 0 in
		/// IsPigAnimPlaying.
		/// </summary>
		private string bankAnimName = "m_PiggyBankanim";

		/// <summary>
		/// Timer ids from gTimerMgr; 0 means no timer is registered, which is what OnBankRelease
		/// and Release test before removing one.
		/// </summary>
		private int timerId = 0;
		private int timerId2 = 0;

		private float m_TimeForResult = 0f;
		private int timerId3;
		private const float RESULT_DELAY_TIME = 1.3f;

		private MELVILIX.DataMgr.DYTowerPvpSeasonMgr m_TowerPvpRankMgr;

		/// <summary>
		/// Created in Init before the first AddTimer and advanced every frame in Update, so these
		/// timers run only while this component updates.
		/// </summary>
		public DYTimerMgr gTimerMgr;
		private void InitPiggyBank()
		{
			PiggyBank.SetOnClick(OnClickBank);
		}

		/// <summary>
		/// 是否有小猪银行
		/// </summary>
		private void UpdatePigBank()
		{
			// Three outcomes: bank inactive or no diamond change goes straight to the result view;
			// a positive change shows the animation node with counters at their starting values
			// and schedules PigAnim2.
			var isActive = Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive();
			if (isActive)
			{
				var bankInfo = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
				var isAnim = isActive && bankInfo.GetDiamondChange() > 0;
				pigNode.gameObject.SetActive(isAnim);
				if (isAnim)
				{
					PiggyBankanim.SetActive(true);
					normalNode.gameObject.SetActive(false);
					// The diamond counter starts at 0 so the PigAnim2 tween can count up from it.
					resnum.SetText(0);
					var maxN = bankInfo.GetStorageMax();
					// The true variant of the storage and progress getters is the value the tweens
					// in PigAnim2 start from; the false variant is where they end.
					var countN = bankInfo.GetStorage(true);
					percentage_text.text.text = $"{countN}/{maxN}";
					var percent = bankInfo.GetStorageProgress(true);
					LvProgress.image.fillAmount = percent;
					// normalNode stays hidden after the animation; it only appears when LimitNext
					// calls ShowResultView on the next close attempt.
					timerId2 = gTimerMgr.AddTimer(3.5f, 1, PigAnim2);
				}
				else
				{
					ShowResultView();
				}
			}
			else
			{
				ShowResultView();
			}
		}

		/// <summary>
		/// Runs three 1.5-second tweens together: the gained-diamond label from 0 up to the change,
		/// the storage label from the start to the end count, and the progress fill. For example,
		/// 70 of 100 going to 100 shows "70/100" rising to "100/100" while the fill moves from 0.7
		/// to 1.0.
		/// </summary>
		private void PigAnim2(float f, bool b)
		{
			var bankInfo = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
			var time = 1.5f;
			var startDiamond = 0;
			DOTween.To(() => startDiamond, x => startDiamond = x, bankInfo.GetDiamondChange(), time).OnUpdate(() =>
			{
				resnum.SetText(startDiamond);
			});

			var currCount = bankInfo.GetStorage(false);
			var storeMax = bankInfo.GetStorageMax();
			var startStore = bankInfo.GetStorage(true);
			DOTween.To(() => startStore, x => startStore = x, currCount, time).OnUpdate(() =>
			{
				percentage_text.SetText($"{startStore}/{storeMax}");
			});

			var startPercent = bankInfo.GetStorageProgress(true);
			var endPercent = bankInfo.GetStorageProgress(false);
			LvProgress.image.fillAmount = startPercent;
			LvProgress.image.DOFillAmount(endPercent, time);
		}

		/// <summary>
		/// Returning true blocks TouchClose. With an active bank and a positive diamond change, a
		/// tap during the animation state is swallowed, and the first tap afterwards only switches
		/// to the result view, so closing takes a second tap.
		/// </summary>
		private bool LimitNext()
		{
			var gBankMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
			if (gBankMgr.IsActive() && gBankMgr.GetBankInfo().GetDiamondChange() > 0)
			{
				if (IsPigAnimPlaying())
				{
					return true;
				}
				else if (!normalNode.gameObject.activeSelf)
				{
					ShowResultView();
					return true;
				}
			}
			return false;
		}

		private bool IsPigAnimPlaying()
		{
			// Assumes an Animator on the animation node and reads only layer 0.
			return PiggyBankanim.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(bankAnimName);
		}

		/// <summary>
		/// Swaps the animation node for the normal view. The bank button appears only when the bank
		/// is full and its buy end time is above 0, and then a countdown timer starts; an inactive
		/// bank hides the button.
		/// </summary>
		private void ShowResultView()
		{
			normalNode.gameObject.SetActive(true);
			PiggyBankanim.gameObject.SetActive(false);
			var isActive = Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive();
			if (isActive)
			{
				var bankInfo = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
				icon.SetSprite(LoadSprite(bankInfo.GetIcon()));
				var isbtn = isActive && bankInfo.IsFull() && bankInfo.GetBuyEndTime() > 0;
				PiggyBank.SetActive(isbtn);
				if (isbtn)
				{
					full_icon.SetSprite(LoadSprite(bankInfo.GetIcon()));
					timerId = gTimerMgr.AddTimer(1, 1, UpdateBackCD);
				}
			}
			else
			{
				PiggyBank.SetActive(false);
			}
		}

		/// <summary>
		/// Refreshes the countdown label while the end time is above 0. Once it reaches 0 it calls
		/// ShowResultView, which now hides the button and starts no new timer, and removes its own
		/// timer.
		/// </summary>
		private void UpdateBackCD(float f, bool b)
		{
			var endT = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();
			if (endT > 0)
			{
				hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(endT));
			}
			else
			{
				ShowResultView();
				gTimerMgr.ZMWave_RemoveTimer(timerId);
				timerId = 0;
			}
		}

		private void OnClickBank()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.PiggyBankUI);
		}

		/// <summary>
		/// Removes both piggy bank timers if registered and resets their ids so a second call does
		/// nothing.
		/// </summary>
		private void OnBankRelease()
		{
			if (timerId2 > 0)
			{
				gTimerMgr.ZMWave_RemoveTimer(timerId2);
				timerId2 = 0;
			}
			if (timerId > 0)
			{
				gTimerMgr.ZMWave_RemoveTimer(timerId);
				timerId = 0;
			}
		}

		public override void Init(string name, WndUICfg info)
		{

			// Taken before base.Init and before InitRankPerk, which reads season and rank data
			// from it.
			m_TowerPvpRankMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
			base.Init(name, info);
			// Must exist before UpdatePigBank and the DelayShow1 timer below register timers on
			// it.
			gTimerMgr = new DYTimerMgr();
			// The root stays hidden and the touch mask blocks input until DelayShow1 runs 0.2
			// seconds later.
			m_RootNode.gameObject.SetActive(false);
			AddTouchMask();
			// Grants the rewards to the player here, once per Init, before the rest of the screen
			// is filled.
			AddItem();
			UpdateMonthlycardUi();
			m_Btn2.button.onClick.AddListener(OnOne);
			m_Btn1.button.onClick.AddListener(OnAdDouble);
			m_monthlycard.button.onClick.AddListener(OnMonthlycard);
			m_rankPerk.button.onClick.AddListener(OnRankPerk);
			InitPiggyBank();
			InitRankPerk();
			UpdateView();
			UpdatePigBank();
			Global.gApp.CurBattleScene.BattleEndStep2();
			timerId3 = gTimerMgr.AddTimer(0.2f, 1, DelayShow1);
			base.ChangeLanguage();
		}

		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();
			RegisterListeners();
		}
		/// <summary>
		/// Timers are removed before base.Release so no callback fires on a released view; the
		/// month card listener added in InitOnceInfo is removed last.
		/// </summary>
		public override void Release()
		{
			OnBankRelease();
			if (timerId3 > 0)
			{
				gTimerMgr.ZMWave_RemoveTimer(timerId3);
				timerId3 = 0;
			}
			base.Release();
			UnRegisterListeners();
		}

		/// <summary>
		/// 显示段位特权
		/// </summary>
		private void InitRankPerk() 
		{
			// Hides the rank button and tip node first, so a missing rank item leaves both hidden.
			// Otherwise one perk entry is added for each rank in the season's list that has a
			// privilege with a config and is at or below the current rank; with current rank 3,
			// ranks 1 to 3 qualify.
			var polarId = m_TowerPvpRankMgr.GetSeason();
			var curRank = m_TowerPvpRankMgr.GetLocalData().CurRankTag;
			var curRankItem = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(polarId, curRank);
			m_rankPerk.SetActive(false);
			m_perkTipNode.SetActive(false);
			if (curRankItem == null)
			{
				return;
			}
			var showCount = 0;

			m_rankPerk.SetSprite(LoadSprite(curRankItem.icon));

			perks.gameObject.SetActive(false);
			if (Global.gApp.gGameData.TowerPvpRankMap.TryGetValue(polarId, out var list))
			{
				var privileges = Global.gApp.gGameData.Privileges;
				for (int i = 0; i < list.Count; i++)
				{
					var item = list[i];
					if (item.privilege.Length <= 0)
					{
						continue;
					}
					// Only the first privilege id of each rank is looked up and shown.
					var privilegeCfg = privileges.Get(item.privilege[0]);
					if (privilegeCfg != null && curRank >= item.rank)
					{
						showCount++;
						var newPerks = perks.GetInstance();
						newPerks.gameObject.SetActive(true);
						// Moved to the end after GetInstance placed it beside the template, so
						// entries keep the list's rank order.
						newPerks.transform.SetAsLastSibling();
						newPerks.perkIcon.SetSprite(LoadSprite(DYUIResCfg.GetTDPerk(item.rank)));
						newPerks.duanTitle.SetText(DataMgr.DYTowerPvpSeasonMgr.GetTowerPvpRankTagName(item.rank));
						newPerks.perkDesc.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(privilegeCfg.tips));
					}
				}
			}
		}

		#region 外部同步刷新调用,本模块私有函数,value的赋值

		/// <summary>
		/// 是否有猪猪领取，是否与回到大厅冲突
		/// </summary>
		/// <returns></returns>
		private bool HasPigBank()
		{
			var bankMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
			// A full, active piggy bank counts as an activity, which keeps the Activity node
			// visible.
			return bankMgr.IsActive() && bankMgr.GetBankInfo().IsFull();
		}

		/// <summary>
		/// 是否有月卡
		/// </summary>
		private bool HasMonthCard()
		{
			var congignum = Global.gApp.CurBattleScene.PassInfo.GetPassType();
			// Pass type 1 is the pvp case, per the note in UpdateMonthlycardUi; the month card
			// also needs its system unlocked.
			bool isPvpAndUnlockSys = congignum == 1 && DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard);
			return isPvpAndUnlockSys;
		}

		/// <summary>
		/// 运营活动
		/// </summary>
		private void UpdateView()
		{
			var passInfo = Global.gApp.CurBattleScene.PassInfo;
			m_timetext.SetText(passInfo.GetPlayGameTime() + " s\"");
			m_distance.SetText(Global.gApp.CurBattleScene.ShockMapMgr.GetDistance() + "m");
			//是否显示运营活动
			m_Activity.SetActive(HasMonthCard() || HasPigBank());
			// Fills the countdown label once at open; UpdateBackCD keeps it current only while the
			// bank button is shown.
			var buyEndTime = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();
			if (buyEndTime > 0)
			{
				hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(buyEndTime));
			}
		}

		/// <summary>
		/// 双倍领取
		/// </summary>
		private void OnAdDouble()
		{
			// OnWatchAd receives the ad result.
			Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(OnWatchAd, gameObject, MELVILIX.SDK.DYAdClickType.game_win_double);
		}

		private void DelayShow1(float f, bool b)
		{
			if (m_TimeForResult < RESULT_DELAY_TIME)
			{
				m_TimeForResult += Time.deltaTime;
			}
			// Runs from the 0.2-second timer set in Init; removing the mask and showing the root
			// is what makes the screen visible and clickable.
			RemoveTouchMask();
			RootNode.gameObject.SetActive(true);
		}

		private void OnOne()
		{
			TouchClose();
		}

		/// <summary>
		/// A failed or skipped ad does nothing. On success the battle's gain-gold amount is granted
		/// again under the ad behavior type, each listed reward plays its doubling effect, and the
		/// ad button is hidden so it cannot be used twice.
		/// </summary>
		private void OnWatchAd(bool result)
		{
			if (result == false)
			{
				return;
			}
			double gold = Global.gApp.CurBattleScene.PassInfo.GetGainGold();
			Global.gApp.gUiMgr.AddRewardEffect(DYSpecialItemIdConstVal.GOLD, gold);

			DYItemDTO reward = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, gold,
			                DYBehaviorTypeConstVal.BattleClearAD);

			Global.gApp.gGameItemFactory.AddItem(reward);

			SDK.DYThinkingLog.UpdateBattleEndAdLog();

			foreach (var item in RewardItems.mCachedList)
			{
				item.PlayAdDouble();
			}
			m_Btn1.gameObject.SetActive(false);
		}

		private void Update()
		{
			// Drives every timer registered on gTimerMgr with the frame's delta time.
			gTimerMgr.DUpdate(Time.deltaTime);
		}

		public override void TouchClose()
		{
			// LimitNext may show the result view or hold the piggy bank animation; either way the
			// screen stays open for this tap.
			var isMustTouch = LimitNext();
			if (isMustTouch)
			{
				return;
			}
			base.TouchClose();
			// Leaves the battle scene only after the base close has run.
			Global.gApp.CurBattleScene.QuitGameByResult();
		}

		private void UpdateMonthlycardUi()
		{
			var configsum = Global.gApp.CurBattleScene.PassInfo.GetPassType();
			bool isUnlockSys = DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard);
			//陷阱是0 pvp是1
			if (configsum != 1 || !isUnlockSys)
			{
				m_monthlycard.SetActive(false);
				m_monthlycardinactivated.SetActive(false);
				m_monthlycardactivated.SetActive(false);
			}
			else
			{
				m_monthlycard.SetActive(true);
				m_monthlycardinactivated.SetActive(!Global.gApp.gSystemMgr.gMonthCardMgr.IsExistSuperMonthCard());
				m_monthlycardactivated.SetActive(Global.gApp.gSystemMgr.gMonthCardMgr.IsExistSuperMonthCard());
				m_monthlycardgoldreward.text.text = UiTools.FormateMoney(Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCardHoldPassRewards());
				m_monthlycardaddition.text.text = string.Format("+{0}%", Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(103));
			}
		}


		private void AddItem()
		{
			var rewardGroup = Global.gApp.CurBattleScene.PassInfo.GetReward();

			// 本局内马上发放的物品，要通过发放渠道统一领取到
			rewardGroup.GiveRewardToPlayer(DYBehaviorTypeConstVal.BattleClear);

			// Recycles entries from any earlier fill before listing the new rewards.
			RewardItems.CacheInstanceList();
			var rewards = rewardGroup.GetRewards(SortFunc.RewardDefault);
			foreach (var reward in rewards)
			{
				// ignoreSibling appends each entry at the end, so the list keeps the order from
				// SortFunc.RewardDefault.
				var showRewardItem = RewardItems.GetInstance(true);
				showRewardItem.InitUi(reward);
				Global.gApp.gUiMgr.AddRewardEffect(reward.GetItemId(), reward.GetCount());
			}
		}

		private System.Collections.IEnumerator WaitForAnimEnd(float second)
		{
			yield return new WaitForSeconds(second);
			// The true argument lets the search include inactive parents; 1 scrolls the list to
			// its top.
			var contentParent = RewardItems.rectTransform.GetComponentInParent<ScrollRect>(true);
			contentParent.verticalNormalizedPosition = 1;
		}
		#endregion

		#region 注册监听
		private void RegisterListeners()
		{
			// 更新月卡状态--亦适用于战利品页面
			Global.gApp.gMsgDispatcher.AddListener(MsgIds.MonthCardStateUpdate, UpdateMonthlycardUi);
		}

		private void UnRegisterListeners()
		{
			Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.MonthCardStateUpdate, UpdateMonthlycardUi);
		}
		#endregion

		/// <summary>
		/// 月卡功能开启，才能点击确认弹出月卡弹窗
		/// </summary>
		private void OnMonthlycard()
		{
			// 月卡功能开启，才能点击确认弹出月卡弹窗
			if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard))
			{
				return;
			}
			// The popup is told it was opened from battle.
			var msgUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.MonthCardUi) as MonthCardUi;
			msgUi.ShowUiByBattle();
		}

		/// <summary>
		/// 段位特权显示
		/// </summary>
		private void OnRankPerk()
		{
			UiTools.ShowTipNode(m_perkTipNode.gameObject);
		}
	}
}
