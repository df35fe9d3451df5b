/*
 * Runs the battle-lose result screen, showing stats and rewards and optionally a piggy-bank
 * animation before the normal result view. Init grants the pass rewards and builds one pooled
 * reward row per reward through the nested container. It then sets up the month-card and
 * piggy-bank widgets, fills in the stats, and keeps the root hidden behind a touch mask until
 * Update has run for just over 0.2 seconds. All timers live on a private DYTimerMgr that only
 * advances from Update and is cleared in Release. Closing goes through LimitNext, which holds the
 * screen open while the piggy animation plays and turns the first tap afterwards into a switch to
 * the result view.
 */
using DG.Tweening;

namespace MELVILIX
{
	public class BattleLose : DYBaseUI 
	{
		/// <summary>
		/// Pool for reward rows: m_RewardItems is the template, hidden copies wait in
		/// mCachedInstances, and every copy handed out is recorded in mCachedList.
		/// </summary>
		[System.Serializable]
		public class RectTransform_BattleLose_RewardItems_Container
		{
			[UnityEngine.SerializeField]
			private UnityEngine.GameObject m_GameObject;
			public UnityEngine.GameObject gameObject => m_GameObject;
		
			[UnityEngine.SerializeField]
			private UnityEngine.RectTransform m_rectTransform;
			public UnityEngine.RectTransform rectTransform => m_rectTransform;


			[UnityEngine.SerializeField]
			private BattleLose_RewardItems m_RewardItems;
			public BattleLose_RewardItems RewardItems => m_RewardItems;
			/// <summary>
			/// Created lazily by CacheInstance, so it stays null until the first instance is
			/// pooled.
			/// </summary>
			private System.Collections.Generic.Queue<BattleLose_RewardItems> mCachedInstances;

			/// <summary>
			/// Appended to by every GetInstance call; CacheInstance does not remove from it, so it
			/// is only emptied by CacheInstanceList() or ReleaseList().
			/// </summary>
			public System.Collections.Generic.List<BattleLose_RewardItems> mCachedList = new System.Collections.Generic.List<BattleLose_RewardItems>();
			/// <summary>
			/// Reuses a pooled copy when one is still alive, otherwise clones the template, then
			/// places it beside the template and activates it.
			/// </summary>
			public BattleLose_RewardItems GetInstance(bool ignoreSibling = false)
			{
				BattleLose_RewardItems instance = null;

				if (mCachedInstances != null)
				{
					// Equals(null) catches Unity objects that were destroyed while queued; such
					// entries are dropped until a live one is found or the queue is empty.
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					// InternalInit runs only on fresh clones; reused instances were initialised
					// when first created.
					instance = UnityEngine.Object.Instantiate<BattleLose_RewardItems>(m_RewardItems);
					instance.InternalInit();
				}
				UnityEngine.Transform topTrans = m_RewardItems.transform;
				UnityEngine.Transform trans = instance.transform;

				// Taking the template's parent and local transform makes every row start at the
				// template's slot before any layout moves it.
				trans.SetParent(topTrans.parent);
	
				trans.localPosition = topTrans.localPosition;

				trans.localRotation = topTrans.localRotation;
				trans.localScale = topTrans.localScale;
				// With ignoreSibling each new row goes to the end, so rows appear in request
				// order; otherwise the row goes directly after the template, and later calls place
				// rows ahead of earlier ones.
				if (!ignoreSibling)
				{
					trans.SetSiblingIndex(topTrans.GetSiblingIndex() + 1);
				}
				else
				{
					trans.SetAsLastSibling();
				}

				instance.gameObject.SetActive(true);
				this.mCachedList.Add(instance);
				return instance;
			}

