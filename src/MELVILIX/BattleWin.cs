/*
 * Shows the battle victory screen. Init grants the stage rewards, fills a pooled list of reward
 * item views, and shows the pass name, kill count and total damage. It also sets up the monthly
 * card and piggy bank panels. A private DYTimerMgr, ticked from Update, runs the delayed steps:
 * revealing the root node, starting the piggy bank counting tweens and refreshing the piggy bank
 * countdown. When the piggy bank gained diamonds this battle, an animation panel is shown first,
 * and closing is held back until it ends and the normal result view is revealed. A successful ad
 * grants the battle's gold once more, and closing quits the battle scene.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BattleWin : DYBaseUI
    {
        /// <summary>
        /// Id of the piggy bank countdown timer that runs UpdateBackCD; 0 means none is registered,
        /// which OnBankRelease relies on.
        /// </summary>
        int timerId;
        /// <summary>
        /// Id of the timer that starts PigAnim2; 0 means none is pending.
        /// </summary>
        int timerId2;

        float m_TimeForResult = 0f;

        const float RESULT_DELAY_TIME = 1.3f;
        /// <summary>
        /// Created in Init before any timer is added and advanced only from Update, so every timer
        /// id in this class belongs to it.
        /// </summary>
        public DYTimerMgr gTimerMgr;
        /// <summary>
        /// Id of the timer that runs DelayShow1; Release removes it if it is still set.
        /// </summary>
        int timerId3;

        /// <summary>
        /// Animator state name that IsPigAnimPlaying compares against on layer 0.
        /// </summary>
        string bankAnimName = "m_PiggyBankanim";

        [Serializable]
        public class RectTransform_BattleWin_RewardItems_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] BattleWin_RewardItems m_RewardItems;

            /// <summary>
            /// Created lazily by the first CacheInstance call, so GetInstance must handle it being
            /// null.
            /// </summary>
            Queue<BattleWin_RewardItems> mCachedInstances;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public BattleWin_RewardItems RewardItems { get { return m_RewardItems; } }

            /// <summary>
            /// Every instance returned by GetInstance, in the order handed out; OnWatchAd walks it
            /// to mark doubled gold, and CacheInstanceList() and ReleaseList empty it.
            /// </summary>
            public List<BattleWin_RewardItems> mCachedList = new List<BattleWin_RewardItems>();

            /// <summary>
            /// Reuses a queued clone when a live one is available, otherwise instantiates the
            /// template and calls InternalInit. It then places the clone under the template's
            /// parent with the template's local position, rotation and scale, activates it and
            /// records it in mCachedList.
            /// </summary>
            public BattleWin_RewardItems GetInstance(bool ignoreSibling = false)
            {
                BattleWin_RewardItems rewardItems = null;
                if (mCachedInstances != null)
                {
                    // Keeps dequeuing past entries whose Unity objects were destroyed while
                    // queued; if the queue runs dry the loop stops with a null or dead reference
                    // and the block below creates a fresh clone.
                    while (rewardItems == null || rewardItems.Equals(null))
                    {
                        if (mCachedInstances.Count <= 0)
                            break;
                        rewardItems = mCachedInstances.Dequeue();
                    }
                }
                // Only freshly instantiated clones get InternalInit; reused ones keep their
                // earlier initialisation.
                if (rewardItems == null || rewardItems.Equals(null))
                {
                    rewardItems = UnityEngine.Object.Instantiate(m_RewardItems);
                    rewardItems.InternalInit();
                }

                Transform rewardItemsTransform = m_RewardItems.transform;
                Transform itemsTransform = rewardItems.transform;
                itemsTransform.SetParent(rewardItemsTransform.parent);
                itemsTransform.localPosition = rewardItemsTransform.localPosition;
                itemsTransform.localRotation = rewardItemsTransform.localRotation;
                itemsTransform.localScale = rewardItemsTransform.localScale;
                // By default a clone goes right after the template, so repeated calls place each
                // newer clone before the older ones. With ignoreSibling the clone goes last, which
                // keeps clones in call order.
                if (!ignoreSibling)
                {
                    itemsTransform.SetSiblingIndex(rewardItemsTransform.GetSiblingIndex() + 1);
                }
                else
                {

                    itemsTransform.SetAsLastSibling();
                }

                rewardItems.gameObject.SetActive(true);
                mCachedList.Add(rewardItems);
                return rewardItems;
            }
            /// <summary>
            /// Returns false for a null or destroyed instance and for one already queued, so an
            /// instance is never pooled twice; the Contains check scans the whole queue.
            /// </summary>
            public bool CacheInstance(BattleWin_RewardItems instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;
                if (mCachedInstances == null)
                    mCachedInstances = new Queue<BattleWin_RewardItems>();
                if (mCachedInstances.Contains(instance))
                    return false;
                // Deactivated before queuing so pooled clones stay invisible until GetInstance
                // reactivates them.
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<BattleWin_RewardItems> instanceList)
            {
                // Hides the object referenced by m_GameObject before the instances are pooled.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Returns every handed-out clone to the pool and empties mCachedList, so the next
            /// GetInstance calls reuse them instead of instantiating.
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
            /// Calls InternalRelease on every handed-out clone and destroys its GameObject; clones
            /// already sitting in the pool queue are not touched here.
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
        /// <summary>
        /// Inspector-bound UI references; the matching read-only properties below expose them.
        /// </summary>
        [SerializeField] RectTransform_Container m_RootNode;
        [SerializeField] RectTransform_Text_Container m_passnme;
        [SerializeField] Transform_Container m_pigNode;
        [SerializeField] RectTransform_Container m_PiggyBankanim;
        [SerializeField] RectTransform_Image_Container m_icon;
        [SerializeField] RectTransform_Container m_animation;
        [SerializeField] RectTransform_Container m_getdiamond;
        [SerializeField] RectTransform_Text_Container m_resnum;
        [SerializeField] RectTransform_Container m_progress;
        [SerializeField] RectTransform_Image_Container m_progress_bg;
        [SerializeField] RectTransform_Image_Container m_LvProgress;
        [SerializeField] RectTransform_Text_Container m_percentage_text;
        [SerializeField] Transform_Container m_normalNode;
        [SerializeField] RectTransform_Text_Container m_atk;
        [SerializeField] RectTransform_Text_Container m_kill;
        [SerializeField] RectTransform_Container m_ScrollNode;
        [SerializeField] RectTransform_Container m_Content;
        [SerializeField] RectTransform_BattleWin_RewardItems_Container m_RewardItems;
        [SerializeField] RectTransform_Button_Image_Container m_Btn2;
        [SerializeField] RectTransform_Button_Image_Container m_Btn1;
        [SerializeField] RectTransform_Text_Container m_Btn2txt;
        [SerializeField] RectTransform_Image_Container m_CmIcon3;
        [SerializeField] RectTransform_Text_Container m_CmNum3;
        [SerializeField] Transform_Container m_Activity;
        [SerializeField] RectTransform_Button_Image_Container m_monthlycard;
        [SerializeField] RectTransform_Container m_monthlycardinactivated;
        [SerializeField] RectTransform_Text_Container m_monthlycardgoldreward;
        [SerializeField] RectTransform_Container m_monthlycardactivated;
        [SerializeField] RectTransform_Text_Container m_monthlycardaddition;
        [SerializeField] RectTransform_Button_Image_Container m_PiggyBank;
        [SerializeField] RectTransform_Image_Container m_full_icon;
        [SerializeField] RectTransform_Container m_time;
        [SerializeField] RectTransform_Image_Container m_count_down;
        [SerializeField] RectTransform_Text_Container m_hh_txt;
        [SerializeField] RectTransform_Text_Container m_Destxt;

        public RectTransform_Container RootNode { get { return m_RootNode; } }
        public RectTransform_Text_Container passnme { get { return m_passnme; } }
        public Transform_Container pigNode { get { return m_pigNode; } }
        public RectTransform_Container PiggyBankanim { get { return m_PiggyBankanim; } }
        public RectTransform_Image_Container icon { get { return m_icon; } }
        public RectTransform_Container animation { get { return m_animation; } }
        public RectTransform_Container getdiamond { get { return m_getdiamond; } }
        public RectTransform_Text_Container resnum { get { return m_resnum; } }
        public RectTransform_Container progress { get { return m_progress; } }
        public RectTransform_Image_Container progress_bg { get { return m_progress_bg; } }
        public RectTransform_Image_Container LvProgress { get { return m_LvProgress; } }
        public RectTransform_Text_Container percentage_text { get { return m_percentage_text; } }
        public Transform_Container normalNode { get { return m_normalNode; } }
        public RectTransform_Text_Container atk { get { return m_atk; } }
        public RectTransform_Text_Container kill { get { return m_kill; } }
        public RectTransform_Container ScrollNode { get { return m_ScrollNode; } }
        public RectTransform_Container Content { get { return m_Content; } }
        public RectTransform_BattleWin_RewardItems_Container RewardItems { get { return m_RewardItems; } }
        public RectTransform_Button_Image_Container Btn2 { get { return m_Btn2; } }
        public RectTransform_Button_Image_Container Btn1 { get { return m_Btn1; } }
        public RectTransform_Text_Container Btn2txt { get { return m_Btn2txt; } }
        public RectTransform_Image_Container CmIcon3 { get { return m_CmIcon3; } }
        public RectTransform_Text_Container CmNum3 { get { return m_CmNum3; } }
        public Transform_Container Activity { get { return m_Activity; } }
        public RectTransform_Button_Image_Container monthlycard { get { return m_monthlycard; } }
        public RectTransform_Container monthlycardinactivated { get { return m_monthlycardinactivated; } }
        public RectTransform_Text_Container monthlycardgoldreward { get { return m_monthlycardgoldreward; } }
        public RectTransform_Container monthlycardactivated { get { return m_monthlycardactivated; } }
        public RectTransform_Text_Container monthlycardaddition { get { return m_monthlycardaddition; } }
        public RectTransform_Button_Image_Container PiggyBank { get { return m_PiggyBank; } }
        public RectTransform_Image_Container full_icon { get { return m_full_icon; } }
        public RectTransform_Container time { get { return m_time; } }
        public RectTransform_Image_Container count_down { get { return m_count_down; } }
        public RectTransform_Text_Container hh_txt { get { return m_hh_txt; } }
        public RectTransform_Text_Container Destxt { get { return m_Destxt; } }

        private void InitPiggyBank()
        {
            PiggyBank.SetOnClick(OnClickBank);
        }
        /// <summary>
        /// When the bank is active and this battle changed the diamond count, it shows the
        /// animation panel and hides normalNode. It sets the counter to 0 and the storage text and
        /// fill to their start values, then schedules PigAnim2 3.5 s later. For example, a start
        /// storage of 40 with a maximum of 100 shows "40/100". In every other case it goes straight
        /// to ShowResultView.
        /// </summary>
        private void UpdatePigBank()
        {
            var bActive = Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive();
            if (bActive)
            {
                var info = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
                var result = bActive && info.GetDiamondChange() > 0;
                pigNode.gameObject.SetActive(result);
                if (result)
                {
                    PiggyBankanim.SetActive(true);
                    normalNode.gameObject.SetActive(false);
                    resnum.SetText(0);
                    var storeMax = info.GetStorageMax();
                    var nowStorage = info.GetStorage(true);

                    percentage_text.text.text = string.Format("{0}/{1}", nowStorage, storeMax);
                    var progress = info.GetStorageProgress(true);
                    LvProgress.image.fillAmount = progress;
                    // The delay leaves the panel showing its start values before the counting
                    // tweens in PigAnim2 begin.
                    timerId2 = gTimerMgr.AddTimer(3.5f, 1, PigAnim2);
                }
                else
                {
                    ShowResultView();
                }
                return;
            }
            ShowResultView();
        }

        /// <summary>
        /// Runs three 1.5 s tweens together: the diamond counter from 0 to GetDiamondChange(), the
        /// storage text from GetStorage(true) to GetStorage(false), and the progress fill between
        /// the matching GetStorageProgress values.
        /// </summary>
        private void PigAnim2(float f, bool b)
        {
            var info = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
            var animtime = 1.5f;

            // Declared as int, so the tween and the counter text step through whole numbers.
            var startDiamond = 0;
            DOTween.To(() => { return startDiamond; }, x => startDiamond = x, info.GetDiamondChange(), animtime)
          .OnUpdate(() =>
          {
              resnum.SetText(startDiamond);
          });

            var end = info.GetStorage(false);
            var start = info.GetStorage(true);
            var storeMax = info.GetStorageMax();
            DOTween.To(() => { return start; }, x => start = x, end, animtime)
            .OnUpdate(() =>
            {
                percentage_text.SetText(string.Format("{0}/{1}", start, storeMax));
            });

            var startf = info.GetStorageProgress(true);
            var endf = info.GetStorageProgress(false);
            // Resetting the fill first makes the tween always start from the start progress.
            LvProgress.image.fillAmount = startf;
            LvProgress.image.DOFillAmount(endf, animtime);
        }

        /// <summary>
        /// Returns true to swallow a close request, and only does so when the bank gained diamonds.
        /// While the bank animation state is still playing, the tap is ignored. Once it has ended
        /// but normalNode is still hidden, the tap reveals the result view instead of closing. A
        /// later tap then finds normalNode active, returns false and lets TouchClose proceed.
        /// </summary>
        bool LimitNext()
        {
            var pigMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
            if (pigMgr.IsActive() && pigMgr.GetBankInfo().GetDiamondChange() > 0)
            {
                if (IsPigAnimPlaying())
                {
                    return true;
                }
                if (!normalNode.gameObject.activeSelf)
                {
                    ShowResultView();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Needs an Animator on the PiggyBankanim object and checks only layer 0's current state.
        /// </summary>
        bool IsPigAnimPlaying()
        {
            return PiggyBankanim.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(bankAnimName);
        }
        /// <summary>
        /// Swaps the animation panel for the normal result view. The PiggyBank button is shown only
        /// when the bank is active, full and GetBuyEndTime() is positive, and only then is the
        /// countdown timer for UpdateBackCD started.
        /// </summary>
        void ShowResultView()
        {
            normalNode.gameObject.SetActive(true);
            PiggyBankanim.gameObject.SetActive(false);
            var bActive = Global.gApp.gSystemMgr.gPiggyBankMgr.IsActive();
            if (bActive)
            {
                var info = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo();
                icon.SetSprite(LoadSprite(info.GetIcon()), false);
                var isFull = info.IsFull();
                var result = bActive && isFull && info.GetBuyEndTime() > 0;
                PiggyBank.SetActive(result);
                if (result)
                {
                    full_icon.SetSprite(LoadSprite(info.GetIcon()), false);
                    timerId = gTimerMgr.AddTimer(1f, 1, UpdateBackCD);
                }
            }
            else
            {
                PiggyBank.SetActive(false);
            }
        }
        /// <summary>
        /// While the remaining time is positive it shows it as formatted text. Once the time
        /// reaches zero, ShowResultView runs again, and because GetBuyEndTime() is no longer
        /// positive it hides the button and starts no new timer. The countdown timer then removes
        /// itself.
        /// </summary>
        void UpdateBackCD(float f, bool b)
        {
            double cd = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();
            if (cd > 0)
            {
                hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(cd));
            }
            else
            {
                ShowResultView();
                gTimerMgr.ZMWave_RemoveTimer(timerId);
                timerId = 0;
            }
        }
        void OnClickBank()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.PiggyBankUI);
        }

        /// <summary>
        /// Cancels the pending PigAnim2 and countdown timers; an id of 0 means the timer was never
        /// added or has already been removed.
        /// </summary>
        void OnBankRelease()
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

        #region override
        /// <summary>
        /// The window is hidden and behind a touch mask until DelayShow1 runs from the 0.2 s timer.
        /// The gTimerMgr must exist before UpdatePigBank, which may add timers through
        /// ShowResultView or directly. Rewards are granted in AddItem as part of Init, not on
        /// close.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            gTimerMgr = new DYTimerMgr();
            m_RootNode.gameObject.SetActive(false);

            AddTouchMask();

            AddItem();
            UpdateMonthlycardUi();

            // Removing before adding keeps exactly one handler per button if Init runs again on
            // the same instance.
            m_Btn2.button.onClick.RemoveListener(OnOne);
            m_Btn2.button.onClick.AddListener(OnOne);
            m_Btn1.button.onClick.RemoveListener(OnAdDouble);
            m_Btn1.button.onClick.AddListener(OnAdDouble);
            m_monthlycard.button.onClick.RemoveListener(OnMonthlycard);
            m_monthlycard.button.onClick.AddListener(OnMonthlycard);
            InitPiggyBank();

            UpdateView();

            UpdatePigBank();

            Global.gApp.CurBattleScene.BattleEndStep2();
            timerId3 = gTimerMgr.AddTimer(0.2f, 1, DelayShow1);
            ChangeLanguage();
        }

        /// <summary>
        /// Subscribes UpdateMonthlycardUi to month card state messages; Release removes the
        /// subscription.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            RegisterListeners();
        }

        /// <summary>
        /// Cancels all three timers before the base release, then drops the message listener.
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
        /// Destroys the handed-out reward item clones through the container.
        /// </summary>
        protected override void OnReleaseList()
        {
            RewardItems.ReleaseList();
        }

        #endregion

        /// <summary>
        /// True when the bank is active and full; UpdateView combines it with HasMonthCard to
        /// decide whether the Activity panel is shown.
        /// </summary>
        private bool HasPigBank()
        {
            var pigBankMgr = Global.gApp.gSystemMgr.gPiggyBankMgr;
            return pigBankMgr.IsActive() && pigBankMgr.GetBankInfo().IsFull();
        }

        /// <summary>
        /// Uses the same pass type and unlock test as UpdateMonthlycardUi.
        /// </summary>
        private bool HasMonthCard()
        {
            // 1表示是闯关
            return Global.gApp.CurBattleScene.PassInfo.GetPassType() == 1 && DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard, false);
        }

        /// <summary>
        /// The countdown text is set here as well, so it is filled before the first UpdateBackCD
        /// tick.
        /// </summary>
        private void UpdateView()
        {
            var passInfo = Global.gApp.CurBattleScene.PassInfo;
            m_passnme.SetText(passInfo.GetPassName());
            m_kill.SetText(Global.gApp.CurBattleScene.WaveMgr.GetKilledMonsterCount());
            m_atk.SetText(UiTools.FormateMoney(Global.gApp.CurBattleScene.PassInfo.DamageTotal));
            m_Activity.SetActive(HasMonthCard() || HasPigBank());
            double cd = Global.gApp.gSystemMgr.gPiggyBankMgr.GetBankInfo().GetBuyEndTime();
            if (cd > 0)
            {
                hh_txt.SetText(Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(cd));
            }
        }

        /// <summary>
        /// OnWatchAd receives the ad outcome; no reward is given here.
        /// </summary>
        void OnAdDouble()
        {
            Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(OnWatchAd, gameObject, MELVILIX.SDK.DYAdClickType.game_win_double);
        }

        /// <summary>
        /// Ends the hidden state that Init set up by removing the touch mask and showing the root
        /// node.
        /// </summary>
        void DelayShow1(float f, bool b)
        {
            if (m_TimeForResult < RESULT_DELAY_TIME)
            {
                m_TimeForResult += Time.deltaTime;
            }
            RemoveTouchMask();
            RootNode.gameObject.SetActive(true);
        }

        /// <summary>
        /// Goes through TouchClose, so the piggy bank gate in LimitNext also applies to this
        /// button.
        /// </summary>
        void OnOne()
        {
            TouchClose();
        }

        void OnWatchAd(bool result)
        {
            //广告看见的观看结果是允许翻倍奖励的。

            if (result)
            {
                // Grants another GetGainGold() worth of gold on top of what AddItem granted, and
                // shows the floating reward effect.
                double gold = Global.gApp.CurBattleScene.PassInfo.GetGainGold();
                Global.gApp.gUiMgr.AddRewardEffect(DYSpecialItemIdConstVal.GOLD, gold); //飘字显示
                DYItemDTO dto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, gold, 20);
                Global.gApp.gGameItemFactory.AddItem(dto);

                MELVILIX.SDK.DYThinkingLog.UpdateBattleEndAdLog();

                // Only the visuals change here; each gold cell shows twice its number, and other
                // items ignore the call.
                foreach (BattleWin_RewardItems item in RewardItems.mCachedList)
                {
                    item.PlayAdDouble();
                }
                // Hiding the button stops the ad reward from being claimed a second time from this
                // window.
                m_Btn1.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Timers registered in gTimerMgr advance only while this component receives Update calls.
        /// </summary>
        private void Update()
        {
            gTimerMgr.DUpdate(Time.deltaTime);
        }
        /// <summary>
        /// LimitNext may consume the request; only when it returns false does the window close and
        /// the battle scene quit.
        /// </summary>
        public override void TouchClose()
        {
            if (LimitNext())
            {
                return;
            }
            base.TouchClose();
            Global.gApp.CurBattleScene.QuitGameByResult();
        }
        /// <summary>
        /// Hides the whole monthly card block unless the pass type is 1 and the month card system
        /// is unlocked. Otherwise it shows the activated or inactivated variant based on
        /// IsExistSuperMonthCard(). The bonus text is the privilege value with a percent sign, so
        /// 15 becomes "+15%". Also runs on every MonthCardStateUpdate message.
        /// </summary>
        void UpdateMonthlycardUi()
        {        
            if (Global.gApp.CurBattleScene.PassInfo.GetPassType() != 1
                || !DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard, false))
            {
                m_monthlycard.SetActive(false);
                m_monthlycardinactivated.SetActive(false);
                m_monthlycardactivated.SetActive(false);
                return;
            }
            m_monthlycard.SetActive(true);
            m_monthlycardinactivated.SetActive(!Global.gApp.gSystemMgr.gMonthCardMgr.IsExistSuperMonthCard());
            m_monthlycardactivated.SetActive(Global.gApp.gSystemMgr.gMonthCardMgr.IsExistSuperMonthCard());
            m_monthlycardgoldreward.text.text = UiTools.FormateMoney(Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCardHoldPassRewards());
            m_monthlycardaddition.text.text = string.Format("+{0}%", Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(103));
        }

        /// <summary>
        /// Gives the pass reward to the player, returns any earlier reward cells to the pool, and
        /// builds one cell per reward in RewardDefault order. Each cell gets its own floating
        /// reward effect.
        /// </summary>
        private void AddItem()
        {
            #region 获得奖励
            var grp = Global.gApp.CurBattleScene.PassInfo.GetReward();
            grp.GiveRewardToPlayer(3);

            RewardItems.CacheInstanceList();
            foreach (var reward in grp.GetRewards(SortFunc.RewardDefault))
            {
                // ignoreSibling is true, so each cell is appended last and the list keeps the
                // sorted order.
                RewardItems.GetInstance(true).InitUi(reward);
                Global.gApp.gUiMgr.AddRewardEffect(reward.GetItemId(), reward.GetCount());
            }
            #endregion
        }
        /// <summary>
        /// After the delay, it scrolls the ScrollRect that holds the reward list to the top; a
        /// verticalNormalizedPosition of 1 is the top edge.
        /// </summary>
        IEnumerator WaitForAnimEnd(float second)
        {
            yield return new WaitForSeconds(second);
            RewardItems.rectTransform.GetComponentInParent<ScrollRect>(true).verticalNormalizedPosition = 1;
        }

        private void RegisterListeners()
        {
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.MonthCardStateUpdate, UpdateMonthlycardUi);
        }
        private void UnRegisterListeners()
        {
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.MonthCardStateUpdate, UpdateMonthlycardUi);
        }
        /// <summary>
        /// Does nothing while the month card system is locked; otherwise it opens the month card
        /// window in its battle mode.
        /// </summary>
        private void OnMonthlycard()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard, false))
                return;

            MonthCardUi ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.MonthCardUi) as MonthCardUi;
            ui.ShowUiByBattle();
        }
    }

    /// <summary>
    /// One reward cell showing an item icon with its count, a marker for rewards whose source is 1,
    /// and a badge shown when gold is doubled by an ad.
    /// </summary>
    public class BattleWin_RewardItems : DYBaseResUI
    {
        public DYItemItem ItemCfg;
        private ItemIconNode _iconNode;
        [SerializeField] RectTransform_Image_Container m_ItemNode;
        [SerializeField] RectTransform_Image_Container m_Campsiteskill;
        [SerializeField] RectTransform_Image_Container m_double_node;

        public RectTransform_Image_Container ItemNode { get { return m_ItemNode; } }
        public RectTransform_Image_Container Campsiteskill { get { return m_Campsiteskill; } }
        public RectTransform_Image_Container double_node { get { return m_double_node; } }

        protected override void OnInit()
        {
            m_double_node.SetActive(false);
        }

        /// <summary>
        /// Pooled cells are reused, so the doubled badge is hidden again and the icon node is
        /// fetched anew for each reward.
        /// </summary>
        public void InitUi(RewardInfo reward)
        {
            ItemCfg = Global.gApp.gGameData.ItemDataN.Get(reward.GetItemId());
            _iconNode = DYUIResCfg.GetItemIconNode(m_ItemNode.rectTransform);
            _iconNode.Init(reward.GetItemId(), reward.GetCount());
            _iconNode.SetShowDetails(true);
            m_Campsiteskill.SetActive(reward.GetSrc() == 1);
            m_double_node.SetActive(false);
        }

        /// <summary>
        /// Only gold cells react. The shown number is doubled, so 500 displays as 1000 after money
        /// formatting, and the badge appears with its tween animation.
        /// </summary>
        public void PlayAdDouble()
        {
            if (ItemCfg.id == DYSpecialItemIdConstVal.GOLD)
            {
                _iconNode.ItemNum.SetText(UiTools.FormateMoney(_iconNode.Num * 2));
                m_double_node.SetActive(true);
                UiTools.PlayDOTweenAnim(m_double_node.gameObject, 0);
            }
        }
    }
}
