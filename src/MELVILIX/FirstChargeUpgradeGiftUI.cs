/*
 * Shows a timed trigger gift pack offer. ShowUi reads the local trigger-gift record and closes at
 * once if no gift is active. Otherwise it loads the pack config, spawns the current first-charge
 * display model twice, builds one reward icon per item/amount pair and shows the product price.
 * Update counts down to the pack's end time and closes the panel when that time passes, and a
 * purchase-success message also closes it. The nested container pools reward clones: GetInstance
 * hands them out and records them in mCachedList, which CacheInstanceList or ReleaseList later
 * park or destroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
using System.Collections;
using UnityEngine.EventSystems;
namespace MELVILIX
{
    public class FirstChargeUpgradeGiftUI : DYBaseUI
    {
        /// <summary>
        /// Pool of clones of the serialized m_reward template. mCachedList holds the instances
        /// currently handed out, and mCachedInstances holds those parked for reuse.
        /// </summary>
        [Serializable]
        public class RectTransform_FirstChargeUpgradeGiftUI_reward_Container
        {
            [NonSerialized]
            public List<FirstChargeUpgradeGiftUI_reward> mCachedList = new List<FirstChargeUpgradeGiftUI_reward>();
            Queue<FirstChargeUpgradeGiftUI_reward> mCachedInstances;
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }
            [SerializeField]
            private FirstChargeUpgradeGiftUI_reward m_reward;
            public FirstChargeUpgradeGiftUI_reward reward { get { return m_reward; } }
            /// <summary>
            /// Reuses a parked clone if one is still alive; otherwise it clones m_reward and runs
            /// InternalInit, which happens only for fresh clones. The result takes the template's
            /// parent and local transform, is activated, and is recorded in mCachedList.
            /// </summary>
            public FirstChargeUpgradeGiftUI_reward GetInstance(bool ignoreSibling = false)
            {
                var instance = null as FirstChargeUpgradeGiftUI_reward;
                if (mCachedInstances != null)
                {
                    // Equals(null) also catches parked clones whose Unity objects were destroyed.
                    // Such entries are dequeued and dropped until a live one is found or the queue
                    // is empty.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate<FirstChargeUpgradeGiftUI_reward>(m_reward);
                    instance.InternalInit();
                }
                var showTf = m_reward.transform;
                var instanceTf = instance.transform;

                instanceTf.SetParent(showTf.parent);
                instanceTf.localPosition = showTf.localPosition;
                instanceTf.localRotation = showTf.localRotation;
                instanceTf.localScale = showTf.localScale;
                // By default the clone goes directly after the template, so each newer clone lands
                // ahead of the older ones. ShowUi therefore calls SetAsLastSibling afterwards to
                // keep the rewards in array order.
                if (!ignoreSibling)
                {
                    instanceTf.SetSiblingIndex(showTf.GetSiblingIndex() + 1);
                }
                else
                {
                    instanceTf.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }
            /// <summary>
            /// Returns false without changing anything when the instance is destroyed or already
            /// queued, so a clone is never parked twice. Otherwise it hides the clone and queues
            /// it. The queue is created on first use.
            /// </summary>
            public bool CacheInstance(FirstChargeUpgradeGiftUI_reward instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<FirstChargeUpgradeGiftUI_reward>();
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
            /// Hides the container object, parks every clone in the given list, then empties the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<FirstChargeUpgradeGiftUI_reward> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (var i in instanceList)
                {
                    CacheInstance(i);
                };
                instanceList.Clear();
            }
            /// <summary>
            /// Does the same for the clones recorded by GetInstance and leaves mCachedList empty.
            /// </summary>
            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (var i in mCachedList)
                {
                    CacheInstance(i);
                };
                mCachedList.Clear();
            }
            /// <summary>
            /// Calls InternalRelease on each clone still in mCachedList and destroys it, skipping
            /// null entries, then empties the list.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var i in mCachedList)
                {
                    if (i != null)
                    {
                        i.InternalRelease();
                        GameObject.Destroy(i.gameObject);
                    }
                };
                mCachedList.Clear();
            }
        }
        [SerializeField]
        private RectTransform_FirstChargeUpgradeGiftUI_reward_Container m_reward = default(RectTransform_FirstChargeUpgradeGiftUI_reward_Container);
        public RectTransform_FirstChargeUpgradeGiftUI_reward_Container reward { get { return m_reward; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_payBtn = default (RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container payBtn { get { return m_payBtn; } }
        [SerializeField]
        private RectTransform_Text_Container m_payText = default(RectTransform_Text_Container);
        public RectTransform_Text_Container payText { get { return m_payText; } }
        [SerializeField]
        private RectTransform_Container m_showModelold = default(RectTransform_Container);
        public RectTransform_Container showModelold { get { return m_showModelold; } }
        [SerializeField]
        private RectTransform_Container m_showModelnew = default(RectTransform_Container);
        public RectTransform_Container showModelnew { get { return m_showModelnew; } }
        [SerializeField]
        private RectTransform_Text_Container m_time = default(RectTransform_Text_Container);
        public RectTransform_Text_Container time { get { return m_time; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_Check = default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container Check { get { return m_Check; } }
        /// <summary>
        /// These three are set by ShowUi, and Update reads them to drive the countdown.
        /// </summary>
        MELVILIX.DataMgr.DYTriggerGiftPackMgr m_TriggerGiftPackMgr;
        DYFF_TriggerGiftPackItem m_TriggerGiftPackItem;
        FirstChargeTriggerGift m_FirstChargeTriggerGift;

        /// <summary>
        /// ShowUi runs after ChangeLanguage and may close the panel straight away.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
            ShowUi();
        }
        protected override void InitOnceInfo()
        {
            m_payBtn.SetOnClick(OnPayBtn);
            m_Check.SetOnClick(OnCheckBtn);
            base.InitOnceInfo();
        }
        public override void Release()
        {
            base.Release();
        }
        private void Update()
        {
            // m_TriggerGiftPackItem stays null when ShowUi closed early, so no countdown runs in
            // that case. The countdown also stops while the record's IsTriggerGift is anything but
            // 1.
            if (m_TriggerGiftPackItem != null && m_FirstChargeTriggerGift.IsTriggerGift == 1)
            {
                var time = DateTimeUtil.GetMills(System.DateTime.Now);
                // The end time is StartTime plus countdown multiplied by both DateTimeUtil
                // factors. Once the current GetMills value reaches it the panel closes; until then
                // the remaining difference is formatted into the label every frame.
                var endTime = m_FirstChargeTriggerGift.StartTime + m_TriggerGiftPackItem.countdown * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
                if (endTime <= time)
                {
                    TouchClose();
                    return;
                }
                m_time.text.text = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(endTime - time);
            }

        }
        public void ShowUi()
        {
            m_TriggerGiftPackMgr = Global.gApp.gSystemMgr.gTriggerGiftPackMgr;
            m_FirstChargeTriggerGift = m_TriggerGiftPackMgr.GetLocalData().FirstChargeTriggerGift;
            // A zero flag or a zero gift id both mean there is no offer, so the panel closes
            // before any config lookup.
            if (m_FirstChargeTriggerGift.IsTriggerGift == 0|| m_FirstChargeTriggerGift.Id==0)
            {
                TouchClose();
                return;
            }

            m_TriggerGiftPackItem = Global.gApp.gGameData.TriggerGiftPack.Get(m_FirstChargeTriggerGift.Id);
            var _FirstChargeItem = Global.gApp.gGameData.FirstCharge.Get(Global.gApp.gSystemMgr.gFirstChargeGiftMgr.GetCurGiftId());
            if (_FirstChargeItem != null)
            {
                // The same display model is instantiated under both holders, and only each root
                // object is moved to the UI layer. Nothing is spawned when no first-charge config
                // matches the current gift id.
                Global.gApp.gResMgr.InstantiateObj(_FirstChargeItem.displayModel, showModelold.rectTransform).layer = LayerMask.NameToLayer("UI");
                Global.gApp.gResMgr.InstantiateObj(_FirstChargeItem.displayModel, showModelnew.rectTransform).layer = LayerMask.NameToLayer("UI");
            }

            // Hides the container object before any clones are placed; GetInstance activates each
            // clone.
            reward.gameObject.SetActive(false);
            
            // rewards is a flat list of item id and amount pairs, so its length must be even. For
            // example {101, 5, 202, 3} makes two icons: item 101 with DropGoldCount(101, 5) and
            // item 202 with DropGoldCount(202, 3).
            for (int i = 0; i < m_TriggerGiftPackItem.rewards.Length; i+=2)
            {
                var reward_instance = reward.GetInstance();
                var _icon = DYUIResCfg.GetItemIconNode(reward_instance.transform);
                var _count = DYDropMgr.DropGoldCount(m_TriggerGiftPackItem.rewards[i], m_TriggerGiftPackItem.rewards[i + 1]);
                _icon.Init(m_TriggerGiftPackItem.rewards[i], _count);
                _icon.SetShowDetails(true);
                if (CheckAddItemEffect(m_TriggerGiftPackItem.rewards[i], m_TriggerGiftPackItem.showeffect))
                {
                    _icon.AddTuBiaoPinZhiEffect(36, 0.9f);
                }
                reward_instance.transform.SetAsLastSibling();
            }
            // The label shows the store price string for the same payId that OnPayBtn buys.
            m_payText.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(m_TriggerGiftPackItem.payId);
        }

        void OnPayBtn()
        {
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(m_TriggerGiftPackItem.payId);
        }
        /// <summary>
        /// Registers or unregisters together with the base events. Any purchase-success message
        /// closes the panel, whatever id it carries.
        /// </summary>
        protected override void OnRegEvent(bool isReg)
        {
            base.OnRegEvent(isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyTriggerGiftPackProductSucess, OnPurchasedSucceed, isReg);
        }
        void OnPurchasedSucceed(int id)
        {
            TouchClose();
        }
        /// <summary>
        /// Opens item details with count 1 for the ItmeId of the current first-charge gift. Does
        /// nothing if that gift has no config.
        /// </summary>
        void OnCheckBtn()
        {
            var data = Global.gApp.gGameData.FirstCharge.Get(Global.gApp.gSystemMgr.gFirstChargeGiftMgr.GetCurGiftId());
            if (data == null)
            {
                return;
            }
            Global.gApp.gUiMgr.ShowItemDetails(data.ItmeId, 1);
        }
        /// <summary>
        /// Same linear match as the reward slot's check; an empty list yields false.
        /// </summary>
        bool CheckAddItemEffect(int itemId, int[] showeffect)
        {
            for (int i = 0; i < showeffect.Length; ++i)
            {
                if (showeffect[i] == itemId)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Destroys the reward clones created in ShowUi, using the container's ReleaseList.
        /// </summary>
        protected override void OnReleaseList()
        {
            reward.ReleaseList();
            
        }
    }
}
