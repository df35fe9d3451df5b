/*
 * Declares the inspector-bound fields of LuckTurntableUI, each paired with a read-only property,
 * and four nested pools for the sector, line, item and award-item prefabs. Each pool holds a
 * template component. GetInstance reuses a queued live instance or clones the template, places it
 * next to the template with the template's local transform, activates it and records it in
 * mCachedList. CacheInstance hides an instance and queues it for reuse. CacheInstanceList hands
 * back a whole list and hides the pool's root, and ReleaseList destroys everything recorded.
 */
using MELVILIX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


namespace MELVILIX
{

    partial class LuckTurntableUI
    {
        /// <summary>
        /// Pool for LuckTurntableUI_sector objects, which the screen requests once per wheel entry
        /// in RefreshSector.
        /// </summary>
        [Serializable]
        public class RectTransform_LuckTurntableUI_sector_Container
        {
            /// <summary>
            /// Root object of the pool. Both CacheInstanceList overloads deactivate it.
            /// </summary>
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            /// <summary>
            /// Template whose parent, local transform and sibling index decide where every instance
            /// is placed.
            /// </summary>
            [SerializeField]
            private LuckTurntableUI_sector m_sector;


            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public LuckTurntableUI_sector sector { get { return m_sector; } }


            /// <summary>
            /// Every instance handed out by GetInstance since the last clear. NonSerialized keeps
            /// Unity from saving it, so it starts empty at runtime.
            /// </summary>
            [NonSerialized]
            public List<LuckTurntableUI_sector> mCachedList = new List<LuckTurntableUI_sector>();
            /// <summary>
            /// Created lazily by the first CacheInstance. GetInstance checks it for null first.
            /// </summary>
            private Queue<LuckTurntableUI_sector> mCachedInstances;