			/// <summary>
			/// Returns false for a destroyed or null instance and for one already queued, so a row
			/// can't be enqueued twice; accepted rows are deactivated.
			/// </summary>
			public bool CacheInstance(BattleLose_RewardItems instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}
				if (mCachedInstances == null)
				{
					mCachedInstances = new System.Collections.Generic.Queue<BattleLose_RewardItems>();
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
			/// Pools the rows in the caller's list and clears that list; mCachedList is left
			/// unchanged.
			/// </summary>
			public void CacheInstanceList(System.Collections.Generic.List<BattleLose_RewardItems> instanceList)
			{
				gameObject.SetActive(false);
			    foreach (BattleLose_RewardItems cell in instanceList)
				{
					CacheInstance(cell);
				}
               instanceList.Clear();
			}

			/// <summary>
			/// Pools every row in mCachedList and empties it; the container's own GameObject is
			/// deactivated first.
			/// </summary>
			public void CacheInstanceList()
			{
				gameObject.SetActive(false);
			    foreach (BattleLose_RewardItems cell in mCachedList)
				{
					CacheInstance(cell);
				}
            	mCachedList.Clear();
			}

			/// <summary>
			/// Destroys only the rows still listed in mCachedList; rows already moved to the queue
			/// are not touched here.
			/// </summary>
			public void ReleaseList()
			{
				foreach (BattleLose_RewardItems cell in mCachedList)
				{
					if (cell != null)
					{
						cell.InternalRelease(); 
						UnityEngine.Object.Destroy(cell.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}


		[UnityEngine.SerializeField]
		private RectTransform_Container m_RootNode;
		public RectTransform_Container RootNode => m_RootNode;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_passnme;
		public RectTransform_Text_Container passnme => m_passnme;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_txt_timetitle;
		public RectTransform_Text_Container txt_timetitle => m_txt_timetitle;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_timeNew;
		public RectTransform_Image_Container timeNew => m_timeNew;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_txt_time;
		public RectTransform_Text_Container txt_time => m_txt_time;

		[UnityEngine.SerializeField]
		private Transform_Container m_pigNode;
		public Transform_Container pigNode => m_pigNode;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_PiggyBankanim;
		public RectTransform_Container PiggyBankanim => m_PiggyBankanim;
		/// <summary>
		/// Animator state name that IsPigAnimPlaying compares against to tell whether the piggy
		/// animation is still running.
		/// </summary>
		private string bankAnimName = "m_PiggyBankanim";

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_icon;
		public RectTransform_Image_Container icon => m_icon;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_animation;
		public RectTransform_Container animation => m_animation;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_getdiamond;
		public RectTransform_Container getdiamond => m_getdiamond;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_resnum;
		public RectTransform_Text_Container resnum => m_resnum;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_progress;
		public RectTransform_Container progress => m_progress;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_progress_bg;
		public RectTransform_Image_Container progress_bg => m_progress_bg;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_LvProgress;
		public RectTransform_Image_Container LvProgress => m_LvProgress;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_percentage_text;
		public RectTransform_Text_Container percentage_text => m_percentage_text;

		[UnityEngine.SerializeField]
		private Transform_Container m_normalNode;
		public Transform_Container normalNode => m_normalNode;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_atk;
		public RectTransform_Text_Container atk => m_atk;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_kill;
		public RectTransform_Text_Container kill => m_kill;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_ScrollNode;
		public RectTransform_Container ScrollNode => m_ScrollNode;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_Content;
		public RectTransform_Container Content => m_Content;

		[UnityEngine.SerializeField]
		private RectTransform_BattleLose_RewardItems_Container m_RewardItems;
		public RectTransform_BattleLose_RewardItems_Container RewardItems => m_RewardItems;

		[UnityEngine.SerializeField]
		private RectTransform_Button_Image_Container m_Btn2;
		public RectTransform_Button_Image_Container Btn2 => m_Btn2;

		[UnityEngine.SerializeField]
		private RectTransform_Button_Image_Container m_Btn1;
		public RectTransform_Button_Image_Container Btn1 => m_Btn1;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_Btn2txt;
		public RectTransform_Text_Container Btn2txt => m_Btn2txt;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_CmIcon3;
		public RectTransform_Image_Container CmIcon3 => m_CmIcon3;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_CmNum3;
		public RectTransform_Text_Container CmNum3 => m_CmNum3;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_Destxt;
		public RectTransform_Text_Container Destxt => m_Destxt;

		[UnityEngine.SerializeField]
		private Transform_Container m_Activity;
		//月卡/存钱罐入口
		public Transform_Container Activity => m_Activity;

		[UnityEngine.SerializeField]
		private RectTransform_Button_Image_Container m_monthlycard;
		//月卡按钮
		public RectTransform_Button_Image_Container monthlycard => m_monthlycard;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_monthlycardinactivated;
		//月卡未激活
		public RectTransform_Container monthlycardinactivated => m_monthlycardinactivated;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_monthlycardgoldreward;
		//通关奖励金币数量
		public RectTransform_Text_Container monthlycardgoldreward => m_monthlycardgoldreward;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_monthlycardactivated;
		//月卡已激活
		public RectTransform_Container monthlycardactivated => m_monthlycardactivated;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_monthlycardaddition;
		//月卡已激活通关奖励加成
		public RectTransform_Text_Container monthlycardaddition => m_monthlycardaddition;

		[UnityEngine.SerializeField]
		private RectTransform_Button_Image_Container m_PiggyBank;
		//存钱罐按钮
		public RectTransform_Button_Image_Container PiggyBank => m_PiggyBank;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_full_icon;
		//存钱罐图标
		public RectTransform_Image_Container full_icon => m_full_icon;

		[UnityEngine.SerializeField]
		private RectTransform_Container m_time;
		public RectTransform_Container time => m_time;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_count_down;
		public RectTransform_Image_Container count_down => m_count_down;

		[UnityEngine.SerializeField]
		private RectTransform_Text_Container m_hh_txt;
		public RectTransform_Text_Container hh_txt => m_hh_txt;

		private void InitPiggyBank()
		{
			m_PiggyBank.SetOnClick(OnClickBank);
		}
	
	
		/// <summary>
		/// Chooses between the piggy-bank animation and the plain result view: the animation path
		/// is used only when the bank is active and GetDiamondChange() is above zero.
		/// </summary>
		private void UpdatePigBank()
		{
			bool isActive = Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive();
			if (isActive)
			{
				DataMgr.PigBankInfo bankData = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
				 bool isShowAnim = isActive && bankData.GetDiamondChange() > 0;
				m_pigNode.gameObject.SetActive(isShowAnim);
				if (isShowAnim)
				{
					m_PiggyBankanim.SetActive(true);
				    normalNode.gameObject.SetActive(false);
				    m_resnum.SetText(0);
				    int maxStore = bankData.GetStorageMax();
				    // Starting value shown before the tween, e.g. GetStorage(false)=120 and
				    // GetStorage(true)=30 give "90/200" with a maximum of 200.
				    int startStore = bankData.GetStorage(false) - bankData.GetStorage(true);
				    m_percentage_text.text.text = string.Format("{0}/{1}", startStore, maxStore);
				    // The counting and progress animation (PigAnim2) waits on gTimerMgr, so it
				    // only starts once Update has advanced that manager.
				    timerId2 = gTimerMgr.AddTimer(3.5f, 1, PigAnim2);
               }else{
				    ShowResultView();
				}
               
			}
			else
			{
				ShowResultView();
			}
		}

		/// <summary>
		/// Tweens three things over 1.5 s: the diamond counter from 0 to GetDiamondChange(), the
		/// storage text back up to GetStorage(false), and the progress bar fill.
		/// </summary>
		void PigAnim2(float f,bool b)
		{
			DataMgr.PigBankInfo bankData = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
			float DurationTime = 1.5f;
            int startDiamond = 0;
            DOTween.To(() => startDiamond, x => startDiamond = x, bankData.GetDiamondChange(), DurationTime)
                .OnUpdate(() =>
                {
                    m_resnum.SetText(startDiamond);
                });
            int maxStore = bankData.GetStorageMax();
            int startStore = bankData.GetStorage(false);
            // With the numbers above, endStore starts at 90 and is tweened up to startStore 120,
            // so the text runs "90/200" to "120/200".
            int endStore = startStore - bankData.GetStorage(true);
            DOTween.To(() => endStore, x => endStore = x, startStore, DurationTime)
                .OnUpdate(() =>
                {
                    m_percentage_text.SetText(string.Format("{0}/{1}", endStore, maxStore));
                });
			//进度条动画
            float firstValue = bankData.GetStorageProgress(true);
            float lastValue = bankData.GetStorageProgress(false);
            // The fill is set to the earlier progress before DOFillAmount so the bar visibly grows
            // from GetStorageProgress(true) to GetStorageProgress(false).
            m_LvProgress.image.fillAmount = firstValue;
            m_LvProgress.image.DOFillAmount(lastValue, DurationTime);
		}

		/// <summary>
		/// Returns true to block TouchClose, but only while the bank is active with a positive
		/// diamond change.
		/// </summary>
		private bool LimitNext()
		{
			DataMgr.DYPiggyBankMgr pigMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
			bool isActive = pigMgr.IsActive();
			if (isActive && pigMgr.GetBankInfo().GetDiamondChange() > 0)
			{
				if (IsPigAnimPlaying())
				{
					return true;
				}
				// If the animation has ended but the normal node is still hidden, this tap only
				// reveals the result view; the next tap can close.
				if (!m_normalNode.gameObject.activeSelf)
				{
					ShowResultView();
					return true;
				}
			}
			return false;
		}
	
		/// <summary>
		/// Looks only at layer 0 of the Animator on m_PiggyBankanim.
		/// </summary>
		private bool  IsPigAnimPlaying()
		{
			return m_PiggyBankanim.gameObject.GetComponent<UnityEngine.Animator>().GetCurrentAnimatorStateInfo(0).IsName(bankAnimName);
        }

		/// <summary>
		/// Swaps the animation node for the normal node and sets the piggy button, which shows only
		/// when the bank is full and GetBuyEndTime() is above zero.
		/// </summary>
		private void ShowResultView()
		{
			m_normalNode.gameObject.SetActive(true);
			m_PiggyBankanim.gameObject.SetActive(false);
			bool isActive = Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive();
			if (isActive)
			{
				DataMgr.PigBankInfo bankData = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
				icon.SetSprite(LoadSprite(bankData.GetIcon(), false), false);
				bool isShowIcon = bankData.IsFull() && bankData.GetBuyEndTime() > 0;
				m_PiggyBank.SetActive(isShowIcon);
				if (isShowIcon)
				{
					full_icon.SetSprite(LoadSprite(bankData.GetIcon(), false), false);
			        // Starts the countdown refresh; UpdateBackCD stops it once the end time runs
			        // out.
			        timerId = gTimerMgr.AddTimer(1f, 1, UpdateBackCD);
				}
			}
			else
			{
				PiggyBank.SetActive(false);
			}
		}

		/// <summary>
		/// Refreshes the countdown text while GetBuyEndTime() is positive. Otherwise it reruns
		/// ShowResultView, which then hides the button and starts no new timer because it needs the
		/// same positive end time, and removes this timer.
		/// </summary>
		void UpdateBackCD(float f, bool b)
		{
			double buyEndTime = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();;
			if (buyEndTime > 0)
			{
				m_hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(buyEndTime));
			}
			else
			{
				ShowResultView();
				gTimerMgr.ZMWave_RemoveTimer(timerId);
				timerId = 0;
			}
		}


		/// <summary>
		/// Ids from gTimerMgr; 0 means no timer is registered, which OnBankRelease checks before
		/// removing.
		/// </summary>
		private int timerId;
		private int timerId2;
		private float m_CurTime;
		private float m_TimeForResult;
		public DYTimerMgr gTimerMgr;
		private void OnClickBank()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.PiggyBankUI, null);
		}

		/// <summary>
		/// Removes whichever of the two timers is still registered, so callbacks cannot fire after
		/// the screen is released.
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
		#region Logic Func ================================================== //
	
	
		/// <summary>
		/// gTimerMgr must exist before UpdatePigBank and ShowResultView add timers to it. The root
		/// stays hidden under a touch mask until Update reveals it.
		/// </summary>
		public override void  Init(string name, WndUICfg info)
		{
			base.Init(name, info);

			gTimerMgr = new DYTimerMgr();
			m_RootNode.gameObject.SetActive(false);
			AddTouchMask();
			// Hands out the rewards and builds their rows.
			AddItem();
			UpdateMonthlycardUi();
			this.m_Btn2.button.onClick.AddListener(OnOne);
			this.m_Btn1.button.onClick.AddListener(OnAdDouble);
			m_monthlycard.button.onClick.AddListener(OnMonthlycard);
			InitPiggyBank();
			// Runs after InitPiggyBank so the button's click handler is set before the bank widget
			// can be shown.
			UpdatePigBank();
			Global.gApp.CurBattleScene.BattleEndStep2();
			
			UpdateView();
			base.ChangeLanguage();
		}

		//初始化仅仅1次操作的数据
		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();
			RegisterListeners();
		}

