/*
 * Builds a Unity screen with one pooled row per weapon config entry, sorts the rows by config sort
 * value, scrolls so the equipped weapon is visible, and points tutorial guides at buttons on
 * particular rows. InitOnceInfo registers message listeners, runs the base setup, creates the rows
 * through the nested pool container, refreshes them, and then re-adds the guides, whose targets
 * come from the Get...GuidTsf helpers. Weapon-data, item and equipped-weapon messages refresh the
 * rows. Release unregisters the listeners and returns the rows to the pool's queue, and
 * OnReleaseList destroys every instance the pool has handed out.
 */
namespace MELVILIX
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;


    using MELVILIX.DataMgr;

    public class WeaponUI : DYBaseUI
    {
        GameObject m_WeaponXianEffect;

        [SerializeField] RectTransform_Image_Container m_WeaponViewport;
        [SerializeField] RectTransform_Container m_WeaponContent;
        [SerializeField]
        WeaponUI.RectTransform_WeaponUI_WeaponItemUI_Container m_WeaponItemUI;
        [SerializeField] RectTransform_Container m_SkillTipsNode;
        [SerializeField] RectTransform_Image_Container m_SkillTipsLockNode;
        [SerializeField] RectTransform_Text_Container m_SkillTipsLockText;
        [SerializeField] RectTransform_Container m_SkillTipsLockImg;
        [SerializeField] RectTransform_Image_Container m_LockImg;
        [SerializeField] RectTransform_Text_Container m_SkillLockTipsText;

        /// <summary>
        /// Rows currently on screen, in sorted display order. The guide helpers read index 0 or 1,
        /// or scan it in order. ReleaseWeaponNode empties it.
        /// </summary>
        List<WeaponUI_WeaponItemUI> m_AllWeaponItems = new List<WeaponUI_WeaponItemUI>();

        void InitWeaponNode()
        {
            int equipIndex = 0;
            DYWeaponMgr weaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;

            // The variable named width is actually the row pitch: cell height plus vertical
            // spacing. The int cast truncates to the number of whole rows that fit in the
            // viewport, for example 700 / (200 + 20) = 3.18, giving 3.
            float viewportHeight = m_WeaponViewport.rectTransform.rect.height;
            float width = m_WeaponContent.gameObject.GetComponent<GridLayoutGroup>().cellSize.y + m_WeaponContent.gameObject.GetComponent<GridLayoutGroup>().spacing.y;
            float uiNumOfPerScreen = (int)(viewportHeight / width);

            // The template row stays hidden so that only its clones appear in the grid.
            WeaponItemUI.gameObject.SetActive(false);
            // One row is created for every weapon config entry, and each row gets its config
            // index.
            for (int i = 0; i < Global.gApp.gGameData.WeaponData.items.Length; i++)
            {
                WeaponUI_WeaponItemUI itemUi = WeaponItemUI.GetInstance();
                itemUi.Init(this, Global.gApp.gGameData.WeaponData.items[i], i);
                m_AllWeaponItems.Add(itemUi);
            }

            m_AllWeaponItems.Sort(SortWeaponShowList);
            for (int i = 0; i < m_AllWeaponItems.Count; i++)
            {
                // GetInstance puts each new row directly after the template, which leaves them in
                // reverse creation order. Moving each row to the end in sorted order makes the
                // grid layout follow the sort.
                m_AllWeaponItems[i].transform.SetAsLastSibling();
                // If several rows report equipped, the last match wins. Rows without a DTO are
                // skipped. If nothing is equipped, equipIndex stays 0 and no scroll happens.
                if (m_AllWeaponItems[i].WeaponItemDTO != null && weaponMgr.IsEquipWeapon(m_AllWeaponItems[i].WeaponItemDTO.Id))
                {
                    equipIndex = i;
                }
            }

            // Scrolling happens only when the equipped row falls outside the first screenful and
            // no guide is running.
            if (equipIndex >= uiNumOfPerScreen)
            {
                if (!Global.gApp.gSystemMgr.gGuideMgr.HasGuid())
                {
                    // The layout is rebuilt first so the content height includes the rows just
                    // added before maxHeight is taken from it.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(WeaponContent.rectTransform);
                    // Example: equipIndex 5, 3 rows per screen, pitch 220 gives (5 - 3 + 1) * 220
                    // = 660, which brings the equipped row to the bottom of the viewport. The
                    // result is clamped so the content never scrolls past its end.
                    float posY = ((equipIndex - uiNumOfPerScreen + 1) * width);
                    float maxHeight = WeaponContent.rectTransform.rect.height - viewportHeight;
                    posY = posY < maxHeight ? posY : maxHeight;
                    WeaponContent.rectTransform.localPosition = new Vector3(WeaponContent.rectTransform.localPosition.x, posY, WeaponContent.rectTransform.localPosition.z);
                    m_SkillTipsNode.gameObject.SetActive(false);
                }
            }

            // A pending transition count opens the chip exchange dialog with that count, then
            // resets it so the dialog appears only once.
            if (weaponMgr.GetLocalData().WeaponItemTransitionCount > 0)
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.ChipExchange) as MELVILIX.ChipExchange).SetChipExchange(weaponMgr.GetLocalData().WeaponItemTransitionCount);
                weaponMgr.ResetWeaponItemTransitionCount();
            }
        }

        /// <summary>
        /// Hides each row and queues it for reuse, then forgets it. The pool's own handed-out list
        /// still holds these rows for ReleaseList.
        /// </summary>
        private void ReleaseWeaponNode()
        {
            for (int i = 0; i < m_AllWeaponItems.Count; i++)
            {
                WeaponItemUI.CacheInstance(m_AllWeaponItems[i]);
            }
            m_AllWeaponItems.Clear();
        }

        /// <summary>
        /// Guide target for upgrading: the first row's upgrade button, and only if that weapon can
        /// level up. Otherwise it returns null, and that null is what AddGuide receives.
        /// </summary>
        private Transform GetWeaponGuidTsf()
        {
            if (m_AllWeaponItems.Count > 0)
            {
                var itemUi = m_AllWeaponItems[0];
                if (itemUi.WeaponItemDTO != null)
                {
                    if (Global.gApp.gSystemMgr.gWeaponMgr.WeaponCanLvlUp(itemUi.WeaponItemDTO))
                    {
                        return itemUi.UpBtn.rectTransform;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same pattern as the upgrade target, but it returns the first row's equip button when the
        /// weapon can be reset.
        /// </summary>
        private Transform GetWeaponLvBackGuidTsf()
        {
            if (m_AllWeaponItems.Count > 0)
            {
                WeaponUI_WeaponItemUI itemUi = m_AllWeaponItems[0];
                if (itemUi.WeaponItemDTO != null)
                {
                    if (Global.gApp.gSystemMgr.gWeaponMgr.IsCanWeaponReset(itemUi.WeaponItemDTO))
                    {
                        return itemUi.EquipBtn.rectTransform;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Needs at least two rows. Returns the equip button of the first row, in display order,
        /// whose DTO State is 0; GetWeaponChangeGuidTsf marks State 0 as not equipped.
        /// </summary>
        private Transform GetWeaponExchangeGuidTsf()
        {
            if (m_AllWeaponItems.Count > 1)
            {
                foreach (WeaponUI_WeaponItemUI itemUi in m_AllWeaponItems)
                {
                    if (itemUi.WeaponItemDTO != null)
                    {
                        if (itemUi.WeaponItemDTO.State == 0)
                        {
                            return itemUi.EquipBtn.rectTransform;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Needs at least two rows. Returns the upgrade button of the first row, in display order,
        /// whose weapon is equipped.
        /// </summary>
        private Transform GetWeaponExchangeLvUpGuidTsf()
        {
            if (m_AllWeaponItems.Count > 1)
            {
                foreach (WeaponUI_WeaponItemUI itemUi in m_AllWeaponItems)
                {
                    if (itemUi.WeaponItemDTO != null)
                    {
                        if (Global.gApp.gSystemMgr.gWeaponMgr.IsEquipWeapon(itemUi.WeaponItemDTO.Id))
                        {
                            return itemUi.UpBtn.rectTransform;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The rank-up button of the first row qualifies only when WeaponCanQualityLvUp returns
        /// exactly 1. Any other return value gives null.
        /// </summary>
        private Transform GetWeaponRunkUpGuidTsf()
        {
            if (m_AllWeaponItems.Count > 0)
            {
                WeaponUI_WeaponItemUI itemUi = m_AllWeaponItems[0];
                if (itemUi.WeaponItemDTO != null)
                {
                    if (Global.gApp.gSystemMgr.gWeaponMgr.WeaponCanQualityLvUp(itemUi.WeaponItemDTO) == 1)
                    {
                        return itemUi.RankUp.rectTransform;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks only at the second row. It qualifies when that weapon is not equipped, its quality
        /// is at least the equipped weapon's quality, and its Id differs from the equipped one.
        /// </summary>
        private Transform GetWeaponChangeGuidTsf()
        {
            if (m_AllWeaponItems.Count > 1)
            {
                WeaponUI_WeaponItemUI itemUi = m_AllWeaponItems[1];
                if (itemUi.WeaponItemDTO != null)
                {
                    if (itemUi.WeaponItemDTO.State == 0) // 未装备
                    {
                        DYWeaponItemDTO weaponItem = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
                        if (itemUi.WeaponItemDTO.GetQuality() >= weaponItem.GetQuality() && weaponItem.Id != itemUi.WeaponItemDTO.Id)
                        {
                            return itemUi.Item.rectTransform;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Hides the skill tips node and asks every row to redraw itself from current data.
        /// </summary>
        public void FreshWeaponNode()
        {
            m_SkillTipsNode.gameObject.SetActive(false); 
            for (int i = 0; i < m_AllWeaponItems.Count; i++)
            {
                m_AllWeaponItems[i].FreshUi();
            }
        }

        /// <summary>
        /// Orders rows by ascending config sort value. Equal sort values return 1 rather than 0.
        /// </summary>
        private int SortWeaponShowList(WeaponUI_WeaponItemUI oldUI, WeaponUI_WeaponItemUI newUI)
        {
            if (oldUI.WeaponCfgItem.sort < newUI.WeaponCfgItem.sort)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Handler for the weapon-data message.
        /// </summary>
        void OnWeaponDataChange()
        {
            FreshWeaponNode();
            UpdateCurrencyItemState();
        }

        #region Inherted

        /// <summary>
        /// Base initialisation runs before ChangeLanguage.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            base.ChangeLanguage();
        }

        /// <summary>
        /// Listeners go on before the rows exist. The guides are added after the rows are built and
        /// refreshed, because their targets are row buttons. Each guide is removed as a Ui guide
        /// before it is re-added as a mask guide.
        /// </summary>
        protected override void InitOnceInfo()
        {
            RegisterListeners();
            base.InitOnceInfo();
            InitWeaponNode();

            FreshWeaponNode();
            UpdateCurrencyItemState();

            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponUp, GuideType.Ui);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponUp, GetWeaponGuidTsf(), GuideType.MaskEnable);

            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponLvBack, GuideType.Ui);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponLvBack, GetWeaponLvBackGuidTsf(), GuideType.MaskEnable);

            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponRankUp, GuideType.Ui);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponRankUp, GetWeaponRunkUpGuidTsf(), GuideType.MaskEnable);

            TryStartWeaponExchangeGuid();
        }

        /// <summary>
        /// Takes a pending delayed item-change event, if there is one. When it is an
        /// ItemChangeEvent, its result is handed to a freshly opened chip exchange dialog.
        /// </summary>
        public override void OnShow(IEventArgs args)
        {
            IDelayEvent eventParam;
            if (Global.gApp.gDelayEvent.PopEvent(DelayEventId.ItemChange, out eventParam))
            {
                ItemChangeEvent evt = eventParam as ItemChangeEvent;
                if (evt != null)
                {
                    var ChipExchange = Global.gApp.gUiMgr.OpenUI(DYUICfg.ChipExchange) as ChipExchange;
                    if (ChipExchange != null)
                    {
                        ChipExchange.AddChangeItem(evt.GetResult());
                    }
                }
            }
        }

        /// <summary>
        /// Starts the exchange guide on the first unequipped row. If that guide is now the active
        /// match, the content is moved to a fixed y position and the layout is rebuilt so the
        /// target sits where the guide expects.
        /// </summary>
        public void TryStartWeaponExchangeGuid()
        {
            Global.gApp.gSystemMgr.gGuideMgr.StartGuide(DYGuidType.WeaponExchange, GetWeaponExchangeGuidTsf());
            if (Global.gApp.gSystemMgr.gGuideMgr.MatchGuid(DYGuidType.WeaponExchange))
            {
                Vector3 y = m_WeaponContent.rectTransform.localPosition;
                y.y = 230;
                m_WeaponContent.rectTransform.localPosition = y;
                LayoutRebuilder.ForceRebuildLayoutImmediate(WeaponContent.rectTransform);
            }
        }

        /// <summary>
        /// Adds the exchange guide as a play-effect guide on the equipped row's upgrade button, or
        /// on null if no such row exists.
        /// </summary>
        public void TryAddWeaponExchangeGuid()
        {
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponExchange, GetWeaponExchangeLvUpGuidTsf(), GuideType.PlayEffect);
        }


        /// <summary>
        /// Listeners are removed first so that no message handler touches rows while they are
        /// returned to the pool.
        /// </summary>
        public override void Release()
        {
            UnRegisterListeners();
            base.Release();
            ReleaseWeaponNode();
        }

        /// <summary>
        /// Any item change refreshes every row; the item id and values are ignored.
        /// </summary>
        public void OnItemChanged(int itemId, double oriVal, double curValue)
        {
            FreshWeaponNode();
        }

        private void UpdateCurrencyItemState()
        {
        }

        /// <summary>
        /// Forwards the equipped-weapon change to each row, then updates the currency state.
        /// </summary>
        private void OnEquipWeaponChanged()
        {
            for (int i = 0; i < m_AllWeaponItems.Count; i++)
            {
                m_AllWeaponItems[i].OnEquipWeaponChanged();
            }
            UpdateCurrencyItemState();
        }
        #endregion

        #region Listeners
        /// <summary>
        /// Registers the three message handlers. UnRegisterListeners must remove the same handlers
        /// with matching type arguments, or they stay attached after Release.
        /// </summary>
        private void RegisterListeners()
        {
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.WeaponDataChange, OnWeaponDataChange);
            Global.gApp.gMsgDispatcher.AddListener<int, double, double>(MsgIds.ItemChanged, OnItemChanged);   //道具改变回调
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.EquipWeaponChanged, OnEquipWeaponChanged);
        }

        private void UnRegisterListeners()
        {
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.WeaponDataChange, OnWeaponDataChange);
            Global.gApp.gMsgDispatcher.RemoveListener<int, double, double>(MsgIds.ItemChanged, OnItemChanged);   //道具改变回调
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.EquipWeaponChanged, OnEquipWeaponChanged);
        }

        /// <summary>
        /// Broadcasts a request to show a game tip by its numeric id.
        /// </summary>
        private void OnNotOpen()
        {
            Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 3031);
        }
        #endregion

        /// <summary>
        /// Read-only accessors for the serialized scene references.
        /// </summary>
        public RectTransform_Image_Container WeaponViewport
        {
            get { return m_WeaponViewport; }
        }
        public RectTransform_Container WeaponContent
        {
            get { return m_WeaponContent; }
        }
        public WeaponUI.RectTransform_WeaponUI_WeaponItemUI_Container WeaponItemUI
        {
            get { return m_WeaponItemUI; }
        }
        public RectTransform_Container SkillTipsNode
        {
            get { return m_SkillTipsNode; }
        }
        public RectTransform_Image_Container SkillTipsLockNode
        {
            get { return m_SkillTipsLockNode; }
        }
        public RectTransform_Text_Container SkillTipsLockText
        {
            get { return m_SkillTipsLockText; }
        }
        public RectTransform_Container SkillTipsLockImg
        {
            get { return m_SkillTipsLockImg; }
        }
        public RectTransform_Image_Container LockImg
        {
            get { return m_LockImg; }
        }
        public RectTransform_Text_Container SkillLockTipsText
        {
            get { return m_SkillLockTipsText; }
        }

        /// <summary>
        /// Pool wrapped around a template row. GetInstance hands out recycled or cloned rows;
        /// CacheInstance hides rows and queues them; ReleaseList destroys everything that was
        /// handed out.
        /// </summary>
        [System.Serializable]
        public class RectTransform_WeaponUI_WeaponItemUI_Container
        {
            /// <summary>
            /// 物体
            /// </summary>
            [SerializeField]
            GameObject m_GameObject;
            /// <summary>
            /// RectTransform
            /// </summary>
            [SerializeField]
            RectTransform m_rectTransform;
            /// <summary>
            /// WeaponItemUI
            /// </summary>
            [SerializeField]
            WeaponUI_WeaponItemUI m_WeaponItemUI;
            /// <summary>
            /// 被缓冲的对象
            /// </summary>
            [System.NonSerialized]
            public List<WeaponUI_WeaponItemUI> mCachedList = new List<WeaponUI_WeaponItemUI>();
            /// <summary>
            /// Created on first CacheInstance, so GetInstance must tolerate it being null.
            /// </summary>
            Queue<WeaponUI_WeaponItemUI> mCachedInstances;

            /// <summary>
            /// 物体，readonly
            /// </summary>
            public GameObject gameObject
            {
                get { return m_GameObject; }
            }
            /// <summary>
            /// RectTransform，readonly
            /// </summary>
            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }
            /// <summary>
            /// WeaponItemUI，readonly
            /// </summary>
            public WeaponUI_WeaponItemUI WeaponItemUI
            {
                get { return m_WeaponItemUI; }
            }

            /// <summary>
            /// 获取新的实例wrapper
            /// </summary>
            /// <param name="ignoreSibling">忽略flag，不增加sibling（强制设置为last insibling）</param>
            public WeaponUI_WeaponItemUI GetInstance(bool ignoreSibling = false)
            {
                // Dequeues until it finds a live row. Unity's Equals(null) is true for destroyed
                // objects, so destroyed entries are dropped.
                WeaponUI_WeaponItemUI wrapper = null;
                if (mCachedInstances != null)
                {
                    while ((wrapper == null || wrapper.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        wrapper = mCachedInstances.Dequeue();
                    }
                }
                if (wrapper == null || wrapper.Equals(null))
                {
                    // Only fresh clones get InternalInit; recycled rows keep their earlier
                    // initialisation.
                    wrapper = UnityEngine.Object.Instantiate(m_WeaponItemUI);
                    wrapper.InternalInit();
                }
                var value = this.m_WeaponItemUI.transform;
                Transform transform = wrapper.transform;
                // The row is given the template's parent and local position, rotation and scale.
                transform.SetParent(value.parent);
                transform.localPosition = value.localPosition;
                transform.localRotation = value.localRotation;
                transform.localScale = value.localScale;
                if (!ignoreSibling)
                {
                    // The default places the row directly after the template, so repeated calls
                    // stack new rows ahead of earlier ones.
                    transform.SetSiblingIndex(value.GetSiblingIndex() + 1);
                }
                else
                {
                    transform.SetAsLastSibling();
                }

                wrapper.gameObject.SetActive(true);
                // Every handed-out row, recycled or new, is recorded for CacheInstanceList and
                // ReleaseList.
                this.mCachedList.Add(wrapper);
                return wrapper;
            }

            /// <summary>
            /// 缓存new的实例
            /// </summary>
            public bool CacheInstance(WeaponUI_WeaponItemUI instance)
            {
                // Returns false for null or destroyed rows and for rows already in the queue.
                // Otherwise it hides the row, enqueues it and returns true.
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (this.mCachedInstances == null)
                {
                    this.mCachedInstances = new Queue<WeaponUI_WeaponItemUI>();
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
            /// 释放new出来的list中的实例
            /// </summary>
            public void CacheInstanceList(List<WeaponUI_WeaponItemUI> instanceList)
            {
                // Also hides the template itself, then clears the caller's list.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
            /// <summary>
            /// 释放new出来的list中的实例
            /// </summary>
            public void CacheInstanceList()
            {
                // Does the same for the pool's own handed-out list, hiding the template first.
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// 释放new出来的实例
            /// </summary>
            public void ReleaseList()
            {
                // For every live handed-out row, calls InternalRelease and then destroys its
                // GameObject, and finally empties the list.
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.MonoBehaviour.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Destroys all row instances the pool has handed out.
        /// </summary>
        protected override void OnReleaseList()
        {
            WeaponItemUI.ReleaseList();
        }
    }
}
