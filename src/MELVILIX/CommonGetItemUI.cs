/*
 * Shows a reward popup of item tiles and, for hero, weapon and robot items, first opens a reveal
 * screen per item in turn. OnShow turns "id|count" strings into item DTOs and passes them to
 * ShowReward, which builds one pooled tile per item and then orders the tiles by config sort.
 * ShowRewardSingle and its callback share m_IsShowSingle and m_ShowSingleItemsCache: one reveal
 * screen is open at a time, later ones wait in order, and the popup is hidden until the queue is
 * empty. On close, hero, weapon and robot tiles are handed to a separate animation screen. Init
 * creates both lists, so it must run before any ShowReward call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Reward popup. Each hero, weapon or robot item first opens its own reveal screen, one at a
    /// time. This popup stays hidden until the last reveal screen has closed.
    /// </summary>
    public class CommonGetItemUI : DYBaseUI
    {
        /// <summary>
        /// Tiles created by ShowReward, kept in sort order once the list overload finishes; read
        /// again on close to pick tiles for the fly-off animation.
        /// </summary>
        private List<CommonGetItemUI_AwardItem> m_RewardItems;
        /// <summary>
        /// True while a reveal screen is open; new reveal items are queued instead of opened.
        /// </summary>
        private bool m_IsShowSingle = false;

        public override void Init(string name, WndUICfg info)
        {
            m_RewardItems = new List<CommonGetItemUI_AwardItem>();
            m_ShowSingleItemsCache = new List<DYItemDTO>();
            base.Init(name, info);
            
            // Moves the weapon draw guide from step 1 to step 2, which points at this popup's
            // close button.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponDraw, 1);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponDraw, m_CloseBtn.rectTransform, 2);
            
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.CommonGetReward_Click, DYAudioType.DYUIAudio);

            ChangeLanguage();
            // Same tips id that the ShowReward overloads use by default, so the title is set even
            // before any reward is shown.
            int inLanguageId = 2006;
            m_titletxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(inLanguageId));
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_CloseBtn.button.onClick.AddListener(TouchClose);
        }

        /// <summary>
        /// Opened with item entries ("itemId|count"), it shows them; counts go through
        /// DropGoldCount as the granting side does.
        /// </summary>
        public override void OnShow(IEventArgs args)
        {
            base.OnShow(args);
            var itemArgs = args as CommonGetItemUI_CommonGetItemUI_Tips_itemOpenEventArgs;
            // Any other argument type, or no items, leaves the popup empty with only the default
            // title.
            if (itemArgs == null || itemArgs.Items == null)
            {
                return;
            }
            var itemList = new List<DYItemDTO>();
            foreach (var entry in itemArgs.Items)
            {
                // Each entry needs an integer id and an invariant-culture number after the bar, or
                // parsing throws; for example "3|1500" gives id 3 and 1500.0, which DropGoldCount
                // turns into the shown count.
                var parts = entry.Split('|');
                int itemId = int.Parse(parts[0]);
                itemList.Add(DYItemDTO.CreateItemDto(itemId, DataMgr.DYDropMgr.DropGoldCount(itemId, double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)), 0));
            }
            ShowReward(itemList);
        }

        public void ShowReward(List<DYItemDTO> itemList, Action action = null, int titleTipsId = 2006)
        {
            // The close callback is replaced only when one is given; otherwise any earlier
            // callback stays.
            if (action != null)
            {
                SetCloseCallback(action);
            }
            for (int i = 0; i < itemList.Count; i++)
            {
                ShowReward(itemList[i]);
            }
            // Sorts by config sort, descending, so sorts 5, 9, 1 become 9, 5, 1; the comparer
            // never returns 0, so tiles with equal sort keep no fixed order.
            m_RewardItems.Sort((a, b) => a.itemCfg.sort > b.itemCfg.sort ? -1 : 1);
            for (int i = 0; i < m_RewardItems.Count; i++)
            {
                // Moving each tile to the end in list order makes the on-screen order match the
                // sorted list.
                m_RewardItems[i].transform.SetAsLastSibling();
            }
            // Each single-item call resets the title to its default, so the caller's id is applied
            // last.
            m_titletxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(titleTipsId));
        }

        public void ShowReward(DYItemDTO itemDTO,Action action,int titleTipsId = 2006)
        {
            if (action != null)
            {
                SetCloseCallback(action);
            }
            ShowReward(itemDTO);
            m_titletxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(titleTipsId));
        }

        public void ShowReward(DYItemDTO itemDTO, int titleTipsId = 2006)
        {
            // Opens or queues the reveal screen first; the tile below is built whatever the item
            // type.
            ShowRewardSingle(itemDTO);
            var awardItem = AwardItem.GetInstance();
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
            // The icon node is built under the tile's background from the item id and count.
            DYUIResCfg.GetItemIconNode(awardItem.BG.rectTransform).Init(itemDTO.itemId, itemDTO.num);
            awardItem.gameObject.SetActive(true);
            // Puts the new tile after all others, since the pool places it right after the
            // template.
            awardItem.transform.SetAsLastSibling();
            m_RewardItems.Add(awardItem);
            awardItem.InitUi(itemItem);
            m_titletxt.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(titleTipsId));
        }

        public override void Release()
        {
            base.Release();
            // After this popup is gone, re-checks unlock displays on the main menu and retries the
            // main UI guide if that screen is open.
            Global.gApp.gSystemMgr.gUnlockSystemShowMgr.CheckMainMenuUIShow();

            NMainUi mainUi = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.MainUI) as NMainUi;
            if (mainUi != null)
            {
                mainUi.TryAddGuid();
            }
        }

        /// <summary>
        /// Hero, weapon and robot tiles fly off in a separate animation screen. That screen is
        /// given their RectTransforms before base.TouchClose closes this one.
        /// </summary>
        public override void TouchClose()
        {
            // Tiles are gathered before the base close, while this screen and its tiles still
            // exist.
            var getItemAniGos = GetItemAniGos();
            if (getItemAniGos.Count > 0)
            {
                CommonGetItemAniUI page =
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemAniUI, null) as CommonGetItemAniUI;
                page.ShowAni(getItemAniGos);
            }
            base.TouchClose();
        }

        /// <summary>
        /// Keyed by item config, so each config appears only once; a later tile with the same
        /// config replaces the earlier one.
        /// </summary>
        private Dictionary<DYItemItem, RectTransform> GetItemAniGos()
        {
            Dictionary<DYItemItem, RectTransform> getItemAniGos = new Dictionary<DYItemItem, RectTransform>();
            foreach (var item in m_RewardItems)
            {
                // Only hero, weapon and robot tiles fly off; other tile types get no close
                // animation.
                if (item.itemCfg.showtype == DYItemTypeConstVal.Hero
                    || item.itemCfg.showtype == DYItemTypeConstVal.Weapon
                    || item.itemCfg.showtype == DYItemTypeConstVal.Robot)
                {
                    RectTransform rt = item.BG.rectTransform;
                    if (rt != null)
                    {
                        getItemAniGos[item.itemCfg] = rt;
                    }
                }
            }
            return getItemAniGos;
        }

        /// <summary>
        /// Only one reveal screen is open at a time. While one is showing, further hero, weapon
        /// and robot items are queued, and other types need no reveal.
        /// </summary>
        private void ShowRewardSingle(DYItemDTO itemDTO)
        {
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
            // While a reveal is open, hero, weapon and robot items are queued; other types need no
            // reveal and just return, their tile still built by the caller.
            if (m_IsShowSingle)
            {
                switch (itemItem.showtype)
                {
                    case DYItemTypeConstVal.Weapon:
                    case DYItemTypeConstVal.Hero:
                    case DYItemTypeConstVal.Robot:
                        m_ShowSingleItemsCache.Add(itemDTO);
                        break;
                }
                return;
            }
            // With nothing open, a hero, weapon or robot item opens its own reveal screen, which
            // calls back when it closes.
            switch (itemItem.showtype)
            {
                    case DYItemTypeConstVal.Hero:
                        m_IsShowSingle = true;
                        GetNewHeroUI heroPage = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewHeroUI, null) as GetNewHeroUI;
                        heroPage.RefreshUI(itemItem, ShowRewardSingleCallBack);
                        break;
                    case DYItemTypeConstVal.Weapon:
                        m_IsShowSingle = true;
                        GetNewWPUI wpPage = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewWPUI, null) as GetNewWPUI;
                        wpPage.RefreshUI(itemItem, ShowRewardSingleCallBack);
                        break;
                    case DYItemTypeConstVal.Robot:
                        m_IsShowSingle = true;
                        GetNewRobotUI robotPage = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewRobotUI, null) as GetNewRobotUI;
                        robotPage.RefreshUI(itemItem, ShowRewardSingleCallBack);
                        break;  
            }

            // The popup hides only if a reveal screen was opened; other item types leave it
            // visible.
            if (m_IsShowSingle)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Items waiting for a reveal screen, taken from the front first; created in Init.
        /// </summary>
        private List<DYItemDTO> m_ShowSingleItemsCache;

        /// <summary>
        /// For hero A, weapon B and gold C: A opens, B waits, C needs nothing; closing A opens B,
        /// closing B finds the queue empty and shows the popup.
        /// </summary>
        private void ShowRewardSingleCallBack()
        {
            // Unity's null check: if the popup was destroyed while a reveal was open, nothing more
            // is done.
            if (this == null)
            {
                return;
            }
            // Cleared first so the next ShowRewardSingle opens its screen instead of queueing
            // again.
            m_IsShowSingle = false;
            if (m_ShowSingleItemsCache.Count > 0)
            {
                DYItemDTO itemDTO = m_ShowSingleItemsCache[0];
                ShowRewardSingle(itemDTO);
                // Taken off the queue only after its reveal screen has been opened.
                m_ShowSingleItemsCache.Remove(itemDTO);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        #region 暴露组件
        
#pragma warning disable
        /// <summary>
        /// Pool of tile instances copied from the template tile in the prefab; GetInstance hands
        /// them out, the CacheInstance methods hide them for reuse, and ReleaseList destroys them.
        /// </summary>
        [Serializable]
        public class RectTransform_CommonGetItemUI_AwardItem_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private CommonGetItemUI_AwardItem m_AwardItem;

            /// <summary>
            /// Instances handed out and not yet cached back or released; the queue below holds
            /// hidden instances ready for reuse and is created on first cache.
            /// </summary>
            private List<CommonGetItemUI_AwardItem> mCachedList = new List<CommonGetItemUI_AwardItem>();
            private Queue<CommonGetItemUI_AwardItem> mCachedInstances;

            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;
            public CommonGetItemUI_AwardItem AwardItem => m_AwardItem;

            public CommonGetItemUI_AwardItem GetInstance(bool ignoreSibling = false)
            {
                CommonGetItemUI_AwardItem t = null;
                if (mCachedInstances != null)
                {
                    // Skips queued instances whose objects were already destroyed, using Unity's
                    // overloaded equality with null.
                    while ((t == null || t.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        t = mCachedInstances.Dequeue();
                    }
                }

                if (t == null || t.Equals(null))
                {
                    t = UnityEngine.Object.Instantiate(m_AwardItem);
                    t.InternalInit();
                }

                // New or reused instances take the template's parent and local position, rotation
                // and scale.
                Transform origin = m_AwardItem.transform;
                
                Transform tran = t.transform;
                tran.SetParent(origin.parent);
                tran.localPosition = origin.localPosition;
                tran.localRotation = origin.localRotation;
                tran.localScale = origin.localScale;
                if (!ignoreSibling)
                {
                    // Placed right after the template, so each newer instance sits before the ones
                    // placed earlier.
                    tran.SetSiblingIndex(origin.GetSiblingIndex() + 1);
                }
                else
                {
                    tran.SetAsLastSibling();
                }
                t.gameObject.SetActive(true);
                mCachedList.Add(t);
                return t;
            }

            public bool CacheInstance(CommonGetItemUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<CommonGetItemUI_AwardItem>();
                }

                // An instance already queued is not added twice, and false is returned.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                
                return true;
            }

            public void CacheInstanceList(List<CommonGetItemUI_AwardItem> instanceList)
            {
                // Hides the container object, then queues each given instance and empties the
                // given list.
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
            
            public void CacheInstanceList()
            {
                // Same, but for the instances this pool handed out.
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys only instances in the handed-out list; ones in the reuse queue are not
            /// touched here.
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
        #pragma warning restore
        
        #pragma warning disable
        [SerializeField] private RectTransform_Container m_AllNode;
        [SerializeField] private RectTransform_Text_Container m_titletxt;
        [SerializeField] private RectTransform_Container m_Center;
        [SerializeField] private RectTransform_Container m_ScrollNode;
        [SerializeField] private RectTransform_Container m_Content;
        /// <summary>
        /// Tile pool that ShowReward takes tiles from.
        /// </summary>
        [SerializeField] private RectTransform_CommonGetItemUI_AwardItem_Container m_AwardItem;
        [SerializeField] private RectTransform_Text_Container m_txt_upgradeTips;
        [SerializeField] private RectTransform_Button_Image_Container m_CloseBtn;
        #pragma warning restore
        
        #pragma warning disable
        public RectTransform_Container AllNode => m_AllNode;
        public RectTransform_Text_Container titletxt => m_titletxt;
        public RectTransform_Container Center => m_Center;
        public RectTransform_Container ScrollNode => m_ScrollNode;
        public RectTransform_Container Content => m_Content;
        public RectTransform_CommonGetItemUI_AwardItem_Container AwardItem => m_AwardItem;
        public RectTransform_Text_Container txt_upgradeTips => m_txt_upgradeTips;
        public RectTransform_Button_Image_Container CloseBtn => m_CloseBtn;
        #pragma warning restore

        /// <summary>
        /// Destroys the tiles handed out by the pool when this screen's lists are released.
        /// </summary>
        protected override void OnReleaseList()
        {
            AwardItem.ReleaseList();
        }
        #endregion
        #region 拓展接口


        /// <summary>
        /// Shows the upgrade tips line, hidden otherwise, with the text for the given tips id.
        /// </summary>
        public void SetShowTips(int tipsID)
        {
            m_txt_upgradeTips.SetActive(true);
            m_txt_upgradeTips.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(tipsID));
        }

        #endregion
    }
}