		/// <summary>
		/// 是否拥有存钱罐功能入口
		/// </summary>
		private bool HasPigBank()
		{
			DataMgr.DYPiggyBankMgr pigMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
			return pigMgr.IsActive() && pigMgr.GetBankInfo().IsFull();
		}

		/// <summary>
		/// Same test UpdateMonthlycardUi uses to decide whether the month-card widgets appear at
		/// all.
		/// </summary>
		private bool HasMonthCard()
		{
			return Global.gApp.CurBattleScene.PassInfo.GetPassType() == 1 && DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard, false);
		}
		
		/// <summary>
		/// A new record shows m_timeNew instead of the time title. The activity entry appears when
		/// either the month card or a full piggy bank applies.
		/// </summary>
		private void UpdateView()
		{
			DYPassInfo passInfo = Global.gApp.CurBattleScene.PassInfo;

			this.m_timeNew.SetActive(passInfo.IsNewRecord);
			this.m_txt_timetitle.SetActive(!passInfo.IsNewRecord);
			this.m_txt_time.SetTips(3035, EZMath.FormateTimeMMSS(passInfo.GetPlayGameTime()));
			m_passnme.SetText(passInfo.GetPassName());
			m_kill.SetText(Global.gApp.CurBattleScene.WaveMgr.GetKilledMonsterCount());
			m_atk.SetText(UiTools.FormateMoney(Global.gApp.CurBattleScene.PassInfo.DamageTotal));
			
			m_Activity.SetActive(HasMonthCard() || HasPigBank());

			double time = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();
				if (time > 0)
				{
					hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(time));
				}
		}