            public LuckTurntableUI_sector GetInstance(bool ignoreSibling = false)
            {
                LuckTurntableUI_sector instance = null;

                if (mCachedInstances != null)
                {
                    // Dequeues until it finds a live instance. Unity's Equals(null) is true for
                    // destroyed objects, so destroyed entries are dropped from the queue.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                // With no reusable instance, the template is cloned. InternalInit runs only on new
                // clones, never on reused ones.
                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate<LuckTurntableUI_sector>(m_sector);
                    instance.InternalInit();
                }

                var t = m_sector.transform;
                var it = instance.transform;
                // SetParent keeps world position, but the three assignments after it overwrite the
                // local position, rotation and scale with the template's values.
                it.SetParent(t.parent);
                it.localPosition = t.localPosition;
                it.localRotation = t.localRotation;
                it.localScale = t.localScale;
                // Each instance goes right after the template. With the template at index 2, the
                // first instance lands at 3 and the next one at 3 pushes it to 4, so later
                // instances precede earlier ones. The screen calls SetAsLastSibling afterwards
                // anyway.
                if (!ignoreSibling)
                    it.SetSiblingIndex(t.GetSiblingIndex() + 1);
                else
                    it.SetAsLastSibling();

                instance.gameObject.SetActive(true);
                // Reused instances are added to the list again. CacheInstance never removes
                // anything from it.
                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(LuckTurntableUI_sector instance)
            {
                // Null or destroyed instances are refused with false.
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<LuckTurntableUI_sector>();
                }

                // Refuses an instance already queued. Contains walks the whole queue.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                // The instance is hidden but stays parented where GetInstance put it.
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<LuckTurntableUI_sector> instanceList)
            {
                // Hides the pool root, returns every instance in the caller's list, then empties
                // that list.
                gameObject.SetActive(false);
                foreach (var i in instanceList)
                {
                    CacheInstance(i);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                // Same as the overload above, but uses this pool's own record of handed-out
                // instances.
                gameObject.SetActive(false);

                foreach (var i in mCachedList)
                {
                    CacheInstance(i);
                }

                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                foreach (var i in mCachedList)
                {
                    // The Unity null check skips objects destroyed elsewhere, such as by the
                    // screen's own Destroy calls.
                    if (i != null)
                    {
                        // InternalRelease runs before the GameObject is destroyed. Queued
                        // instances not in mCachedList are left alone.
                        i.InternalRelease();

                        GameObject.Destroy(i.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }


        /// <summary>
        /// Pool for LuckTurntableUI_Line, with the same placement and reuse rules as the sector
        /// pool. The screen requests one line per wheel entry.
        /// </summary>
        [Serializable]
        public class RectTransform_LuckTurntableUI_Line_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            /// <summary>
            /// Template line whose transform and sibling index place each instance.
            /// </summary>
            [SerializeField]
            private LuckTurntableUI_Line m_Line;


            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public LuckTurntableUI_Line Line { get { return m_Line; } }


            [NonSerialized]
            public List<LuckTurntableUI_Line> mCachedList = new List<LuckTurntableUI_Line>();
            private Queue<LuckTurntableUI_Line> mCachedInstances;

            public LuckTurntableUI_Line GetInstance(bool ignoreSibling = false)
            {
                LuckTurntableUI_Line instance = null;

                if (mCachedInstances != null)
                {
                    // Discards destroyed queued lines until a live one is found.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate<LuckTurntableUI_Line>(m_Line);
                    // InternalInit runs only on freshly cloned lines.
                    instance.InternalInit();
                }

                var t = m_Line.transform;
                var it = instance.transform;
                it.SetParent(t.parent);
                it.localPosition = t.localPosition;
                it.localRotation = t.localRotation;
                it.localScale = t.localScale;
                // Places the line just after the template unless ignoreSibling asks for last
                // place.
                if (!ignoreSibling)
                    it.SetSiblingIndex(t.GetSiblingIndex() + 1);
                else
                    it.SetAsLastSibling();

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(LuckTurntableUI_Line instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<LuckTurntableUI_Line>();
                }

                // A line already queued is not queued twice.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<LuckTurntableUI_Line> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var i in instanceList)
                {
                    CacheInstance(i);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);

                foreach (var i in mCachedList)
                {
                    CacheInstance(i);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys every recorded line after its InternalRelease.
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
                }

                mCachedList.Clear();
            }
        }


        /// <summary>
        /// Pool for LuckTurntableUI_item prize markers, used by RefreshItem once per wheel entry.
        /// </summary>
        [Serializable]
        public class RectTransform_LuckTurntableUI_item_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            /// <summary>
            /// Template item copied for each new marker.
            /// </summary>
            [SerializeField]
            private LuckTurntableUI_item m_item;


            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public LuckTurntableUI_item item { get { return m_item; } }


            [NonSerialized]
            public List<LuckTurntableUI_item> mCachedList = new List<LuckTurntableUI_item>();
            private Queue<LuckTurntableUI_item> mCachedInstances;

            public LuckTurntableUI_item GetInstance(bool ignoreSibling = false)
            {
                LuckTurntableUI_item instance = null;

                if (mCachedInstances != null)
                {
                    // Skips queued items that Unity has already destroyed.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate<LuckTurntableUI_item>(m_item);
                    // New clones get InternalInit once; reused items keep their earlier state
                    // until the screen calls Init on them.
                    instance.InternalInit();
                }

                var t = m_item.transform;
                var it = instance.transform;
                it.SetParent(t.parent);
                it.localPosition = t.localPosition;
                it.localRotation = t.localRotation;
                it.localScale = t.localScale;
                if (!ignoreSibling)
                    it.SetSiblingIndex(t.GetSiblingIndex() + 1);
                else
                    it.SetAsLastSibling();

                instance.gameObject.SetActive(true);
                // Every handed-out item is recorded so ReleaseList can destroy it.
                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(LuckTurntableUI_item instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<LuckTurntableUI_item>();
                }

                // Duplicate caching is refused and returns false.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<LuckTurntableUI_item> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var i in instanceList)
                {
                    CacheInstance(i);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);

                foreach (var i in mCachedList)
                {
                    CacheInstance(i);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys every recorded item, skipping ones already destroyed.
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
                }

                mCachedList.Clear();
            }
        }


        /// <summary>
        /// Pool for LuckTurntableUI_AwardItem reward icons, used by ShowReward and
        /// ShowResidueReward. The screen re-parents each instance under a popup's content node
        /// after GetInstance.
        /// </summary>
        [Serializable]
        public class RectTransform_LuckTurntableUI_AwardItem_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            /// <summary>
            /// Template icon copied for each reward entry.
            /// </summary>
            [SerializeField]
            private LuckTurntableUI_AwardItem m_AwardItem;


            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public LuckTurntableUI_AwardItem AwardItem { get { return m_AwardItem; } }


            [NonSerialized]
            public List<LuckTurntableUI_AwardItem> mCachedList = new List<LuckTurntableUI_AwardItem>();
            private Queue<LuckTurntableUI_AwardItem> mCachedInstances;

            public LuckTurntableUI_AwardItem GetInstance(bool ignoreSibling = false)
            {
                LuckTurntableUI_AwardItem instance = null;

                if (mCachedInstances != null)
                {
                    // Drops destroyed queued icons, which includes those the popups destroy in
                    // DelAwardItem if they were ever queued.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate<LuckTurntableUI_AwardItem>(m_AwardItem);
                    // InternalInit runs once per new clone.
                    instance.InternalInit();
                }

                var t = m_AwardItem.transform;
                var it = instance.transform;
                it.SetParent(t.parent);
                it.localPosition = t.localPosition;
                it.localRotation = t.localRotation;
                it.localScale = t.localScale;
                if (!ignoreSibling)
                    it.SetSiblingIndex(t.GetSiblingIndex() + 1);
                else
                    it.SetAsLastSibling();

                instance.gameObject.SetActive(true);
                // Recorded even after re-parenting, so ReleaseList can still reach icons inside
                // the popups.
                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(LuckTurntableUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<LuckTurntableUI_AwardItem>();
                }

                // Refuses an icon already in the queue.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<LuckTurntableUI_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var i in instanceList)
                {
                    CacheInstance(i);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);

                foreach (var i in mCachedList)
                {
                    CacheInstance(i);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Called from the screen's OnReleaseList and destroys every recorded icon.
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
                }

                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Background image whose sprite comes from the cycle config's UIBg[0].
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_Bg_Image;
        public RectTransform_Image_Container Bg_Image { get { return m_Bg_Image; } }
        /// <summary>
        /// Text rewritten every frame by Update with the manager's time string.
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_ActivityTime;
        public RectTransform_Text_Container ActivityTime { get { return m_ActivityTime; } }
        /// <summary>
        /// Spin effect object, shown for 3.5s at the start of each animated spin.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_texiao_huoxing;
        public RectTransform_Container texiao_huoxing { get { return m_texiao_huoxing; } }
        [SerializeField]
        private RectTransform_Image_Container m_TurnBg;
        public RectTransform_Image_Container TurnBg { get { return m_TurnBg; } }
        /// <summary>
        /// Button that opens the purchase-gift screen through PurchaseTips.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_EventItem;
        public RectTransform_Button_Image_Container EventItem { get { return m_EventItem; } }
        [SerializeField]
        private RectTransform_Image_Container m_EventItemicon;
        public RectTransform_Image_Container EventItemicon { get { return m_EventItemicon; } }
        /// <summary>
        /// Shows how many of the single-draw cost item the player owns; refreshed on every item
        /// change.
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_value;
        public RectTransform_Text_Container value { get { return m_value; } }
        /// <summary>
        /// The rotating wheel. Turn tweens its rotation, Update reads its angle, and CloseTurn
        /// plays its DOTweenAnimation and then hides it.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_TurntableNode;
        public RectTransform_Image_Container TurntableNode { get { return m_TurntableNode; } }
        /// <summary>
        /// Pool sources for sectors, separator lines and prize items. RefreshAll draws from all
        /// three.
        /// </summary>
        [SerializeField]
        private RectTransform_LuckTurntableUI_sector_Container m_sector;
        public RectTransform_LuckTurntableUI_sector_Container sector { get { return m_sector; } }
        [SerializeField]
        private RectTransform_LuckTurntableUI_Line_Container m_Line;
        public RectTransform_LuckTurntableUI_Line_Container Line { get { return m_Line; } }
        [SerializeField]
        private RectTransform_LuckTurntableUI_item_Container m_item;
        public RectTransform_LuckTurntableUI_item_Container item { get { return m_item; } }
        /// <summary>
        /// Holds a DOTweenAnimation restarted by CloseTurn and is hidden with the wheel.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_pointerNode;
        public RectTransform_Container pointerNode { get { return m_pointerNode; } }
        /// <summary>
        /// Pointer rotated by Turn, snapped by FindRewardRotate and read every frame for the sector
        /// highlight.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_pointer;
        public RectTransform_Image_Container pointer { get { return m_pointer; } }
        /// <summary>
        /// Finished-state panel shown by CloseTurn together with the m_Finishtips text.
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_Finish;
        public RectTransform_Image_Container Finish { get { return m_Finish; } }
        [SerializeField]
        private RectTransform_Text_Container m_Finishtips;
        public RectTransform_Text_Container Finishtips { get { return m_Finishtips; } }
        /// <summary>
        /// Single-draw button, wired to StartOneDraw and hidden when the wheel closes.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_Onelottery;
        public RectTransform_Button_Image_Container Onelottery { get { return m_Onelottery; } }
        [SerializeField]
        private RectTransform_Image_Container m_Oneitemicon;
        public RectTransform_Image_Container Oneitemicon { get { return m_Oneitemicon; } }
        [SerializeField]
        private RectTransform_Text_Container m_txtone;
        public RectTransform_Text_Container txtone { get { return m_txtone; } }
        /// <summary>
        /// Ten-draw button, wired to StartTenDraw; its background m_tenbtn_bg is greyed once fewer
        /// than 10 rewards remain.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_Tenlottery;
        public RectTransform_Button_Image_Container Tenlottery { get { return m_Tenlottery; } }
        [SerializeField]
        private RectTransform_Image_Container m_tenbtn_bg;
        public RectTransform_Image_Container tenbtn_bg { get { return m_tenbtn_bg; } }
        [SerializeField]
        private RectTransform_Image_Container m_Tenitemicon;
        public RectTransform_Image_Container Tenitemicon { get { return m_Tenitemicon; } }
        /// <summary>
        /// Ten-draw cost text, coloured red by RefreshCost when the cost cannot be paid.
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txtten;
        public RectTransform_Text_Container txtten { get { return m_txtten; } }
        /// <summary>
        /// Skip-animation toggle. RefreshSkipAm shows it only after enough draws and CloseTurn
        /// hides it.
        /// </summary>
        [SerializeField]
        private RectTransform_Toggle_Container m_Toggel;
        public RectTransform_Toggle_Container Toggel { get { return m_Toggel; } }
        /// <summary>
        /// Close button, refused by TryOnClick while a round is running.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_close;
        public RectTransform_Button_Image_Container close { get { return m_close; } }
        /// <summary>
        /// Quest entrance button, shown only when the quest activity is open and its entrance
        /// belongs on this screen; m_taskRed is its red dot.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btnTask;
        public RectTransform_Button_Image_Container btnTask { get { return m_btnTask; } }
        [SerializeField]
        private RectTransform_Image_Container m_taskRed;
        public RectTransform_Image_Container taskRed { get { return m_taskRed; } }
        /// <summary>
        /// Refresh effect flashed for 0.5s when the wheel is rebuilt or closed with animation.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_texiao_shuaxin;
        public RectTransform_Container texiao_shuaxin { get { return m_texiao_shuaxin; } }
        [SerializeField]
        private RectTransform_Container m_caption;
        public RectTransform_Container caption { get { return m_caption; } }
        /// <summary>
        /// Info button; its click runs TouchTipNode-style handling through UiTools.ShowTipNode on
        /// m_captionBubble, unless a round is running.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_captionIcon;
        public RectTransform_Button_Image_Container captionIcon { get { return m_captionIcon; } }
        [SerializeField]
        private RectTransform_Image_Container m_captionBubble;
        public RectTransform_Image_Container captionBubble { get { return m_captionBubble; } }
        /// <summary>
        /// Source of reward icons for the win, common and residue popups.
        /// </summary>
        [SerializeField]
        private RectTransform_LuckTurntableUI_AwardItem_Container m_AwardItem;
        public RectTransform_LuckTurntableUI_AwardItem_Container AwardItem { get { return m_AwardItem; } }
        /// <summary>
        /// Big-win popup, chosen when any drawn entry is not General; clicking it clears
        /// m_winContent.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_winBig;
        public RectTransform_Button_Image_Container winBig { get { return m_winBig; } }
        [SerializeField]
        private RectTransform_Container m_winContent;
        public RectTransform_Container winContent { get { return m_winContent; } }
        [SerializeField]
        private RectTransform_Container m_Airplane;
        public RectTransform_Container Airplane { get { return m_Airplane; } }
        /// <summary>
        /// Common-rewards popup used when every drawn entry is General; clicking it clears
        /// m_commonContent.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_commonRewards;
        public RectTransform_Button_Image_Container commonRewards { get { return m_commonRewards; } }
        [SerializeField]
        private RectTransform_Container m_commonContent;
        public RectTransform_Container commonContent { get { return m_commonContent; } }
        /// <summary>
        /// Residue-reward popup filled under m_AllContent; m_CloseBtn hides it and closes the wheel
        /// through DelAllReward.
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_AllNode;
        public RectTransform_Container AllNode { get { return m_AllNode; } }
        [SerializeField]
        private RectTransform_Container m_AllContent;
        public RectTransform_Container AllContent { get { return m_AllContent; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_CloseBtn;
        public RectTransform_Button_Image_Container CloseBtn { get { return m_CloseBtn; } }
    }
}
