/*
 * Runs the game's main menu screen. It shows the current hero and weapon model, lets the player
 * browse main-line passes and their time-based reward boxes, and starts battles. It also keeps the
 * left and right activity entrance columns, red dots and countdowns in step with the system
 * managers reached through Global.gApp.gSystemMgr. InitOnceInfo hooks buttons and builds the left
 * column list; Init refreshes the hero, red dots and buttons and then starts the entry flow;
 * Update polls timers and countdowns every frame; OnRegEvent ties refresh handlers to dispatcher
 * messages. On entry, a recorded unfinished battle is offered first; otherwise a transition
 * effect, a weapon unlock flight, unlock notices, guides and a popup queue run in turn, each
 * waiting on a callback from the step before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MELVILIX.DataMgr;
namespace MELVILIX
{
    /// <summary>
    /// Main menu panel built on DYBaseUI. Each serialized *_Container field below is bound in the
    /// inspector and exposed through a read-only property of the same name without the m_ prefix.
    /// </summary>
    public class NMainUi : DYBaseUI
    {
        /// <summary>
        /// Reward boxes shown for the selected pass, in creation order. UpdatePassInfoUi fills it
        /// from the highest reward index down, so element 0 is the box for the last reward pair. It
        /// is emptied back into the m_btn_rewardsBox pool on every pass change, and OnBtnTouchMask
        /// walks it to close each box's reward popup.
        /// </summary>
        List<NMainUi_btn_rewardsBox> rewardsBoxList = new List<NMainUi_btn_rewardsBox>();
        /// <summary>
        /// Reapplied to m_Content.offsetMin at the end of every UpdatePassInfoUi, after the reward
        /// boxes have been rebuilt.
        /// </summary>
        Vector2 contentOffsetMin = new Vector2(0, 0.22f); //内容下边距
        /// <summary>
        /// Entries of the left activity column, registered once in LeftRightUi in display order.
        /// UpdeateLeftUiState counts the visible ones and asks those past the sixth for their red
        /// state through IsRedFun, which is left null for entries without a red check.
        /// </summary>
        List<LeftItemUi> m_LeftItemUis = new List<LeftItemUi>();

        #region 主菜单活动信息

        /// <summary>
        /// Time.time of the last offline-reward red dot check. UpdateTimeRewardUi reruns its check
        /// only when more than one second has passed since this value; starting at 0 lets the first
        /// frame check at once.
        /// </summary>
        private float m_LastOfflineUpdateTime = 0f;
        /// <summary>
        /// Red dot threshold for offline rewards, set in InitOfflineRewardOne from the manager's
        /// ReceiveRedTime scaled by DateTimeUtil.m_Minute_Secs and m_Sec_Mills. UpdateTimeRewardUi
        /// compares it with the difference of two millisecond values.
        /// </summary>
        private double m_OfflineReceiveRedTime = 0d;

        private DYPiggyBankMgr m_PiggyBankMgr;
        /// <summary>
        /// Id of the repeating countdown timer that RepaintPigBank adds to gTimerMgr. UpdateBackCD
        /// removes that timer and resets this id to 0 once the buy end time is no longer positive.
        /// </summary>
        private int timerId;
        /// <summary>
        /// Timer manager owned by this panel. It is created in InitPiggyBankOnceInfo and advanced
        /// from Update with Time.deltaTime, so Update needs InitPiggyBankOnceInfo to have run
        /// first; otherwise the call throws a NullReferenceException.
        /// </summary>
        public DYTimerMgr gTimerMgr;

        /// <summary>
        /// Instantiated model of the current fight hero, parented under m_Hero. UpdateHeroInfoUi
        /// destroys and recreates it, and TryShowZhuanChange hides it for the first second of the
        /// transition effect.
        /// </summary>
        private Transform m_HeroNode;
        /// <summary>
        /// The 'weapon_bip' child of the hero model that the weapon display is attached to.
        /// Transform.Find gives null when the prefab has no such child.
        /// </summary>
        private Transform m_WeaponBip;
        /// <summary>
        /// Weapon display object, destroyed before each rebuild so the previous one is not left
        /// under the bip.
        /// </summary>
        private GameObject m_ShowWeapon;

        /// <summary>
        /// Armband model built for the equipment in slot 5. It is destroyed and cleared at the
        /// start of every UpdateArmbandShow.
        /// </summary>
        private GameObject m_ArmbandObj;

        /// <summary>
        /// Queue of popup factories drained by TryOpoSecondUI. Each factory returns the panel it
        /// opened, or null when its condition does not apply. Every TryAddSecondUI call rebuilds
        /// the queue from scratch.
        /// </summary>
        private Queue<Func<DYBaseUI>> m_OpoUIs;
        #endregion

        #region 关卡切换
        /// <summary>
        /// Whether the left column is expanded. The arrow buttons set it, and UpdeateLeftUiState
        /// forces it back to false whenever six or fewer entries are visible.
        /// </summary>
        private bool m_IsLeftOpen;
        /// <summary>
        /// Pass currently previewed. The pass arrows, the reward boxes and StartGame all act on
        /// this id, which can be ahead of the next playable pass.
        /// </summary>
        private int m_CurSelectPassId;
        /// <summary>
        /// Background effect spawned for the selected pass's mainUIeffect. It is destroyed before
        /// each pass change so effects do not pile up under m_Bg.
        /// </summary>
        private GameObject m_BgEffect;
        #endregion

        #region 主界面活动相关
        /// <summary>
        /// Set in InitPvpUi. The tower PVP popup factory in TryAddSecondUI also calls it, so
        /// InitPvpUi has to run before that queue is drained.
        /// </summary>
        private DYTowerPvpSeasonMgr m_PvpSeasonMgr;
        /// <summary>
        /// Manager references cached in InitRightUi for the right column's entrance and countdown
        /// updates. Update calls into them every frame, so InitRightUi must run before the first
        /// Update.
        /// </summary>
        private DYActivityMgr m_ActivityMgr;
        private DYSevenQuestMgr m_SevenQuestMgr;
        private DYActivityPurchaseMgr m_ActivityPurchaseMgr;
        /// <summary>
        /// Latches true once the seven-day quest has ended or its end display window has passed.
        /// UpdateSevenQuests then returns at once on every later frame.
        /// </summary>
        private bool m_IsSevenQuestsEnd;
        /// <summary>
        /// Ensures the end tip text and the time7 node are set only on the first refresh inside the
        /// end display window.
        /// </summary>
        private bool m_IsSevenQuestsChangeEndTips;
        /// <summary>
        /// Delay until the next seven-day label refresh, reduced by Time.deltaTime each frame.
        /// Starting at 0 makes the first frame refresh.
        /// </summary>
        private float m_SevenQuestsLastUpdateTime;
        #endregion
        #region Ui_Old
		#region 玩家信息

		/// <summary>
		/// Root of the main layout; TryShowZhuanChange parents its transition effect here.
		/// </summary>
		[SerializeField] private RectTransform_Container m_MainNode;
		public RectTransform_Container MainNode { get { return m_MainNode; } }

		/// <summary>
		/// Full-screen background whose sprite and child effect follow the selected pass's mainUIbg
		/// and mainUIeffect.
		/// </summary>
		[SerializeField] private RectTransform_Image_Container m_Bg;
		public RectTransform_Image_Container Bg { get { return m_Bg; } }

		[SerializeField] private RectTransform_Container m_MainRoleAdapter;
		public RectTransform_Container MainRoleAdapter { get { return m_MainRoleAdapter; } }

		[SerializeField] private Transform_Container m_MainRoleNode;
		public Transform_Container MainRoleNode { get { return m_MainRoleNode; } }

		/// <summary>
		/// Parent transform for the instantiated hero model.
		/// </summary>
		[SerializeField] private Transform_Container m_Hero;
		public Transform_Container Hero { get { return m_Hero; } }

		[SerializeField] private RectTransform_Container m_FireAdapter;
		public RectTransform_Container FireAdapter { get { return m_FireAdapter; } }

        #region 双周竞技卡
        /// <summary>
        /// Biweekly token entry button. OnCheckBiweeklyTokenRewardRed shows it only while the
        /// manager's SystemIsOpen returns true.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_bpcycle;
        public RectTransform_Button_Image_Container bpcycle { get { return m_bpcycle; } }
        [SerializeField] private RectTransform_Image_Container m_availablebg;
        public RectTransform_Image_Container availablebg { get { return m_availablebg; } }
        /// <summary>
        /// Fill image for progress toward the next biweekly level, set in RefreshBiweeklyTokenUI.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_bpcycleBar;
        public RectTransform_Image_Container bpcycleBar { get { return m_bpcycleBar; } }
        [SerializeField] private RectTransform_Text_Container m_bpcyclelevel;
        public RectTransform_Text_Container bpcyclelevel { get { return m_bpcyclelevel; } }
        [SerializeField] private RectTransform_Text_Container m_bpcycleexp;
        public RectTransform_Text_Container bpcycleexp { get { return m_bpcycleexp; } }
        [SerializeField] private RectTransform_Image_Container m_bp_red;
        public RectTransform_Image_Container bp_red { get { return m_bp_red; } }
        #endregion
        /// <summary>
        /// Toggles FonctionList open and closed through OnFonction.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_Fonction;
		public RectTransform_Button_Image_Container Fonction { get { return m_Fonction; } }

		[SerializeField] private RectTransform_Image_Container m_img_m_FonctionRP;
		public RectTransform_Image_Container img_m_FonctionRP { get { return m_img_m_FonctionRP; } }

		#endregion

		#region 关卡相关

		[SerializeField] private RectTransform_Container m_MainPassNode;
		public RectTransform_Container MainPassNode { get { return m_MainPassNode; } }

		[SerializeField] private RectTransform_Container m_passNode;
		public RectTransform_Container passNode { get { return m_passNode; } }

		[SerializeField] private RectTransform_Button_Image_Container m_levelshow;
		public RectTransform_Button_Image_Container levelshow { get { return m_levelshow; } }

        [SerializeField] private RectTransform_Image_Container m_levelBg;
		public RectTransform_Image_Container levelBg { get { return m_levelBg; } }

		[SerializeField] private RectTransform_Image_Container m_SceneImg;
		public RectTransform_Image_Container SceneImg { get { return m_SceneImg; } }

		[SerializeField] private RectTransform_Image_Container m_levelContent;
		public RectTransform_Image_Container levelContent { get { return m_levelContent; } }

		[SerializeField] private RectTransform_Image_Container m_pass1;
		public RectTransform_Image_Container pass1 { get { return m_pass1; } }

		[SerializeField] private RectTransform_Text_Container m_passName;
		public RectTransform_Text_Container passName { get { return m_passName; } }

		[SerializeField] private RectTransform_Text_Container m_timeRecord;
		public RectTransform_Text_Container timeRecord { get { return m_timeRecord; } }

		/// <summary>
		/// Previous-pass arrow, shown only while the selection is above DYPassMgr.FirstPass.
		/// </summary>
		[SerializeField] private RectTransform_Button_Image_Container m_btn_leftClick;
		public RectTransform_Button_Image_Container btn_leftClick { get { return m_btn_leftClick; } }

		[SerializeField] private RectTransform_Image_Container m_img_redLeft;
		public RectTransform_Image_Container img_redLeft { get { return m_img_redLeft; } }

		/// <summary>
		/// Next-pass arrow, shown whenever a pass record exists for the id after the selection.
		/// </summary>
		[SerializeField] private RectTransform_Button_Image_Container m_btn_rightClick;
		public RectTransform_Button_Image_Container btn_rightClick { get { return m_btn_rightClick; } }

		/// <summary>
		/// Gray overlay shown once the selection is at least one past the next playable pass, the
		/// point where OnClickNextPassInfo stops advancing.
		/// </summary>
		[SerializeField] private RectTransform_Button_Image_Container m_btn_rightGray;
		public RectTransform_Button_Image_Container btn_rightGray { get { return m_btn_rightGray; } }

		[SerializeField] private RectTransform_Image_Container m_img_redRight;
		public RectTransform_Image_Container img_redRight { get { return m_img_redRight; } }

		/// <summary>
		/// Marker shown when the selected pass is at or below the main pass id.
		/// </summary>
		[SerializeField] private RectTransform_Image_Container m_img_passMark;
		public RectTransform_Image_Container img_passMark { get { return m_img_passMark; } }
        #endregion

		#region 关卡奖励UI

		[SerializeField] private RectTransform_Container m_rewardsNode;
		public RectTransform_Container rewardsNode { get { return m_rewardsNode; } }

		[SerializeField] private RectTransform_Container m_Content;
		public RectTransform_Container Content { get { return m_Content; } }

		/// <summary>
		/// Pool container holding the reward box template. Its GetInstance and CacheInstance
		/// recycle boxes between pass changes.
		/// </summary>
		[SerializeField] private RectTransform_NMainUi_btn_rewardsBox_Container m_btn_rewardsBox;
		public RectTransform_NMainUi_btn_rewardsBox_Container btn_rewardsBox { get { return m_btn_rewardsBox; } }

        /// <summary>
        /// Opens PassRewardsUI. Its red dot, img_prRP, follows gPassRewardsMgr.HaveRedTips.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_btn_passRewards;
		public RectTransform_Button_Image_Container btn_passRewards { get { return m_btn_passRewards; } }

        [SerializeField] private RectTransform_Image_Container m_img_prRP;
        public RectTransform_Image_Container img_prRP { get { return m_img_prRP; } }
        #endregion

        #region 空投奖励
        /// <summary>
        /// Airdrop reward area, shown while the parachute manager reports the system open.
        /// </summary>
        [SerializeField] private RectTransform_Container m_fallRewards;
        public RectTransform_Container fallRewards { get { return m_fallRewards; } }

        [SerializeField] private RectTransform_Button_Container m_btn_rewardDia;
        public RectTransform_Button_Container btn_rewardDia { get { return m_btn_rewardDia; } }
        [SerializeField] private RectTransform_Image_Container m_golds;
        public RectTransform_Image_Container golds { get { return m_golds; } }
        [SerializeField] private RectTransform_Image_Container m_diamonds;
        public RectTransform_Image_Container diamonds { get { return m_diamonds; } }
        [SerializeField] private RectTransform_Image_Container m_chips;
        public RectTransform_Image_Container chips { get { return m_chips; } }
        #endregion

        #region 礼包活动
        /// <summary>
        /// Left activity column. UpdateLeftContent hides it when none of its counted children is
        /// active, and UpdeateLeftUiState sizes it.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_LeftContent;
		public RectTransform_Image_Container LeftContent { get { return m_LeftContent; } }

		[SerializeField] private RectTransform_Button_Image_Container m_FirstChargeGift;
		public RectTransform_Button_Image_Container FirstChargeGift { get { return m_FirstChargeGift; } }

		[SerializeField] private RectTransform_Image_Container m_FirstChargeGiftIcon;
		public RectTransform_Image_Container FirstChargeGiftIcon { get { return m_FirstChargeGiftIcon; } }

		[SerializeField] private RectTransform_Text_Container m_FirstChargeGiftTip;
		public RectTransform_Text_Container FirstChargeGiftTip { get { return m_FirstChargeGiftTip; } }

		[SerializeField] private RectTransform_Button_Image_Container m_FirstChargeUpgradeGift;
		public RectTransform_Button_Image_Container FirstChargeUpgradeGift { get { return m_FirstChargeUpgradeGift; } }

		[SerializeField] private RectTransform_Image_Container m_FirstChargeUpgradeGiftIcon;
		public RectTransform_Image_Container FirstChargeUpgradeGiftIcon { get { return m_FirstChargeUpgradeGiftIcon; } }

		[SerializeField] private RectTransform_Text_Container m_FirstChargeUpgradeGiftTip;
		public RectTransform_Text_Container FirstChargeUpgradeGiftTip { get { return m_FirstChargeUpgradeGiftTip; } }

		[SerializeField] private RectTransform_Button_Image_Container m_BattlePass;
		public RectTransform_Button_Image_Container BattlePass { get { return m_BattlePass; } }

		[SerializeField] private RectTransform_Image_Container m_BattlePassIcon;
		public RectTransform_Image_Container BattlePassIcon { get { return m_BattlePassIcon; } }

		[SerializeField] private RectTransform_Text_Container m_BattlePassTip;
		public RectTransform_Text_Container BattlePassTip { get { return m_BattlePassTip; } }

        [SerializeField] private RectTransform_Image_Container m_img_bpRP;
        public RectTransform_Image_Container img_bpRP { get { return m_img_bpRP; } }

        [SerializeField] private RectTransform_Button_Image_Container m_monthlycard;
		public RectTransform_Button_Image_Container monthlycard { get { return m_monthlycard; } }

		[SerializeField] private RectTransform_Image_Container m_monthlycardIcon;
		public RectTransform_Image_Container monthlycardIcon { get { return m_monthlycardIcon; } }

		[SerializeField] private RectTransform_Text_Container m_monthlycardTip;
		public RectTransform_Text_Container monthlycardTip { get { return m_monthlycardTip; } }

		[SerializeField] private RectTransform_Image_Container m_img_cardRP;
		public RectTransform_Image_Container img_cardRP { get { return m_img_cardRP; } }

		[SerializeField] private RectTransform_Button_Image_Container m_dailyPack;
		public RectTransform_Button_Image_Container dailyPack { get { return m_dailyPack; } }

		[SerializeField] private RectTransform_Image_Container m_img_dailyPack;
		public RectTransform_Image_Container img_dailyPack { get { return m_img_dailyPack; } }

		[SerializeField] private RectTransform_Image_Container m_img_dailyPackRP;
		public RectTransform_Image_Container img_dailyPackRP { get { return m_img_dailyPackRP; } }

        /// <summary>
        /// Piggy bank entry. RepaintPigBank shows it only while the bank manager reports it active.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_PiggyBank;
        public RectTransform_Button_Image_Container PiggyBank { get { return m_PiggyBank; } }
        [SerializeField] private RectTransform_Image_Container m_PiggyBankIcon;
        public RectTransform_Image_Container PiggyBankIcon { get { return m_PiggyBankIcon; } }

        [SerializeField] private RectTransform_Text_Container m_PiggyBankName;
        public RectTransform_Text_Container PiggyBankName { get { return m_PiggyBankName; } }

        [SerializeField] private RectTransform_Text_Container m_hh_txt;
        public RectTransform_Text_Container hh_txt { get { return m_hh_txt; } }

        /// <summary>
        /// Node holding the stored diamond count. It is hidden when the bank is inactive or holds
        /// no diamonds.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_chargeNode;
        public RectTransform_Image_Container chargeNode { get { return m_chargeNode; } }

        [SerializeField] private RectTransform_Text_Container m_ChargeCount;
        public RectTransform_Text_Container ChargeCount { get { return m_ChargeCount; } }

        [SerializeField] private RectTransform_Image_Container m_charge_diamondIcon;
        public RectTransform_Image_Container charge_diamondIcon { get { return m_charge_diamondIcon; } }

        /// <summary>
        /// 'Full' label shown in place of the diamond icon and count when the bank is full.
        /// </summary>
        [SerializeField] private RectTransform_Text_Container m_full_txt;
        public RectTransform_Text_Container full_txt { get { return m_full_txt; } }
        #endregion

        #region 武器预约
        [SerializeField] private RectTransform_Button_Image_Container m_WeaponPay;
        public RectTransform_Button_Image_Container WeaponPay { get { return m_WeaponPay; } }
        [SerializeField] private RectTransform_Image_Container m_WeaponPayIcon;
        public RectTransform_Image_Container WeaponPayIcon { get { return m_WeaponPayIcon; } }
        [SerializeField] private RectTransform_Text_Container m_WeaponPaytime;
        public RectTransform_Text_Container WeaponPaytime { get { return m_WeaponPaytime; } }
        #endregion

        #region 抽奖活动入口
        [SerializeField] private RectTransform_Button_Image_Container m_LotteryEvent;
        public RectTransform_Button_Image_Container LotteryEvent { get { return m_LotteryEvent; } }
        [SerializeField] private RectTransform_Image_Container m_lotteryRed;
		public RectTransform_Image_Container lotteryRed { get { return m_lotteryRed; } }
        [SerializeField] private RectTransform_Text_Container m_txt_lotteryCD;
        public RectTransform_Text_Container txt_lotteryCD { get { return m_txt_lotteryCD; } }
        #endregion

        #region 神将刷新
        [SerializeField] private RectTransform_Button_Image_Container m_HeroDraw;
        public RectTransform_Button_Image_Container HeroDraw { get { return m_HeroDraw; } }
        [SerializeField] private RectTransform_Image_Container m_HeroDrawRed;
		public RectTransform_Image_Container HeroDrawRed { get { return m_HeroDrawRed; } }
        [SerializeField] private RectTransform_Text_Container m_txt_HeroDrawCD;
        public RectTransform_Text_Container txt_HeroDrawCD { get { return m_txt_HeroDrawCD; } }
        #endregion

        #region 左侧活动按钮组
        /// <summary>
        /// Container of the left column's expand and collapse arrows.
        /// </summary>
        [SerializeField] private RectTransform_Container m_Left;
		public RectTransform_Container Left { get { return m_Left; } }
		/// <summary>
		/// Expands the left column beyond its six visible slots. It is shown only while the column
		/// is collapsed with more than six entries.
		/// </summary>
		[SerializeField] private RectTransform_Button_Image_Container m_LeftArrowOpen;
		public RectTransform_Button_Image_Container LeftArrowOpen { get { return m_LeftArrowOpen; } }
        [SerializeField] private RectTransform_Image_Container m_LeftArrowOpenRed;
		public RectTransform_Image_Container LeftArrowOpenRed { get { return m_LeftArrowOpenRed; } }
		/// <summary>
		/// Collapses the expanded left column; shown only while it is expanded.
		/// </summary>
		[SerializeField] private RectTransform_Button_Image_Container m_LeftArrowClose;
		public RectTransform_Button_Image_Container LeftArrowClose { get { return m_LeftArrowClose; } }
        #endregion

        #region 右侧活动按钮组
        [SerializeField] private RectTransform_Container m_Right;
		public RectTransform_Container Right { get { return m_Right; } }

		[SerializeField] private RectTransform_Image_Container m_RightContent;
		public RectTransform_Image_Container RightContent { get { return m_RightContent; } }
        [SerializeField] private RectTransform_Button_Image_Container m_SignIn;
		public RectTransform_Button_Image_Container SignIn { get { return m_SignIn; } }
        [SerializeField] private RectTransform_Image_Container m_img_signIcon;
        public RectTransform_Image_Container img_signIcon { get { return m_img_signIcon; } }
        /// <summary>
        /// Alternate sign-in icon whose sprite comes from the sign-in config. TryReplaceSignInIcon
        /// shows it in place of img_signIcon.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_img_signIconReplace;
        public RectTransform_Image_Container img_signIconReplace { get { return m_img_signIconReplace; } }
        [SerializeField] private RectTransform_Image_Container m_img_signRP;
        public RectTransform_Image_Container img_signRP { get { return m_img_signRP; } }
        [SerializeField] private RectTransform_Button_Image_Container m_quests;
		public RectTransform_Button_Image_Container quests { get { return m_quests; } }
		[SerializeField] private RectTransform_Image_Container m_img_questsIcon;
		public RectTransform_Image_Container img_questsIcon { get { return m_img_questsIcon; } }
		[SerializeField] private RectTransform_Image_Container m_img_questsRP;
		public RectTransform_Image_Container img_questsRP { get { return m_img_questsRP; } }
        [SerializeField] private RectTransform_Button_Image_Container m_Bag;
        public RectTransform_Button_Image_Container Bag { get { return m_Bag; } }
        [SerializeField] private RectTransform_Image_Container m_img_BagRP;
        public RectTransform_Image_Container img_BagRP { get { return m_img_BagRP; } }

        /// <summary>
        /// Seven-day end notice node, shown only during the end display window.
        /// </summary>
        [SerializeField] private RectTransform_Image_Container m_time7Node;
		public RectTransform_Image_Container time7Node { get { return m_time7Node; } }
		[SerializeField] private RectTransform_Text_Container m_time7Nodeleft;
		public RectTransform_Text_Container time7Nodeleft { get { return m_time7Nodeleft; } }
		[SerializeField] private RectTransform_Button_Image_Container m_SevenDay;
		public RectTransform_Button_Image_Container SevenDay { get { return m_SevenDay; } }
		[SerializeField] private RectTransform_Image_Container m_img_SevenDayIcon;
		public RectTransform_Image_Container img_SevenDayIcon { get { return m_img_SevenDayIcon; } }
		[SerializeField] private RectTransform_Text_Container m_SevenDayTime;
		public RectTransform_Text_Container SevenDayTime { get { return m_SevenDayTime; } }
		[SerializeField] private RectTransform_Image_Container m_SevenDayRP;
		public RectTransform_Image_Container SevenDayRP { get { return m_SevenDayRP; } }

		[SerializeField] private RectTransform_Button_Image_Container m_Buchang;
		public RectTransform_Button_Image_Container Buchang { get { return m_Buchang; } }
		[SerializeField] private RectTransform_Image_Container m_img_BuchangIcon;
		public RectTransform_Image_Container img_BuchangIcon { get { return m_img_BuchangIcon; } }

		[SerializeField] private RectTransform_Button_Image_Container m_RechargeWelfare;
		public RectTransform_Button_Image_Container RechargeWelfare { get { return m_RechargeWelfare; } }
		[SerializeField] private RectTransform_Image_Container m_RechargeWelfareIcon;
		public RectTransform_Image_Container RechargeWelfareIcon { get { return m_RechargeWelfareIcon; } }
		[SerializeField] private RectTransform_Image_Container m_RechargeWelfareRP;
		public RectTransform_Image_Container RechargeWelfareRP { get { return m_RechargeWelfareRP; } }

		[SerializeField] private RectTransform_Button_Image_Container m_ActiveQuest;
		public RectTransform_Button_Image_Container ActiveQuest { get { return m_ActiveQuest; } }
		[SerializeField] private RectTransform_Image_Container m_ActiveQuestIcon;
		public RectTransform_Image_Container ActiveQuestIcon { get { return m_ActiveQuestIcon; } }
		[SerializeField] private RectTransform_Image_Container m_img_ActiveQuestRP;
		public RectTransform_Image_Container img_ActiveQuestRP { get { return m_img_ActiveQuestRP; } }

		[SerializeField] private RectTransform_Button_Image_Container m_FlyingChess;
		public RectTransform_Button_Image_Container FlyingChess { get { return m_FlyingChess; } }
		[SerializeField] private RectTransform_Image_Container m_FlyingChessIcon;
		public RectTransform_Image_Container FlyingChessIcon { get { return m_FlyingChessIcon; } }
        [SerializeField] private RectTransform_Image_Container m_img_FlyingChessRP;
        public RectTransform_Image_Container img_FlyingChessRP { get { return m_img_FlyingChessRP; } }

        [SerializeField] private RectTransform_Button_Image_Container m_Turntable;
        public RectTransform_Button_Image_Container Turntable { get { return m_Turntable; } }
        [SerializeField] private RectTransform_Image_Container m_TurntableIcon;
        public RectTransform_Image_Container TurntableIcon { get { return m_TurntableIcon; } }
        [SerializeField] private RectTransform_Image_Container m_img_TurntableRP;
        public RectTransform_Image_Container img_TurntableRP { get { return m_img_TurntableRP; } }

        [SerializeField] private RectTransform_Button_Image_Container m_Zhigou;
		public RectTransform_Button_Image_Container Zhigou { get { return m_Zhigou; } }
		[SerializeField] private RectTransform_Image_Container m_img_ZhigouIcon;
		public RectTransform_Image_Container img_ZhigouIcon { get { return m_img_ZhigouIcon; } }
		[SerializeField] private RectTransform_Text_Container m_ZhigouTime;
		public RectTransform_Text_Container ZhigouTime { get { return m_ZhigouTime; } }
		[SerializeField] private RectTransform_Image_Container m_img_zhigouRP;
		public RectTransform_Image_Container img_zhigouRP { get { return m_img_zhigouRP; } }
        #endregion

        #region 开始游戏按钮
        [SerializeField] private RectTransform_Text_Container m_QuestTxt;
		public RectTransform_Text_Container QuestTxt { get { return m_QuestTxt; } }

		/// <summary>
		/// Starts the selected pass through StartGame.
		/// </summary>
		[SerializeField] private RectTransform_Button_Image_Container m_StargGame;
		public RectTransform_Button_Image_Container StargGame { get { return m_StargGame; } }
		/// <summary>
		/// Lock mark shown when the selection is beyond the next playable pass.
		/// </summary>
		[SerializeField] private RectTransform_Image_Container m_img_passLock;
		public RectTransform_Image_Container img_passLock { get { return m_img_passLock; } }
		/// <summary>
		/// Hard pass badge, grayed out while the selection is locked.
		/// </summary>
		[SerializeField] private RectTransform_Image_Container m_img_hardpass;
		public RectTransform_Image_Container img_hardpass { get { return m_img_hardpass; } }
		/// <summary>
		/// Energy cost label. UpDateEnergyNum colors it red when the cost check fails.
		/// </summary>
		[SerializeField] private RectTransform_Text_Container m_txt_energyNum;
		public RectTransform_Text_Container txt_energyNum { get { return m_txt_energyNum; } }
        #endregion
        #region 离线自动收益

        [SerializeField] private RectTransform_Container m_offlineRewards;
		public RectTransform_Container offlineRewards { get { return m_offlineRewards; } }

		[SerializeField] private RectTransform_Button_Image_Container m_btn_offlineCollect;
		public RectTransform_Button_Image_Container btn_offlineCollect { get { return m_btn_offlineCollect; } }

        [SerializeField] private RectTransform_Image_Container m_btn_offlineCollectRed;
		public RectTransform_Image_Container btn_offlineCollectRed { get { return m_btn_offlineCollectRed; } }

        #endregion

        #region 挑战战斗

        [SerializeField] private RectTransform_Container m_RootChallenge;
		public RectTransform_Container RootChallenge { get { return m_RootChallenge; } }
        /// <summary>
        /// Target rect for the Challenge guide that TryStargGuid tries to start at its end.
        /// </summary>
        [SerializeField] private RectTransform_Container m_RootChallengeGuid;
		public RectTransform_Container RootChallengeGuid { get { return m_RootChallengeGuid; } }
        [SerializeField] private RectTransform_Button_Image_Container m_BtnChallenge;
		public RectTransform_Button_Image_Container BtnChallenge { get { return m_BtnChallenge; } }
        [SerializeField] private RectTransform_Image_Container m_ImageChallenge;
		public RectTransform_Image_Container ImageChallenge { get { return m_ImageChallenge; } }
        [SerializeField] private RectTransform_Image_Container m_ChallengeRed;
		public RectTransform_Image_Container ChallengeRed { get { return m_ChallengeRed; } }
        [SerializeField] private RectTransform_Text_Container m_ChallengeTxt;
		public RectTransform_Text_Container ChallengeTxt { get { return m_ChallengeTxt; } }
        [SerializeField] private RectTransform_Text_Container m_ChallengeTxtLock;
		public RectTransform_Text_Container ChallengeTxtLock { get { return m_ChallengeTxtLock; } }
        #endregion

        #region 塔防模式入口
        [SerializeField] private RectTransform_Container m_tdPVP;
        public RectTransform_Container tdPVP { get { return m_tdPVP; } }
        [SerializeField] private RectTransform_Container m_tdPVPGuid;
        public RectTransform_Container tdPVPGuid { get { return m_tdPVPGuid; } }
        [SerializeField] private RectTransform_Button_Image_Container m_Btn_tdPvp;
		public RectTransform_Button_Image_Container Btn_tdPvp { get { return m_Btn_tdPvp; } }
        [SerializeField] private RectTransform_Image_Container m_tdPvpChallenge;
        public RectTransform_Image_Container tdPvpChallenge { get { return m_tdPvpChallenge; } }
        [SerializeField] private RectTransform_Image_Container m_tdPvpRed;
		public RectTransform_Image_Container tdPvpRed { get { return m_tdPvpRed; } }
        [SerializeField] private RectTransform_Text_Container m_tdPvpTxt;
		public RectTransform_Text_Container tdPvpTxt { get { return m_tdPvpTxt; } }
        [SerializeField] private RectTransform_Text_Container m_tdPvpLock;
		public RectTransform_Text_Container tdPvpLock { get { return m_tdPvpLock; } }
        #endregion

        #region 新武器解锁UI
        /// <summary>
        /// Preview of the next weapon that passes unlock, filled by ShowPreWeaponUnlockUI.
        /// </summary>
        [SerializeField] private RectTransform_Container m_PreWeaponUnlock;
		public RectTransform_Container PreWeaponUnlock { get { return m_PreWeaponUnlock; } }
		[SerializeField] private RectTransform_Image_Container m_PreWeaponIcon;
		public RectTransform_Image_Container PreWeaponIcon { get { return m_PreWeaponIcon; } }
		[SerializeField] private RectTransform_Text_Container m_PreWeaponText;
		public RectTransform_Text_Container PreWeaponText { get { return m_PreWeaponText; } }
        #endregion

        #region debug按钮

        /// <summary>
        /// Debug entry, hidden unless MainApp.MainUtils.IsDebugOpen returns true.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_BtnDebug;
		public RectTransform_Button_Image_Container BtnDebug { get { return m_BtnDebug; } }

        #endregion
        /// <summary>
        /// Full-screen mask. Tapping it closes every reward box's popup and hides the mask again;
        /// TouchMaskOpen and TouchMaskClose also toggle it.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_btn_touchMask;
		public RectTransform_Button_Image_Container btn_touchMask { get { return m_btn_touchMask; } }

		/// <summary>
		/// Flying icon used by PlayPreWeaponAcquireAni. It is hidden at the start of
		/// CheckPreWeaponUnlock and again when the flight ends.
		/// </summary>
		[SerializeField] private RectTransform_Image_Container m_PreWeaponAni;
		public RectTransform_Image_Container PreWeaponAni { get { return m_PreWeaponAni; } }

		[SerializeField] private RectTransform_Image_Container m_PreWeaponAniIcon;
		public RectTransform_Image_Container PreWeaponAniIcon { get { return m_PreWeaponAniIcon; } }

		#region 功能入口

		/// <summary>
		/// Drop-down with settings and mail. SetFonctionListState opens and closes it together with
		/// FonctionListMask.
		/// </summary>
		[SerializeField] private RectTransform_Container m_FonctionList;
		public RectTransform_Container FonctionList { get { return m_FonctionList; } }

		[SerializeField] private RectTransform_Button_Image_Container m_Config;
		public RectTransform_Button_Image_Container Config { get { return m_Config; } }

		[SerializeField] private RectTransform_Button_Image_Container m_Mail;
		public RectTransform_Button_Image_Container Mail { get { return m_Mail; } }
		[SerializeField] private RectTransform_Image_Container m_img_mailRP;
		public RectTransform_Image_Container img_mailRP { get { return m_img_mailRP; } }

		/// <summary>
		/// Mask behind the function list; tapping it closes the list.
		/// </summary>
		[SerializeField] private RectTransform_Button_Image_Container m_FonctionListMask;
		public RectTransform_Button_Image_Container FonctionListMask { get { return m_FonctionListMask; } }
		#endregion
		#endregion

		#region 双周竞技卡
		/// <summary>
		/// One-time setup for the biweekly entry. It first asks the manager to check its cycle data
		/// so the reads below see current values, then hooks the button and draws progress and red
		/// state. OnCheckBiweeklyTokenRewardRed calls RefreshBiweeklyTokenUI again, so the bar is
		/// drawn twice here.
		/// </summary>
		private void InitBiweeklyTokenOne()
        {
            Global.gApp.gSystemMgr.gBiweeklyTokenMgr.CheckCycleData();
            m_bpcycle.button.onClick.AddListener(OnBtnBiweeklyToken);
            this.RefreshBiweeklyTokenUI();
            this.OnCheckBiweeklyTokenRewardRed();
        }

        private void UpdateBiweeklyTokenUi()
        {

        }

        /// <summary>
        /// Opens the biweekly cycle reward panel.
        /// </summary>
        public void OnBtnBiweeklyToken()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.BattlePassCycleReward);
        }
        /// <summary>
        /// Handler for CheckBiweeklyTokenRewardRed. It redraws progress, shows the entry only while
        /// the system is open, and drives both the red dot and the available background from the
        /// same IsShowRed result.
        /// </summary>
        private void OnCheckBiweeklyTokenRewardRed()
        {
            this.RefreshBiweeklyTokenUI();
            m_bpcycle.gameObject.SetActive(Global.gApp.gSystemMgr.gBiweeklyTokenMgr.SystemIsOpen());
            m_bp_red.gameObject.SetActive(Global.gApp.gSystemMgr.gBiweeklyTokenMgr.IsShowRed());
            m_availablebg.gameObject.SetActive(Global.gApp.gSystemMgr.gBiweeklyTokenMgr.IsShowRed());
        }
        

        /// <summary>
        /// 双周卡数据重置
        /// </summary>
        private void OnBiweeklyTokenDataReset()
        {
            OnCheckBiweeklyTokenRewardRed();
        }

        /// <summary>
        /// Draws the level label, progress text and fill bar from the cycle config's condition
        /// thresholds and the locally stored BattleCumulativeTime. GetCurLevelIndex picks one of
        /// three cases: -1 before the first threshold, an index below the last threshold, or the
        /// last index.
        /// </summary>
        private void RefreshBiweeklyTokenUI()
        {
            DYFF_BattlePassCycleItem cycleCfg = Global.gApp.gSystemMgr.gBiweeklyTokenMgr.GetCycleCfgData();

            int localBattleCumulativeTime = Global.gApp.gSystemMgr.gBiweeklyTokenMgr.GetLocalData().BattleCumulativeTime;

            int levelIndex = Global.gApp.gSystemMgr.gBiweeklyTokenMgr.GetCurLevelIndex();

            // Below the first threshold the level is 0 and progress counts from zero. With
            // condition[0] = 60 and 45 accumulated, the text reads 45/60 and the fill is 0.75.
            if (levelIndex == -1)
            {
                m_bpcyclelevel.text.text = "0";
                m_bpcycleexp.gameObject.SetActive(true);
                m_bpcycleexp.text.text = string.Format("{0}/{1}", localBattleCumulativeTime, cycleCfg.condition[0]);
                m_bpcycleBar.image.fillAmount = (float)localBattleCumulativeTime / (float)cycleCfg.condition[0];
            }
            else if (levelIndex < cycleCfg.condition.Length - 1)
            {
                // Between thresholds the shown level is the index plus one, and the fill covers
                // only the current segment. With conditions {60, 180, 300}, index 0 and 120
                // accumulated, the label reads 1, the text 120/180, and the fill (120 - 60) / (180
                // - 60) = 0.5.
                m_bpcyclelevel.text.text = (levelIndex + 1).ToString();
                m_bpcycleexp.gameObject.SetActive(true);
                m_bpcycleexp.text.text = string.Format("{0}/{1}", localBattleCumulativeTime, cycleCfg.condition[levelIndex + 1]);
                m_bpcycleBar.image.fillAmount = (float)(localBattleCumulativeTime - cycleCfg.condition[levelIndex]) /
                    (float)(cycleCfg.condition[levelIndex + 1] - cycleCfg.condition[levelIndex]);
            }
            else
            {
                // Last threshold reached: the progress text becomes tip 52112 and the bar is full.
                m_bpcyclelevel.text.text = (levelIndex + 1).ToString();
                m_bpcycleexp.gameObject.SetActive(true);
                m_bpcycleexp.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(52112);
                m_bpcycleBar.image.fillAmount = 1;
            }
        }
        #endregion

        #region 离线自动收益
        
        /// <summary>
        /// One-time setup for the offline reward button. The last check time is reset so the first
        /// UpdateTimeRewardUi call checks at once.
        /// </summary>
        void InitOfflineRewardOne()
        {
            m_btn_offlineCollect.button.onClick.AddListener(OnBtnOfflineCollect);
            this.m_LastOfflineUpdateTime = 0;
            this.m_OfflineReceiveRedTime = Global.gApp.gSystemMgr.gSimpleActivityMgr.ReceiveRedTime * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
        }

        /// <summary>
        /// Opens the offline earnings panel and calls ShowUI on the cast result right after it
        /// opens.
        /// </summary>
        public void OnBtnOfflineCollect()
        {
            OfflineEarnings ui = (Global.gApp.gUiMgr.OpenUI(DYUICfg.OfflineEarnings)) as OfflineEarnings;
            ui.ShowUI();
        }
        /// <summary>
        /// Runs at most once a second. It measures the time since the manager's m_ReceiveDropTime,
        /// clamped at zero so a drop time in the future cannot go negative. The red dot lights when
        /// that time exceeds m_OfflineReceiveRedTime or when IsShowFreeRed returns true. Example:
        /// with a threshold of 600000 and a gap of 700000, the dot shows.
        /// </summary>
        void UpdateTimeRewardUi()
        {
            if (Time.time - this.m_LastOfflineUpdateTime > 1)
            {
                this.m_LastOfflineUpdateTime = Time.time;
                double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
                double getTime = Global.gApp.gSystemMgr.gSimpleActivityMgr.GetLocalData().m_ReceiveDropTime;
                double realOfflineTime = curTime - getTime > 0 ? curTime - getTime : 0;
                m_btn_offlineCollectRed.gameObject.SetActive(realOfflineTime > this.m_OfflineReceiveRedTime || Global.gApp.gSystemMgr.gSimpleActivityMgr.IsShowFreeRed());
            }
        }
        #endregion

        #region 存钱罐

        /// <summary>
        /// One-time piggy bank setup: caches the manager, creates the panel's timer manager that
        /// Update advances, hooks the button and draws the first state. gTimerMgr has to exist
        /// before RepaintPigBank, which may add a timer to it.
        /// </summary>
        private void InitPiggyBankOnceInfo()
        {
            this.m_PiggyBankMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
            this.gTimerMgr = new DYTimerMgr();
            m_PiggyBank.SetOnClick(OnPiggyBank);
            this.RepaintPigBank();
        }

        void OnPiggyBank()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.PiggyBankUI);
        }

        /// <summary>
        /// Handler for PiggyBankStateChange; redraws the whole entry.
        /// </summary>
        void OnPiggyBankStateChange()
        {
            this.RepaintPigBank();
        }

        /// <summary>
        /// Handler for PiggyBankChargeValueChange. The label shows the bank's total from
        /// GetStorage(false), not the added amount.
        /// </summary>
        void OnPiggyBankChargeValueChange(int addDiamondCount)
        {
            m_ChargeCount.SetText(this.m_PiggyBankMgr.GetBankInfo().GetStorage(false));
        }

        /// <summary>
        /// Shows or hides the entry and charge node by IsActive. It re-lays out the left column in
        /// both branches, because that layout depends on how many entries are visible. When the
        /// bank is active, it loads the bank icon, refreshes the count and, while a buy end time is
        /// positive, starts the countdown.
        /// </summary>
        void RepaintPigBank()
        {
            Boolean isActive = Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive();
            if (!isActive)
            {
                m_PiggyBank.gameObject.SetActive(false);
                m_chargeNode.gameObject.SetActive(false);
                UpdeateLeftUiState();

                return;
            }

            m_PiggyBank.gameObject.SetActive(true);
            m_chargeNode.gameObject.SetActive(true);
            UpdeateLeftUiState();

            PigBankInfo curBankInfo = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();

            m_PiggyBankIcon.SetSprite(LoadSprite(curBankInfo.GetIcon()));

            UpdatePiggyBankChargeInfo();

            // A positive GetBuyEndTime means a countdown is running. The direct UpdateBackCD call
            // fills the label at once; the timer then repeats every 1.0 second with a repeat count
            // of int.MaxValue.
            if (curBankInfo.GetBuyEndTime() > 0)
            {
                m_hh_txt.SetActive(true);
                this.UpdateBackCD(0f, true);
                timerId = gTimerMgr.AddTimer(1.0f, int.MaxValue, UpdateBackCD);
            }
            else
            {
                m_hh_txt.SetActive(false);
            }
        }

        /// <summary>
        /// Swaps the diamond icon and count for the full label when the bank is full. It hides the
        /// whole charge node when storage is 0, so an empty bank shows nothing beside the entry.
        /// </summary>
        void UpdatePiggyBankChargeInfo()
        {
            PigBankInfo bankInfo = m_PiggyBankMgr.GetBankInfo();
            Boolean isFull = bankInfo.IsFull();
            m_charge_diamondIcon.gameObject.SetActive(!isFull);
            m_ChargeCount.gameObject.SetActive(!isFull);
            m_full_txt.gameObject.SetActive(isFull);
            Int32 diamondCount = bankInfo.GetStorage(false);
            m_chargeNode.SetActive(diamondCount > 0);
            m_ChargeCount.SetText(diamondCount);
        }

        /// <summary>
        /// 每一秒触发一次
        /// </summary>
        /// <param name="deltaTime"></param>
        private void UpdateBackCD(float deltaTime, Boolean isFirst)
        {
            // Called by the gTimerMgr timer and once directly from RepaintPigBank. While the end
            // time is positive it rewrites the localized day/hour text and rebuilds layout so the
            // label's size follows the new text. Otherwise it removes its own timer and zeroes
            // timerId.
            Double buyEndTime = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();
            if (buyEndTime > 0)
            {
                m_hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(buyEndTime));
                UiTools.LayoutRebuild(m_hh_txt.rectTransform);
            }
            else
            {
                this.gTimerMgr.ZMWave_RemoveTimer(this.timerId);
                this.timerId = 0;
            }
        }
        #endregion

        #region 武器英雄切换
        /// <summary>
        /// Runs base initialization, then refreshes the hero model, the sign-in, mail, bag and
        /// hero-draw red dots, hero-draw visibility, buttons and challenge state, and finally
        /// applies the language. InitUIBtn, near the end, starts the battle-continue prompt or the
        /// opening popup chain, so that chain sees the refreshed UI.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            this.UpdateHeroInfoUi();
            this.FreshSigninRed();
            this.FreshMailRed();
            this.FreshBagRed();
            this.UpdateHeroDrawRed();
			this.CheckHeroDrawOver();
            this.InitUIBtn();
            this.UpdateChallenge();
            base.ChangeLanguage();
        }

        /// <summary>
        /// One-time setup. InitPiggyBankOnceInfo creates gTimerMgr, which Update depends on.
        /// LeftRightUi fills m_LeftItemUis, which UpdeateLeftUiState walks. base.InitOnceInfo runs
        /// last.
        /// </summary>
        protected override void InitOnceInfo()
        {
            this.InitOfflineRewardOne();
            this.InitBiweeklyTokenOne();
            this.InitPassInfoUi();
            this.InitPiggyBankOnceInfo();
            this.InitRightUi();
            this.LeftRightUi();
            this.InitPvpUi();
            base.InitOnceInfo();
        }

        public override void Release()
        {
            base.Release();
        }

        /// <summary>
        /// Destroys every pooled reward box the container tracks when the panel releases its lists.
        /// </summary>
        protected override void OnReleaseList()
        {
            btn_rewardsBox.ReleaseList();
        }

        /// <summary>
        /// Per-frame work: advances the piggy bank timer, then polls the offline reward red dot,
        /// the weapon reservation countdown, the hero draw countdown, the right column activities
        /// and the lottery countdown.
        /// </summary>
        void Update()
        {
            this.gTimerMgr.DUpdate(Time.deltaTime);
            this.UpdateTimeRewardUi();
            this.UpdateWeaponPayUI();
            this.UpdateHeroDrawTime();
            this.UpdateRightUi();
            this.UpdateLeftUi();
            this.UpdateBiweeklyTokenUi();
        }

        /// <summary>
        /// Hooks the function list, main buttons and activity entries. It shows sign-in, bag and
        /// debug only when allowed, then runs FreshUi and starts the entry flow. When
        /// TryOpenContinueUI opens its prompt, the rest waits on that prompt's two buttons;
        /// otherwise TryOpenUI starts right away.
        /// </summary>
        private void InitUIBtn()
        {
            SetFonctionListState(false);
            Fonction.SetOnClick(OnFonction);
            FonctionListMask.SetOnClick(OnFonctionListMask);
            FonctionListMask.gameObject.GetComponent<ClickEventPass>().IgnoreObj = Fonction.gameObject;

            m_SignIn.button.onClick.AddListener(OnBtnSignIn);
            m_Mail.button.onClick.AddListener(OnBtnMail);
            m_SignIn.gameObject.SetActive(Global.gApp.gSystemMgr.gSignInMgr.SystemOpen());

            this.TryReplaceSignInIcon();

            m_quests.button.onClick.AddListener(OnQuest);
            Extension.AddOnClick(m_BtnChallenge.button, OnClickChallenge);
            m_ChallengeRed.gameObject.SetActive(Global.gApp.gSystemMgr.gChallengeMgr.HasRedTips());

            m_BtnDebug.button.gameObject.SetActive(false);

            m_FirstChargeGift.button.onClick.AddListener(OnFirstChargeGift);
            m_BattlePass.button.onClick.AddListener(OnBattlePass);

            m_monthlycard.button.onClick.AddListener(OnMonthlycard);
            m_dailyPack.button.onClick.AddListener(OnDailyPack);
            m_WeaponPay.button.onClick.AddListener(OnWeaponPayUI);
            m_LotteryEvent.button.onClick.AddListener(OnBtnLotteryEventUI);
            m_btn_rewardDia.button.onClick.AddListener(OnBtnFallRewardsUI);
            m_Config.button.onClick.AddListener(OnBtnConfig);
            m_HeroDraw.button.onClick.AddListener(OnHeroDraw);

            m_ActiveQuest.button.onClick.AddListener(OnActiveQuest);
            m_FlyingChess.button.onClick.AddListener(OnFlyingChessUI);
            m_Turntable.button.onClick.AddListener(OnLuckTurntableUI);

            m_SevenDay.button.onClick.AddListener(OnSevenDay);
            m_Bag.button.onClick.AddListener(OnOpenBag);
            m_Bag.gameObject.SetActive(DYUnlockSystemUtils.IsUnlockSystem(918,false));
            if (MainApp.MainUtils.IsDebugOpen())
            {
                m_BtnDebug.button.gameObject.SetActive(true);
                m_BtnDebug.button.onClick.AddListener(OnBtnDebug);
            }

            this.FreshUi();

            if (!TryOpenContinueUI())
            {
                TryOpenUI();
            }
        }

        /// <summary>
        /// Chains the entry steps through callbacks. First comes the pass transition effect, then
        /// the weapon unlock flight. Then either the unlock system notice is shown or, when it is
        /// not, the guides are added and the popup queue starts. Each step calls the next only when
        /// it completes.
        /// </summary>
        private void TryOpenUI()
        {
            TryShowZhuanChange(() =>
            {
                CheckPreWeaponUnlock(() =>
                {
                    if (!this.TryAddUnlockSystemUI())
                    {
                        this.TryAddGuid();
                        this.TryAddSecondUI();
                    }
                });
            });
        }

        /// <summary>
        /// Continue button of the resume prompt: restarts the recorded battle with an energy cost
        /// of 0. If the record is gone by then, it clears it and falls back to the normal entry
        /// flow.
        /// </summary>
        private void TryContinueBattle()
        {
            int btId = Global.gApp.gSystemMgr.gPassProgressMgr.GetRecordBattleId();
            if (btId > 0)
            {
                Global.gApp.gSystemMgr.gPassMgr.StarBattle(btId, 0);
            }
            else
            {
                Global.gApp.gSystemMgr.gPassProgressMgr.ClearPassData(btId);
                TryOpenUI();
            }
        }

        /// <summary>
        /// Cancel button of the resume prompt: clears the recorded battle progress and runs the
        /// normal entry flow.
        /// </summary>
        private void CancelBattle()
        {
            int btId = Global.gApp.gSystemMgr.gPassProgressMgr.GetRecordBattleId();
            Global.gApp.gSystemMgr.gPassProgressMgr.ClearPassData(btId);
            TryOpenUI();
        }

        /// <summary>
        /// Returns true when the recorded battle id is positive, after opening the confirm dialog
        /// with tips 1160 and 3091. The caller then leaves the entry flow to the dialog's two
        /// handlers.
        /// </summary>
        bool TryOpenContinueUI()
        {
            if (Global.gApp.gSystemMgr.gPassProgressMgr.GetRecordBattleId() > 0)
            {
                ConfirmCommonUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ConfirmCommonUI) as ConfirmCommonUI;
                ui.Init(TryContinueBattle, CancelBattle, 1160, 3091);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false while any guide is pending. Otherwise it returns what the unlock show
        /// manager reports for its main menu notice. A true result keeps TryOpenUI from adding
        /// guides and popups.
        /// </summary>
        bool TryAddUnlockSystemUI()
        {
            if (Global.gApp.gSystemMgr.gGuideMgr.HasGuid())
            {
                return false;
            }
            return Global.gApp.gSystemMgr.gUnlockSystemShowMgr.CheckMainMenuUIShow();
        }

        /// <summary>
        /// Drains m_OpoUIs one factory at a time. A factory that opens a panel pauses the chain: if
        /// more remain, the panel's close callback resumes it; if it was the last, guides start at
        /// once. A factory that returns null moves straight on by recursion. Example: rating
        /// returns null and first charge opens a panel, so sign-in is tried only after that panel
        /// closes. The Count checks keep Dequeue off an empty queue.
        /// </summary>
        void TryOpoSecondUI()
        {
            Func<DYBaseUI> func = m_OpoUIs.Dequeue();
            DYBaseUI ui = func?.Invoke();
            if (ui != null)
            {
                if (m_OpoUIs.Count > 0)
                {
                    ui.SetCloseCallback(this.TryOpoSecondUI);
                    return;
                }

                this.TryStargGuid();
                return;
			}

            if (m_OpoUIs.Count > 0)
            {
                this.TryOpoSecondUI();
                return;
            }

            this.TryStargGuid();
        }

        /// <summary>
        /// Skipped while a guide is pending. Otherwise it builds a fresh queue of eight popup
        /// checks in priority order and starts draining it: game rating, first charge gift, auto
        /// sign-in, weapon reservation, pending challenge jump, equipment up-pool tip, robot
        /// up-pool tip, and pending tower PVP jump.
        /// </summary>
        void TryAddSecondUI()
        {
            if (Global.gApp.gSystemMgr.gGuideMgr.HasGuid())
            {
                return;
            }

            m_OpoUIs = new Queue<Func<DYBaseUI>>();

			m_OpoUIs.Enqueue(() => {
				if (Global.gApp.gSystemMgr.gGameScoreMgr.CheckPopupPanel())
				{
					return Global.gApp.gUiMgr.OpenUI(DYUICfg.GameRatingUI);
				}
                return null;
			});

            m_OpoUIs.Enqueue(() => {
                return Global.gApp.gSystemMgr.gFirstChargeGiftMgr.CheckOpenFirstChargeGiftUi();
            });

            m_OpoUIs.Enqueue(() => {
                return Global.gApp.gSystemMgr.gSignInMgr.TryAutoOpenSignin();
            });


            m_OpoUIs.Enqueue(() => {
                // Marks the weapon reservation panel as opened only when OpenUI returned it; a
                // null result skips SetOpen and is handed back as null.
                if (Global.gApp.gSystemMgr.gWeaponPayMgr.CheckOnOpen(TimeRefreshActiveTypeConstVal.BlasterWeaponPay))
                {
                    WeaponPayUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponPayUI) as WeaponPayUI;
                    if (ui != null)
                    {
                        ui.InitUI(TimeRefreshActiveTypeConstVal.BlasterWeaponPay);
                        Global.gApp.gSystemMgr.gWeaponPayMgr.SetOpen(true, TimeRefreshActiveTypeConstVal.BlasterWeaponPay);
					}

					return ui;
				}
				return null;
            });

			m_OpoUIs.Enqueue(() => {
				// Pops the pending GoToChallenge delay event. The challenge panel opens only when
				// such an event was present.
				if (Global.gApp.gDelayEvent.PopEvent((int)DelayEventId.GoToChallenge, out IDelayEvent delayEvent))
				{
					return Global.gApp.gUiMgr.OpenUI(DYUICfg.ChallengeUI);
				}
				return null;
			});
	
			m_OpoUIs.Enqueue(() => {
				if (Global.gApp.gSystemMgr.gDrawUpPoolMgr.OpenUI(DataMgr.ActivityType.ShopDrawUpPool))
				{
					return Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipUpPoolTipsUI);
				}
				return null;
			});

			m_OpoUIs.Enqueue(() => {
				if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ShowTip())
				{
					// Sets the robot pool tip state to Close before opening the tip panel.
					Global.gApp.gSystemMgr.gActivityRobotPoolMgr.SetTip((int)DYRobotUpPoolState.Close);
					return Global.gApp.gUiMgr.OpenUI(DYUICfg.RobotUpPoolTipsUI);
				}
				return null;
			});

            m_OpoUIs.Enqueue(() => {
				// Opens the tower PVP screen through the season manager but always returns null.
				// The queue therefore never waits on it and, since it is the last factory, moves
				// on to TryStargGuid.
				if (Global.gApp.gDelayEvent.PopEvent((int)DelayEventId.GoToTowerPvp, out IDelayEvent delayEvent))
				{
                    if (m_PvpSeasonMgr.SystemIsOpen(true))
                    {
                        m_PvpSeasonMgr.OpenTowerPvpUi();
                    }
				}
				return null;
            });

            this.TryOpoSecondUI();
        }

        /// <summary>
        /// Moves the WeaponUp guide onto the start button and drops the second-stage weapon guides.
        /// The WeaponDraw guide is added to the common bar's weapon menu only when CommonUI is
        /// open, and guides start only in that case.
        /// </summary>
        public void TryAddGuid()
        {
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponUp, (int)DYWeaponUpGuid.WeaponUpSecond);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponUp,
                m_StargGame.rectTransform, (int)DYWeaponUpGuid.WeaponUp);
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponDraw, (int)DYWeaponDrawGuid.WeaponDrawSecond);
            CommonUI ui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (ui != null)
            {
                ui.TryAddGuid(DYGuidType.WeaponDraw, (int)DYCommonGuid.Weapon, (int)DYWeaponDrawGuid.Weapon);
                this.TryStargGuid();
            }
        }

        /// <summary>
        /// Starts the guides that can run now. For the WeaponDraw guide it first previews
        /// DYPassMgr.FirstPass so the boxes of pass 1 exist to point at, and it goes back to the
        /// latest pass if that guide does not start. The other guides target CommonUI menu items;
        /// the Challenge guide is tried even when CommonUI is closed.
        /// </summary>
        void TryStargGuid()
        {
            CommonUI ui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (ui != null)
            {
                if (Global.gApp.gSystemMgr.gGuideMgr.CanStartGuid(DYGuidType.WeaponDraw))
                {
                    this.UpdatePassInfoUi(DYPassMgr.FirstPass);
                    if (!Global.gApp.gSystemMgr.gGuideMgr.StartGuide(DYGuidType.WeaponDraw,
                        this.GetFirstPassLastRewardTsf()))
                    {
                        UpdateToLatestPassInfoUi();
                    }
                }
                ui.TryStartGuid(DYGuidType.WeaponRankUp, (int)DYCommonGuid.WeaponUp);
                ui.TryStartGuid(DYGuidType.EquipDraw, (int)DYCommonGuid.Weapon);
                ui.TryStartGuid(DYGuidType.WeaponUp, (int)DYCommonGuid.WeaponUp);
                ui.TryStartGuid(DYGuidType.WeaponLvBack, (int)DYCommonGuid.WeaponUp);
                ui.TryStartGuid(DYGuidType.Equip, (int)DYCommonGuid.Equip);
                ui.TryStartGuid(DYGuidType.Robot, (int)DYCommonGuid.Robot);
                ui.TryStartGuid(DYGuidType.CampGuid, (int)DYCommonGuid.CampGuid);
            }
            Global.gApp.gSystemMgr.gGuideMgr.StartGuide(DYGuidType.Challenge, this.m_RootChallengeGuid.rectTransform);
        }
        //获取第一关有奖励的领取按钮,否则走快速刷关流程
        RectTransform GetFirstPassLastRewardTsf()
        {
            // Handles only a pass with exactly three reward boxes. UpdatePassInfoUi creates boxes
            // from the highest index down, so element 0 is the box for the last reward pair: a
            // timeRewards array of length 6 gives indices 2, 1, 0, and element 0 is index 2.
            // Returns null when that box has nothing to claim.
            if (rewardsBoxList.Count == 3)
            {
                if (rewardsBoxList[0].HasReward())
                {
                    return rewardsBoxList[0].RootNode.rectTransform;
                }
            }
            return null;
        }

		/// <summary>
		/// Refreshes every event-driven part of the screen and handles most dispatcher messages.
		/// Left entries, PVP state and red dots come first. The left and right containers are
		/// checked last because they count which children ended up active.
		/// </summary>
		public void FreshUi()
        {
			//更新左侧活动显示
			this.FreshLeftUi();
            this.FreshPvpUi();
            //通行证红点及领取显示
            this.m_img_bpRP.gameObject.SetActive(Global.gApp.gSystemMgr.gBattlePassMgr.IsShowRed());
            //月卡红点
            this.m_img_cardRP.gameObject.SetActive(Global.gApp.gSystemMgr.gMonthCardMgr.IsShowRed());

            //7日任务红点
            this.m_SevenDay.gameObject.SetActive(Global.gApp.gSystemMgr.gSevenQuestMgr.SystemIsOpen());
            this.m_SevenDayRP.gameObject.SetActive(Global.gApp.gSystemMgr.gSevenQuestMgr.IsShowRed());

            //每日特惠红点
            this.m_img_dailyPackRP.gameObject.SetActive(Global.gApp.gSystemMgr.gDailyPackMgr.HasRedTips());

            //每日任务红点
            m_img_questsRP.gameObject.SetActive(Global.gApp.gSystemMgr.gQuestsMgr.CanGetReward());

			this.m_quests.gameObject.SetActive(DYUnlockSystemUtils.IsUnlockSystem(903,false));

            //空投每日可领取钻石
            this.m_fallRewards.gameObject.SetActive(Global.gApp.gSystemMgr.gParachuteDataMgr.CheckParachuteOpen());

            this.UpdateLeftContent();
            this.UpdateRightContent();
        }

        /// <summary>
        /// 刷新SignRedTips红点
        /// </summary>
        public void FreshSigninRed()
        {
            this.m_img_signRP.gameObject.SetActive(Global.gApp.gSystemMgr.gSignInMgr.HasRedTips());
            this.TryReplaceSignInIcon();
        }

        /// <summary>
        /// 刷新MailRedTips红点
        /// </summary>
        public void FreshMailRed()
        {
            this.m_img_mailRP.gameObject.SetActive(Global.gApp.gSystemMgr.gMailMgr.HasRedTips());
            this.UpdateFonctionRed();
        }

        /// <summary>
        /// 刷新BagRedTips红点
        /// </summary>
        public void FreshBagRed()
        {
            this.m_img_BagRP.gameObject.SetActive(Global.gApp.gSystemMgr.gBagItemMgr.HasRedTips());
        }

		/// <summary>
		/// Counts the left column's active children, leaving out the 'Top' and 'Down' spacers, and
		/// hides the whole column when the count is 0. activeSelf ignores parents, so a hidden
		/// column still counts its children and can be shown again.
		/// </summary>
		public void UpdateLeftContent()
        {
            int nCount = 0;
			for (int ii = 0; ii < m_LeftContent.rectTransform.childCount; ++ii)
			{
				Transform tsf = m_LeftContent.rectTransform.GetChild(ii);
				if (tsf.gameObject.name != "Top" && tsf.gameObject.name != "Down")
				{
					if (tsf.gameObject.activeSelf)
					{
                        nCount++;
					}
				}
			}
            m_LeftContent.gameObject.SetActive(nCount > 0);
        }

        void OnBtnConfig()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.GameConfigUI);
            SetFonctionListState(false);
        }
        /// <summary>
        /// Toggles the list based on its own current activeSelf state.
        /// </summary>
        void OnFonction()
        {
            bool isShow = !FonctionList.gameObject.activeSelf;
            SetFonctionListState(isShow);
        }

        void OnFonctionListMask()
        {
            SetFonctionListState(false);
        }

        /// <summary>
        /// The list and its mask are always shown or hidden together.
        /// </summary>
        private void SetFonctionListState(bool isShow)
        {
            FonctionList.SetActive(isShow);
            FonctionListMask.SetActive(isShow);
        }

        /// <summary>
        /// The function button's red dot mirrors only the mail red state.
        /// </summary>
        private void UpdateFonctionRed()
        {
            m_img_m_FonctionRP.SetActive(Global.gApp.gSystemMgr.gMailMgr.HasRedTips());
        }

        private void OnBtnDebug()
        {
            if (MainApp.MainUtils.IsDebugOpen())
                Global.gApp.gUiMgr.OpenUI(DYUICfg.DebugUI);
        }

        void OnBtnSignIn()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.SignInUI);
        }

        void OnBtnMail()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.MailUI);
            SetFonctionListState(false);
        }

        void OnQuest()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.DailyQuestsUI);
        }

		/// <summary>
		/// ShowUi is called on the cast result right after the panel opens.
		/// </summary>
		void OnFirstChargeGift()
		{
			FirstChargeGiftUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.FirstChargeGiftUI) as FirstChargeGiftUI;
			ui.ShowUi();
		}

		void OnBattlePass()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.BattlePassRewardUI);
		}

		void OnMonthlycard()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.MonthCardUi);
		}

		void OnSevenDay()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.SevenDailyQuestsUI);
		}

		void OnOpenBag()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.BagUI);
		}

		void OnDailyPack()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.DailyPackUI);
		}
        /// <summary>
        /// Opens the weapon reservation panel and initializes it for the BlasterWeaponPay activity
        /// type.
        /// </summary>
        void OnWeaponPayUI()
        {
			WeaponPayUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponPayUI) as WeaponPayUI;
			ui.InitUI(TimeRefreshActiveTypeConstVal.BlasterWeaponPay);
		}
        
        /// <summary>
        /// 神将刷新
        /// </summary>
        void OnHeroDraw()
        {
			Global.gApp.gUiMgr.OpenUI(DYUICfg.HeroDrawUI);
        }

		/// <summary>
		/// Opens the quest exchange panel only when the activity quest manager reports an open
		/// event.
		/// </summary>
		void OnActiveQuest()
		{
			if (Global.gApp.gSystemMgr.gActivityQuestMgr.CheckOpen(out DYEvent_EventListItem item))
			{
				Global.gApp.gUiMgr.OpenUI(DYUICfg.QuestChangeUI);
			}
    	}

        /// <summary>
        /// Opens the flying chess panel only when its manager reports an open event.
        /// </summary>
        void OnFlyingChessUI()
		{
			if (Global.gApp.gSystemMgr.gFlyingChessMgr.CheckOpen(out DYEvent_EventListItem item))
			{
				Global.gApp.gUiMgr.OpenUI(DYUICfg.FlyingChessUI);
			}
		}

        /// <summary>
        /// Opens the turntable panel only when its manager's CheckOpen returns true.
        /// </summary>
        void OnLuckTurntableUI()
        {
            if (Global.gApp.gSystemMgr.gTurntableMgr.CheckOpen())
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.LuckTurntableUI);
            }
        }
        /// <summary>
        /// Shows the hero draw entry only when the system is unlocked and CheckOver returns false,
        /// then re-lays out the left column because its visible count may have changed.
        /// </summary>
        void CheckHeroDrawOver()
        {
            m_HeroDraw.gameObject.SetActive(DYUnlockSystemUtils.IsUnlockSystem((int)DYUnlockSystemUtils.HeroDraw, false) && !Global.gApp.gSystemMgr.gHeroDrawMgr.CheckOver());
            UpdeateLeftUiState();
		}

        /// <summary>
        /// Per-frame hero draw countdown, skipped under the same conditions that hide the entry.
        /// </summary>
        private void UpdateHeroDrawTime()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem((int)DYUnlockSystemUtils.HeroDraw, false) || Global.gApp.gSystemMgr.gHeroDrawMgr.CheckOver())
            {
                return;
            }

            m_txt_HeroDrawCD.text.text = Global.gApp.gSystemMgr.gHeroDrawMgr.GetHeroDrawDt();
        }
        /// <summary>
        /// Opens the challenge panel only when IsSystemUnlock(true) passes; UpdateChallenge uses
        /// the false form for display.
        /// </summary>
        void OnClickChallenge()
        {
            if (Global.gApp.gSystemMgr.gChallengeMgr.IsSystemUnlock(true))
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.ChallengeUI);
            }
        }

        private void UpdatePassResards(int passId)
        {

        }
        /// <summary>
        /// Plays the pass transition when the stored PassVersionType flag is positive. The flag is
        /// cleared first, so the transition does not repeat until it is set again. The effect
        /// destroys itself after 4 seconds. The hero is hidden and comes back after 1 second with
        /// its 'zhuanchang' animation restarted at time 0, and a touch mask blocks input for the 3
        /// seconds before the action runs. Returns whether the flag was set; with no flag, the
        /// action runs at once.
        /// </summary>
        bool TryShowZhuanChange(Action action)
        {
            if (Global.gApp.gSystemMgr.gMiscMgr.GetIntVal(GameConstVal.PassVersionType, 0) > 0)
            {
                Global.gApp.gSystemMgr.gMiscMgr.SetIntVal(GameConstVal.PassVersionType, 0);
                int passId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();
                // passId - 1 selects the record just before the next usable pass; its mainUIbg
                // becomes the effect image.
                DYPassItem passItem = Global.gApp.gGameData.PassDataN.Get(passId - 1);
                if (passItem != null)
                {
                    GameObject go = UiTools.GetEffect("PrefabsN/Effect/UI/UI_zhuanchang", m_MainNode.rectTransform);

                    DelayDestroy tool = go.AddComponent<DelayDestroy>();
                    tool.SetLiveTime(4.0f);
                    go.GetComponent<Image>().sprite = LoadSprite(passItem.mainUIbg);
                    if (m_HeroNode != null)
                    {
                        m_HeroNode.gameObject.SetActive(false);
                        gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                            {
                                if (m_HeroNode != null)
                                {
                                    m_HeroNode.gameObject.SetActive(true);
                                    m_HeroNode.gameObject.GetComponent<Animator>()?.Play("zhuanchang",-1,0);
                                }
                            }, 1.0f);
                        this.AddTouchMask();
                        gameObject.AddComponent<DelayCallBack>().SetAction( () =>
                            {
                                this.RemoveTouchMask();
                                action?.Invoke();
                            }, 3.0f);
                    }
                }
                else
                {
                    action?.Invoke();
                }
                // In this branch, when pass data exists, action is invoked only through the
                // 3-second callback above, which is set up only when m_HeroNode exists.
                return true;
            }
            action?.Invoke();
            return false;
        }
        #region 武器英雄切换
        /// <summary>
        /// Rebuilds the hero display. It destroys any earlier model, instantiates the current fight
        /// hero's UI prefab under m_Hero without keeping world position, attaches a new weapon
        /// model to 'weapon_bip', assigns it layer 5 (Unity's built-in UI layer), rebuilds the
        /// armband and adapts particle layers. It also handles HeroDataChange and is called by
        /// OnEquipWeaponChanged.
        /// </summary>
        void UpdateHeroInfoUi()
        {
            DYHeroItem curFightHero = Global.gApp.gGameData.HeroDataN.Get(Global.gApp.gSystemMgr.gHeroMgr.GetCurFightHero());

            if (this.m_HeroNode != null)
            {
                GameObject.Destroy(this.m_HeroNode.gameObject);
                this.m_HeroNode = null;
            }

            this.m_HeroNode = Global.gApp.gResMgr.InstantiateObj(curFightHero.pathUI).transform;
            this.m_HeroNode.transform.SetParent(this.m_Hero.transform, false);
            this.m_WeaponBip = this.m_HeroNode.transform.Find("weapon_bip");

            //更换武器
            if (this.m_ShowWeapon != null)
            {
                GameObject.Destroy(this.m_ShowWeapon);
            }

            GameObject w = UiTools.GetWeaponForUI(Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon().Id, this.m_WeaponBip);
            w.SetLayer(5);
            this.m_ShowWeapon = w;
            this.UpdateArmbandShow(this.m_HeroNode.gameObject);

            UiTools.AdaptParticlesLayer(this.m_HeroNode.gameObject, 10);
        }
        /// <summary>
        /// Rebuilds the armband. It removes the old one, then stops if slot 5 has no equipment or
        /// its ShowModel is empty. Otherwise it attaches the model to the first EquipBip found
        /// under the hero; when there is none, tsf is null and that null is passed to
        /// GetArmbandForUI.
        /// </summary>
        void UpdateArmbandShow(GameObject heroModel)
        {
            if (this.m_ArmbandObj != null)
            {
                GameObject.Destroy(this.m_ArmbandObj);
                this.m_ArmbandObj = null;
            }
            EquipInfo info = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(5);
            if (info == null)
                return;

            if (info.GetEquipItem().ShowModel.Equals(string.Empty))
            {
                return;
            }

            Transform tsf = heroModel.gameObject.GetComponentInChildren<EquipBip>()?.transform;

            this.m_ArmbandObj = UiTools.GetArmbandForUI(info.GetEquipItem().ShowModel, tsf);
        }
        void OnEquipWeaponChanged()
        {
            this.UpdateHeroInfoUi();
		}
        #endregion
        /// <summary>
        /// Handler for PassedMainPass: refreshes the screen and moves the selection to the new next
        /// usable pass.
        /// </summary>
        void OnPassedMainPass()
        {
            this.FreshUi();
            this.UpdatePassInfoUi(Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId());
        }

        private void OnChallengeUpdate()
        {
            this.UpdateChallenge();
        }

        /// <summary>
        /// Per-frame weapon reservation countdown, written only while the reservation has not
        /// ended.
        /// </summary>
        private void UpdateWeaponPayUI()
        {
            if (Global.gApp.gSystemMgr.gWeaponPayMgr.CheckNoOver(TimeRefreshActiveTypeConstVal.BlasterWeaponPay))
			{
				m_WeaponPaytime.text.text = Global.gApp.gSystemMgr.gWeaponPayMgr.GetCountDownDt(TimeRefreshActiveTypeConstVal.BlasterWeaponPay);
			}
        }
        /// <summary>
        /// Grays the challenge image and shows the lock text when the system is locked; otherwise
        /// the normal label shows. The lock text is written even while it is hidden.
        /// </summary>
        void UpdateChallenge()
        {
            this.m_ChallengeRed.gameObject.SetActive(Global.gApp.gSystemMgr.gChallengeMgr.HasRedTips());

            Boolean isLock = (!Global.gApp.gSystemMgr.gChallengeMgr.IsSystemUnlock(false));
            Extension.SetGray(this.m_ImageChallenge.image, isLock);
            m_ChallengeTxtLock.gameObject.SetActive(isLock);
            m_ChallengeTxtLock.text.text = Global.gApp.gSystemMgr.gChallengeMgr.GetLockContent();

            m_ChallengeTxt.gameObject.SetActive(!isLock);
        }

        /// <summary>
        /// Red when it is the first hero draw day or a draw quest reward can be claimed. It is also
        /// the hero draw entry's IsRedFun, so UpdeateLeftUiState calling it updates this dot as
        /// well.
        /// </summary>
        bool CheckHeroDrawRed()
        {
            bool show = Global.gApp.gSystemMgr.gHeroDrawMgr.IsFirstDay() || Global.gApp.gSystemMgr.gHeroDrawQuestMgr.CanGetReawrd();
            m_HeroDrawRed.gameObject.SetActive(show);
            return show;
        }
        
        void UpdateHeroDrawRed()
        {
            this.CheckHeroDrawRed();
            this.UpdeateLeftUiState();
        }
        
        /// <summary>
        /// Picks the sign-in entrance icon from the change-icon config list, whose ids are login
        /// days. Nothing changes when the list is empty or the login day is past the last id.
        /// Otherwise the first entry whose day is unsigned, and whose previous entry's day is
        /// signed (or that has no previous entry), supplies the replacement sprite. Example: ids
        /// {3, 7} with day 3 signed and day 7 not give index 1. With no match, the default icon is
        /// restored.
        /// </summary>
        private void TryReplaceSignInIcon()
        {
            List<DYSignInCfgItem> changeIconDatas = Global.gApp.gSystemMgr.gSignInMgr.GetChangeIconDatas();
            int iconCount = changeIconDatas.Count;
            if (iconCount <= 0) return;
            DYSignInMgr signInMgr = Global.gApp.gSystemMgr.gSignInMgr;
            if (signInMgr.GetLoginDay() > changeIconDatas[iconCount - 1].id)
            {
                return;
            }
            int changeId = -1;
            for (int i = 0; i < iconCount; i++)
            {
                int curDayIndex = changeIconDatas[i].id;
                bool showIndex = false;
                if (i == 0)
                {
                    if (!signInMgr.CurDayHasSignIn(curDayIndex))
                    {
                        showIndex = true;
                    }
                }
                else
                {
                    int preDayIndex = changeIconDatas[i - 1].id;
                    if (signInMgr.CurDayHasSignIn(preDayIndex) && !signInMgr.CurDayHasSignIn(curDayIndex))
                    {
                        showIndex = true;
                    }
                }

                if (showIndex)
                {
                    changeId = i;
                    break;
                }
            }

            if (changeId > -1)
            {
                this.m_img_signIcon.SetActive(false);
                this.m_img_signIconReplace.SetActive(true);
                this.m_img_signIconReplace.SetSprite(LoadSprite(changeIconDatas[changeId].entrance));
            }
            else
            {
                this.m_img_signIcon.SetActive(true);
                this.m_img_signIconReplace.SetActive(false);
            }
        }
        /// <summary>
        /// A bought trigger gift pack refreshes the whole screen; the product id is not needed for
        /// that.
        /// </summary>
        private void OnBuyTriggerGiftPackProductSucess(int id)
        {
            this.FreshUi();
        }

        
        /// <summary>
        /// Registers or unregisters every handler based on isReg, so one list serves both
        /// directions and the two stay matched. Most messages lead to FreshUi; typed messages pass
        /// their payload to handlers with matching parameters.
        /// </summary>
        protected override void OnRegEvent(bool isReg)
        {
            base.OnRegEvent(isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ChallengeChange, this.OnChallengeUpdate, isReg);
            //监听英雄武器改变
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.EquipWeaponChanged, this.OnEquipWeaponChanged, isReg);

            //通关主线关卡消息
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.PassedMainPass, this.OnPassedMainPass, isReg);
            //通关主线关卡,保底领取等刷新主UI
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.FreshMainUi, this.FreshUi, isReg);
            //日常任务状态改变
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.QuestStateChange, this.FreshUi, isReg);
            //检测关卡有没有奖励可领
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CheckPassRewardRed, this.FreshUi, isReg);
            //刷新MainUiSignRedTips红点
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.SigninRedFresh, this.FreshSigninRed, isReg);
            //刷新MailRedTips红点
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.MailRedTipesFresh, this.FreshMailRed, isReg);
            //刷新BagRedTips红点
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.BagRedTipesFresh, this.FreshBagRed, isReg);
            //七日任务刷新监听
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.SevenDayQuestsStateChange, this.FreshUi, isReg);
            //每日特惠礼包刷新监听
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.DailyPackStateChange, this.FreshUi, isReg);
            //武器预约刷新
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.WeaponPayState, this.FreshUi, isReg);
            //检测抽奖活动状态
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CheckLotteryOver, this.CheckLotteryEventRed, isReg);
			// Parachute state changes refresh the screen, including the airdrop area.
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ParachuteState, this.FreshUi, isReg);
            //双周卡检测有没有未领取的双周奖励刷新显示
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CheckBiweeklyTokenRewardRed, this.OnCheckBiweeklyTokenRewardRed, isReg);
            //双周卡数据重置
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.BiweeklyTokenDataReset, this.OnBiweeklyTokenDataReset, isReg);

            //神将
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.HeroDataChange, this.UpdateHeroInfoUi, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.HeroDrawRedState, this.UpdateHeroDrawRed, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.HeroDrawOver, this.CheckHeroDrawOver, isReg);
            
            //体力改变刷新体力不足红圈
            Global.gApp.gMsgDispatcher.RegEvent<int,double>(MsgIds.EnergyChanged, this.UpDateEnergyNum, isReg);

            // 钻石存钱罐
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.PiggyBankChargeValueChange,
                this.OnPiggyBankChargeValueChange, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.PiggyBankStateChange, this.OnPiggyBankStateChange, isReg);

            // 钻石礼包带有子活动刷新图标
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.ActivityPurchaseBuySuccess, this.UpdateZhiGouRed, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ActivityQuest, this.UpdateActiveQuestRed, isReg);
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ActivityFlyChess, this.UpdateActiveFlyChessRed, isReg);
            
            // 系统活动开启结束刷新
            Global.gApp.gMsgDispatcher.RegEvent<List<int>>(MsgIds.ActivityOpen, this.OnActivityOpen, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.ActivityInActive, this.OnActivityInActive, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<List<int>>(MsgIds.ActivityClosed, this.OnActivityClosed, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyTriggerGiftPackProductSucess,
                this.OnBuyTriggerGiftPackProductSucess, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ProductActivitDataChange, this.UpdateRechargeWelfare, isReg);
        }
        #endregion

        /// <summary>
        /// One-time setup of the left column: checks lottery visibility, hooks the arrows and the
        /// upgrade gift, and lists nine left entries in display order. Only entries past the sixth
        /// visible one have their IsRedFun called, so the red functions on the first six visible
        /// entries are never asked.
        /// </summary>
        private void LeftRightUi()
        {
            this.InitLotteryEvent();

            this.m_LeftArrowOpen.SetOnClick(this.OnLeftArrowOpen);
            this.m_LeftArrowClose.SetOnClick(this.OnLeftArrowClose);
            this.m_FirstChargeUpgradeGift.SetOnClick(this.OnFirstChargeUpgradeGift);



            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_FirstChargeGift.rectTransform });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_FirstChargeUpgradeGift.rectTransform });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_BattlePass.rectTransform, IsRedFun = Global.gApp.gSystemMgr.gBattlePassMgr.IsShowRed });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_monthlycard.rectTransform, IsRedFun = Global.gApp.gSystemMgr.gMonthCardMgr.IsShowRed });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_dailyPack.rectTransform, IsRedFun = Global.gApp.gSystemMgr.gDailyPackMgr.HasRedTips });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_PiggyBank.rectTransform });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_WeaponPay.rectTransform });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_LotteryEvent.rectTransform, IsRedFun = Global.gApp.gSystemMgr.gLotteryDataMgr.CheckRed });
            m_LeftItemUis.Add(new LeftItemUi() { UiItem = this.m_HeroDraw.rectTransform, IsRedFun = this.CheckHeroDrawRed });
        }

        void UpdateLeftUi()
        {
            this.UpdateLotteryEvent();
        }

        #region 抽奖活动入口


        /// <summary>
        /// Shows the lottery entry only when it is unlocked, then lets CheckLotteryEventRed hide it
        /// if the lottery is over.
        /// </summary>
        void InitLotteryEvent()
        {
            m_LotteryEvent.gameObject.SetActive(DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.LotterDraw, false));
            this.CheckLotteryEventRed();
        }

        /// <summary>
        /// Uses activeInHierarchy, so when the entry or any parent is hidden the check is skipped
        /// and the entry is not re-shown here. The left column is re-laid out in every case.
        /// </summary>
        void CheckLotteryEventRed()
        {
            if (m_LotteryEvent.gameObject.activeInHierarchy)
            {
                m_LotteryEvent.gameObject.SetActive(!Global.gApp.gSystemMgr.gLotteryDataMgr.CheckOver());
                m_lotteryRed.gameObject.SetActive(Global.gApp.gSystemMgr.gLotteryDataMgr.CheckRed());
            }
            this.UpdeateLeftUiState();
        }
        /// <summary>
        /// Per-frame lottery countdown, skipped while the entry is not visible in the hierarchy.
        /// </summary>
        void UpdateLotteryEvent()
        {
            if (!m_LotteryEvent.gameObject.activeInHierarchy)
            {
                return;
            }

            string day = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(Global.gApp.gSystemMgr.gLotteryDataMgr.GetCD());
            m_txt_lotteryCD.text.text = day;
        }

        /// <summary>
        /// 开启抽奖活动
        /// </summary>
        private void OnBtnLotteryEventUI()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.LotteryEventUI);
        }

        /// <summary>
        /// 开启空投奖励
        /// </summary>
        private void OnBtnFallRewardsUI()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.FallRewardsUI);
        }
        #endregion

        #region 左侧icon

        /// <summary>
        /// Refreshes visibility of the left purchase entries. The first charge tip text is looked
        /// up only while a gift exists. It ends by re-laying out the column.
        /// </summary>
        public void FreshLeftUi()
        {
            bool hasChargeGiftPack = Global.gApp.gSystemMgr.gFirstChargeGiftMgr.CheckIsExistGift();
            m_FirstChargeGift.gameObject.SetActive(hasChargeGiftPack);

            if (hasChargeGiftPack)
            {
                DYFF_FirstChargeItem chargeItem =
                    Global.gApp.gGameData.FirstCharge.Get(Global.gApp.gSystemMgr.gFirstChargeGiftMgr.GetCurGiftId());
                m_FirstChargeGiftTip.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(chargeItem.mainName);
            }

            m_BattlePass.gameObject.SetActive(Global.gApp.gSystemMgr.gBattlePassMgr.SystemIsOpen());
            m_monthlycard.gameObject.SetActive(Global.gApp.gSystemMgr.gMonthCardMgr.SystemIsOpen());
            m_dailyPack.gameObject.SetActive(DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.DailyPack,false));
            bool show = Global.gApp.gSystemMgr.gWeaponPayMgr.CheckNoOver(TimeRefreshActiveTypeConstVal.BlasterWeaponPay);
            m_WeaponPay.gameObject.SetActive(show);
            UpdateFirstChargeUpgradeGift();
            UpdeateLeftUiState();
        }

        /// <summary>
        /// Lays out the left column. It counts entries whose object name contains 'm_' and that are
        /// active, and reads red state only from visible entries beyond the sixth, which fall
        /// outside the six slots the height covers. Six or fewer forces the column closed. Expanded
        /// sets offsetMax.x to 180, collapsed to 0. Height is min(count, 6) × (cellSize.y +
        /// spacing.y), plus two arrow heights above six entries or 20 otherwise: with cell 100,
        /// spacing 10 and 8 entries, 6 × 110 = 660 plus two arrow heights.
        /// </summary>
        private void UpdeateLeftUiState()
        {
            int nCount = 0;
            bool redState = false;
            for (int ii = 0; ii < m_LeftItemUis.Count; ++ii)
            {
                if (m_LeftItemUis[ii].UiItem.name.Contains("m_") && m_LeftItemUis[ii].UiItem.gameObject.activeSelf)
                {
                    nCount++;
                    if (nCount > 6 && m_LeftItemUis[ii].IsRedFun != null)
                    {
                        if (m_LeftItemUis[ii].IsRedFun())
                        {
                            redState = true;
                        }
                    }
                }
            }
            if (nCount <= 6)
            {
                m_IsLeftOpen = false;
            }
            if (m_IsLeftOpen)
            {
                m_LeftContent.rectTransform.offsetMax = new Vector2(180, m_LeftContent.rectTransform.offsetMax.y);
            }
            else
            {
                m_LeftContent.rectTransform.offsetMax = new Vector2(0, m_LeftContent.rectTransform.offsetMax.y);
            }
            int showTimeActivityCount = Math.Min(nCount, 6); // 左侧活动最大6个
            float timeActivityWidth = 0f; // 时间限制的活动
            GridLayoutGroup grid = m_LeftContent.gameObject.GetComponent<GridLayoutGroup>();
            timeActivityWidth = showTimeActivityCount * (grid.cellSize.y + grid.spacing.y);
            if (nCount > 6)
            {
                timeActivityWidth += m_LeftArrowOpen.rectTransform.sizeDelta.y * 2;
            }
            else
            {
                timeActivityWidth += 20;
            }
            m_LeftArrowOpenRed.SetActive(redState);
            m_LeftContent.rectTransform.sizeDelta = new Vector2(m_LeftContent.rectTransform.sizeDelta.x, timeActivityWidth);
            // The open arrow appears only when the column is collapsed with more than six entries;
            // the close arrow only while it is expanded.
            m_LeftArrowOpen.SetActive(!m_IsLeftOpen && nCount > 6);
            m_LeftArrowClose.SetActive(m_IsLeftOpen);
            UiTools.AdapterMask(m_LotteryEvent.rectTransform, m_LotteryEvent.gameObject);
        }

        private void OnLeftArrowOpen()
        {
            m_IsLeftOpen = true;
            this.UpdeateLeftUiState();
        }

        private void OnLeftArrowClose()
        {
            m_IsLeftOpen = false;
            this.UpdeateLeftUiState();
        }

        /// <summary>
        /// Lets the trigger gift manager open its first charge trigger gift panel, then refreshes
        /// the left column, whose upgrade gift entry depends on IsFirstChargeTriggerGiftData.
        /// </summary>
        void OnFirstChargeUpgradeGift()
        {
            Global.gApp.gSystemMgr.gTriggerGiftPackMgr.CheckOpenFirstChargeTriggerGiftUi();
            this.FreshLeftUi();
        }

        void UpdateFirstChargeUpgradeGift()
        {
            m_FirstChargeUpgradeGift.SetActive(Global.gApp.gSystemMgr.gTriggerGiftPackMgr.IsFirstChargeTriggerGiftData());
        }
        #endregion

        #region 关卡选择

        /// <summary>
        /// Shorthand for the pass manager, read through Global.gApp on each access.
        /// </summary>
        private DYPassMgr mPassMgr { get { return Global.gApp.gSystemMgr.gPassMgr; } }
        /// <summary>
        /// One-time setup of the pass area: hooks the arrow, reward, mask and start buttons, hides
        /// both arrow red dots, draws the energy cost and selects the latest playable pass.
        /// </summary>
        void InitPassInfoUi()
        {
            m_btn_leftClick.button.onClick.AddListener(this.OnClickPrePassInfo);
            m_btn_rightClick.button.onClick.AddListener(this.OnClickNextPassInfo);
            m_btn_passRewards.button.onClick.AddListener(this.OnClickPassRewardsBtn);
            m_btn_touchMask.button.onClick.AddListener(this.OnBtnTouchMask);

            m_StargGame.button.onClick.AddListener(this.StartGame);

            m_img_redLeft.gameObject.SetActive(false);
            m_img_redRight.gameObject.SetActive(false);

            this.UpDateEnergyNum(0,0);

            this.UpdateToLatestPassInfoUi();
        }

        /// <summary>
        /// Also the EnergyChanged handler. It formats the main pass entry cost into tip 1067 and
        /// uses DYColorUtil.Common when HasReducePhysicalPower returns true for that cost, red
        /// otherwise.
        /// </summary>
        void UpDateEnergyNum(int itemId,double curValue)
		{
            this.m_txt_energyNum.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterMainPassPhysicalPower));

            if (Global.gApp.gSystemMgr.gPhysicalPowerMgr.HasReducePhysicalPower(Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterMainPassPhysicalPower))
            {
                m_txt_energyNum.SetTextColor(DYColorUtil.Common);
            }
            else
            {
                m_txt_energyNum.SetTextColor(DYColorUtil.RedColor);
            }
        }

        private void UpdateToLatestPassInfoUi()
        {
            this.UpdatePassInfoUi(Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId());
        }

        /// <summary>
        /// Central redraw for a selected pass; ids below FirstPass are ignored. It sets the
        /// selection, background and effect, name, arrow and lock states, and the best time (tip
        /// 3019 with mm:ss, or 0 when there is no record). It then rebuilds the reward boxes and
        /// the hard badge. Reward clicks, panel closes and the pass arrows all come back through
        /// here.
        /// </summary>
        void UpdatePassInfoUi(int nextPassId)
        {
            if (nextPassId < DYPassMgr.FirstPass)
            {
                return;
            }
            this.m_CurSelectPassId = nextPassId;

            int passId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();
            // Marked when the selection is below main pass id + 1, that is, at or below the main
            // pass id.
            m_img_passMark.gameObject.SetActive(m_CurSelectPassId < Global.gApp.gSystemMgr.gPassMgr.GetMainPassId() + 1);

            // 先无条件更新这两个东西，避免预览的时候快速刷关引用动态顺序问题
            DYPassItem passItem = Global.gApp.gGameData.PassDataN.Get(m_CurSelectPassId);
            m_Bg.image.sprite = LoadSprite(passItem.mainUIbg);
            if (m_BgEffect != null)
            {
                GameObject.Destroy(m_BgEffect);
                m_BgEffect = null;
            }
            if (passItem.mainUIeffect != string.Empty)
            {
                m_BgEffect = UiTools.GetEffect(passItem.mainUIeffect, m_Bg.rectTransform, 1, Vector3.zero);
            }

            m_passName.SetText(ViewHelper.GetPassName(passItem));
            DYPassItemDTO passItemDTO = Global.gApp.gSystemMgr.gPassMgr.GetPassItemDTO(m_CurSelectPassId);

            this.UpdatePreNextPassBtnActive(m_CurSelectPassId);

            // Locked when the next usable pass is below the selection, for example next usable 12
            // with selection 13.
            m_img_passLock.gameObject.SetActive(passId < m_CurSelectPassId);

            if (passItemDTO == null)
            {
                m_timeRecord.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3019),
                    EZMath.FormateTimeMMSS(0));
            }
            else
            {
                m_timeRecord.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3019),
                    EZMath.FormateTimeMMSS(passItemDTO.PlayTime));
            }

            UpdatePassResards(m_CurSelectPassId);
            
            // Returns every current box to the pool before new ones are built; BeforeCache runs on
            // each one first.
            foreach (var item in rewardsBoxList)
            {
                item.BeforeCache();
                m_btn_rewardsBox.CacheInstance(item);
            }
            rewardsBoxList.Clear();

            // The template itself stays hidden; only pooled copies are shown.
            m_btn_rewardsBox.gameObject.SetActive(false);
            // timeRewards holds pairs read as [ii*2] and [ii*2+1] for box ii, so a length of 6
            // gives 3 boxes. Integer division drops the last element of an odd-length array.
            int count = passItem.timeRewards.Length / 2;

            // Boxes are created from the last index down, and GetInstance inserts each one right
            // after the template. The last one created, index 0, therefore ends up first among the
            // siblings.
            for (int ii = count - 1; ii >= 0; ii--)
            {
                NMainUi_btn_rewardsBox box = m_btn_rewardsBox.GetInstance();
                this.rewardsBoxList.Add(box);
                box.InitOnce(this, this.OnClickRewardItemBtn);
                box.gameObject.SetActive(true);

                // Without a record, the play time passed in is 0.
                if (passItemDTO != null)
                {
                    box.UpdateRewardsState(m_CurSelectPassId, ii, passItemDTO.PlayTime, passItem.timeRewards[ii * 2],
                        passItem.timeRewards[ii * 2 + 1]);
                }
                else
                {
                    box.UpdateRewardsState(m_CurSelectPassId, ii, 0, passItem.timeRewards[ii * 2],
                        passItem.timeRewards[ii * 2 + 1]);
                }

                box.UpdateBoxInfo(true);

                // The box for the highest index hides its yuanNode.
                if (ii == count - 1)
                {
                    box.yuanNode.gameObject.SetActive(false);
                }
            }

            m_Content.rectTransform.offsetMin = contentOffsetMin;
            // The rewards button's red dot comes from HaveRedTips(0, 0), not from the selected
            // pass.
            bool state = Global.gApp.gSystemMgr.gPassRewardsMgr.HaveRedTips(0,0);
            m_img_prRP.gameObject.SetActive(state);
            // Hard passes show the badge, grayed by the same test that shows img_passLock.
            if (passItem.IsHard > 0)
			{
				this.m_img_hardpass.SetActive(true);
				this.m_img_hardpass.image.SetGray(passId < m_CurSelectPassId);
			}
            else
            {
				this.m_img_hardpass.SetActive(false);
			}
		}

        /// <summary>
        /// The left arrow needs passId above FirstPass, the right arrow needs a record for passId +
        /// 1, and the gray overlay shows from one past the next usable pass onward. With next
        /// usable 12, selection 13 shows the overlay and selection 12 does not.
        /// </summary>
        void UpdatePreNextPassBtnActive(int passId)
        {
            int curFightPassId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();
            DYPassItem passItem = Global.gApp.gGameData.PassDataN.Get(passId);
            DYPassItem nextItem = Global.gApp.gGameData.PassDataN.Get(passId + 1);

            m_btn_leftClick.gameObject.SetActive(passId > DYPassMgr.FirstPass);
            m_btn_rightGray.gameObject.SetActive(passId >= curFightPassId + 1);
            m_btn_rightClick.gameObject.SetActive(nextItem != null);
        }

        /// <summary>
        /// Moves to the record's nextID unless the selection is already one or more past the next
        /// usable pass. Example: with next usable 12, selection 12 moves on and selection 13 stays.
        /// </summary>
        void OnClickNextPassInfo()
        {
            int curFightPassId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();

            DYPassItem passItem = Global.gApp.gGameData.PassDataN.Get(m_CurSelectPassId);
            if (m_CurSelectPassId >= curFightPassId + 1)
                return;
            this.UpdatePassInfoUi(passItem.nextID);
        }

        /// <summary>
        /// Opens the full pass rewards panel and redraws the current pass when it closes.
        /// </summary>
        void OnClickPassRewardsBtn()
        {
            PassRewardsUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.PassRewardsUI) as PassRewardsUI;
            ui.SetCloseCallback(this.PassRewardsUICloaseCallBack);
        }

        /// <summary>
        /// Box click: asks the rewards manager to grant rewards for the selected pass and box
        /// index. If items are granted, the item panel opens with tip 2006 and the pass redraws at
        /// once. An empty result opens the full rewards panel instead, which redraws the pass when
        /// it closes.
        /// </summary>
        void OnClickRewardItemBtn(int index)
        {
            List<DYItemDTO> lst = Global.gApp.gSystemMgr.gPassRewardsMgr.ReceiveRewardVB(m_CurSelectPassId, index);
            if (lst.Count > 0)
            {
                CommonGetItemUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                ui.ShowReward(lst, null, 2006);
                this.PassRewardsUICloaseCallBack();
            }
            else
            {
                PassRewardsUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.PassRewardsUI) as PassRewardsUI;
                ui.SetCloseCallback(this.PassRewardsUICloaseCallBack);
            }
        }

        void PassRewardsUICloaseCallBack()
        {
            this.UpdatePassInfoUi(m_CurSelectPassId);
        }

        /// <summary>
        /// Decrements the field before the redraw. The left arrow is shown only above FirstPass, so
        /// a click leaves the id at FirstPass or higher.
        /// </summary>
        void OnClickPrePassInfo()
        {
            this.UpdatePassInfoUi(--this.m_CurSelectPassId);
        }

        public void TouchMaskOpen()
        {
            this.m_btn_touchMask.gameObject.SetActive(true);
        }

        public void TouchMaskClose()
        {
            this.m_btn_touchMask.gameObject.SetActive(false);
        }
        /// <summary>
        /// Closes each box's reward popup, then hides the mask.
        /// </summary>
        void OnBtnTouchMask()
        {
            for (int i = 0; i < this.rewardsBoxList.Count; i++)
            {
                this.rewardsBoxList[i].CloseRewardBG();
            }
            this.TouchMaskClose();
        }

        //开始游戏
        public void StartGame()
        {
            // Clears the WeaponUp guide that TryAddGuid placed on this button, then starts the
            // selected pass with the main pass energy cost. The resume path in TryContinueBattle
            // passes 0 instead.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponUp, (int)DYWeaponUpGuid.WeaponUp);

            int nEnterCostEnergy = Global.gApp.gSystemMgr.gPhysicalPowerMgr.EnterMainPassPhysicalPower;

            Global.gApp.gSystemMgr.gPassMgr.StarBattle(m_CurSelectPassId, nEnterCostEnergy);
        }

        public int GetCurSelectPassId()
        {
            return m_CurSelectPassId;
        }

        /// <summary>
        /// Step in the entry chain. It hides the flying icon. If the current pass unlocks a weapon,
        /// it refreshes the preview, including a just-unlocked weapon, and plays the flight, which
        /// calls cb when done. Otherwise it refreshes the preview and calls cb at once.
        /// </summary>
        public void CheckPreWeaponUnlock(Action cb)
        {
            PreWeaponAni.gameObject.SetActive(false);
            int unlockWeaponId = Global.gApp.gSystemMgr.gWeaponMgr.GetCurPassUnlockWeaponId();

            if (unlockWeaponId > 0)
            {
                this.FreshPreWeaponUnlock(true);
                PlayPreWeaponAcquireAni(unlockWeaponId, cb);
            }
            else
            {
                FreshPreWeaponUnlock(false);
                cb?.Invoke();
            }
        }

        /// <summary>
        /// Finds the first weapon, in GetPassUnlockWeapons(true) order, whose unlock pass
        /// (unlock[1] through EZMath.IDFloatToInt) is ahead of the main pass index, or equal to it
        /// when isShowJustUnlock is true. It shows that weapon when the gap is within the weapon's
        /// difference. Example: main index 10, unlock pass 13 and difference 5 give a gap of 3 and
        /// tip 1165 formatted with 3. If no weapon qualifies, isShow stays false and the preview is
        /// hidden.
        /// </summary>
        public void FreshPreWeaponUnlock(bool isShowJustUnlock)
        {
            var passUnlockWeapons = Global.gApp.gSystemMgr.gWeaponMgr.GetPassUnlockWeapons(true);
            if (passUnlockWeapons.Count <= 0)
            {
                ShowPreWeaponUnlockUI(false);
                return;
            }

            int curMainPassId = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            int minDiff = 0;
            bool isShow = false;

            DYWeaponCfgItem preWeapon = passUnlockWeapons[0];
            foreach (var unlockWeapon in passUnlockWeapons)
            {
                int unlockPassId = EZMath.IDFloatToInt(unlockWeapon.unlock[1]);
                if (isShowJustUnlock ? unlockPassId >= curMainPassId : unlockPassId > curMainPassId)
                {
                    preWeapon = unlockWeapon;
                    minDiff = unlockPassId - curMainPassId;
                    isShow = minDiff <= unlockWeapon.difference;
                    break;
                }
            }
            Global.Log($"显示武器解锁预览 = {isShow.ToString()} , 距离最小解锁关卡差 = {minDiff}");
            ShowPreWeaponUnlockUI(isShow, preWeapon, minDiff);
        }
        /// <summary>
        /// Icon and text change only when the preview is shown with a weapon; hiding it leaves the
        /// old contents in place.
        /// </summary>
        public void ShowPreWeaponUnlockUI(bool isShow, DYWeaponCfgItem weaponData = null, int minDiff = 0 )
        {
            PreWeaponUnlock.gameObject.SetActive(isShow);
            if (isShow && weaponData != null)
            {
                PreWeaponIcon.image.sprite = LoadSprite(weaponData.icon);
                PreWeaponText.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1165), minDiff);
            }
        }

        /// <summary>
        /// Plays the preview's 'm_PreWeaponUnlock_1' animation. When CommonUI is open, it flies the
        /// weapon icon to the shop menu position over 1 second with DOTween's InBack ease; on
        /// completion it shows the shop unlock mark, hides the icon, refreshes the preview without
        /// the just-unlocked weapon and calls cb. Without CommonUI it skips the flight and calls cb
        /// at once.
        /// </summary>
        public void PlayPreWeaponAcquireAni(int curPassUnlockWeaponId,Action cb)
        {
            PreWeaponUnlock.gameObject.GetComponent<Animator>().Play("m_PreWeaponUnlock_1");
            
            CommonUI ui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (ui!= null)
            {
                DYWeaponCfgItem weapon = Global.gApp.gGameData.WeaponData.Get(curPassUnlockWeaponId);
                PreWeaponAniIcon.image.sprite = LoadSprite(weapon.icon);
                PreWeaponAni.gameObject.SetActive(true);
                Vector3 target = ui.GetMenuItemPos(CommonMenuEnum.Shop);
                float duringTime = 1.0f;
                PreWeaponAniIcon.rectTransform.DOMove(target, duringTime).SetEase(Ease.InBack).OnComplete(() =>
                {
                    // CommonUI is looked up again on completion because it may have closed during
                    // the flight.
                    CommonUI comUi = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
                    if (comUi != null)
                    {
                        comUi.ShowOnlock(CommonMenuEnum.Shop);
                    }
                    PreWeaponAni.gameObject.SetActive(false);
                    FreshPreWeaponUnlock(false);
                    cb?.Invoke();
                });
            }
            else
            {
                FreshPreWeaponUnlock(false);
                cb?.Invoke();
            }
        }
        #endregion
        #region 塔防模式入口
        /// <summary>
        /// Caches the tower PVP season manager, hooks its button and calls the manager's
        /// FirstLogin.
        /// </summary>
        public void InitPvpUi()
        {
            m_PvpSeasonMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            m_Btn_tdPvp.SetOnClick(OnBtnPvp);
            m_PvpSeasonMgr.FirstLogin();
		}

		/// <summary>
		/// SystemIsOpen(true) guards the click; FreshPvpUi uses the false form for display.
		/// </summary>
		void OnBtnPvp()
		{
            if (!m_PvpSeasonMgr.SystemIsOpen(true))
            {
                return;
            }
			m_PvpSeasonMgr.OpenTowerPvpUi();
		}

		/// <summary>
		/// The lock label and the normal label are exclusive by SystemIsOpen(false). The challenge
		/// image is grayed separately by the TowerPvp unlock check, so the two tests can disagree.
		/// </summary>
		void FreshPvpUi()
		{
            m_tdPvpLock.SetActive(!m_PvpSeasonMgr.SystemIsOpen(false));
            m_tdPvpTxt.SetActive(m_PvpSeasonMgr.SystemIsOpen(false));
			m_tdPvpRed.SetActive(m_PvpSeasonMgr.IsRed());

			bool state = DYUnlockSystemUtils.IsUnlockSystem((int)DYUnlockSystemUtils.TowerPvp, false);
			tdPvpChallenge.image.SetGray(!state);
			m_tdPvpLock.SetText(DYUnlockSystemUtils.UnlockSystemTips((int)DYUnlockSystemUtils.TowerPvp));
		}
        #endregion
        #region 主界面活动
        /// <summary>
        /// One-time setup of the right column: caches managers, resets the seven-day state so the
        /// first frame refreshes, hooks buttons and draws each entry once.
        /// </summary>
        void InitRightUi()
        {
            m_ActivityMgr = Global.gApp.gSystemMgr.gActivityMgr;
            m_SevenQuestMgr = Global.gApp.gSystemMgr.gSevenQuestMgr;
            m_ActivityPurchaseMgr = Global.gApp.gSystemMgr.gActivityPurchaseMgr;
            m_IsSevenQuestsEnd = false;
            m_IsSevenQuestsChangeEndTips = false;
            m_SevenQuestsLastUpdateTime = 0f;

            m_time7Node.gameObject.SetActive(false);

            m_Buchang.button.onClick.AddListener(OnBuChangBtn);
            m_RechargeWelfare.SetOnClick(OnRechargeWelfare);
            Zhigou.SetOnClick(OnClickZhiGou);

            UpdateSevenQuests();
            UpdateBuChangContent();
			UpdatePurchase();
			UpdateActiveQuest();
			UpdateActiveFlyChess();
            UpdateActiveTurntable();
			UpdateRechargeWelfare();
		}

        /// <summary>
        /// Per-frame right column refresh: the seven-day countdown, the direct purchase countdown
        /// and activity entry visibility.
        /// </summary>
        void UpdateRightUi()
        {
            UpdateSevenQuests();
            UpdateZhiGouTime();
            UpdateActiveTurntable();
            UpdateActiveFlyChess();
            UpdateActiveQuest();
        }

        //补偿
        public void UpdateBuChangContent()
        {
            // The compensation entry is always hidden.
            m_Buchang.gameObject.SetActive(false);
		}

        /// <summary>
        /// Same counting rule as UpdateLeftContent, applied to the right column.
        /// </summary>
        public void UpdateRightContent()
        {
			int nCount = 0;
			for (int ii = 0; ii < m_RightContent.rectTransform.childCount; ++ii)
			{
				Transform tsf = m_RightContent.rectTransform.GetChild(ii);
				if (tsf.gameObject.name != "Top" && tsf.gameObject.name != "Down")
				{
					if (tsf.gameObject.activeSelf)
					{
						nCount++;
					}
				}
			}
			m_RightContent.gameObject.SetActive(nCount > 0);
		}

        /// <summary>
        /// Runs in three phases keyed on ActivityEndTime and ActivityEndShowTime. Before the end,
        /// the label shows the remaining time; with more than a day left the next refresh waits
        /// GetClockMills(now) minus now plus 1, otherwise 1. Between the end and the end show time,
        /// the end tip and time7 node are set once and the remaining show time refreshes with a
        /// delay of 1. After that, or once SystemIsEnd returns true, both nodes hide and
        /// m_IsSevenQuestsEnd latches.
        /// </summary>
        private void UpdateSevenQuests()
        {
            if (m_IsSevenQuestsEnd)
            {
                return;
            }
            if (Global.gApp.gSystemMgr.gSevenQuestMgr.SystemIsEnd())
            {
				m_time7Node.gameObject.SetActive(false);
                m_SevenDay.gameObject.SetActive(false);
                m_IsSevenQuestsEnd = true;
                return;
            }
            m_SevenQuestsLastUpdateTime -= Time.deltaTime;
            if (m_SevenQuestsLastUpdateTime <= 0f)
            {
                double curTime = DateTimeUtil.GetMills(System.DateTime.Now);

                if (curTime < m_SevenQuestMgr.ActivityEndTime)
                {
                    m_SevenDayTime.text.text = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(m_SevenQuestMgr.ActivityEndTime - curTime);
                    // Remaining time divided by DateTimeUtil.Day_Mills above 1 means more than a
                    // day is left.
                    if ((m_SevenQuestMgr.ActivityEndTime - curTime) / DateTimeUtil.Day_Mills > 1)
                    {
                        m_SevenQuestsLastUpdateTime = (float)(DateTimeUtil.GetClockMills(System.DateTime.Now) - curTime + 1);
                    }
                    else
                    {
                        m_SevenQuestsLastUpdateTime = 1;
                    }
                }
                else if (curTime < m_SevenQuestMgr.ActivityEndShowTime)
                {
                    if (!m_IsSevenQuestsChangeEndTips)
                    {
                        m_IsSevenQuestsChangeEndTips = true;
						m_SevenDayTime.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(8009);
						m_time7Node.gameObject.SetActive(true);
                    }
                    m_time7Nodeleft.text.text = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(m_SevenQuestMgr.ActivityEndShowTime - curTime,8010);
                    m_SevenQuestsLastUpdateTime = 1;
                }
                else
                {
                    this.m_time7Node.gameObject.SetActive(false);
                    m_SevenDay.gameObject.SetActive(false);
                    m_IsSevenQuestsEnd = true;
                }
            }
        }

		private void OnBuChangBtn()
		{

		}

		void OnRechargeWelfare()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.RechargeWelfareUI);
		}

        /// <summary>
        /// Shows the direct purchase entry when a current purchase activity exists, sets its icon
        /// from the activity config when the icon name is not empty, and refreshes its red dot;
        /// hides the entry otherwise. Runs at init and on ActivityClosed.
        /// </summary>
        void UpdatePurchase()
		{
            if (m_ActivityPurchaseMgr.GetCurPurchaseActID(out int actId))
			{
				Zhigou.SetActive(true);

				string iconName = m_ActivityMgr.GetEntranceIconByActID(actId);
				if (!iconName.Equals(string.Empty))
				{
					img_ZhigouIcon.SetSprite(LoadSprite(iconName));
				}
				UpdateZhiGouRed(0);
			}
			else
			{
				Zhigou.SetActive(false);
			}
		}

        void OnClickZhiGou()
		{
			Global.gApp.gUiMgr.OpenUI(DYUICfg.PurchaseGiftUI);
		}

        /// <summary>
        /// Red dot taken from the purchase manager's overall IsShowRed; also the
        /// ActivityPurchaseBuySuccess handler.
        /// </summary>
        private void UpdateZhiGouRed(int purID)
		{
            this.m_img_zhigouRP.SetActive(m_ActivityPurchaseMgr.IsShowRed());
		}
        /// <summary>
        /// Per-frame countdown text for the current purchase activity.
        /// </summary>
        private void UpdateZhiGouTime()
        {
			ZhigouTime.SetText(m_ActivityPurchaseMgr.GetCurPurchaseActCountDown());
		}

		/// <summary>
		/// Shows the quest entry when the activity quest or the exchange item is open and the
		/// activity manager lets item.id's entrance appear in this UI (GetName()); the &amp;&amp;
		/// applies to the result of the ||. Also refreshes the fly chess red dot.
		/// </summary>
		private void UpdateActiveQuest()
		{
            if ((Global.gApp.gSystemMgr.gActivityQuestMgr.CheckOpen(out DYEvent_EventListItem item) || Global.gApp.gSystemMgr.gActivityExchangeItemMgr.CheckOpen()) && m_ActivityMgr.WhetherActivitEntranceInUIShow(item.id, GetName()))
            {
                string iconName = m_ActivityMgr.GetEntranceIconByActID(item.id);
				if (!iconName.Equals(string.Empty))
                {
					m_ActiveQuestIcon.SetSprite(LoadSprite(iconName));
				}
				m_ActiveQuest.SetActive(true);
				UpdateActiveQuestRed();
			}
			else
			{
				m_ActiveQuest.SetActive(false);
			}
            this.UpdateActiveFlyChessRed();
		}

		/// <summary>
		/// The quest red dot combines quest and exchange item red state. It then refreshes the fly
		/// chess entry and the turntable red dot, both of which include the quest manager's red
		/// state.
		/// </summary>
		private void UpdateActiveQuestRed()
        {
			this.m_img_ActiveQuestRP.SetActive(Global.gApp.gSystemMgr.gActivityQuestMgr.IsRed() || Global.gApp.gSystemMgr.gActivityExchangeItemMgr.IsRed());
            this.UpdateActiveFlyChess();
            this.UpdateActiveTurntableRed();
        }

        /// <summary>
        /// Shows the fly chess entry, with its configured icon, when it is open and its entrance
        /// may appear in this UI; hidden otherwise.
        /// </summary>
        private void UpdateActiveFlyChess()
        {
            if (Global.gApp.gSystemMgr.gFlyingChessMgr.CheckOpen(out DYEvent_EventListItem item) && m_ActivityMgr.WhetherActivitEntranceInUIShow(item.id, GetName()))
            {
                string iconName = m_ActivityMgr.GetEntranceIconByActID(item.id);
                if (!iconName.Equals(string.Empty))
                {
                    m_FlyingChessIcon.SetSprite(LoadSprite(iconName));
                }
                m_FlyingChess.SetActive(true);
                UpdateActiveFlyChessRed();
            }
            else
            {
                m_FlyingChess.SetActive(false);
            }
        }

        /// <summary>
        /// The fly chess red dot also lights when the quest manager is red.
        /// </summary>
        private void UpdateActiveFlyChessRed()
        {
            this.m_img_FlyingChessRP.SetActive(Global.gApp.gSystemMgr.gActivityQuestMgr.IsRed() || Global.gApp.gSystemMgr.gFlyingChessMgr.IsRed());
        }

        /// <summary>
        /// Same entrance rule as fly chess, applied to the turntable.
        /// </summary>
        private void UpdateActiveTurntable()
        {
            if (Global.gApp.gSystemMgr.gTurntableMgr.CheckOpen(out DYEvent_EventListItem item) && m_ActivityMgr.WhetherActivitEntranceInUIShow(item.id, GetName()))
            {
                string iconName = m_ActivityMgr.GetEntranceIconByActID(item.id);
                if (!iconName.Equals(string.Empty))
                {
                    m_TurntableIcon.SetSprite(LoadSprite(iconName));
                }
                m_Turntable.SetActive(true);
                UpdateActiveTurntableRed();
            }
            else
            {
                m_Turntable.SetActive(false);
            }
        }
        /// <summary>
        /// The turntable red dot also lights when the quest manager is red.
        /// </summary>
        private void UpdateActiveTurntableRed()
        {
            this.m_img_TurntableRP.SetActive(Global.gApp.gSystemMgr.gActivityQuestMgr.IsRed() || Global.gApp.gSystemMgr.gTurntableMgr.IsRed());
        }

        /// <summary>
        /// Visible when cumulative or continuous recharge has an activity; red when either one is
        /// red. Also the ProductActivitDataChange handler.
        /// </summary>
        private void UpdateRechargeWelfare()
		{
            this.m_RechargeWelfare.SetActive(Global.gApp.gSystemMgr.gCumulativeRechargeMgr.IsHaveActivity() || Global.gApp.gSystemMgr.gContinuousRechargeMgr.IsHaveActivity());
            this.m_RechargeWelfareRP.SetActive(Global.gApp.gSystemMgr.gCumulativeRechargeMgr.IsRed() || Global.gApp.gSystemMgr.gContinuousRechargeMgr.IsRed());
        }

        /// <summary>
        /// When any activity opens, the quest, fly chess, turntable and recharge entries are all
        /// rechecked, whatever ids were opened.
        /// </summary>
        private void OnActivityOpen(List<int> actIDs)
        {
            UpdateActiveQuest();
            UpdateActiveFlyChess();
            UpdateActiveTurntable();
            UpdateRechargeWelfare();
        }

        private void OnActivityInActive(int actID)
        {
            
        }

        /// <summary>
        /// Like OnActivityOpen, plus UpdatePurchase, so a closed purchase activity hides the direct
        /// purchase entry.
        /// </summary>
        private void OnActivityClosed(List<int> actIDs)
        {
            UpdatePurchase();
            UpdateActiveQuest();
			UpdateActiveFlyChess();
			UpdateActiveTurntable();
            UpdateRechargeWelfare();
		}

		#endregion

        /// <summary>
        /// Inspector-bound pool for reward boxes. GetInstance hands out a recycled or new copy of
        /// the template placed next to it. CacheInstance deactivates a copy and queues it for
        /// reuse. mCachedList records each copy handed out, for CacheInstanceList and ReleaseList.
        /// </summary>
        [Serializable] public class RectTransform_NMainUi_btn_rewardsBox_Container
        {
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public NMainUi_btn_rewardsBox btn_rewardsBox { get { return m_btn_rewardsBox; } }
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private NMainUi_btn_rewardsBox m_btn_rewardsBox;
            private Queue<NMainUi_btn_rewardsBox> mCachedInstances;
            /// <summary>
            /// Dequeues until it finds a live instance; Equals(null) is used because a destroyed
            /// UnityEngine.Object compares equal to null. If none is found, it instantiates the
            /// template and calls InternalInit. The copy takes the template's parent and local
            /// transform and is placed right after the template, or last when ignoreSibling is
            /// true.
            /// </summary>
            public NMainUi_btn_rewardsBox GetInstance(bool ignoreSibling = false)
            {
                NMainUi_btn_rewardsBox m_Instance = null;
                if (mCachedInstances != null)
                {
                    while ((m_Instance == null || m_Instance.Equals(null)) && mCachedInstances.Count > 0) m_Instance = mCachedInstances.Dequeue();
                }
                if (m_Instance == null || m_Instance.Equals(null))
                {
                    m_Instance = UnityEngine.Object.Instantiate(this.m_btn_rewardsBox);
                    m_Instance.InternalInit();
                }

                Transform tmpl = this.m_btn_rewardsBox.transform;
                Transform trans = m_Instance.transform;
                trans.SetParent(tmpl.parent);
                trans.localPosition = tmpl.localPosition;
                trans.localRotation = tmpl.localRotation;
                trans.localScale = tmpl.localScale;
                if (!ignoreSibling) trans.SetSiblingIndex(tmpl.GetSiblingIndex() + 1);
                else trans.SetAsLastSibling();
                m_Instance.gameObject.SetActive(true);
                // Every handed-out instance is appended here, reused ones included.
                mCachedList.Add(m_Instance);
                return m_Instance;
            }

            /// <summary>
            /// Returns false for null or destroyed instances and for ones already queued; otherwise
            /// deactivates the instance, queues it and returns true.
            /// </summary>
            public bool CacheInstance(NMainUi_btn_rewardsBox instance)
            {
                if (instance == null || instance.Equals(null)) return false;
                if (mCachedInstances == null) mCachedInstances = new Queue<NMainUi_btn_rewardsBox>();
                if (mCachedInstances.Contains(instance)) return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            /// <summary>
            /// Hides the container's gameObject, caches every given instance and clears the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<NMainUi_btn_rewardsBox> instanceList)
            {
                gameObject.SetActive(false);
                foreach (NMainUi_btn_rewardsBox inst in instanceList)
                {
                    CacheInstance(inst);
                }
                instanceList.Clear();
            }
            /// <summary>
            /// Same as the overload above, applied to the tracked mCachedList.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (NMainUi_btn_rewardsBox inst in mCachedList)
                {
                    CacheInstance(inst);
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Calls InternalRelease and destroys each non-null tracked instance, then clears the
            /// list; OnReleaseList uses it.
            /// </summary>
            public void ReleaseList()
            {
                foreach (NMainUi_btn_rewardsBox inst in mCachedList)
                {
                    if (inst != null)
                    {
                        inst.InternalRelease();
                        GameObject.Destroy(inst.gameObject);
                    }
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Not serialized, so each deserialized container starts with its own empty list.
            /// </summary>
            [NonSerialized] public List<NMainUi_btn_rewardsBox> mCachedList = new List<NMainUi_btn_rewardsBox>();
        }
	}
}
