/*
 * Builds a robot level-up panel and its repeated child rows. RobotLevelUp takes a RobotInfo in
 * OnNodeShow, swaps the rendered model only when the robot changes, then refills the header,
 * property rows, skill rows, level-up cost items and action buttons from that robot. Each of the
 * three nested container classes pools copies of one template row: CacheInstanceList hides and
 * queues the rows currently shown, and GetInstance reuses a queued row or clones the template. The
 * rows (RobotLevelUp_item, RobotLevelUp_property, RobotLevelUp_skillbuff) render a single cost,
 * stat or skill and send clicks back through callbacks or by opening other UIs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class RobotLevelUp : DYBaseResUI
    {
        /// <summary>
        /// Owns the render-texture model view; UpdateView compares its stored view id to decide
        /// whether the model must be rebuilt.
        /// </summary>
        private readonly RTHolder mRtHolder = new RTHolder();
        /// <summary>
        /// Robot currently displayed; set by OnNodeShow and read by every Update method and click
        /// handler, so none of them may run before the first OnNodeShow.
        /// </summary>
        private RobotInfo mRobot;
        /// <summary>
        /// When true, the reset button, shred node, level-up cost block, upgrade arrows and
        /// next-level values are kept hidden.
        /// </summary>
        private bool mIsForPreview;

        [SerializeField] private RectTransform_Image_Container m_img_rank;
        [SerializeField] private RectTransform_Text_Container m_txt_itemName;
        [SerializeField] private RectTransform_Image_Container m_robotTypebg;
        [SerializeField] private RectTransform_Image_Container m_robotType;
        [SerializeField] private RectTransform_Container m_quaNumNode;
        [SerializeField] private RectTransform_Image_Container m_star_node;
        [SerializeField] private RectTransform_Image_Container m_star1_bg;
        [SerializeField] private RectTransform_Image_Container m_star1;
        [SerializeField] private RectTransform_Image_Container m_star2_bg;
        [SerializeField] private RectTransform_Image_Container m_star2;
        [SerializeField] private RectTransform_Image_Container m_star3_bg;
        [SerializeField] private RectTransform_Image_Container m_star3;
        [SerializeField] private RectTransform_Image_Container m_star4_bg;
        [SerializeField] private RectTransform_Image_Container m_star4;
        [SerializeField] private RectTransform_Image_Container m_quabg;
        [SerializeField] private RectTransform_Container m_ModeView;
        [SerializeField] private RectTransform_RobotLevelUp_property_Container m_property;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_reset;
        [SerializeField] private RectTransform_Image_Container m_skill;
        [SerializeField] private RectTransform_RobotLevelUp_skillbuff_Container m_skillbuff;
        [SerializeField] private RectTransform_Container m_lvupitem;
        [SerializeField] private RectTransform_Container m_lvupitemlist;
        [SerializeField] private RectTransform_RobotLevelUp_item_Container m_item;
        [SerializeField] private RectTransform_Container m_shred;
        [SerializeField] private RectTransform_Text_Container m_itemNum;
        [SerializeField] private RectTransform_Image_Container m_shredIocn;
        [SerializeField] private RectTransform_Text_Container m_txt_max;
        [SerializeField] private RectTransform_Container m_adddetaileddec;
        [SerializeField] private RectTransform_Text_Container m_txt_adddetaileddec;

        public RectTransform_Image_Container img_rank => m_img_rank;
        public RectTransform_Text_Container txt_itemName => m_txt_itemName;
        public RectTransform_Image_Container robotTypebg => m_robotTypebg;
        public RectTransform_Image_Container robotType => m_robotType;
        public RectTransform_Container quaNumNode => m_quaNumNode;
        public RectTransform_Image_Container star_node => m_star_node;
        public RectTransform_Image_Container star1_bg => m_star1_bg;
        public RectTransform_Image_Container star1 => m_star1;
        public RectTransform_Image_Container star2_bg => m_star2_bg;
        public RectTransform_Image_Container star2 => m_star2;
        public RectTransform_Image_Container star3_bg => m_star3_bg;
        public RectTransform_Image_Container star3 => m_star3;
        public RectTransform_Image_Container star4_bg => m_star4_bg;
        public RectTransform_Image_Container star4 => m_star4;
        public RectTransform_Image_Container quabg => m_quabg;
        public RectTransform_Container ModeView => m_ModeView;
        public RectTransform_RobotLevelUp_property_Container property => m_property;
        public RectTransform_Button_Image_Container btn_reset => m_btn_reset;
        public RectTransform_Image_Container skill => m_skill;
        public RectTransform_RobotLevelUp_skillbuff_Container skillbuff => m_skillbuff;
        public RectTransform_Container lvupitem => m_lvupitem;
        public RectTransform_Container lvupitemlist => m_lvupitemlist;
        public RectTransform_RobotLevelUp_item_Container item => m_item;
        public RectTransform_Container shred => m_shred;
        public RectTransform_Text_Container itemNum => m_itemNum;
        public RectTransform_Image_Container shredIocn => m_shredIocn;
        public RectTransform_Text_Container txt_max => m_txt_max;
        public RectTransform_Container adddetaileddec => m_adddetaileddec;
        public RectTransform_Text_Container txt_adddetaileddec => m_txt_adddetaileddec;

        /// <summary>
        /// Binds the reset button and prepares the render-texture holder, so it must run before
        /// OnNodeShow, whose UpdateView calls SetView and GetViewId on that holder.
        /// </summary>
        public void OnNodeInit()
        {
            m_btn_reset.SetOnClick(OnClickReset);

            mRtHolder.InitImage(ModeView.rectTransform, 2);
            mRtHolder.LoadCameraView("PrefabsN/RobotUI/RobotView");
        }

        /// <summary>
        /// Stores the robot and preview flag before UpdateView, because every sub-update reads both
        /// fields; the detail tip is hidden on each show so a tip from a previous robot does not
        /// linger.
        /// </summary>
        public void OnNodeShow(RobotInfo robotInfo, bool isForPreview = false)
        {
            mRobot = robotInfo;
            mIsForPreview = isForPreview;

            m_adddetaileddec.SetActive(false);

            UpdateView();
            PlayEffect(robotInfo.GetBottomEffect(), quabg.rectTransform);
        }

        /// <summary>
        /// Plays the effect on the rows from the most recent UpdateProperty, so it only has an
        /// effect after OnNodeShow has built them.
        /// </summary>
        public void OnLevelUp()
        {
            PlayPropertyEffect();
        }

        /// <summary>
        /// mCachedList holds exactly the rows handed out since the last CacheInstanceList, so this
        /// loop covers the rows currently on screen.
        /// </summary>
        private void PlayPropertyEffect()
        {
            foreach (RobotLevelUp_property property in m_property.mCachedList)
            {
                property.PlayLevelUpEffect();
            }
        }

        /// <summary>
        /// Rebuilds the 3D model only when the robot changes, then refreshes every panel section
        /// from mRobot.
        /// </summary>
        private void UpdateView()
        {
            // The view id is the robot id offset by 100; for robot id 7 it is 107, so showing
            // robot 7 again matches the stored id and skips the reload.
            var viewId = mRobot.GetRobotId() + 100;
            if (mRtHolder.GetViewId() != viewId)
            {
                // The previous model view is released before a new one is created so the holder
                // never keeps two models.
                mRtHolder.ReleaseView();
                if (mRobot.IsFloating())
                {
                    // Floating robots get their model placed under the "Anim" child of a view from
                    // ViewHelper.RobotAnim, and that wrapper, not the bare model, becomes the held
                    // view.
                    GameObject root = Global.gApp.gResMgr.InstantiateObj(mRobot.GetModelPathForRT());
                    var view = ViewHelper.RobotAnim(true);
                    // Passing false to SetParent keeps the model's local position, rotation and
                    // scale instead of preserving its world placement.
                    root.transform.SetParent(view.transform.Find("Anim"), false);
                    mRtHolder.SetView(view.transform, viewId);
                }
                else
                {
                    GameObject view = Global.gApp.gResMgr.InstantiateObj(mRobot.GetModelPathForRT());
                    mRtHolder.SetView(view.transform, viewId);
                }
            }

            // Order of the section updates does not matter to each other; each reads only mRobot
            // and mIsForPreview.
            UpdateRobotInfo();
            UpdateProperty();
            UpdateSkills();
            UpdateLevelUpConsume();
            UpdateCommands();
        }

        private void UpdateRobotInfo()
        {
            robotType.SetSprite(LoadSprite(mRobot.GetCornerIcon()));
            robotTypebg.SetSprite(LoadSprite(mRobot.GetCornerIconBG()));
            txt_itemName.SetText(mRobot.GetName());
            txt_itemName.SetTextColor(mRobot.GetNameColor());
            // The rank image is shown only when GetNatural returns exactly 2.
            img_rank.SetActive(mRobot.GetNatural() == 2);
            quabg.SetSprite(LoadSprite(mRobot.GetBottomRes()));
            // Fills the star row from the robot's current rank against its maximum rank.
            ViewHelper.UpdateIconStar(star_node.gameObject.GetComponent<ItemStar>(), mRobot.GetRank(), mRobot.GetRankMax(), true);
        }

        /// <summary>
        /// Does nothing unless the robot can be reset; otherwise it opens EquipmentRankDown and
        /// hands it the robot only if the opened UI is of that type.
        /// </summary>
        private void OnClickReset()
        {
            if (mRobot.IsAbleToReset())
            {
                EquipmentRankDown ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentRankDown, null) as EquipmentRankDown;
                if (ui != null)
                {
                    ui.ShowRobot(mRobot);
                }
            }
        }

        /// <summary>
        /// Returns all previous rows to the pool, then creates one row per property type with type
        /// 1 placed first.
        /// </summary>
        private void UpdateProperty()
        {
            m_property.CacheInstanceList();
            List<int> propertyList = mRobot.GetPropertyList();
            // Type 1 is the level row that RobotLevelUp_property.OnShow treats specially;
            // inserting it at index 0 makes it the first row built.
            propertyList.Insert(0, 1);
            foreach (int propTye in propertyList)
            {
                // Passing true puts the row last among its siblings before it is moved to the
                // container's own sibling index.
                var property = m_property.GetInstance(true);
                property.OnShow(mRobot, propTye, OnClickProperty, mIsForPreview);
                property.transform.SetSiblingIndex(m_property.rectTransform.GetSiblingIndex());
            }
        }

        /// <summary>
        /// Places the shared detail tip at the clicked button's position and fills its text by
        /// property type; any type other than 2 or 3 leaves the previous text in place.
        /// </summary>
        private void OnClickProperty(Vector3 pos, int propType)
        {
            UiTools.ShowTipNode(m_adddetaileddec.gameObject, true);
            m_adddetaileddec.rectTransform.position = pos;
            switch (propType)
            {
                case 2:
                    var atkBase = UiTools.FormateMoney(mRobot.GetAtkBase(0));
                    // The rate is scaled by 100 before formatting, so a rate of 0.25 is shown as
                    // 25.
                    var rate = UiTools.FormateMoney(mRobot.GetAtkRate(0) * 100d);
                    m_txt_adddetaileddec.SetTips(3149, atkBase, rate);
                    break;
                case 3:
                    m_txt_adddetaileddec.SetTips(3150);
                    break;
            }

            // Rebuilds the tip's layout right after its text changes so its size matches the new
            // text.
            UiTools.LayoutRebuild(m_txt_adddetaileddec.rectTransform);
        }

        /// <summary>
        /// Returns the old skill rows to the pool and creates one row for each skill returned by
        /// GetSkillsAll, in that order.
        /// </summary>
        private void UpdateSkills()
        {
            skillbuff.CacheInstanceList();
            List<RobotSkillInfo> skllinfo = mRobot.GetSkillsAll();
            foreach (RobotSkillInfo info in skllinfo)
            {
                skillbuff.GetInstance(true).OnNodeShow(info, mRobot);
            }
        }

        /// <summary>
        /// Shows reset and shred actions only outside preview mode, and shows the shred item count
        /// from the first fuse cost only.
        /// </summary>
        private void UpdateCommands()
        {
            btn_reset.SetActive(!mIsForPreview && mRobot.IsAbleToReset());
            shred.SetActive(!mIsForPreview && mRobot.IsLocked());
            shredIocn.SetSprite(LoadSprite(mRobot.GetShredItemIcon()));
            var costs = mRobot.GetFuseConsume().GetProps();
            // With no fuse costs the count text is hidden rather than left showing a previous
            // robot's value.
            if (costs.Count > 0)
            {
                itemNum.SetActive(true);
                itemNum.SetText(costs[0].GetCostFormat());
            }
            else
            {
                itemNum.SetActive(false);
            }

            txt_max.SetActive(mRobot.IsLevelMax());
        }

        /// <summary>
        /// The cost block is hidden in preview, for locked robots and at max level, but its cost
        /// items are still rebuilt from the level-up consume with argument 0.
        /// </summary>
        private void UpdateLevelUpConsume()
        {
            lvupitem.SetActive(!mIsForPreview && !mRobot.IsLocked() && !mRobot.IsLevelMax());
            item.CacheInstanceList();
            var costs = mRobot.GetLevelUpConsume(0).GetProps();
            foreach (PropInfo info in costs)
            {
                item.GetInstance(true).OnShow(info);
            }
        }

        /// <summary>
        /// Releases only the model holder; pooled rows stay owned by their containers.
        /// </summary>
        public void OnNodeRelease()
        {
            mRtHolder.Release();
        }

        /// <summary>
        /// Pools copies of the m_item template: rows in mCachedList are on screen, rows in
        /// mCachedInstances are hidden and waiting for reuse.
        /// </summary>
        [Serializable]
        public class RectTransform_RobotLevelUp_item_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private RobotLevelUp_item m_item;
            private Queue<RobotLevelUp_item> mCachedInstances;

            [NonSerialized]
            public List<RobotLevelUp_item> mCachedList = new List<RobotLevelUp_item>();

            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;
            public RobotLevelUp_item item => m_item;

            /// <summary>
            /// Reuses the first queued instance that has not been destroyed, otherwise clones the
            /// template and runs InternalInit once on the new copy.
            /// </summary>
            public RobotLevelUp_item GetInstance(bool ignoreSibling = false)
            {
                RobotLevelUp_item instance = null;
                if (mCachedInstances != null)
                {
                    // Queued entries whose objects were destroyed compare equal to null through
                    // UnityEngine.Object.Equals and are dropped here until a live one or an empty
                    // queue is reached.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_item);
                    instance.InternalInit();
                }

                // Each instance takes the template's parent and local transform, so copies appear
                // where the template sits in the layout.
                Transform template = m_item.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                // With ignoreSibling the copy goes to the end of its parent's children; otherwise
                // it goes directly after the template.
                if (ignoreSibling)
                {
                    target.SetAsLastSibling();
                }
                else
                {
                    target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }

                instance.gameObject.SetActive(true);
                // Tracking the handed-out instance here is what lets the parameterless
                // CacheInstanceList return it later.
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false and does nothing for a null or destroyed instance or one already in
            /// the queue, so no instance can be handed out twice from one queue.
            /// </summary>
            public bool CacheInstance(RobotLevelUp_item instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                // The queue is created lazily, so GetInstance must handle a null queue when
                // nothing has been cached yet.
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<RobotLevelUp_item>();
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
            /// Pools every instance in a caller-owned list and empties that list; the object this
            /// container wraps is also hidden.
            /// </summary>
            public void CacheInstanceList(List<RobotLevelUp_item> instanceList)
            {
                gameObject.SetActive(false);
                foreach (RobotLevelUp_item instance in instanceList)
                {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Pools every instance currently handed out and clears the tracking list; callers run
            /// this before rebuilding rows.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (RobotLevelUp_item instance in mCachedList)
                {
                    CacheInstance(instance);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys only instances still in mCachedList; instances already moved into the queue
            /// are not touched here.
            /// </summary>
            public void ReleaseList()
            {
                foreach (RobotLevelUp_item instance in mCachedList)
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
        /// Same pooling as the item container, but for RobotLevelUp_property rows built from the
        /// m_property template.
        /// </summary>
        [Serializable]
        public class RectTransform_RobotLevelUp_property_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private RobotLevelUp_property m_property;
            private Queue<RobotLevelUp_property> mCachedInstances;

            [NonSerialized]
            public List<RobotLevelUp_property> mCachedList = new List<RobotLevelUp_property>();

            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;
            public RobotLevelUp_property property => m_property;

            /// <summary>
            /// Prefers a live queued row, drops destroyed ones, and clones plus initialises the
            /// template only when the queue yields nothing usable.
            /// </summary>
            public RobotLevelUp_property GetInstance(bool ignoreSibling = false)
            {
                RobotLevelUp_property instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_property);
                    instance.InternalInit();
                }

                // Copies the template's parent and local transform so reused and new rows sit in
                // the same layout slot.
                Transform template = m_property.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                if (ignoreSibling)
                {
                    target.SetAsLastSibling();
                }
                else
                {
                    target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }

                instance.gameObject.SetActive(true);
                // Tracked rows are what PlayPropertyEffect iterates and what CacheInstanceList
                // returns to the queue.
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Rejects null, destroyed or already-queued rows with false; accepted rows are hidden
            /// before being queued.
            /// </summary>
            public bool CacheInstance(RobotLevelUp_property instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<RobotLevelUp_property>();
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
            /// Moves a caller-owned list of rows into the pool, hides the wrapped object, and
            /// clears the given list.
            /// </summary>
            public void CacheInstanceList(List<RobotLevelUp_property> instanceList)
            {
                gameObject.SetActive(false);
                foreach (RobotLevelUp_property instance in instanceList)
                {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Returns every tracked row to the queue and empties mCachedList.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (RobotLevelUp_property instance in mCachedList)
                {
                    CacheInstance(instance);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Calls InternalRelease and destroys each tracked row; queued rows stay in the queue.
            /// </summary>
            public void ReleaseList()
            {
                foreach (RobotLevelUp_property instance in mCachedList)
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
        /// Same pooling as the other two containers, for RobotLevelUp_skillbuff rows cloned from
        /// the m_skillbuff template.
        /// </summary>
        [Serializable]
        public class RectTransform_RobotLevelUp_skillbuff_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private RobotLevelUp_skillbuff m_skillbuff;
            private Queue<RobotLevelUp_skillbuff> mCachedInstances;

            [NonSerialized]
            public List<RobotLevelUp_skillbuff> mCachedList = new List<RobotLevelUp_skillbuff>();

            public GameObject gameObject => m_GameObject;
            public RectTransform rectTransform => m_rectTransform;
            public RobotLevelUp_skillbuff skillbuff => m_skillbuff;

            /// <summary>
            /// Drains destroyed entries from the queue before falling back to cloning and
            /// initialising the template.
            /// </summary>
            public RobotLevelUp_skillbuff GetInstance(bool ignoreSibling = false)
            {
                RobotLevelUp_skillbuff instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_skillbuff);
                    instance.InternalInit();
                }

                Transform template = m_skillbuff.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                // True sends the row to the end of its parent; false places it immediately after
                // the template.
                if (ignoreSibling)
                {
                    target.SetAsLastSibling();
                }
                else
                {
                    target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                }

                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Duplicate or destroyed rows are refused with false; only accepted rows are hidden
            /// and queued.
            /// </summary>
            public bool CacheInstance(RobotLevelUp_skillbuff instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<RobotLevelUp_skillbuff>();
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
            /// Pools the given rows, hides the wrapped object, and clears the caller's list.
            /// </summary>
            public void CacheInstanceList(List<RobotLevelUp_skillbuff> instanceList)
            {
                gameObject.SetActive(false);
                foreach (RobotLevelUp_skillbuff instance in instanceList)
                {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Pools all rows handed out since the last call and clears the tracking list.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (RobotLevelUp_skillbuff instance in mCachedList)
                {
                    CacheInstance(instance);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// Releases and destroys only the rows still tracked in mCachedList.
            /// </summary>
            public void ReleaseList()
            {
                foreach (RobotLevelUp_skillbuff instance in mCachedList)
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
    }

    /// <summary>
    /// One level-up cost entry showing the cost item's icon and its formatted cost text.
    /// </summary>
    public class RobotLevelUp_item : DYBaseResUI
    {
        [SerializeField] private RectTransform_Image_Container m_itmeIocn;
        [SerializeField] private RectTransform_Text_Container m_itemNum;

        public RectTransform_Image_Container itmeIocn => m_itmeIocn;
        public RectTransform_Text_Container itemNum => m_itemNum;

        public void OnShow(PropInfo propInfo)
        {
            itmeIocn.SetSprite(LoadSprite(propInfo.GetIcon()));
            itemNum.SetText(propInfo.GetCostFormat());
        }
    }

    /// <summary>
    /// One stat row; the property id chosen in OnShow decides its texts, values, colours and
    /// whether its detail button is shown.
    /// </summary>
    public class RobotLevelUp_property : DYBaseResUI
    {
        /// <summary>
        /// Sent back through _onPropertyClick so the parent knows which detail tip to fill.
        /// </summary>
        private int _propertyId;
        private Action<Vector3, int> _onPropertyClick;

        [SerializeField] private RectTransform_Text_Container m_txt_property;
        [SerializeField] private RectTransform_Text_Container m_addition;
        [SerializeField] private RectTransform_Image_Container m_arrowpro;
        [SerializeField] private RectTransform_Text_Container m_additionNew;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_adddetailed;
        [SerializeField] private RectTransform_Container m_fx_root;

        public RectTransform_Text_Container txt_property => m_txt_property;
        public RectTransform_Text_Container addition => m_addition;
        public RectTransform_Image_Container arrowpro => m_arrowpro;
        public RectTransform_Text_Container additionNew => m_additionNew;
        public RectTransform_Button_Image_Container btn_adddetailed => m_btn_adddetailed;
        public RectTransform_Container fx_root => m_fx_root;

        /// <summary>
        /// The detail button is bound once at init, and the handler reads whatever callback and id
        /// the latest OnShow stored.
        /// </summary>
        protected override void OnInit()
        {
            m_btn_adddetailed.SetOnClick(OnClickPropertyDetail);
        }

        /// <summary>
        /// Compares level 0 values with next-level values for the given property id; id 1 shows the
        /// level against its limit instead of a stat.
        /// </summary>
        public void OnShow(RobotInfo robotInfo, int propertyId, Action<Vector3, int> onPropertyClick, bool isPreview)
        {
            _propertyId = propertyId;
            _onPropertyClick = onPropertyClick;
            // For example, level 5 with limit 10 gives true; at level 10 the arrow and next values
            // are hidden.
            bool canLevelUp = robotInfo.GetLevel() < robotInfo.GetLevelLimit(0);
            arrowpro.SetActive(!isPreview && canLevelUp && !robotInfo.IsLocked());
            // Row 1 hides the current-value text and shows only additionNew.
            m_addition.SetActive(propertyId != 1);
            switch (propertyId)
            {
                case 1:
                    arrowpro.SetActive(false);
                    m_btn_adddetailed.SetActive(false);
                    m_txt_property.SetTips(3176);
                    // Shows the current level and GetLevelLimit(0) together in one tip text.
                    m_additionNew.SetTips(5004, robotInfo.GetLevel(), robotInfo.GetLevelLimit(0));
                    m_additionNew.SetTextColor(DYColorUtil.C3FFFDF);
                    m_additionNew.text.alignment = TextAnchor.MiddleCenter;
                    break;
                case 2:
                    m_btn_adddetailed.SetActive(true);
                    m_txt_property.SetTips(3147);
                    m_addition.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotal(0)));
                    // The current value is centred when no next value will sit beside it (locked
                    // or preview) and right-aligned otherwise.
                    m_addition.text.alignment = (robotInfo.IsLocked() || isPreview) ? TextAnchor.MiddleCenter : TextAnchor.MiddleRight;
                    m_additionNew.SetActive(canLevelUp && !robotInfo.IsLocked());
                    // The next value is read at GetNextLevel, and its text is set even when the
                    // text is hidden.
                    m_additionNew.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotal(robotInfo.GetNextLevel())));
                    m_additionNew.SetTextColor(DYColorUtil.CFFE443);
                    break;
                case 3:
                    m_btn_adddetailed.SetActive(true);
                    m_txt_property.SetTips(3148);
                    m_addition.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotalForRole(0)));
                    m_addition.text.alignment = (robotInfo.IsLocked() || isPreview) ? TextAnchor.MiddleCenter : TextAnchor.MiddleRight;
                    m_additionNew.SetActive(canLevelUp && !robotInfo.IsLocked());
                    m_additionNew.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotalForRole(robotInfo.GetNextLevel())));
                    m_additionNew.SetTextColor(DYColorUtil.C48D7FF);
                    break;
            }

            // Applied after the switch so preview mode overrides the visibility each case set for
            // rows other than row 1.
            if (isPreview && propertyId != 1)
            {
                m_additionNew.SetActive(false);
            }
        }

        /// <summary>
        /// Plays the sweep effect under fx_root and tweens both value texts with a 0.3 argument.
        /// </summary>
        public void PlayLevelUpEffect()
        {
            PlayEffect("PrefabsN/Effect/UI/fx_robot_property_saoguang", fx_root.rectTransform);
            UiTools.PlayDOTweenAnim(m_addition.gameObject, 0.3f);
            UiTools.PlayDOTweenAnim(m_additionNew.gameObject, 0.3f);
        }

        /// <summary>
        /// Reports the detail button's world position so the parent can place its tip there; does
        /// nothing if OnShow has not supplied a callback.
        /// </summary>
        private void OnClickPropertyDetail()
        {
            _onPropertyClick?.Invoke(m_btn_adddetailed.rectTransform.position, _propertyId);
        }
    }

    /// <summary>
    /// One skill row that greys out and shows a lock frame when the robot's rank is below the
    /// skill's rank.
    /// </summary>
    public class RobotLevelUp_skillbuff : DYBaseResUI
    {
        private RobotSkillInfo mSkillInfo;
        private RobotInfo mRobot;

        [SerializeField] private RectTransform_Image_Container m_buffQuaLock;
        [SerializeField] private RectTransform_Image_Container m_buffQua;
        [SerializeField] private RectTransform_Button_Image_Container m_buffiocnbg;
        [SerializeField] private RectTransform_Image_Container m_buffiocn;
        [SerializeField] private RectTransform_Image_Container m_buffunlock;
        [SerializeField] private RectTransform_Image_Container m_bufflock;
        [SerializeField] private RectTransform_Image_Container m_buffexplain;
        [SerializeField] private RectTransform_Text_Container m_bufftxt;

        public RectTransform_Image_Container buffQuaLock => m_buffQuaLock;
        public RectTransform_Image_Container buffQua => m_buffQua;
        public RectTransform_Button_Image_Container buffiocnbg => m_buffiocnbg;
        public RectTransform_Image_Container buffiocn => m_buffiocn;
        public RectTransform_Image_Container buffunlock => m_buffunlock;
        public RectTransform_Image_Container bufflock => m_bufflock;
        public RectTransform_Image_Container buffexplain => m_buffexplain;
        public RectTransform_Text_Container bufftxt => m_bufftxt;

        protected override void OnInit()
        {
            m_buffiocnbg.SetOnClick(OnClickItem);
        }

        /// <summary>
        /// Stores the skill and robot for OnClickItem, then sets the frame, icon, text and lock
        /// markers.
        /// </summary>
        public void OnNodeShow(RobotSkillInfo skillInfo, RobotInfo robotInfo)
        {
            mSkillInfo = skillInfo;
            mRobot = robotInfo;

            // Locked when the skill's rank exceeds the robot's: skill rank 3 on a rank 2 robot is
            // locked, on a rank 3 robot it is unlocked.
            var isLock = mSkillInfo.GetRank() > mRobot.GetRank();
            buffQuaLock.SetActive(isLock);
            buffQua.SetActive(!isLock);
            buffiocn.SetSprite(LoadSprite(skillInfo.GetIcon()));
            buffiocnbg.SetSprite(LoadSprite(skillInfo.GetIconBG()));
            bufftxt.SetText(skillInfo.GetDesc());
            bufftxt.SetTextColor(isLock ? DYColorUtil.SimpleGreyColor : DYColorUtil.DefaultColor);
            if (isLock)
            {
                // The locked frame sprite path is built from the skill's base rank, while the
                // unlocked frame comes from DYUIResCfg for that same base rank.
                var spriteStr = $"UI/Icon/Weapon/weapon_bskilllock_{skillInfo.GetBaseRank()}";
                buffQuaLock.SetSprite(LoadSprite(spriteStr));
            }
            else
            {
                var spriteStr = DYUIResCfg.GetWeaponSkillRank(skillInfo.GetBaseRank());
                buffQua.SetSprite(LoadSprite(spriteStr));
            }

            buffexplain.SetActive(skillInfo.IsAddCiTiaoImmediate());
            // The lock and unlock markers are shown only for unlocked mask-group skills; every
            // other case hides both.
            if (skillInfo.IsMaskCiTiaoGroup())
            {
                if (!isLock)
                {
                    // The skill counts as masked when its mask group id is in the robot manager's
                    // mask group collection.
                    var isMask = Global.gApp.gSystemMgr.gRobotMgr.GetMaskCiTiaoGroup().Contains(skillInfo.GetMaskCiTiaoGroupId());
                    bufflock.SetActive(isMask);
                    buffunlock.SetActive(!isMask);
                }
                else
                {
                    bufflock.SetActive(false);
                    buffunlock.SetActive(false);
                }
            }
            else
            {
                bufflock.SetActive(false);
                buffunlock.SetActive(false);
            }
        }

        /// <summary>
        /// Immediate skills open the tip whatever their rank; mask-group skills open it only once
        /// the robot's rank reaches the skill's rank; other skills ignore the click.
        /// </summary>
        private void OnClickItem()
        {
            if (mSkillInfo.IsAddCiTiaoImmediate())
            {
                RobotSkillTipUI ui = Global.gApp.gUiMgr.OpenUI("RobotSkillTipUI", null) as RobotSkillTipUI;
                if (ui != null)
                {
                    ui.ShowGetImmediatelyRobotSkill(mSkillInfo);
                }
            }
            else if (mSkillInfo.IsMaskCiTiaoGroup())
            {
                // Same lock test as OnNodeShow, so locked mask-group skills give no tip.
                if (mSkillInfo.GetRank() > mRobot.GetRank())
                {
                    return;
                }

                RobotSkillTipUI ui = Global.gApp.gUiMgr.OpenUI("RobotSkillTipUI", null) as RobotSkillTipUI;
                if (ui != null)
                {
                    ui.ShowMaskRobotSkill(mSkillInfo);
                }
            }
        }
    }
}