		/// <summary>
		/// Timers are stopped before the base release, and the month-card listener is removed
		/// afterwards.
		/// </summary>
		public override void Release()
		{
			OnBankRelease();
			base.Release();
			UnRegisterListeners();
		}


		private void OnAdDouble()
		{
			Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(OnWatchAd, gameObject, SDK.DYAdClickType.game_lose_double);
		}

		private void OnOne()
		{
			TouchClose();
		}

		/// <summary>
		/// On a successful ad, the pass gold from GetGainGold() is added once more, doubling the
		/// gold total. Each row is asked to show the doubled amount, and only gold rows react.
		/// </summary>
		private void OnWatchAd(bool result)
		{
			if (result)
			{
				double gold = Global.gApp.CurBattleScene.PassInfo.GetGainGold();
				Global.gApp.gUiMgr.AddRewardEffect(DYSpecialItemIdConstVal.GOLD, gold);

				DYItemDTO gold_dto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, gold, 20);
				Global.gApp.gGameItemFactory.AddItem(gold_dto, null, false);

				foreach (var item in RewardItems.mCachedList)
				{
					item.PlayAdDouble();
				}

				// Hiding the ad button keeps the bonus to one claim per screen.
				m_Btn1.gameObject.SetActive(false);
			}
		}
	
		/// <summary>
		/// Drives gTimerMgr each frame and reveals the root once more than 0.2 s has built up.
		/// </summary>
		private void Update()
		{
			gTimerMgr.DUpdate(UnityEngine.Time.deltaTime);

			m_CurTime += UnityEngine.Time.deltaTime;
			if (m_CurTime > 0.2f)
			{
				// Sets the accumulator far below zero, about ten million seconds, so the reveal
				// effectively runs once.
				m_CurTime = -9.999999E+06f;
				RemoveTouchMask();
				m_RootNode.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// When LimitNext blocks, the screen stays open and the battle does not quit.
		/// </summary>
		public override void  TouchClose()
		{
			if (LimitNext()) return;
			base.TouchClose();
			Global.gApp.CurBattleScene.QuitGameByResult();
		}
		/// <summary>
		/// 更新月卡UI显示
		/// </summary>
		private void UpdateMonthlycardUi()
		{
			// Also runs on each MonthCardStateUpdate message, so the activated and inactivated
			// widgets switch when the card state changes.
			if (Global.gApp.CurBattleScene.PassInfo.GetPassType() != 1 || !DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard,false))
			{
				m_monthlycard.SetActive(false);
				m_monthlycardinactivated.SetActive(false);
				m_monthlycardactivated.SetActive(false);
				return;
			}
			m_monthlycard.SetActive(true);
			m_monthlycardinactivated.SetActive(!Global.gApp.gSystemMgr.gMonthCardMgr.IsExistSuperMonthCard());
			m_monthlycardactivated.SetActive(Global.gApp.gSystemMgr.gMonthCardMgr.IsExistSuperMonthCard());
			m_monthlycardgoldreward.text.text =  UiTools.FormateMoney(Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCardHoldPassRewards());
			m_monthlycardaddition.text.text =  $"+{Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(103)}%";
		}

		protected override void OnReleaseList()
		{
			RewardItems.ReleaseList();
		}
		
		/// <summary>
		/// Gives the pass rewards to the player, then rebuilds the reward list.
		/// </summary>
		private void AddItem()
		{
			RewardGroup reward = Global.gApp.CurBattleScene.PassInfo.GetReward();
			reward.GiveRewardToPlayer(3);
			// Returns any rows from an earlier build to the pool before new ones are taken.
			RewardItems.CacheInstanceList();
			foreach (var item in reward.GetRewards(SortFunc.RewardDefault))
			{
			
				// GetInstance(true) appends each row last, so the rows follow the
				// SortFunc.RewardDefault order.
				RewardItems.GetInstance(true).InitUi(item);
				Global.gApp.gUiMgr.AddRewardEffect(item.GetItemId(), item.GetCount());
            }
		}

		private void RegisterListeners()
		{
			// Registered in InitOnceInfo but removed in Release.
			Global.gApp.gMsgDispatcher.AddListener(MsgIds.MonthCardStateUpdate, UpdateMonthlycardUi);
		}

		private void UnRegisterListeners()
		{
			Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.MonthCardStateUpdate, UpdateMonthlycardUi);
		}

		//月卡按钮点击
		private void OnMonthlycard()
		{
			if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard, false))
				return;
			// Assumes OpenUI returns a MonthCardUi; the result is used without a null check.
			var monthCardUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.MonthCardUi, null) as MonthCardUi;
			monthCardUi.ShowUiByBattle();
		}
		#endregion Logic Func ================================================== //
	}
}
