/*
 * Builds the daily pack window. Init creates one row per configured daily pack item, fills the
 * bundle reward icon and price, and then refreshes purchase state. Rows come from a nested pool
 * container that clones a template row and can park clones for reuse or destroy them. A
 * BuyDailyPack message opens a reward popup whose closing callback may lead to a turntable popup,
 * and then every row and the bundle button are refreshed. A day-refresh message re-runs the
 * refresh, and every frame the countdown text is rebuilt from the day refresh manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DailyPackUI : DYBaseUI
    {
        /// <summary>
        /// Serialized holder for a template pack row and its pool. GetInstance hands out a row,
        /// reused from the queue if possible and cloned from the template otherwise, and records it
        /// in mCachedList. The CacheInstance methods park rows, inactive, in the queue. ReleaseList
        /// destroys the recorded rows.
        /// </summary>
        [Serializable]
        public class RectTransform_DailyPackUI_pack_Container
        {
            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }

            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }

            public DailyPackUI_pack pack
            {
                get
                {
                    return m_pack;
                }
            }

            [SerializeField]
            private GameObject m_GameObject = null;

            [SerializeField]
            private RectTransform m_rectTransform = null;

            [SerializeField]
            private DailyPackUI_pack m_pack = null;

            public DailyPackUI_pack GetInstance(bool ignoreSibling = false)
            {
                DailyPackUI_pack ret = null;

                if (mCachedInstances != null)
                {
                    // Skips queued entries that are null or whose Unity object has been destroyed,
                    // because Equals(null) is true for a destroyed UnityEngine.Object. This keeps
                    // a stale pooled row from being returned.
                    while ((ret == null || ret.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        // Dequeue
                        ret = mCachedInstances.Dequeue();
                    }
                }

                // Falls back to a fresh clone when the queue is missing, empty, or held only
                // destroyed rows. InternalInit runs only on fresh clones, so a reused row is not
                // re-initialized here.
                if (ret == null || ret.Equals(null))
                {
                    ret = DailyPackUI_pack.Instantiate(m_pack);
                    ret.InternalInit();
                }

                // Copies the template's parent and local position, rotation and scale, so the row
                // lays out like the template.
                var refTrans = m_pack.transform;
                var retTrans = ret.transform;
                retTrans.SetParent(refTrans.parent);
                retTrans.localPosition = refTrans.localPosition;
                retTrans.localRotation = refTrans.localRotation;
                retTrans.localScale = refTrans.localScale;

                // By default each new row is placed directly after the template. If the template
                // is at index 3, row A goes to 4, then row B goes to 4 and pushes A to 5, so later
                // rows come first. With ignoreSibling the row goes to the end instead.
                if (!ignoreSibling)
                {
                    retTrans.SetSiblingIndex(refTrans.GetSiblingIndex() + 1);
                }
                else
                {
                    retTrans.SetAsLastSibling();
                }

                ret.gameObject.SetActive(true);

                // Every handed-out row is recorded so that CacheInstanceList() and ReleaseList can
                // reach it later.
                mCachedList.Add(ret);

                return ret;
            }

            /// <summary>
            /// Created lazily by CacheInstance; until something has been cached, GetInstance always
            /// clones.
            /// </summary>
            Queue<DailyPackUI_pack> mCachedInstances = null;

            public List<DailyPackUI_pack> mCachedList = new List<DailyPackUI_pack>();

            /// <summary>
            /// Returns false for null or destroyed instances and for ones already queued, so a row
            /// is never queued twice. Otherwise it hides the row and queues it.
            /// </summary>
            public bool CacheInstance(DailyPackUI_pack instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DailyPackUI_pack>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);

                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<DailyPackUI_pack> instanceList)
            {
                // Both overloads hide the container's serialized GameObject, not the rows
                // themselves. This overload empties the list it is given, but does not touch
                // mCachedList.
                this.gameObject.SetActive(false);
                foreach (DailyPackUI_pack ins in instanceList)
                {
                    CacheInstance(ins);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Parks every row handed out so far and clears the tracking list.
            /// </summary>
            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (DailyPackUI_pack ins in mCachedList)
                {
                    CacheInstance(ins);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys the tracked rows instead of pooling them, and leaves rows already in the
            /// queue untouched. The null check uses Unity's overloaded comparison, so rows that
            /// were already destroyed are skipped.
            /// </summary>
            public void ReleaseList()
            {
                foreach (DailyPackUI_pack ins in mCachedList)
                {
                    if (ins != null)
                    {
                        ins.InternalRelease();
                        GameObject.Destroy(ins.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Holds the rows created in InitUI, in item order. RefreshUI walks this list, so it must
        /// be built before the first refresh.
        /// </summary>
        private List<DailyPackUI_pack> m_DailyPackUIs = null;
        /// <summary>
        /// Order matters here: InitUI creates the rows that RefreshUI then iterates.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            InitUI();
            ChangeLanguage();
            RefreshUI();
            SetMenuTab(10);

        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_Close.button.onClick.AddListener(TouchClose);
            m_monthcard.button.onClick.AddListener(() => { Global.gApp.gUiMgr.OpenUI(DYUICfg.MonthCardUi); });

            m_btn_bundlePay.button.onClick.AddListener(BuyPackGather);


        }

        void BuyPackGather()
        {
            Global.gApp.gSystemMgr.gDailyPackMgr.BuyDailyPack(Global.gApp.gSystemMgr.gDailyPackMgr.BuyrPackGatherPayID);
        }


        void InitUI()
        {
            // Fills the bundle reward slot with an item icon, using the manager's bundle id and
            // count, with details enabled.
            var node = DYUIResCfg.GetItemIconNode(m_bundleReward.rectTransform);
            node.Init(Global.gApp.gSystemMgr.gDailyPackMgr.BundleId, Global.gApp.gSystemMgr.gDailyPackMgr.BundleNum);
            node.SetShowDetails(true);
            m_DailyPackUIs = new List<DailyPackUI_pack>();
            // Creates one row per configured daily pack item, and each row's click calls
            // ShowReward.
            foreach (var pack1 in Global.gApp.gGameData.DailyPack.items)
            {
                var pack1UI = m_pack.GetInstance();
                pack1UI.InitUI(pack1);
                pack1UI.AddOnClick(ShowReward);
                m_DailyPackUIs.Add(pack1UI);
                pack1UI.gameObject.SetActive(true);
                // Moving each row to the end overrides GetInstance's placement after the template,
                // so rows appear in configuration order.
                pack1UI.transform.SetAsLastSibling();
            }
            m_txt_bundlePrice.SetText(Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(Global.gApp.gSystemMgr.gDailyPackMgr.BuyrPackGatherPayID));
        }


        /// <summary>
        /// The pay id is ignored, so any daily pack purchase shows the pending rewards and
        /// refreshes every row and the bundle button.
        /// </summary>
        void OnBuyDailyPackSucceed(int payId)
        {
            ShowReward();
            RefreshUI();
        }

        /// <summary>
        /// Runs as the closing callback of the reward popup opened by ShowReward. It does nothing
        /// unless a pack was just bought, that pack has a nonzero turnTable item, and a turntable
        /// reward exists. In that case it opens the turntable with the item's first drop id and the
        /// reward. When the spin ends it shows the reward and clears reward effects on the common
        /// UI, if that panel is open.
        /// </summary>
        void OpenTurnTableUI()
        {
            if (Global.gApp.gSystemMgr.gDailyPackMgr.NowBuyDailyPackItem == null)
            {
                return;
            }
            if (Global.gApp.gSystemMgr.gDailyPackMgr.NowBuyDailyPackItem.turnTable != 0 && Global.gApp.gSystemMgr.gDailyPackMgr.TurnReward != null)
            {
                var item = Global.gApp.gGameData.ItemDataN.Get(Global.gApp.gSystemMgr.gDailyPackMgr.NowBuyDailyPackItem.turnTable);
                if (item != null)
                {
                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.TurnTableUI) as TurnTableUI;
                    ui.InitUI(item.dropID[0], Global.gApp.gSystemMgr.gDailyPackMgr.TurnReward, 4);
                    ui.SetTitleName(UiTools.Localize(item.name));

                    ui.SetOverTurnAction(() =>
                    {
                        // TurnReward is checked again because this runs when the spin ends, not
                        // when the turntable opened.
                        if (Global.gApp.gSystemMgr.gDailyPackMgr.TurnReward != null)
                        {
                            var getItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                            getItemUI.ShowReward(Global.gApp.gSystemMgr.gDailyPackMgr.TurnReward, 2006);
                        }
                        var commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
                        if (commonUI != null)
                        {
                            Global.gApp.gUiMgr.ClearRewardEffect(commonUI);
                        }

                    });
                }
                else
                {
                    // Reached when the turnTable id has no entry in the item data.
                    Debug.LogError("ItemΪ��");
                }
            }



        }
        /// <summary>
        /// Also registered as each row's click handler. It opens the reward popup only when the
        /// manager holds at least one pending reward, and passes OpenTurnTableUI to run afterwards.
        /// </summary>
        public void ShowReward()
        {
            if (Global.gApp.gSystemMgr.gDailyPackMgr.AllRewards != null && Global.gApp.gSystemMgr.gDailyPackMgr.AllRewards.Count > 0)
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                ui.ShowReward(Global.gApp.gSystemMgr.gDailyPackMgr.AllRewards, OpenTurnTableUI, 2006);
            }


        }
        /// <summary>
        /// Each row refreshes its own state first. If the bundle has been bought, the pay button is
        /// hidden and the availability node shows the manager's tip text; otherwise the button
        /// shows and the node hides.
        /// </summary>
        void RefreshUI()
        {
            foreach (var pack in m_DailyPackUIs)
            {
                pack.RefreshUI();
            }

            if (Global.gApp.gSystemMgr.gDailyPackMgr.HasBuyrPackGather())
            {
                m_btn_bundlePay.SetActive(false);
                m_availableNode.SetActive(true);
                m_txt_available.SetText(Global.gApp.gSystemMgr.gDailyPackMgr.GetPackGatherTips());
            }
            else
            {
                m_btn_bundlePay.SetActive(true);
                m_availableNode.SetActive(false);

            }
        }
        /// <summary>
        /// Subscribes when addListener is true and unsubscribes when it is false, for both the
        /// purchase message and the day-refresh message.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyDailyPack, OnBuyDailyPackSucceed, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.DayRefresh, RefreshUI, addListener);

        }

        /// <summary>
        /// Runs every frame, turning the milliseconds left until the next day refresh into
        /// localized text.
        /// </summary>
        void Update()
        {
            m_txt_dailyCD.text.text = Global.gApp.gGameData.GetTimeInCurLanguage(Global.gApp.gSystemMgr.gDayFreshMgr.GetLeftMillisecond());
        }


        [SerializeField]
        RectTransform_Text_Container m_txt_dailyCD = null;

        [SerializeField]
        RectTransform_Button_Image_Container m_monthcard = null;

        [SerializeField]
        RectTransform_Text_Container m_addition = null;

        [SerializeField]
        RectTransform_Container m_bundleReward = null;

        [SerializeField]
        RectTransform_Container m_availableNode = null;

        [SerializeField]
        RectTransform_Text_Container m_txt_available = null;

        [SerializeField]
        RectTransform_Button_Image_Container m_btn_bundlePay = null;

        [SerializeField]
        RectTransform_Text_Container m_txt_bundlePrice = null;

        [SerializeField]
        RectTransform_DailyPackUI_pack_Container m_pack = null;

        [SerializeField]
        RectTransform_Button_Image_Container m_btn_Close = null;

        #region rect transforms

        public RectTransform_Text_Container txt_dailyCD
        {
            get
            {
                return m_txt_dailyCD;
            }
        }

        public RectTransform_Button_Image_Container monthcard
        {
            get
            {
                return m_monthcard;
            }
        }

        public RectTransform_Text_Container addition
        {
            get
            {
                return m_addition;
            }
        }

        public RectTransform_Container bundleReward
        {
            get
            {
                return m_bundleReward;
            }
        }

        public RectTransform_Container availableNode
        {
            get
            {
                return m_availableNode;
            }
        }

        public RectTransform_Text_Container txt_available
        {
            get
            {
                return m_txt_available;
            }
        }

        public RectTransform_Button_Image_Container btn_bundlePay
        {
            get
            {
                return m_btn_bundlePay;
            }
        }

        public RectTransform_Text_Container txt_bundlePrice
        {
            get
            {
                return m_txt_bundlePrice;
            }
        }

        public RectTransform_DailyPackUI_pack_Container pack
        {
            get
            {
                return m_pack;
            }
        }

        public RectTransform_Button_Image_Container btn_Close
        {
            get
            {
                return m_btn_Close;
            }
        }

        #endregion

        protected override void OnReleaseList()
        {
            // Destroys every row the pool has handed out.
            pack.ReleaseList();
        }
    }


}
