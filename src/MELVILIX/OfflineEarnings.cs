/*
 * Drives the offline-earnings window, which shows the rewards and elapsed time gathered while the
 * player was away and a second "fast" panel that grants a fixed block of rewards right away. Init
 * reads the gold rate, the per-purchase energy prices and the fast block length from general
 * config, and works out the next midnight reset. ShowUI asks gSimpleActivityMgr for the elapsed
 * reward time and the dropped items, and ShowReward draws them with pooled widgets. Update runs a
 * once-per-second midnight check and countdown, and advances the elapsed-time label every frame.
 * The fast panel claims its rewards by free month-card uses, energy or an ad, and after each claim
 * OnOpenFastRewards rebuilds it from the manager's counters.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MELVILIX.DataMgr;
using MELVILIX.SDK;

namespace MELVILIX
{
    /// <summary>
    /// 离线收益界面
    /// </summary>
    public class OfflineEarnings : DYBaseUI
    {
        /// <summary>
        /// Pools OfflineEarnings_OfflineReward widgets cloned from the serialized template
        /// m_OfflineReward. GetInstance hands out an active clone placed beside the template.
        /// CacheInstance hides a clone and queues it for reuse. ReleaseList destroys every clone
        /// the pool has ever handed out.
        /// </summary>
        [Serializable]
        public class RectTransform_OfflineEarnings_OfflineReward_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private OfflineEarnings_OfflineReward m_OfflineReward;
            /// <summary>
            /// Created lazily by the first CacheInstance call. It holds hidden instances waiting
            /// for reuse, and may still hold entries that Unity has since destroyed, which
            /// GetInstance skips over.
            /// </summary>
            private Queue<OfflineEarnings_OfflineReward> mCachedInstances;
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
            public OfflineEarnings_OfflineReward OfflineReward
            {
                get
                {
                    return this.m_OfflineReward;
                }
            }
            /// <summary>
            /// Reuses a queued instance when a live one is available and otherwise clones the
            /// template. Either way the widget gets the template's parent and local transform, is
            /// activated and is recorded in mCachedList.
            /// </summary>
            public OfflineEarnings_OfflineReward GetInstance(
            bool ignoreSibling = false)
            {
                OfflineEarnings_OfflineReward _NewInstance = null;
                if (this.mCachedInstances != null)
                {
                    // Unity overrides Equals so that a destroyed object compares equal to null
                    // even though the C# reference is not null. The loop therefore throws away
                    // destroyed entries until it finds a live one or the queue is empty.
                    while ((_NewInstance == null || _NewInstance.Equals(null)) && this.mCachedInstances.Count > 0)
                    {
                        _NewInstance = this.mCachedInstances.Dequeue();
                    }
                }
                if (_NewInstance == null || _NewInstance.Equals(null))
                {
                    // InternalInit runs only on fresh clones. Instances taken back from the queue
                    // keep whatever state their earlier use left them in.
                    _NewInstance = UnityEngine.Object.Instantiate<OfflineEarnings_OfflineReward>(this.m_OfflineReward);
                    _NewInstance.InternalInit();
                }
                UnityEngine.Transform _CloneTemplateTransform = this.m_OfflineReward.transform;
                UnityEngine.Transform _NewTransform = _NewInstance.transform;
                // The clone takes the template's parent and copies its local position, rotation
                // and scale, so it sits in the same layout group with the same look as the
                // template.
                _NewTransform.SetParent(_CloneTemplateTransform.parent);
                _NewTransform.localPosition = _CloneTemplateTransform.localPosition;
                _NewTransform.localRotation = _CloneTemplateTransform.localRotation;
                _NewTransform.localScale = _CloneTemplateTransform.localScale;
                // With the default false, each new instance is inserted directly after the
                // template. For example, with the template at sibling index 2, the first call puts
                // A at 3 and a second call puts B at 3, pushing A to 4, so later items come before
                // earlier ones. Passing true appends at the end instead.
                if (!ignoreSibling)
                {
                    _NewTransform.SetSiblingIndex(_CloneTemplateTransform.GetSiblingIndex() + 1);
                }
                else
                {
                    _NewTransform.SetAsLastSibling();
                }
                _NewInstance.gameObject.SetActive(true);
                // Every handed-out instance is appended here. CacheInstance never removes it, so
                // mCachedList is what ReleaseList later destroys.
                this.mCachedList.Add(_NewInstance);
                return _NewInstance;
            }
            /// <summary>
            /// Returns false and does nothing for a null or destroyed instance, and also for one
            /// that is already queued. The duplicate check keeps one widget from being handed out
            /// twice by later GetInstance calls.
            /// </summary>
            public bool CacheInstance(OfflineEarnings_OfflineReward instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (this.mCachedInstances == null)
                {
                    this.mCachedInstances = new Queue<OfflineEarnings_OfflineReward>();
                }
                if (this.mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                this.mCachedInstances.Enqueue(instance);
                return true;
            }
            /// <summary>
            /// Hides the whole container as well as each instance, and empties the caller's list
            /// after queuing its members.
            /// </summary>
            public void CacheInstanceList(List<OfflineEarnings_OfflineReward> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (OfflineEarnings_OfflineReward instance in instanceList)
                {
                    this.CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Same as the overload above, but works on this pool's own mCachedList, so it recycles
            /// everything GetInstance has handed out and then forgets them.
            /// </summary>
            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (OfflineEarnings_OfflineReward instance in this.mCachedList)
                {
                    this.CacheInstance(instance);
                }
                this.mCachedList.Clear();
            }

            /// <summary>
            /// NonSerialized keeps Unity from saving this runtime list with the component. The
            /// field initializer supplies an empty list.
            /// </summary>
            [NonSerialized]
            public List<OfflineEarnings_OfflineReward> mCachedList = new List<OfflineEarnings_OfflineReward>();
            /// <summary>
            /// Destroys the GameObject of each tracked instance after calling its InternalRelease.
            /// The != null test uses Unity's overloaded comparison, so entries that are already
            /// destroyed are skipped.
            /// </summary>
            public void ReleaseList()
            {
                foreach (OfflineEarnings_OfflineReward instance in this.mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }
                this.mCachedList.Clear();
            }

        }

        /// <summary>
        /// The same pooling scheme as the offline-reward container above, applied to the
        /// OfflineEarnings_FastOfflineReward widgets in the fast panel's reward list.
        /// </summary>
        [Serializable]
        public class RectTransform_OfflineEarnings_FastOfflineReward_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private OfflineEarnings_FastOfflineReward m_FastOfflineReward;
            private Queue<OfflineEarnings_FastOfflineReward> mCachedInstances;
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
            public OfflineEarnings_FastOfflineReward FastOfflineReward
            {
                get
                {
                    return this.m_FastOfflineReward;
                }
            }
            public OfflineEarnings_FastOfflineReward GetInstance(
            bool ignoreSibling = false)
            {
                OfflineEarnings_FastOfflineReward _NewInstance = null;
                if (this.mCachedInstances != null)
                {
                    while ((_NewInstance == null || _NewInstance.Equals(null)) && this.mCachedInstances.Count > 0)
                    {
                        _NewInstance = this.mCachedInstances.Dequeue();
                    }
                }
                if (_NewInstance == null || _NewInstance.Equals(null))
                {
                    _NewInstance = UnityEngine.Object.Instantiate<OfflineEarnings_FastOfflineReward>(this.m_FastOfflineReward);
                    _NewInstance.InternalInit();
                }
                UnityEngine.Transform _CloneTemplateTransform = this.m_FastOfflineReward.transform;
                UnityEngine.Transform _NewTransform = _NewInstance.transform;
                _NewTransform.SetParent(_CloneTemplateTransform.parent);
                _NewTransform.localPosition = _CloneTemplateTransform.localPosition;
                _NewTransform.localRotation = _CloneTemplateTransform.localRotation;
                _NewTransform.localScale = _CloneTemplateTransform.localScale;
                if (!ignoreSibling)
                {
                    _NewTransform.SetSiblingIndex(_CloneTemplateTransform.GetSiblingIndex() + 1);
                }
                else
                {
                    _NewTransform.SetAsLastSibling();
                }
                _NewInstance.gameObject.SetActive(true);
                // Recorded so that OnReleaseList, through ReleaseList, can destroy it later.
                this.mCachedList.Add(_NewInstance);
                return _NewInstance;
            }
            public bool CacheInstance(OfflineEarnings_FastOfflineReward instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (this.mCachedInstances == null)
                {
                    this.mCachedInstances = new Queue<OfflineEarnings_FastOfflineReward>();
                }
                if (this.mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                this.mCachedInstances.Enqueue(instance);
                return true;
            }
            public void CacheInstanceList(List<OfflineEarnings_FastOfflineReward> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (OfflineEarnings_FastOfflineReward instance in instanceList)
                {
                    this.CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (OfflineEarnings_FastOfflineReward instance in this.mCachedList)
                {
                    this.CacheInstance(instance);
                }
                this.mCachedList.Clear();
            }

            [NonSerialized]
            public List<OfflineEarnings_FastOfflineReward> mCachedList = new List<OfflineEarnings_FastOfflineReward>();
            public void ReleaseList()
            {
                foreach (OfflineEarnings_FastOfflineReward instance in this.mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }
                this.mCachedList.Clear();
            }

        }

        //遮罩背景
        [SerializeField]
        private RectTransform_Button_Image_Container m_mask;
        //整个界面背景
        [SerializeField]
        private RectTransform_Container m_bg;
        //月卡入口
        [SerializeField]
        private RectTransform_Button_Image_Container m_monthlycard;
        //月卡未激活
        [SerializeField]
        private RectTransform_Container m_monthlycardinactivated;
        //月卡获得的金币数
        [SerializeField]
        private RectTransform_Text_Container m_monthlycardgoldreward;
        //月卡已激活
        [SerializeField]
        private RectTransform_Container m_monthlycardactivated;
        //月卡额外加成百分比
        [SerializeField]
        private RectTransform_Text_Container m_monthlycardaddition;
        //收益倍率界面
        [SerializeField]
        private RectTransform_Container m_RewardsRateNode;
        //收益已挂机时间界面
        [SerializeField]
        private RectTransform_Container m_RewardsTimeNode;
        //离线收益最大时长
        [SerializeField]
        private RectTransform_Text_Container m_offlineMax;
        //离线收益已经挂机时间
        [SerializeField]
        private RectTransform_Text_Container m_offlineTime;
        //最大挂机时长
        [SerializeField]
        private RectTransform_Text_Container m_MaxReceiveTime;
        //离线收益金币产出速率
        [SerializeField]
        private RectTransform_Text_Container m_goldSpeed;
        //离线收益钻石产出速率
        [SerializeField]
        private RectTransform_Text_Container m_crystalSpeed;
        //离线收益奖励
        [SerializeField]
        private OfflineEarnings.RectTransform_OfflineEarnings_OfflineReward_Container m_OfflineReward;
        //没有奖励时显示的ui
        [SerializeField]
        private RectTransform_Container m_noRewards;
        //离线时长大于预测时间时显示的预测节点
        [SerializeField]
        private RectTransform_Container m_RewardsForecast;
        //预计挂机总时长
        [SerializeField]
        private RectTransform_Text_Container m_txt_Forecast;
        //极速挂机按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_FastRewardsBtn;
        //免费领取的红点
        [SerializeField]
        private RectTransform_Image_Container m_FastRewardsBtnRed;
        //标准收取按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_OfflineCollectBtn;
        //极速挂机节点
        [SerializeField]
        private RectTransform_Container m_FastRewardsNode;
        //极速挂机遮罩按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_FastRewardsMask;
        //极速挂机关闭按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_fastClose;
        //极速挂机挂机时间
        [SerializeField]
        private RectTransform_Text_Container m_txt_rewardsTimes;
        //极速挂机界面收益
        [SerializeField]
        private OfflineEarnings.RectTransform_OfflineEarnings_FastOfflineReward_Container m_FastOfflineReward;
        //今日刷新倒计时
        [SerializeField]
        private RectTransform_Text_Container m_RefreshesTime;
        //今天还能极速挂机的次数
        [SerializeField]
        private RectTransform_Text_Container m_fastNum;
        //直接领取按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_fastCollectBtn;
        //使用钻石按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_fastUseBtn;
        //消耗数量
        [SerializeField]
        private RectTransform_Text_Container m_fastPriceNum;
        //极速挂机界面免费次数使用按钮
        [SerializeField]
        private RectTransform_Button_Image_Container m_freetBtn;
        //免费领取的提示文字
        [SerializeField]
        private RectTransform_Text_Container m_freetBtnText;
        //免费领取的红点
        [SerializeField]
        private RectTransform_Image_Container m_freetBtnRed;
        /// <summary>
        /// Sets up the config-derived state that ShowReward, OnOpenFastRewards and Update rely on,
        /// so it must run before any of them.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            this.ChangeLanguage();
            this.m_SimpleActivityMgr = Global.gApp.gSystemMgr.gSimpleActivityMgr;
            this.m_RewardUI_Items = new List<OfflineEarnings_OfflineReward>();
            this.m_FastRewardUI_Items = new List<OfflineEarnings_FastOfflineReward>();
            this.m_FastRewardsBtnRed.gameObject.SetActive(false);
            DYGeneralConfigItem _DropActivityGoldConfigItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DROP_ACTIVITY_GOLD);
            // The gold rate multiplier is used in ShowReward as m_GoldParam * totalGold * 60.
            this.m_GoldParam = Global.gApp.DoubleParse(_DropActivityGoldConfigItem.content);
            _DropActivityGoldConfigItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.FAST_ONHOOK_CONSUME);
            // Each entry of FAST_ONHOOK_CONSUME is parsed as the energy price of one paid fast
            // claim, indexed by how many have already been bought today. The list's length is the
            // number of paid claims available.
            this.m_FastConsume = new List<int>(_DropActivityGoldConfigItem.contents.Length);
            int i = 0;
            while (i < _DropActivityGoldConfigItem.contents.Length)
            {
                this.m_FastConsume.Add(Global.gApp.IntParse(_DropActivityGoldConfigItem.contents[i]));
                i++;
            }

            _DropActivityGoldConfigItem = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.FAST_ONHOOK_REWARDS_TIME);
            // The fast block duration is passed to TimeDropRewards and shown in the panel's title
            // text.
            this.m_FastRewardsTime = Global.gApp.DoubleParse(_DropActivityGoldConfigItem.content);
            double _CurTime = DateTimeUtil.GetMills(DateTime.Now);
            // Midnight at the start of today, in milliseconds. Whenever the current moment is
            // later than that, which holds except at exactly 00:00:00.000, a day is added, so the
            // field points at the next midnight. For example, at 15:00 it becomes tomorrow's
            // 00:00.
            this.m_ResetTime = DateTimeUtil.GetMills(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0));
            if (_CurTime > this.m_ResetTime)
            {
                this.m_ResetTime += DateTimeUtil.Day_Mills;
            }

            // The fast panel starts closed. It only opens through OnOpenFastRewards.
            this.m_FastRewardsNode.gameObject.SetActive(false);
        }

        /// <summary>
        /// Wires each button to its handler and subscribes to the dispatcher messages. The matching
        /// removal happens in Release.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            this.m_OfflineCollectBtn.button.onClick.AddListener(new UnityAction(this.OnOfflineCollect));
            this.m_FastRewardsBtn.button.onClick.AddListener(new UnityAction(this.OnOpenFastRewards));
            this.m_fastCollectBtn.button.onClick.AddListener(new UnityAction(this.OnFastCollect));
            this.m_fastUseBtn.button.onClick.AddListener(new UnityAction(this.OnFastUse));
            this.m_freetBtn.button.onClick.AddListener(new UnityAction(this.OnFastFreeUse));
            this.m_fastClose.button.onClick.AddListener(new UnityAction(this.OnCloseFastRewards));
            // Both the close button and the panel's own mask only hide the fast panel, leaving the
            // main window open.
            this.m_FastRewardsMask.button.onClick.AddListener(new UnityAction(this.OnCloseFastRewards));
            this.m_monthlycard.button.onClick.AddListener(new UnityAction(this.OnMonthlycard));
            // The outer mask goes through TouchClose, which hands out any unclaimed offline
            // rewards before closing.
            this.m_mask.button.onClick.AddListener(new UnityAction(this.TouchClose));
            this.RegisterListeners();
        }

        /// <summary>
        /// Removes the message listeners so the dispatcher no longer calls this window after it is
        /// released.
        /// </summary>
        public override void Release()
        {
            base.Release();
            this.UnRegisterListeners();
        }

        /// <summary>
        /// Widgets currently showing the offline rewards. They go back to the pool in
        /// OnOfflineCollect.
        /// </summary>
        private System.Collections.Generic.List<OfflineEarnings_OfflineReward> m_RewardUI_Items;
        /// <summary>
        /// Widgets currently showing the fast rewards. ResetFastOfflineRewardUi returns them to the
        /// pool on every rebuild.
        /// </summary>
        private System.Collections.Generic.List<OfflineEarnings_FastOfflineReward> m_FastRewardUI_Items;
        private double m_GoldParam;
        private System.Collections.Generic.List<int> m_FastConsume;
        private double m_FastRewardsTime;
        /// <summary>
        /// The offline rewards still waiting to be claimed, sorted in place by ShowReward.
        /// OnOfflineCollect sets it to null, and OnOfflineCollect and TouchClose show it only when
        /// it is non-null and not empty.
        /// </summary>
        private System.Collections.Generic.List<DYItemDTO> m_AllItemList;
        //上次刷新时间
        private float m_LastUpdateTime;
        //重置的时间
        private double m_ResetTime;
        //一次极速挂机时长的剩余收益表
        private System.Collections.Generic.List<DYItemDTO> m_FastDropRewards;
        //当前领取收益时间(秒)
        private double m_CurRewardSecsTime;
        /// <summary>
        /// Cached in Init. Update and UpdateTimeInfo read the maximum receive time from it.
        /// </summary>
        private DYSimpleActivityMgr m_SimpleActivityMgr;
        /// <summary>
        /// Unity calls this every frame. The reset and countdown work is throttled to roughly once
        /// a second, while the elapsed-time label is updated every frame.
        /// </summary>
        private void Update()
        {
            // The manager's maximum receive time, scaled by m_Minute_Secs into the same unit that
            // m_CurRewardSecsTime accumulates from Time.deltaTime.
            double _MaxReceiveTime = this.m_SimpleActivityMgr.GetMaxReceiveTime() * DateTimeUtil.m_Minute_Secs;
            // Time.time is game time in seconds, so this block runs once a little over a second
            // has passed since the last run.
            if (UnityEngine.Time.time - this.m_LastUpdateTime > 1)
            {
                this.m_LastUpdateTime = UnityEngine.Time.time;
                double _CurTime = DateTimeUtil.GetMills(DateTime.Now);
                // Crossing midnight moves the reset time forward by one day. CheckMgrData is then
                // called so the daily counters can roll over, and an open fast panel is rebuilt so
                // its counts and prices reflect the new day.
                if (_CurTime > this.m_ResetTime)
                {
                    this.m_ResetTime += DateTimeUtil.Day_Mills;
                    Global.gApp.gSystemMgr.gSimpleActivityMgr.CheckMgrData();
                    if (this.m_FastRewardsNode.gameObject.activeSelf)
                    {
                        this.OnOpenFastRewards();
                    }
                }

                // Milliseconds left until the next reset, clamped to zero so a late tick never
                // shows a negative countdown.
                double _Time = Math.Max(0, this.m_ResetTime - _CurTime);
                string _TimeDesc = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(_Time);
                this.m_RefreshesTime.text.text = _TimeDesc;
            }

            // Keeps the shown elapsed time running while the window is open. It starts from the
            // value set by UpdateTimeInfo.
            this.m_CurRewardSecsTime += UnityEngine.Time.deltaTime;
            // Exactly one of the two labels is visible. Once the accumulated time reaches the cap,
            // the cap label replaces the running clock, and the clock text stops updating.
            this.m_offlineTime.gameObject.SetActive(this.m_CurRewardSecsTime < _MaxReceiveTime);
            this.m_offlineMax.gameObject.SetActive(this.m_CurRewardSecsTime >= _MaxReceiveTime);
            if (this.m_CurRewardSecsTime < _MaxReceiveTime)
            {
                this.m_offlineTime.text.text = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(this.m_CurRewardSecsTime * DateTimeUtil.m_Sec_Mills);
            }
        }

        /// <summary>
        /// Page 1 shows the offline rewards only. Page 2 also opens the fast panel on top of them.
        /// Any other value leaves the window unchanged.
        /// </summary>
        public void StartPage(int page)
        {
            if (page == 1)
            {
                this.ShowUI();
                return;
            }

            if (page == 2)
            {
                this.ShowUI();
                this.OnOpenFastRewards();
            }
        }

        /// <summary>
        /// Reads the elapsed reward time before calling ReceiveDropRewards and passes both results
        /// to ShowReward.
        /// </summary>
        public void ShowUI()
        {
            double _RewardTime = Global.gApp.gSystemMgr.gSimpleActivityMgr.GetRewardTime();
            System.Collections.Generic.List<DYItemDTO> _ItemList = Global.gApp.gSystemMgr.gSimpleActivityMgr.ReceiveDropRewards();
            this.ShowReward(_RewardTime, _ItemList);
        }

        /// <summary>
        /// Fills the main panel from rewardTime and itemList. A null or empty itemList shows the
        /// no-rewards node instead of item widgets.
        /// </summary>
        public void ShowReward(double rewardTime, System.Collections.Generic.List<DYItemDTO> itemList, float speed = 0.32f)
        {
            // The window keeps the caller's list itself, not a copy, and the in-place sort below
            // reorders that same list.
            this.m_AllItemList = itemList;
            this.m_FastRewardsNode.gameObject.SetActive(false);
            // Hides the pool's template so that only the cloned widgets are visible.
            this.OfflineReward.gameObject.SetActive(false);
            this.UpdateTimeInfo(rewardTime);
            // The main pass id is never below FirstPass, so a player who has no main pass yet
            // still looks up the first pass's data.
            int _MainPassId = Math.Max(MELVILIX.DataMgr.DYPassMgr.FirstPass, Global.gApp.gSystemMgr.gPassMgr.GetMainPassId());
            DYPassItem _PassItem = Global.gApp.gGameData.PassDataN.Get(_MainPassId);
            if (_PassItem != null)
            {
                // Gold per minute is m_GoldParam * totalGold * 60, floored and then formatted. For
                // example, with m_GoldParam 0.5 and totalGold 10, the shown figure is 300.
                this.m_goldSpeed.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(10006), UiTools.FormateMoney(Mathf.Floor((float)(this.m_GoldParam * _PassItem.totalGold * 60))));
            }

            else
            {
                // Without pass data both rate labels read "0". On the branch above, m_crystalSpeed
                // is not written.
                this.m_goldSpeed.text.text = "0";
                this.m_crystalSpeed.text.text = "0";
            }

            if (itemList != null && itemList.Count > 0)
            {
                this.m_OfflineCollectBtn.gameObject.SetActive(false);
                this.m_FastRewardsBtn.gameObject.SetActive(false);
                // Sorts so that higher ItemDataN sort values come first. With sort values 5 and 2,
                // y minus x is -3 when x has 5, so the item with 5 is placed first.
                itemList.Sort(delegate (DYItemDTO x, DYItemDTO y)
                {
                    return Global.gApp.gGameData.ItemDataN.Get(y.itemId).sort - Global.gApp.gGameData.ItemDataN.Get(x.itemId).sort;
                }

                );
                int i = 0;
                while (i < itemList.Count)
                {
                    // Each reward takes a widget from the pool and becomes the last sibling, so
                    // widgets follow the sorted order despite GetInstance's insert-after-template
                    // placement.
                    OfflineEarnings_OfflineReward _ItemUi = this.OfflineReward.GetInstance(false);
                    _ItemUi.transform.localScale = Vector3.one;
                    DYItemItem _Item_data = Global.gApp.gGameData.ItemDataN.Get(itemList[i].itemId);
                    ItemIconNode _ico_node = DYUIResCfg.GetItemIconNode(_ItemUi.transform);
                    _ico_node.Init(_Item_data.id, itemList[i].num);
                    _ico_node.SetShowDetails(true);
                    _ItemUi.gameObject.transform.SetAsLastSibling();
                    _ItemUi.gameObject.SetActive(true);
                    this.m_RewardUI_Items.Add(_ItemUi);
                    i++;
                }

                this.m_noRewards.gameObject.SetActive(false);
            }

            else
            {
                this.m_noRewards.gameObject.SetActive(true);
            }


            // Both claim buttons end up visible whether or not there were rewards. Hiding them
            // inside the branch above does not last past this point.
            this.m_OfflineCollectBtn.gameObject.SetActive(true);
            this.m_FastRewardsBtn.gameObject.SetActive(true);
            this.UpdateMonthlycardUi();
            double CfgMaxReceiveTime = this.m_SimpleActivityMgr.GetCfgMaxReceiveTime();
            double MonthCardMaxReceiveTime = Global.gApp.gSystemMgr.gMonthCardMgr.OfflineRewardTime();
            // When the month card adds more than 1 to the offline reward time, the label shows the
            // config cap plus that bonus in green. Both are divided by 60 before display, so a cap
            // of 480 and a bonus of 120 read "8 + 2".
            if (MonthCardMaxReceiveTime > 1)
            {
                this.m_MaxReceiveTime.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1111), EZMath.IDDoubleToInt(CfgMaxReceiveTime / 60) + " + <color=#00FF00>" + EZMath.IDDoubleToInt(MonthCardMaxReceiveTime / 60) + "</color>"));
            }

            else
            {
                this.m_MaxReceiveTime.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1111), EZMath.IDDoubleToInt(CfgMaxReceiveTime / 60)));
            }

            // Forces the time row's layout to recalculate now, so the changed texts are sized
            // correctly in this same frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_RewardsTimeNode.rectTransform);
        }

        /// <summary>
        /// Resets the running elapsed clock from a reward time and sets the label visibility for
        /// it. Update re-evaluates that visibility every frame from m_CurRewardSecsTime.
        /// </summary>
        private void UpdateTimeInfo(double rewardTime)
        {
            // Update then keeps adding frame time to this value.
            this.m_CurRewardSecsTime = rewardTime * DateTimeUtil.m_Minute_Secs;
            double _MaxReceiveTime = this.m_SimpleActivityMgr.GetMaxReceiveTime() * DateTimeUtil.m_Minute_Secs;
            // This check compares the rewardTime argument as passed in against the scaled maximum.
            this.m_offlineTime.gameObject.SetActive(rewardTime < _MaxReceiveTime);
            this.m_offlineMax.gameObject.SetActive(rewardTime >= _MaxReceiveTime);
            if (rewardTime < _MaxReceiveTime)
            {
                // Converted to milliseconds for the formatter. For example, if m_Minute_Secs were
                // 60 and m_Sec_Mills 1000, a rewardTime of 90 would become 5,400,000.
                rewardTime *= DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
                string _Time = Global.gApp.gGameData.GetTimeLongInCurLanguageOut(rewardTime);
                this.m_offlineTime.text.text = _Time;
            }
        }

        /// <summary>
        /// Rebuilds the fast reward list. It returns the old widgets to the pool, asks the manager
        /// for a new reward set for one fast block, and keeps that set in m_FastDropRewards, which
        /// the three claim paths later hand to BuyFastDropRewards.
        /// </summary>
        private void ResetFastOfflineRewardUi()
        {
            this.FastOfflineReward.gameObject.SetActive(false);
            // Returns every currently shown fast widget to the pool before the list is refilled,
            // so repeated openings reuse widgets instead of stacking new ones.
            for (int i = 0; i < this.m_FastRewardUI_Items.Count; i++)
            {
                this.FastOfflineReward.CacheInstance(this.m_FastRewardUI_Items[i]);
            }

            this.m_FastRewardUI_Items.Clear();
            this.m_txt_rewardsTimes.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1077), (object)this.m_FastRewardsTime);
            // A new reward set is requested each time the panel is rebuilt, and the claim handlers
            // pass exactly this set to BuyFastDropRewards.
            this.m_FastDropRewards = Global.gApp.gSystemMgr.gSimpleActivityMgr.TimeDropRewards(this.m_FastRewardsTime, DYBehaviorTypeConstVal.Fast_Buy_Rewards);
            // Same ordering as the main list: items with higher ItemDataN sort values come first.
            this.m_FastDropRewards.Sort(delegate (DYItemDTO x, DYItemDTO y)
            {
                return Global.gApp.gGameData.ItemDataN.Get(y.itemId).sort - Global.gApp.gGameData.ItemDataN.Get(x.itemId).sort;
            }

            );
            for (int i = 0; i < this.m_FastDropRewards.Count; i++)
            {
                OfflineEarnings_FastOfflineReward _ItemUi = this.FastOfflineReward.GetInstance(false);
                DYItemItem _Item_data = Global.gApp.gGameData.ItemDataN.Get(this.m_FastDropRewards[i].itemId);
                ItemIconNode _ico_node = DYUIResCfg.GetItemIconNode(_ItemUi.transform);
                _ico_node.Init(_Item_data.id, this.m_FastDropRewards[i].num);
                _ico_node.SetShowDetails(true);
                _ItemUi.gameObject.transform.SetAsLastSibling();
                _ItemUi.gameObject.SetActive(true);
                _ItemUi.transform.localScale = Vector3.one;
                // Restarts and plays the widget's DOTween animation, if it has one, so recycled
                // widgets replay their entrance instead of staying at their last frame.
                _ItemUi.GetComponentInChildren<DOTweenAnimation>()?.DORestart();
                _ItemUi.GetComponentInChildren<DOTweenAnimation>()?.DOPlay();
                this.m_FastRewardUI_Items.Add(_ItemUi);
            }

        }

        /// <summary>
        /// Also runs on each MonthCardStateUpdate message. It switches between the active and
        /// inactive month-card nodes and updates the bonus texts and the fast button's red dot.
        /// </summary>
        private void UpdateMonthlycardUi()
        {
            // While the month-card system is locked, both card nodes are hidden and nothing else
            // in this method runs, including the red-dot update.
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard, false))
            {
                this.m_monthlycardinactivated.gameObject.SetActive(false);
                this.m_monthlycardactivated.gameObject.SetActive(false);
                return;
            }

            this.m_monthlycardinactivated.gameObject.SetActive(!Global.gApp.gSystemMgr.gMonthCardMgr.IsExistCommonMonthCard());
            this.m_monthlycardactivated.gameObject.SetActive(Global.gApp.gSystemMgr.gMonthCardMgr.IsExistCommonMonthCard());
            this.m_monthlycardgoldreward.text.text = UiTools.FormateMoney(Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCardHoldHangRewards());
            // Privilege 101 is shown as an extra percentage, for example "+20%".
            this.m_monthlycardaddition.text.text = string.Format("+{0}%", Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(101));
            this.m_FastRewardsBtnRed.gameObject.SetActive(Global.gApp.gSystemMgr.gSimpleActivityMgr.IsShowFreeRed());
        }

        /// <summary>
        /// Opens the shared item-get window with the pending rewards, then clears the pending list,
        /// returns the widgets to the pool, restarts the elapsed clock from zero and reports one
        /// offline claim for quests. With nothing pending, it does nothing.
        /// </summary>
        private void OnOfflineCollect()
        {
            if (this.m_AllItemList != null && this.m_AllItemList.Count > 0)
            {
                CommonGetItemUI _ItemsData = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
                _ItemsData.ShowReward(this.m_AllItemList, null, 2006);
                // Clearing the pending list here stops TouchClose from showing the same rewards
                // again when the window closes.
                this.m_AllItemList = null;
                int i = 0;
                while (i < this.m_RewardUI_Items.Count)
                {
                    this.OfflineReward.CacheInstance(this.m_RewardUI_Items[i]);
                    i++;
                }

                this.m_RewardUI_Items.Clear();
                // Restarts the shown elapsed time at zero after a claim.
                this.UpdateTimeInfo(0);
                // Adds one to the offline-claim quest counter.
                Global.gApp.gMsgDispatcher.Broadcast<int, int>(MsgIds.QuestChange, DYFilterTypeConstVal.OFFLINEEARNINGSCOUNT, 1);
            }
        }

        /// <summary>
        /// The first close only hides the fast panel when it is open. Otherwise, unclaimed offline
        /// rewards are shown in the item-get window and counted for quests before the base class
        /// closes the window.
        /// </summary>
        public override void TouchClose()
        {
            if (this.m_FastRewardsNode.gameObject.activeSelf)
            {
                this.m_FastRewardsNode.gameObject.SetActive(false);
                return;
            }

            // Closing without pressing collect still hands out the pending rewards. Unlike
            // OnOfflineCollect, this path does not clear m_AllItemList.
            if (this.m_AllItemList != null && this.m_AllItemList.Count > 0)
            {
                CommonGetItemUI _ItemsData = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
                _ItemsData.ShowReward(this.m_AllItemList, null, 2006);
                Global.gApp.gMsgDispatcher.Broadcast<int, int>(MsgIds.QuestChange, DYFilterTypeConstVal.OFFLINEEARNINGSCOUNT, 1);
            }

            base.TouchClose();
        }

        /// <summary>
        /// Recomputes the remaining fast claims and which claim button to show from the manager's
        /// daily counters, then opens the panel and rebuilds its reward set. Every claim handler
        /// and energy change calls this to refresh the panel.
        /// </summary>
        public void OnOpenFastRewards()
        {
            // Called first so that the counters read below reflect any day rollover.
            Global.gApp.gSystemMgr.gSimpleActivityMgr.CheckMgrData();
            int _BuyCount = Global.gApp.gSystemMgr.gSimpleActivityMgr.GetLocalData().m_FastBuyCount;
            int _UseAdCount = Global.gApp.gSystemMgr.gSimpleActivityMgr.GetLocalData().m_FastAdCount;
            int _UseFreeCount = Global.gApp.gSystemMgr.gSimpleActivityMgr.GetLocalData().m_FastFreeCount;
            int _MaxFreeTimes = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(102);
            // Free claims left, never negative. For example, with 3 allowed by privilege 102 and 1
            // used, 2 are left, and with 1 allowed and 2 used, the result is 0.
            int _LeftFreeTimes = _UseFreeCount <= _MaxFreeTimes ? _MaxFreeTimes - _UseFreeCount : 0;
            // Remaining claims are the paid slots plus one, minus paid and ad claims used, plus
            // free claims left. For example, with 3 prices, 1 bought, 0 ads and 2 free left, the
            // result is 3 + 1 - 1 - 0 + 2 = 5. The + 1 and the - _UseAdCount terms together add
            // one slot while m_FastAdCount is 0, matching the ad button, which is shown only then.
            this.m_fastNum.text.text = (this.m_FastConsume.Count + 1 - _BuyCount - _UseAdCount + _LeftFreeTimes).ToString();
            this.m_fastCollectBtn.gameObject.SetActive(_UseAdCount == 0);
            this.m_freetBtn.gameObject.SetActive(_LeftFreeTimes > 0);
            // Free claims come first. While any are left, the energy button is hidden and the free
            // button shows how many remain.
            if (_LeftFreeTimes > 0)
            {
                this.m_fastUseBtn.gameObject.SetActive(false);
                this.m_freetBtnText.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(9006), _LeftFreeTimes);
            }

            else if (_BuyCount < this.m_FastConsume.Count)
            {
                // The price of the next paid claim is the config entry at the number of paid
                // claims already bought.
                this.m_fastPriceNum.text.text = this.m_FastConsume[_BuyCount].ToString();
                // A price of 0 or below hides the energy button, although the price text is still
                // filled in.
                this.m_fastUseBtn.gameObject.SetActive(this.m_FastConsume[_BuyCount] > 0);
                DYItemDTO _Price = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Energy, this.m_FastConsume[_BuyCount], DYBehaviorTypeConstVal.Fast_Buy_Consume);
                // The price turns red when the player does not hold enough energy, and uses the
                // normal button colour otherwise.
                this.m_fastPriceNum.text.color = Global.gApp.gGameItemFactory.CanReduceItem(_Price) ? DYColorUtil.CommonBtnColor : DYColorUtil.RedColor;
            }

            else
            {
                this.m_fastUseBtn.gameObject.SetActive(false);
            }


            this.m_FastRewardsNode.gameObject.SetActive(true);
            // Opening, or reopening after a claim, always rolls a new fast reward set.
            this.ResetFastOfflineRewardUi();
            this.m_FastRewardsBtnRed.gameObject.SetActive(Global.gApp.gSystemMgr.gSimpleActivityMgr.IsShowFreeRed());
        }

        private void OnCloseFastRewards()
        {
            this.m_FastRewardsNode.gameObject.SetActive(false);
        }

        /// <summary>
        /// Claims the shown fast rewards with a free use and passes 1 to BuyFastDropRewards. Energy
        /// claims pass 2 and ad claims pass 0.
        /// </summary>
        private void OnFastFreeUse()
        {
            int _UseFreeCount = Global.gApp.gSystemMgr.gSimpleActivityMgr.GetLocalData().m_FastFreeCount;
            int _MaxFreeTimes = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(102);
            // The free count is checked again here, because the counters may have changed since
            // the panel was drawn. When no free uses are left, tip 5003 is shown and nothing is
            // claimed.
            if (_UseFreeCount >= _MaxFreeTimes)
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 5003);
                return;
            }

            // A null or empty result ends the handler without showing a window or sending quest
            // messages.
            System.Collections.Generic.List<DYItemDTO> _Items = Global.gApp.gSystemMgr.gSimpleActivityMgr.BuyFastDropRewards(this.m_FastDropRewards, 1);
            if (_Items == null || _Items.Count <= 0)
            {
                return;
            }

            CommonGetItemUI _ItemsData = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
            _ItemsData.ShowReward(_Items, null, 2006);
            Global.gApp.gMsgDispatcher.Broadcast<int, int>(MsgIds.QuestChange, DYFilterTypeConstVal.OFFLINEEARNINGSCELERITYCOUNT, 1);
            Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.OFFLINEEARNINGSCELERITYCOUNT, 1, 0, 0, 0, 0));
            // Reopening refreshes the counts and buttons and rolls a new reward set for the next
            // claim.
            this.OnOpenFastRewards();
        }

        /// <summary>
        /// Claims the shown fast rewards by paying energy. It expects OnOpenFastRewards to have
        /// hidden this button once m_FastBuyCount reaches the number of prices, because indexing
        /// m_FastConsume at or past its count throws.
        /// </summary>
        private void OnFastUse()
        {
            int _BuyCount = Global.gApp.gSystemMgr.gSimpleActivityMgr.GetLocalData().m_FastBuyCount;
            DYItemDTO _Price = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Energy, this.m_FastConsume[_BuyCount], DYBehaviorTypeConstVal.Fast_Buy_Consume);
            // If the player cannot pay, tip 1211 is shown and the get-energy window opens in its
            // not-enough state. Nothing is bought.
            if (!Global.gApp.gGameItemFactory.CanReduceItem(_Price))
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1211);
                GetEnergyUI _GetEnergyUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetEnergyUI, null) as GetEnergyUI;
                _GetEnergyUi.ShowNotEnough();
                return;
            }

            System.Collections.Generic.List<DYItemDTO> _Items = Global.gApp.gSystemMgr.gSimpleActivityMgr.BuyFastDropRewards(this.m_FastDropRewards, 2);
            if (_Items == null || _Items.Count <= 0)
            {
                return;
            }

            // Energy is deducted only after BuyFastDropRewards returns items, so a claim that
            // yields nothing costs nothing.
            Global.gApp.gGameItemFactory.ReduceItem(_Price);
            CommonGetItemUI _ItemsData = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
            _ItemsData.ShowReward(_Items, null, 2006);
            Global.gApp.gMsgDispatcher.Broadcast<int, int>(MsgIds.QuestChange, DYFilterTypeConstVal.OFFLINEEARNINGSCELERITYCOUNT, 1);
            Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.OFFLINEEARNINGSCELERITYCOUNT, 1, 0, 0, 0, 0));
            this.OnOpenFastRewards();
        }

        private void BuyDiamondsSucceed()
        {
            this.OnOpenFastRewards();
        }

        /// <summary>
        /// Only one ad claim is possible per daily cycle. Once m_FastAdCount is above zero, the
        /// button does nothing.
        /// </summary>
        private void OnFastCollect()
        {
            if (Global.gApp.gSystemMgr.gSimpleActivityMgr.GetLocalData().m_FastAdCount > 0)
            {
                return;
            }

            // WatchAdsReward is the callback. The window's GameObject and the ad click type go to
            // the SDK along with it.
            Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(this.WatchAdsReward, base.gameObject, MELVILIX.SDK.DYAdClickType.offline_earnings_reward);
        }

        /// <summary>
        /// Handles the ad result. A failed or skipped ad grants nothing. Otherwise it claims the
        /// shown set with mode 0 and then refreshes the panel, like the other claim handlers.
        /// </summary>
        private void WatchAdsReward(bool watchSucceed)
        {
            if (!watchSucceed)
            {
                return;
            }

            System.Collections.Generic.List<DYItemDTO> _Items = Global.gApp.gSystemMgr.gSimpleActivityMgr.BuyFastDropRewards(this.m_FastDropRewards, 0);
            if (_Items == null || _Items.Count <= 0)
            {
                return;
            }

            CommonGetItemUI _ItemsData = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null) as CommonGetItemUI;
            _ItemsData.ShowReward(_Items, null, 2006);
            Global.gApp.gMsgDispatcher.Broadcast<int, int>(MsgIds.QuestChange, DYFilterTypeConstVal.OFFLINEEARNINGSCELERITYCOUNT, 1);
            Global.gApp.gMsgDispatcher.Broadcast<FilterDataChange>(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.OFFLINEEARNINGSCELERITYCOUNT, 1, 0, 0, 0, 0));
            this.OnOpenFastRewards();
        }

        /// <summary>
        /// Does nothing while the month-card system is locked. Otherwise it opens the month-card
        /// window over this one.
        /// </summary>
        private void OnMonthlycard()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.MonthCard, false))
            {
                return;
            }

            Global.gApp.gUiMgr.OpenUI(DYUICfg.MonthCardUi, null);
        }

        /// <summary>
        /// Ignores which item changed and its new value. Any energy change re-runs
        /// OnOpenFastRewards, which recalculates the price colour and buttons and also activates
        /// the fast panel and rolls a new reward set.
        /// </summary>
        public void OnEnergyChanged(int itemId, double curValue)
        {
            this.OnOpenFastRewards();
        }

        /// <summary>
        /// Each listener is added with the same method group that UnRegisterListeners removes, so
        /// the pair matches up in the dispatcher.
        /// </summary>
        private void RegisterListeners()
        {
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.MonthCardStateUpdate, this.UpdateMonthlycardUi);
            Global.gApp.gMsgDispatcher.AddListener<int, double>(MsgIds.EnergyChanged, this.OnEnergyChanged);
        }

        private void UnRegisterListeners()
        {
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.MonthCardStateUpdate, this.UpdateMonthlycardUi);
            Global.gApp.gMsgDispatcher.RemoveListener<int, double>(MsgIds.EnergyChanged, this.OnEnergyChanged);
        }

        /// <summary>
        /// Read-only accessors that expose the serialized widget containers. Each one returns its
        /// backing field unchanged.
        /// </summary>
        public RectTransform_Button_Image_Container mask
        {
            get
            {
                return this.m_mask;
            }

        }
        public RectTransform_Container bg
        {
            get
            {
                return this.m_bg;
            }

        }
        public RectTransform_Button_Image_Container monthlycard
        {
            get
            {
                return this.m_monthlycard;
            }

        }
        public RectTransform_Container monthlycardinactivated
        {
            get
            {
                return this.m_monthlycardinactivated;
            }

        }
        public RectTransform_Text_Container monthlycardgoldreward
        {
            get
            {
                return this.m_monthlycardgoldreward;
            }

        }
        public RectTransform_Container monthlycardactivated
        {
            get
            {
                return this.m_monthlycardactivated;
            }

        }
        public RectTransform_Text_Container monthlycardaddition
        {
            get
            {
                return this.m_monthlycardaddition;
            }

        }
        public RectTransform_Container RewardsRateNode
        {
            get
            {
                return this.m_RewardsRateNode;
            }

        }
        public RectTransform_Container RewardsTimeNode
        {
            get
            {
                return this.m_RewardsTimeNode;
            }

        }
        public RectTransform_Text_Container offlineMax
        {
            get
            {
                return this.m_offlineMax;
            }

        }
        public RectTransform_Text_Container offlineTime
        {
            get
            {
                return this.m_offlineTime;
            }

        }
        public RectTransform_Text_Container MaxReceiveTime
        {
            get
            {
                return this.m_MaxReceiveTime;
            }

        }
        public RectTransform_Text_Container goldSpeed
        {
            get
            {
                return this.m_goldSpeed;
            }

        }
        public RectTransform_Text_Container crystalSpeed
        {
            get
            {
                return this.m_crystalSpeed;
            }

        }
        /// <summary>
        /// The pool accessor that ShowReward and OnOfflineCollect use to get and return offline
        /// reward widgets.
        /// </summary>
        public OfflineEarnings.RectTransform_OfflineEarnings_OfflineReward_Container OfflineReward
        {
            get
            {
                return this.m_OfflineReward;
            }

        }
        public RectTransform_Container noRewards
        {
            get
            {
                return this.m_noRewards;
            }

        }
        public RectTransform_Container RewardsForecast
        {
            get
            {
                return this.m_RewardsForecast;
            }

        }
        public RectTransform_Text_Container txt_Forecast
        {
            get
            {
                return this.m_txt_Forecast;
            }

        }
        public RectTransform_Button_Image_Container FastRewardsBtn
        {
            get
            {
                return this.m_FastRewardsBtn;
            }

        }
        public RectTransform_Image_Container FastRewardsBtnRed
        {
            get
            {
                return this.m_FastRewardsBtnRed;
            }

        }
        public RectTransform_Button_Image_Container OfflineCollectBtn
        {
            get
            {
                return this.m_OfflineCollectBtn;
            }

        }
        public RectTransform_Container FastRewardsNode
        {
            get
            {
                return this.m_FastRewardsNode;
            }

        }
        public RectTransform_Button_Image_Container FastRewardsMask
        {
            get
            {
                return this.m_FastRewardsMask;
            }

        }
        public RectTransform_Button_Image_Container fastClose
        {
            get
            {
                return this.m_fastClose;
            }

        }
        public RectTransform_Text_Container txt_rewardsTimes
        {
            get
            {
                return this.m_txt_rewardsTimes;
            }

        }
        /// <summary>
        /// The pool accessor that ResetFastOfflineRewardUi uses for the fast reward widgets.
        /// </summary>
        public OfflineEarnings.RectTransform_OfflineEarnings_FastOfflineReward_Container FastOfflineReward
        {
            get
            {
                return this.m_FastOfflineReward;
            }

        }
        public RectTransform_Text_Container RefreshesTime
        {
            get
            {
                return this.m_RefreshesTime;
            }

        }
        public RectTransform_Text_Container fastNum
        {
            get
            {
                return this.m_fastNum;
            }

        }
        public RectTransform_Button_Image_Container fastCollectBtn
        {
            get
            {
                return this.m_fastCollectBtn;
            }

        }
        public RectTransform_Button_Image_Container fastUseBtn
        {
            get
            {
                return this.m_fastUseBtn;
            }

        }
        public RectTransform_Text_Container fastPriceNum
        {
            get
            {
                return this.m_fastPriceNum;
            }

        }
        public RectTransform_Button_Image_Container freetBtn
        {
            get
            {
                return this.m_freetBtn;
            }

        }
        public RectTransform_Text_Container freetBtnText
        {
            get
            {
                return this.m_freetBtnText;
            }

        }
        public RectTransform_Image_Container freetBtnRed
        {
            get
            {
                return this.m_freetBtnRed;
            }

        }
        /// <summary>
        /// Destroys every widget each pool has handed out, first the fast list and then the offline
        /// list, through their ReleaseList methods.
        /// </summary>
        protected override void OnReleaseList()
        {
            this.FastOfflineReward.ReleaseList();
            this.OfflineReward.ReleaseList();
        }

    }
}
