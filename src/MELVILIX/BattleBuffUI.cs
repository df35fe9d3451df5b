/*
 * Shows a battle window that offers a few randomly chosen DYCiTiaoItemData entries as buff items
 * and lets the player take one. Init pauses the battle scene, wires the buttons and press
 * handlers, and hides the root node; Update later reveals the root and restarts its DOTween
 * animations. GenerateExternItems or GenerateNormalItems fills a pooled list of item widgets and
 * selects the first one. SetSelectItems then redraws the group panel and the tip text. Get marks
 * the selected entry used and closes the window, Refresh spends one reset and reruns the last
 * generator through m_RefreshAction, and closing resumes the scene and asks PassInfo to try
 * opening the window again.
 */
using DG.Tweening;
 using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Inherits Init, CloseUI and TouchClose from DYBaseUI and extends each: Init pauses the battle
    /// scene, CloseUI resumes it, and TouchClose adds a hero effect before the base close.
    /// </summary>
    public class BattleBuffUI : DYBaseUI
    {
        /// <summary>
        /// Item whose entry drives the group panel and tip text. It is null between a regeneration
        /// and the first SetSelectItems call, and the press handlers dereference it without a null
        /// check.
        /// </summary>
        private BattleBuffUI_BuffItem m_CurSelectItem;
        /// <summary>
        /// Holds whichever generator ran last, so the Refresh button rerolls the same kind of
        /// entries. It stays null until a generator has run, and the ?.Invoke in RefreshBuffItems
        /// then does nothing.
        /// </summary>
        private Action m_RefreshAction;
        /// <summary>
        /// Serialized holder for the item template plus a FIFO pool of spare copies. GetInstance
        /// takes a copy from the pool or clones the template, and CacheInstance returns a copy to
        /// the pool.
        /// </summary>
        [Serializable]
        public class RectTransform_BattleBuffUI_BuffItem_Container
        {
            /// <summary>
            /// Created lazily on the first CacheInstance call, so GetInstance must cope with it
            /// still being null.
            /// </summary>
            private System.Collections.Generic.Queue<BattleBuffUI_BuffItem> mCachedInstances;
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;
            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }
            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }
            [UnityEngine.SerializeField]
            private BattleBuffUI_BuffItem m_BuffItem;
            public BattleBuffUI_BuffItem BuffItem { get { return m_BuffItem; } }
            /// <summary>
            /// Dequeues until it finds a live pooled item, cloning the template when the pool is
            /// empty or holds only destroyed items. The returned item then copies the template's
            /// parent and local transform and is placed directly after the template among its
            /// siblings. It is not activated here, so callers must call SetActive(true).
            /// </summary>
            public BattleBuffUI_BuffItem GetInstance(){
                BattleBuffUI_BuffItem result = null;
                if (mCachedInstances != null)
                {
                    // UnityEngine.Object overrides Equals so that a destroyed object compares
                    // equal to null. This check skips pooled items that were destroyed while
                    // cached.
                    while ((null == result || result.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        result = mCachedInstances.Dequeue();
                    }
                }
                if (null == result || result.Equals(null))
                {
                    result = UnityEngine.GameObject.Instantiate<BattleBuffUI_BuffItem>(m_BuffItem);
                }
                // The template is the layout reference: copying its parent and local position,
                // rotation and scale puts a reused item in the same container and pose as a fresh
                // clone.
                var rtOriginal = m_BuffItem.transform;
                var rtInstance = result.transform;
                rtInstance.SetParent(rtOriginal.parent);
                rtInstance.localPosition = rtOriginal.localPosition;
                rtInstance.localRotation = rtOriginal.localRotation;
                rtInstance.localScale = rtOriginal.localScale;
                // Puts the item one slot after the template. Callers that want generation order
                // then move it to the end with SetAsLastSibling.
                rtInstance.SetSiblingIndex(rtOriginal.GetSiblingIndex() + 1);
                return result;
            }
            /// <summary>
            /// Deactivates and enqueues the item, returning true. It returns false and leaves the
            /// queue unchanged for a null or destroyed item, or for one already queued, so an item
            /// is never pooled twice.
            /// </summary>
            public bool CacheInstance(BattleBuffUI_BuffItem instance){

                if (null == instance || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<BattleBuffUI_BuffItem>();
                }
                // Queue.Contains is a linear scan. Caching n items therefore costs O(n²), which is
                // harmless at the handful of items used here.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            /// <summary>
            /// Hides the container's own GameObject, pools every item in the list, and then empties
            /// the list. The caller can refill the same list instance afterwards. Null, destroyed
            /// or duplicate entries are dropped from the list without being pooled.
            /// </summary>
            public void CacheInstanceList(List<BattleBuffUI_BuffItem> instanceList){
                gameObject.SetActive(false);
                foreach(var instance in instanceList){
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

        }

        [UnityEngine.SerializeField]
        private RectTransform_Container m_RootNode;
        public RectTransform_Container RootNode { get { return m_RootNode; } }
        [UnityEngine.SerializeField]
        private RectTransform_Container m_Buffs;
        public RectTransform_Container Buffs { get { return m_Buffs; } }
        [UnityEngine.SerializeField]
        private RectTransform_BattleBuffUI_BuffItem_Container m_BuffItem;
        public RectTransform_BattleBuffUI_BuffItem_Container BuffItem { get { return m_BuffItem; } }
        /// <summary>
        /// Items on display in generation order. Index 0 is selected automatically after each
        /// generation, and IsInSelectList searches this list.
        /// </summary>
        private List<BattleBuffUI_BuffItem> m_BuffItems = new List<BattleBuffUI_BuffItem>();
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffTips;
        public RectTransform_Image_Container BuffTips { get { return m_BuffTips; } }
        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_BuffTipsTitle;
        public RectTransform_Text_Container BuffTipsTitle { get { return m_BuffTipsTitle; } }
        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_BuffTipsDec;
        public RectTransform_Text_Container BuffTipsDec { get { return m_BuffTipsDec; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_arrow1;
        public RectTransform_Image_Container img_arrow1 { get { return m_img_arrow1; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_arrow2;
        public RectTransform_Image_Container img_arrow2 { get { return m_img_arrow2; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_arrow3;
        public RectTransform_Image_Container img_arrow3 { get { return m_img_arrow3; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_arrow4;
        public RectTransform_Image_Container img_arrow4 { get { return m_img_arrow4; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroup5;
        public RectTransform_Image_Container BuffGroup5 { get { return m_BuffGroup5; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned5;
        public RectTransform_Image_Container img_learned5 { get { return m_img_learned5; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroupIcon5;
        public RectTransform_Image_Container BuffGroupIcon5 { get { return m_BuffGroupIcon5; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_now5;
        public RectTransform_Image_Container img_now5 { get { return m_img_now5; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_externBG;
        public RectTransform_Image_Container externBG { get { return m_externBG; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_arrow5;
        public RectTransform_Image_Container img_arrow5 { get { return m_img_arrow5; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroup6;
        public RectTransform_Image_Container BuffGroup6 { get { return m_BuffGroup6; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned6;
        public RectTransform_Image_Container img_learned6 { get { return m_img_learned6; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroupIcon6;
        public RectTransform_Image_Container BuffGroupIcon6 { get { return m_BuffGroupIcon6; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_now6;
        public RectTransform_Image_Container img_now6 { get { return m_img_now6; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_Logo_group6;
        public RectTransform_Image_Container Logo_group6 { get { return m_Logo_group6; } }
        [UnityEngine.SerializeField]
        private RectTransform_Container m_BuffGroup;
        public RectTransform_Container BuffGroup { get { return m_BuffGroup; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroup1;
        public RectTransform_Image_Container BuffGroup1 { get { return m_BuffGroup1; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_uped1;
        public RectTransform_Image_Container img_uped1 { get { return m_img_uped1; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned1;
        public RectTransform_Image_Container img_learned1 { get { return m_img_learned1; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned1_uped;
        public RectTransform_Image_Container img_learned1_uped { get { return m_img_learned1_uped; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroupIcon1;
        public RectTransform_Image_Container BuffGroupIcon1 { get { return m_BuffGroupIcon1; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_now1;
        public RectTransform_Image_Container img_now1 { get { return m_img_now1; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_Logo_group1;
        public RectTransform_Image_Container Logo_group1 { get { return m_Logo_group1; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroup2;
        public RectTransform_Image_Container BuffGroup2 { get { return m_BuffGroup2; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_uped2;
        public RectTransform_Image_Container img_uped2 { get { return m_img_uped2; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned2;
        public RectTransform_Image_Container img_learned2 { get { return m_img_learned2; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned2_uped;
        public RectTransform_Image_Container img_learned2_uped { get { return m_img_learned2_uped; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroupIcon2;
        public RectTransform_Image_Container BuffGroupIcon2 { get { return m_BuffGroupIcon2; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_now2;
        public RectTransform_Image_Container img_now2 { get { return m_img_now2; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_Logo_group2;
        public RectTransform_Image_Container Logo_group2 { get { return m_Logo_group2; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroup3;
        public RectTransform_Image_Container BuffGroup3 { get { return m_BuffGroup3; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_uped3;
        public RectTransform_Image_Container img_uped3 { get { return m_img_uped3; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned3;
        public RectTransform_Image_Container img_learned3 { get { return m_img_learned3; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned3_uped;
        public RectTransform_Image_Container img_learned3_uped { get { return m_img_learned3_uped; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroupIcon3;
        public RectTransform_Image_Container BuffGroupIcon3 { get { return m_BuffGroupIcon3; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_now3;
        public RectTransform_Image_Container img_now3 { get { return m_img_now3; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_Logo_group3;
        public RectTransform_Image_Container Logo_group3 { get { return m_Logo_group3; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroup4;
        public RectTransform_Image_Container BuffGroup4 { get { return m_BuffGroup4; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_uped4;
        public RectTransform_Image_Container img_uped4 { get { return m_img_uped4; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned4;
        public RectTransform_Image_Container img_learned4 { get { return m_img_learned4; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_learned4_uped;
        public RectTransform_Image_Container img_learned4_uped { get { return m_img_learned4_uped; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_BuffGroupIcon4;
        public RectTransform_Image_Container BuffGroupIcon4 { get { return m_BuffGroupIcon4; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_img_now4;
        public RectTransform_Image_Container img_now4 { get { return m_img_now4; } }
        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_Logo_group4;
        public RectTransform_Image_Container Logo_group4 { get { return m_Logo_group4; } }
        [UnityEngine.SerializeField]
        private RectTransform_Button_Image_Container m_Get;
        public RectTransform_Button_Image_Container Get { get { return m_Get; } }
		[UnityEngine.SerializeField]
        private RectTransform_Button_Image_Container m_Refresh;
        public RectTransform_Button_Image_Container Refresh { get { return m_Refresh; } }
		[UnityEngine.SerializeField]
        private RectTransform_Text_Container m_txt_timeleft;
        public RectTransform_Text_Container txt_timeleft { get { return m_txt_timeleft; } }

		//---准备弹出
		private float m_DelayTime = 1.0f;

        /// <summary>
        /// Sets up the window but creates no items; a caller must run one of the generators next so
        /// m_CurSelectItem is set before any press handler fires. The scene is paused until CloseUI
        /// resumes it.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name,info);
            Global.gApp.CurBattleScene.Pause();

            m_Get.button.onClick.AddListener(OnGetCiTiao);
            // Refresh calls RefreshBuffItems, which reruns whichever generator is stored in
            // m_RefreshAction.
            m_Refresh.button.onClick.AddListener(RefreshBuffItems);

            // Shows or hides the Refresh button from the reset count before the window appears.
            CalcFreshBtnState();

            // Each group slot gets its own press handler, which shows one level's tips. All six
            // share OnPointUp, which restores the selected item's tips on release.
            m_BuffGroup1.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnPointDown1;
            m_BuffGroup1.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPointUp;
            m_BuffGroup2.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnPointDown2;
            m_BuffGroup2.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPointUp;
            m_BuffGroup3.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnPointDown3;
            m_BuffGroup3.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPointUp;
            m_BuffGroup4.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnPointDown4;
            m_BuffGroup4.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPointUp;
            m_BuffGroup5.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnPointDown5;
            m_BuffGroup5.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPointUp;
            m_BuffGroup6.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnPointDown6;
            m_BuffGroup6.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPointUp;

            // Kept hidden here; Update shows it once m_DelayTime has counted down from 1 second.
            m_RootNode.gameObject.SetActive(false);

            HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            // Spawns cached effect node 1003 at the hero's current position and sets its time
            // scale to 1.
            DYEffectNode showEffect = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(1003, player.transform.position);
            showEffect.ZMWave_SetTimeScale(1);
        }

        /// <summary>
        /// Shows the tips of the group's Lv1ID entry while slot 1 is held. There is no count check,
        /// so the group must hold at least Lv1ID+1 entries.
        /// </summary>
        void OnPointDown1()
        {
            var ciTiaoList = m_CurSelectItem.CiTiaoItemData.CiTiaoBaseGroup.GtAllCitiao();
            FreshTips(ciTiaoList[DYCiTiaoBaseGroup.Lv1ID]);
        }

        void OnPointDown2()
        {
            var ciTiaoList = m_CurSelectItem.CiTiaoItemData.CiTiaoBaseGroup.GtAllCitiao();
            // Guards the index: in a group with too few entries the press leaves the tips
            // unchanged.
            if (ciTiaoList.Count > DYCiTiaoBaseGroup.Lv2ID)
            {
                FreshTips(ciTiaoList[DYCiTiaoBaseGroup.Lv2ID]);
            }
        }

        void OnPointDown3()
        {
            var ciTiaoList = m_CurSelectItem.CiTiaoItemData.CiTiaoBaseGroup.GtAllCitiao();
            if (ciTiaoList.Count > DYCiTiaoBaseGroup.Lv3ID)
            {
                FreshTips(ciTiaoList[DYCiTiaoBaseGroup.Lv3ID]);
            }
        }

        void OnPointDown4()
        {
            var ciTiaoList = m_CurSelectItem.CiTiaoItemData.CiTiaoBaseGroup.GtAllCitiao();
            // Slot 4 maps to the LvEndID entry. FreshGroupCiTiao shows slot 4 only for groups with
            // more than one entry.
            if (ciTiaoList.Count > DYCiTiaoBaseGroup.LvEndID)
            {
                FreshTips(ciTiaoList[DYCiTiaoBaseGroup.LvEndID]);
            }
        }

        void OnPointDown6()
        {
            var ciTiaoList = m_CurSelectItem.CiTiaoItemData.CiTiaoBaseGroup.GtAllCitiao();
            // Slot 6 maps to the LvExtern entry, which FreshGroupCiTiao fills only for groups of
            // ExternType.
            if (ciTiaoList.Count > DYCiTiaoBaseGroup.LvExtern)
            {
                FreshTips(ciTiaoList[DYCiTiaoBaseGroup.LvExtern]);
            }
        }

        /// <summary>
        /// Slot 5 is the single-entry layout from FreshGroupCiTiao's else branch, which also reads
        /// Lv1ID, so both handlers show the same entry's tips.
        /// </summary>
        void OnPointDown5()
        {
            var ciTiaoList = m_CurSelectItem.CiTiaoItemData.CiTiaoBaseGroup.GtAllCitiao();
            FreshTips(ciTiaoList[DYCiTiaoBaseGroup.Lv1ID]);
        }

        /// <summary>
        /// Reverts the tips to the selected item after a held slot is released. It is skipped while
        /// nothing is selected.
        /// </summary>
        void OnPointUp()
        {
            if (null != m_CurSelectItem)
            {
                FreshTips(m_CurSelectItem.CiTiaoItemData);
            }
        }

        /// <summary>
        /// Reads the remaining reset count from PassInfo. Above zero, the button is shown and tip
        /// 29045 is formatted with the count; for example, a count of 2 fills the {0} placeholder
        /// with 2. At zero or below, the button is hidden.
        /// </summary>
        void CalcFreshBtnState()
        {
            int freshTimes = Global.gApp.CurBattleScene.PassInfo.ResetBuffTimes;
            if (freshTimes > 0)
            {
                m_Refresh.gameObject.SetActive(true);
                string tips = Global.gApp.gGameData.GetTipsInCurLanguage(29045);
                m_txt_timeleft.text.text = string.Format(tips, freshTimes);
            }
            else
            {
                m_Refresh.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// TryResetBuff decides whether a reroll is allowed. When it refuses, the items stay as
        /// they are. When it allows, the stored generator runs again and the button state is
        /// recomputed so the new count, or the hidden button, is shown.
        /// </summary>
        void RefreshBuffItems()
        {
            if (Global.gApp.CurBattleScene.PassInfo.TryResetBuff())
            {
                m_RefreshAction?.Invoke();
                CalcFreshBtnState();
            }
        }

        /// <summary>
        /// Fills the list with Extern entries and tops it up with Normal entries. For example, a
        /// count of 3 with 1 Extern entry gives 1 Extern item followed by 2 Normal items. When no
        /// Extern entry is available, it switches to GenerateNormalItems, which also replaces
        /// m_RefreshAction so later refreshes reroll Normal entries.
        /// </summary>
        public void GenerateExternItems()
        {
            m_RefreshAction = GenerateExternItems;
            // Cleared before the old items are pooled. A recycled item may come back as
            // m_BuffItems[0], and SetSelectItems returns early when the new item equals
            // m_CurSelectItem, so without this the panel and tips would not be redrawn.
            m_CurSelectItem = null;
            //清理上次生成的item
            BuffItem.CacheInstanceList(m_BuffItems);
            //获取本场生成buff数量
            int shouldGenerateCount = Global.gApp.CurBattleScene.PassInfo.GetPassBuffNumCount();
            // The manager may return fewer entries than requested, so the top-up below fills the
            // gap with Normal entries. The total can still be short if Normal entries also run
            // out.
            List<DYCiTiaoItemData> ciTiaos = Global.gApp.CurBattleScene.CiTiaoMgr.GetRandomValidCiTiao(DYCiTiaoType.Extern, shouldGenerateCount);
            if (ciTiaos.Count > 0)
            {
                foreach (var ciTiaoItem in ciTiaos)
                {
                    var item = BuffItem.GetInstance();
                    // GetInstance places the item right after the template; moving it to the end
                    // keeps the on-screen order equal to the order of ciTiaos.
                    item.transform.SetAsLastSibling();
                    item.gameObject.SetActive(true);
                    m_BuffItems.Add(item);
                    // Init runs after the item is active and added to the list, so it sees the
                    // item in its final place.
                    item.Init(this, ciTiaoItem);
                }
                if (ciTiaos.Count < shouldGenerateCount)
                {
                    int lessNumber = shouldGenerateCount - ciTiaos.Count;
                    List<DYCiTiaoItemData> normalCiTiaos = Global.gApp.CurBattleScene.CiTiaoMgr.GetRandomValidCiTiao(DYCiTiaoType.Normal, lessNumber);
                    foreach (var ciTiaoItem in normalCiTiaos)
                    {
                        var item = BuffItem.GetInstance();
                        item.transform.SetAsLastSibling();
                        item.gameObject.SetActive(true);
                        m_BuffItems.Add(item);
                        item.Init(this, ciTiaoItem);
                    }
                }
                // Auto-selects the first offered item. This triggers the group panel and tip
                // refresh in SetSelectItems.
                SetSelectItems(m_BuffItems[0]);
                ChangeLanguage();
            }
            else
            {
                // The fallback clears the list again and may close the window if no Normal entry
                // exists either.
                GenerateNormalItems();
            }
        }


        /// <summary>
        /// Same flow as GenerateExternItems, but only with Normal entries and with no top-up. An
        /// empty result closes the window through TouchClose, which also adds the beat-back bullet.
        /// </summary>
        public void GenerateNormalItems()
        {
            m_RefreshAction = GenerateNormalItems;
            m_CurSelectItem = null;
            //清理上次生成的item
            BuffItem.CacheInstanceList(m_BuffItems);
            //获取本场生成buff数量
            int shouldGenerateCount = Global.gApp.CurBattleScene.PassInfo.GetPassBuffNumCount();
            List<DYCiTiaoItemData> ciTiaos = Global.gApp.CurBattleScene.CiTiaoMgr.GetRandomValidCiTiao(DYCiTiaoType.Normal, shouldGenerateCount);
            if (ciTiaos.Count > 0)
            {
                foreach (var ciTiaoItem in ciTiaos)
                {
                    var item = BuffItem.GetInstance();
                    item.transform.SetAsLastSibling();
                    item.gameObject.SetActive(true);
                    m_BuffItems.Add(item);
                    item.Init(this, ciTiaoItem);
                }

                SetSelectItems(m_BuffItems[0]);
                ChangeLanguage();
            }
            else
            {
                TouchClose();
            }
        }

        /// <summary>
        /// Selecting the current item again does nothing. Otherwise the previous item is
        /// deselected, the new one is flagged, and the group panel is redrawn before the tips.
        /// buffItem must not be null, because it is dereferenced right after being stored.
        /// </summary>
        public void SetSelectItems(BattleBuffUI_BuffItem buffItem)
        {
            if(m_CurSelectItem == buffItem)
            {
                return;
            }
            if(m_CurSelectItem != null)
            {
                m_CurSelectItem.SetSelect(false);
            }

            m_CurSelectItem = buffItem;
            m_CurSelectItem.SetSelect(true);

            FreshGroupCiTiao();
            FreshTips(buffItem.CiTiaoItemData);
        }

        /// <summary>
        /// The title is the localized tip for citiaoTips, and the description comes from
        /// DYDataReplaceUtils.GetReplaceTips on citiaoDesc. Both labels are overwritten on every
        /// call, so the last caller wins.
        /// </summary>
        void FreshTips(DYCiTiaoItemData ciTiaoItemData)
        {
            m_BuffTipsTitle.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(ciTiaoItemData.CitiaoItem.citiaoTips);
            m_BuffTipsDec.text.text = DYDataReplaceUtils.GetReplaceTips(ciTiaoItemData.CitiaoItem.citiaoDesc);
        }
        
        /// <summary>
        /// Compares by reference against the entries of the items on display. A different
        /// DYCiTiaoItemData instance with the same content does not count as a match.
        /// </summary>
        bool IsInSelectList(DYCiTiaoItemData dYCiTiaoItemData2)
        {
            foreach (var item in m_BuffItems)
            {
                if (item.CiTiaoItemData == dYCiTiaoItemData2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Redraws the group panel for the selected entry's group. Groups with more than one entry
        /// use four level slots, plus slot 6 when the group is of ExternType; a single-entry group
        /// uses only slot 5. The multi-entry branch indexes Lv1ID through LvEndID without count
        /// checks, so such groups must hold at least LvEndID+1 entries, and LvExtern+1 entries for
        /// ExternType.
        /// </summary>
        void FreshGroupCiTiao()
        {
            DYCiTiaoItemData ciTiaoItemData = m_CurSelectItem.CiTiaoItemData;
            DYCiTiaoBaseGroup ciTiaoBaseGroup = ciTiaoItemData.CiTiaoBaseGroup;
            var ciTiaos = ciTiaoBaseGroup.GtAllCitiao();
            
            // Resets the arrow to its default color on every call. Only the ExternType branch
            // below can switch it, so a colour left from a previous selection does not linger.
            m_img_arrow5.image.color = DYColorUtil.GetColor("#A2B2E7");

            if (ciTiaos.Count > 1)
            {
                {
                    DYCiTiaoItemData ciTiaoItemData1 = ciTiaos[DYCiTiaoBaseGroup.Lv1ID];
                    m_BuffGroupIcon1.image.sprite = LoadSprite(ciTiaoItemData1.CitiaoItem.citiaoIcon);
                    m_img_learned1.gameObject.SetActive(ciTiaoItemData1.Used);
                    // Marks the slot whose entry is the selected one. The comparison is by
                    // reference, so at most one of the slots 1 to 4 matches.
                    m_img_now1.gameObject.SetActive(ciTiaoItemData1 == ciTiaoItemData);
                    Logo_group1.gameObject.SetActive(ciTiaoItemData1.HasLogo());
                    // The same flag toggles both the plain and the learned up markers, so both
                    // appear or hide together.
                    bool isUped = DYDataReplaceUtils.IsBattleUpCiTiao(ciTiaoItemData1.CitiaoItem.id);
                    m_img_uped1.gameObject.SetActive(isUped);
                    m_img_learned1_uped.gameObject.SetActive(isUped);
                }

                {
                    DYCiTiaoItemData ciTiaoItemData2 = ciTiaos[DYCiTiaoBaseGroup.Lv2ID];
                    m_BuffGroupIcon2.image.sprite = LoadSprite(ciTiaoItemData2.CitiaoItem.citiaoIcon);
                    m_img_learned2.gameObject.SetActive(ciTiaoItemData2.Used);
                    m_img_now2.gameObject.SetActive(ciTiaoItemData2 == ciTiaoItemData);
                    Logo_group2.gameObject.SetActive(ciTiaoItemData2.HasLogo());
                    bool isUped = DYDataReplaceUtils.IsBattleUpCiTiao(ciTiaoItemData2.CitiaoItem.id);
                    m_img_uped2.gameObject.SetActive(isUped);
                    m_img_learned2_uped.gameObject.SetActive(isUped);

                    // Slots 2 to 4 fade the frame and icon to alpha 0.47 until their entry is
                    // used. For example, with Lv2 used and Lv3 unused, slot 2 is opaque and slot 3
                    // is faded. Slot 1 is never faded here.
                    var color = m_BuffGroup2.image.color;
                    var color2 = m_BuffGroupIcon2.image.color;
                    if (ciTiaoItemData2.Used)
                    {
                        color.a = 1f;
                        color2.a = 1f;
                    }
                    else
                    {
                        color.a = 0.47f;
                        color2.a = 0.47f;
                    }

                    m_BuffGroup2.image.color = color;
                    m_BuffGroupIcon2.image.color = color2;
                }

                {
                    DYCiTiaoItemData ciTiaoItemData3 = ciTiaos[DYCiTiaoBaseGroup.Lv3ID];
                    m_BuffGroupIcon3.image.sprite = LoadSprite(ciTiaoItemData3.CitiaoItem.citiaoIcon);
                    m_img_learned3.gameObject.SetActive(ciTiaoItemData3.Used);
                    m_img_now3.gameObject.SetActive(ciTiaoItemData3 == ciTiaoItemData);
                    Logo_group3.gameObject.SetActive(ciTiaoItemData3.HasLogo());
                    bool isUped = DYDataReplaceUtils.IsBattleUpCiTiao(ciTiaoItemData3.CitiaoItem.id);
                    m_img_uped3.gameObject.SetActive(isUped);
                    m_img_learned3_uped.gameObject.SetActive(isUped);

                    var color = m_BuffGroup3.image.color;
                    var color2 = m_BuffGroupIcon3.image.color;
                    if (ciTiaoItemData3.Used)
                    {
                        color.a = 1f;
                        color2.a = 1f;
                    }
                    else
                    {
                        color.a = 0.47f;
                        color2.a = 0.47f;
                    }

                    m_BuffGroup3.image.color = color;
                    m_BuffGroupIcon3.image.color = color2;
                }

                {
                    DYCiTiaoItemData ciTiaoItemData4 = ciTiaos[DYCiTiaoBaseGroup.LvEndID];
                    m_BuffGroupIcon4.image.sprite = LoadSprite(ciTiaoItemData4.CitiaoItem.citiaoIcon);
                    m_img_learned4.gameObject.SetActive(ciTiaoItemData4.Used);
                    m_img_now4.gameObject.SetActive(ciTiaoItemData4 == ciTiaoItemData);
                    Logo_group4.gameObject.SetActive(ciTiaoItemData4.HasLogo());
                    bool isUped = DYDataReplaceUtils.IsBattleUpCiTiao(ciTiaoItemData4.CitiaoItem.id);
                    m_img_uped4.gameObject.SetActive(isUped);
                    m_img_learned4_uped.gameObject.SetActive(isUped);

                    var color = m_BuffGroup4.image.color;
                    var color2 = m_BuffGroupIcon4.image.color;
                    if (ciTiaoItemData4.Used)
                    {
                        color.a = 1f;
                        color2.a = 1f;
                    }
                    else
                    {
                        color.a = 0.47f;
                        color2.a = 0.47f;
                    }

                    m_BuffGroup4.image.color = color;
                    m_BuffGroupIcon4.image.color = color2;
                }


                // Switches to the multi-slot layout by enabling slots 1 to 4 and their group
                // container and hiding the single-entry slot 5.
                m_BuffGroup1.gameObject.SetActive(true);
                m_BuffGroup2.gameObject.SetActive(true);
                m_BuffGroup3.gameObject.SetActive(true);
                m_BuffGroup4.gameObject.SetActive(true);
                m_BuffGroup.gameObject.SetActive(true);
                m_BuffGroup5.gameObject.SetActive(false);

                // Only groups of ExternType show the extra slot 6 and its background. Other groups
                // hide the background, and slot 6 is not updated for them.
                if (ciTiaoBaseGroup.GetCitiaoGroupType() == DYCiTiaoBaseGroup.ExternType)
                {
                    m_externBG.gameObject.SetActive(true);
                    DYCiTiaoItemData dYCiTiaoItemData5 = ciTiaos[DYCiTiaoBaseGroup.LvExtern];
                    m_BuffGroupIcon6.image.sprite = LoadSprite(dYCiTiaoItemData5.CitiaoItem.citiaoIcon);
                    m_img_learned6.gameObject.SetActive(dYCiTiaoItemData5.Used);
                    m_img_now6.gameObject.SetActive(dYCiTiaoItemData5 == ciTiaoItemData);

                    {
                        var color = m_BuffGroup6.image.color;
                        var colorIconImage = m_BuffGroupIcon6.image.color;
                        // Unlike slots 2 to 4, slot 6 is also fully opaque when its entry is among
                        // the items on offer now, not only when it has been used.
                        if (dYCiTiaoItemData5.Used || IsInSelectList(dYCiTiaoItemData5))
                        {
                            color.a = 1f;
                            colorIconImage.a = 1f;
                        }
                        else
                        {
                            color.a = 0.47f;
                            colorIconImage.a = 0.47f;
                        }

                        m_BuffGroup6.image.color = color;
                        m_BuffGroupIcon6.image.color = colorIconImage;
                    }

                    // Colors arrow 5 differently once the LvEndID entry is used. Otherwise it
                    // keeps the default color set at the top of the method.
                    if (ciTiaos[DYCiTiaoBaseGroup.LvEndID].Used)
                    {
                        m_img_arrow5.image.color = DYColorUtil.GetColor("#6778CC");
                    }
                }
                else
                {
                    m_externBG.gameObject.SetActive(false);
                }
            }
            else
            {
                // Single-entry group: only slot 5 is shown, filled from the Lv1ID entry, and every
                // multi-slot element, including the extern background, is hidden.
                DYCiTiaoItemData ciTiaoItemData5 = ciTiaos[DYCiTiaoBaseGroup.Lv1ID];
                m_BuffGroupIcon5.image.sprite = LoadSprite(ciTiaoItemData5.CitiaoItem.citiaoIcon);
                m_img_learned5.gameObject.SetActive(ciTiaoItemData5.Used);
                m_img_now5.gameObject.SetActive(ciTiaoItemData5 == ciTiaoItemData);

                m_BuffGroup1.gameObject.SetActive(false);
                m_BuffGroup2.gameObject.SetActive(false);
                m_BuffGroup3.gameObject.SetActive(false);
                m_BuffGroup4.gameObject.SetActive(false);
                m_BuffGroup.gameObject.SetActive(false);
                m_externBG.gameObject.SetActive(false);
                m_BuffGroup5.gameObject.SetActive(true);
            }
        }



        /// <summary>
        /// Marks the selected entry used and closes the window. With no selection it closes without
        /// marking anything, so no entry is taken.
        /// </summary>
        void OnGetCiTiao()
        {
            if (m_CurSelectItem != null)
            {
                m_CurSelectItem.CiTiaoItemData.SetItemUsed();
            }
            TouchClose();
        }

        /// <summary>
        /// Counts m_DelayTime down from 1 second using frame time. When it reaches zero, the root
        /// is shown and its DOTween animations are restarted from the start.
        /// </summary>
        void Update(){
			//---延迟弹出
			m_DelayTime -= Time.deltaTime;
            if (m_DelayTime <= 0)
            {
                // The root is activated before the animation lookup because
                // GetComponentsInChildren skips inactive objects by default, so tweens under a
                // hidden root would be missed.
                m_RootNode.gameObject.SetActive(true);
                // Pushes the timer so far ahead (1e8 seconds) that the reveal never runs a second
                // time while the window is open.
                m_DelayTime = 100000000f;
                var children = this.gameObject.GetComponentsInChildren<DOTweenAnimation>();
                for(int i = 0;i<children.Length;i++){
                    children[i].DORestart();
                    children[i].DOPlay();
                }

            }
        }


		#region 窗口基础
		/// <summary>
		/// The base close runs first, then the scene resumes, and then PassInfo may open the next
		/// buff window.
		/// </summary>
		protected override void CloseUI()
        {
            base.CloseUI();
            Global.gApp.CurBattleScene.Resume();
            Global.gApp.CurBattleScene.PassInfo.TryOpenBuffUI();
        }

        /// <summary>
        /// Runs for the Get button and when no entry could be generated. It adds a beat-back bullet
        /// to the hero before the base close.
        /// </summary>
        public override void TouchClose()
        {
            Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.AddBeatBackBullet();
            base.TouchClose();
        }
        #endregion
    }
}
