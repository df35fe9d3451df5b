/*
 * Builds the robot rank-up panel: it shows a 3D robot model rendered into a 2D image, the robot's
 * name, type icons and stars, one row per property, the skill unlocked at the next rank, and the
 * items a rank-up costs. OnNodeInit must run first because it creates the render view and the star
 * node that later calls use. After that, OnNodeShow stores the robot and calls UpdateView, which
 * refreshes every section in turn. Property rows and cost items come from two nested pool
 * containers that reuse hidden clones of a template instead of instantiating new ones each
 * refresh. OnNodeRelease frees the render view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class RobotRankUp : DYBaseResUI
    {
        [Serializable]
        public class RectTransform_RobotRankUp_Rankitem_Container: object
        {
            [SerializeField]
            private GameObject m_GameObject;
            public UnityEngine.GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }

            [SerializeField]
            private RobotRankUp_Rankitem m_Rankitem;
            public RobotRankUp_Rankitem Rankitem
            {
                get
                {
                    return m_Rankitem;
                }
            }

            [NonSerialized]
            public List<RobotRankUp_Rankitem> mCachedList = new List<RobotRankUp_Rankitem>();
            /// <summary>
            /// Created on the first CacheInstance call, so it stays null until something is
            /// recycled. GetInstance checks for null before reading it.
            /// </summary>
            private System.Collections.Generic.Queue<RobotRankUp_Rankitem> mCachedInstances;
            /// <summary>
            /// Reuses the oldest recycled clone that still exists, or else clones the template and
            /// calls InternalInit on the copy. Either way the clone is placed under the template's
            /// parent with the template's local position, rotation and scale, activated, and
            /// tracked in mCachedList. Fresh clones get InternalInit only once, and recycled ones
            /// skip it.
            /// </summary>
            public RobotRankUp_Rankitem GetInstance(bool ignoreSibling = false)
            {
                RobotRankUp_Rankitem instance = null;
                if(mCachedInstances != null)
                {
                    // Queued clones may have been destroyed since they were recycled. Unity's
                    // overloaded Equals(null) reports a destroyed object as null, so dead entries
                    // are dequeued and dropped until a live one appears or the queue runs out.
                    while((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                
                if(instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_Rankitem);
                    instance.InternalInit();
                }
                
                // The template's transform serves as the layout reference, so every clone starts
                // at exactly the spot the template holds in the hierarchy.
                Transform origin = m_Rankitem.transform;
                Transform transform = instance.transform;
                transform.SetParent(origin.parent);
                transform.localPosition = origin.localPosition;
                transform.localRotation = origin.localRotation;
                transform.localScale = origin.localScale;
                // By default the clone sits directly after the template. Because each later clone
                // is also placed at template index + 1, the newest ends up first. With
                // ignoreSibling the clone goes to the end, which keeps clones in the order they
                // were requested.
                if (!ignoreSibling)
                {
                    transform.SetSiblingIndex(origin.GetSiblingIndex() + 1);
                }
                else
                {
                    transform.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                // Recycled clones are tracked again too, so the next parameterless
                // CacheInstanceList hides them once more.
                mCachedList.Add(instance);
                return instance;
            }

            /// <summary>
            /// Returns false and does nothing when the instance is null or destroyed, or when it is
            /// already queued. Otherwise it hides the instance and queues it for GetInstance.
            /// </summary>
            public bool CacheInstance(RobotRankUp_Rankitem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                
                if (mCachedInstances == null)
                {
                    mCachedInstances = new System.Collections.Generic.Queue<RobotRankUp_Rankitem>();
                }
                // Without this check, recycling the same instance twice would queue it twice, and
                // GetInstance could then hand one object out as two rows.
                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Recycles every instance in the caller's list, then empties that list. mCachedList is
            /// not changed here.
            /// </summary>
            public void CacheInstanceList(List<RobotRankUp_Rankitem> instanceList)
            {
                // This hides the container's own serialized GameObject. GetInstance activates only
                // the clone, never this object.
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// The usual refresh step: hides the container object, recycles every clone handed out
            /// since the last call, and empties mCachedList, so the following GetInstance calls
            /// start from an empty tracked list.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                {
                    CacheInstance(item);
                }
                mCachedList.Clear();
            }

            /// <summary>
            /// Calls InternalRelease on each tracked clone that is not null and destroys its
            /// GameObject, then empties mCachedList. Clones sitting in the recycle queue are not
            /// visited by this loop.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        UnityEngine.Object.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        [Serializable]
        public class RectTransform_RobotRankUp_rankproperty_Container : object
        {
            [SerializeField]
            private GameObject m_GameObject;
            public UnityEngine.GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }

            [SerializeField]
            private RobotRankUp_rankproperty m_rankproperty;
            public RobotRankUp_rankproperty rankproperty
            {
                get
                {
                    return m_rankproperty;
                }
            }

            [NonSerialized]
            public List<RobotRankUp_rankproperty> mCachedList = new List<RobotRankUp_rankproperty>();
            private System.Collections.Generic.Queue<RobotRankUp_rankproperty> mCachedInstances;
            public RobotRankUp_rankproperty GetInstance(bool ignoreSibling = false)
            {
                RobotRankUp_rankproperty instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_rankproperty);
                    instance.InternalInit();
                }

                Transform origin = m_rankproperty.transform;
                Transform transform = instance.transform;
                transform.SetParent(origin.parent);
                transform.localPosition = origin.localPosition;
                transform.localRotation = origin.localRotation;
                transform.localScale = origin.localScale;
                if (!ignoreSibling)
                {
                    transform.SetSiblingIndex(origin.GetSiblingIndex() + 1);
                }
                else
                {
                    transform.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }

            public bool CacheInstance(RobotRankUp_rankproperty instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new System.Collections.Generic.Queue<RobotRankUp_rankproperty>();
                }
                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<RobotRankUp_rankproperty> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var item in mCachedList)
                {
                    CacheInstance(item);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                foreach (var item in mCachedList)
                {
                    if (item != null)
                    {
                        item.InternalRelease();
                        UnityEngine.Object.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        /// <summary>
        /// Manages the render-to-texture view for the 3D robot. It is set up in OnNodeInit and
        /// released in OnNodeRelease.
        /// </summary>
        private readonly RTHolder mRtHolder = new RTHolder();
        private RobotInfo mRobot;
        /// <summary>
        /// Star widget attached under m_rankNode in OnNodeInit, then filled and animated by
        /// UpdateRobotInfo.
        /// </summary>
        private ItemStar mRankStar;
        [SerializeField]
        private RectTransform_Container m_ModeView;
        public RectTransform_Container ModeView
        {
            get
            {
                return m_ModeView;
            }
        }

        [SerializeField]
        private RectTransform_Container m_rank_node;
        public RectTransform_Container rank_node
        {
            get
            {
                return m_rank_node;
            }
        }

        [SerializeField]
        private RectTransform_Container m_rankNode;
        public RectTransform_Container rankNode
        {
            get
            {
                return m_rankNode;
            }
        }

        [SerializeField]
        private RectTransform_Container m_rankNodeNew;
        public RectTransform_Container rankNodeNew
        {
            get
            {
                return m_rankNodeNew;
            }
        }

        [SerializeField]
        private RectTransform_Image_Container m_quabg;
        public RectTransform_Image_Container quabg
        {
            get
            {
                return m_quabg;
            }
        }

        [SerializeField]
        private RectTransform_Image_Container m_img_rank;
        public RectTransform_Image_Container img_rank
        {
            get
            {
                return m_img_rank;
            }
        }

        [SerializeField]
        private RectTransform_Text_Container m_txt_itemName;
        public RectTransform_Text_Container txt_itemName
        {
            get
            {
                return m_txt_itemName;
            }
        }

        [SerializeField]
        private RectTransform_Image_Container m_robotTypebg;
        public RectTransform_Image_Container robotTypebg
        {
            get
            {
                return m_robotTypebg;
            }
        }

        [SerializeField]
        private RectTransform_Image_Container m_robotType;
        public RectTransform_Image_Container robotType
        {
            get
            {
                return m_robotType;
            }
        }

        [SerializeField]
        private RectTransform_Container m_rankprolist;
        public RectTransform_Container rankprolist
        {
            get
            {
                return m_rankprolist;
            }
        }

        [SerializeField]
        private RectTransform_RobotRankUp_rankproperty_Container m_rankproperty;
        public RectTransform_RobotRankUp_rankproperty_Container rankproperty
        {
            get
            {
                return m_rankproperty;
            }
        }

        [SerializeField]
        private RectTransform_Container m_quaskillNode;
        public RectTransform_Container quaskillNode
        {
            get
            {
                return m_quaskillNode;
            }
        }

        [SerializeField]
        private RectTransform_Image_Container m_skillQua;
        public RectTransform_Image_Container skillQua
        {
            get
            {
                return m_skillQua;
            }
        }

        [SerializeField]
        private RectTransform_Image_Container m_skillbg;
        public RectTransform_Image_Container skillbg
        {
            get
            {
                return m_skillbg;
            }
        }

        [SerializeField]
        private RectTransform_Image_Container m_skilliocn;
        public RectTransform_Image_Container skilliocn
        {
            get
            {
                return m_skilliocn;
            }
        }

        [SerializeField]
        private RectTransform_Text_Container m_skilltxt;
        public RectTransform_Text_Container skilltxt
        {
            get
            {
                return m_skilltxt;
            }
        }

        [SerializeField]
        private RectTransform_Text_Container m_txt_lock;
        public RectTransform_Text_Container txt_lock
        {
            get
            {
                return m_txt_lock;
            }
        }

        [SerializeField]
        private RectTransform_Container m_Rankupitem;
        public RectTransform_Container Rankupitem
        {
            get
            {
                return m_Rankupitem;
            }
        }

        [SerializeField]
        private RectTransform_Container m_Rankupitemlist;
        public RectTransform_Container Rankupitemlist
        {
            get
            {
                return m_Rankupitemlist;
            }
        }

        [SerializeField]
        private RectTransform_RobotRankUp_Rankitem_Container m_Rankitem;
        public RectTransform_RobotRankUp_Rankitem_Container Rankitem
        {
            get
            {
                return m_Rankitem;
            }
        }

        [SerializeField]
        private RectTransform_Text_Container m_txt_max;
        public RectTransform_Text_Container txt_max
        {
            get
            {
                return m_txt_max;
            }
        }

        [SerializeField]
        private RectTransform_Container m_adddetaileddec;
        public RectTransform_Container adddetaileddec
        {
            get
            {
                return m_adddetaileddec;
            }
        }
        [SerializeField]
        private RectTransform_Text_Container m_txt_adddetaileddec;
        public RectTransform_Text_Container txt_adddetaileddec
        {
            get
            {
                return m_txt_adddetaileddec;
            }
        }

        /// <summary>
        /// Must run before OnNodeShow. It binds the render image to m_ModeView with a factor of 2,
        /// loads the camera prefab used to render the robot, and creates the star node.
        /// </summary>
        public void OnNodeInit()
        {
            mRtHolder.InitImage(m_ModeView.rectTransform, 2f);
            mRtHolder.LoadCameraView("PrefabsN/RobotUI/RobotView");
            mRankStar = ResId.GetStarNode(m_rankNode.rectTransform);
        }

        /// <summary>
        /// Entry point for each showing. It stores the robot that every Update method reads, then
        /// refreshes the panel and plays the robot's bottom effect on the quality background.
        /// </summary>
        public void OnNodeShow(RobotInfo robotInfo)
        {
            mRobot = robotInfo;
            // Hides the property detail tip left over from an earlier click. OnClickProperty shows
            // it again when a property row is clicked.
            m_adddetaileddec.SetActive(false);
            UpdateView();
            PlayEffect(robotInfo.GetBottomEffect(), m_quabg.rectTransform);
        }

        private void UpdateView()
        {
            //加载机器人模型 显示在2d界面中
            var modelId = mRobot.GetRobotId() + 100;
            // The 3D model is rebuilt only when the id changes. Showing the same robot again keeps
            // the existing model, while switching robots releases the old view before building the
            // new one.
            if (mRtHolder.GetViewId() != modelId)
            {
                //释放当前3d机器人
                mRtHolder.ReleaseView();
                // A floating robot's model is placed under the "Anim" child of the rig from
                // ViewHelper.RobotAnim, and the rig root becomes the view. Other robots are used
                // directly as the view.
                if (mRobot.IsFloating())
                {                                        
                    GameObject model = Global.gApp.gResMgr.InstantiateObj(mRobot.GetModelPathForRT()); //加载机器人模型
                    GameObject robotAnim = ViewHelper.RobotAnim();
                    // Passing false keeps the model's local position, rotation and scale relative
                    // to "Anim", so the model follows the rig's animation from that child.
                    model.transform.SetParent(robotAnim.transform.Find("Anim"), false);
                    mRtHolder.SetView(robotAnim.transform, modelId);
                }
                else
                {
                    GameObject robot = Global.gApp.gResMgr.InstantiateObj(mRobot.GetModelPathForRT());
                    mRtHolder.SetView(robot.transform, modelId);
                }
            }
            // These steps run on every show, even when the model was not rebuilt, so the text,
            // rows and costs always match the current robot.
            UpdateRobotInfo();
            UpdateProperty();
            UpdateSkills();
            UpdateRankUpConsume();
            // The "max" label is shown exactly when the robot can rank up no further.
            // UpdateRankUpConsume hides the cost list in the same case.
            m_txt_max.SetActive(mRobot.IsRankMax());
        }

        ///<summary>                        
        ///更新技能
        ///</summary>
        private void UpdateSkills()
        {
            // Previews the skill tied to the next rank rather than the current one. When
            // GetSkillInfo returns null for that rank, the whole skill block is hidden.
            RobotSkillInfo skillinfo = mRobot.GetSkillInfo(mRobot.GetNextRank());
            if(skillinfo != null)
            {
                m_quaskillNode.SetActive(true);
                string szQuaIcon = DYUIResCfg.GetWeaponSkillRank(skillinfo.GetBaseRank());
                m_skillQua.SetSprite(LoadSprite(szQuaIcon, false), false);
                m_skilliocn.SetSprite(LoadSprite(skillinfo.GetIcon(), false), false);
                m_skillbg.SetSprite(LoadSprite(skillinfo.GetIconBG(), false), false);
                m_skilltxt.SetText(skillinfo.GetDesc());
            }else{
                m_quaskillNode.SetActive(false);
            }
        }

         private void UpdateRobotInfo() 
        {
            //品质和机型
            m_robotType.SetSprite(LoadSprite(mRobot.GetCornerIcon(), false), false);
            m_robotTypebg.SetSprite(LoadSprite(mRobot.GetCornerIconBG(), false), false);
            //名字
            m_txt_itemName.SetText(mRobot.GetName());
            m_txt_itemName.SetTextColor(mRobot.GetNameColor());
            // The rank image is shown only for robots whose nature value is RobotNatural_Floating.
            m_img_rank.SetActive(mRobot.GetNatural() == (int)RobotNature.RobotNatural_Floating);
            m_quabg.SetSprite(LoadSprite(mRobot.GetBottomRes(), false), false);
            int rank = mRobot.GetRank();
            // Stars are shown only when the rank is at least Purple and below RankMaxRobot.
            // Outside that range the whole rank node is hidden and the star widget is left as it
            // was.
            if (rank >= RankId.Purple && rank < RankId.RankMaxRobot)
            {
                m_rank_node.SetActive(true);
                ViewHelper.UpdateIconStar(mRankStar, mRobot.GetRank(), mRobot.GetRankMax(), true);
                ViewHelper.PlayIconStarAnim(mRankStar, mRobot.GetRank());
            }
            else
            {
                m_rank_node.SetActive(false);
            }
        }
        private void UpdateProperty()
        {
            // Recycles the rows from the previous refresh before building new ones, so rows do not
            // pile up when the panel is shown again.
            m_rankproperty.CacheInstanceList();

            var _list = mRobot.GetPropertyList();
            // Inserts Level at index 0 of the list returned by GetPropertyList, so the level row
            // always comes first and the robot's own properties follow in their returned order.
            _list.Insert(0, DataMgr.RobotPropertyId.Level);
            foreach (int propertyId in _list)
            {
                // With ignoreSibling the row is first appended as the last child, then moved in
                // the next lines.
                RobotRankUp_rankproperty node = m_rankproperty.GetInstance(true);
                node.OnShow(mRobot, propertyId, OnClickProperty);
                // Each row takes the current sibling index of the container's rectTransform. When
                // that transform shares the rows' parent, it is pushed down one place each time,
                // so the rows stay in list order just before it.
                node.transform.SetSiblingIndex(m_rankproperty.rectTransform.GetSiblingIndex());
            }
        }
        /// <summary>
        /// Click callback passed to each property row. It moves the detail tip to the clicked world
        /// position and fills its text for the Attack and AttackForRole types. For any other type
        /// the tip is still shown and moved, but its text is left unchanged.
        /// </summary>
        private void OnClickProperty(Vector3 pos, int propType)
        {
            UiTools.ShowTipNode(m_adddetaileddec.gameObject, false);
            m_adddetaileddec.rectTransform.position = pos;
            switch (propType)
            {
                case DataMgr.RobotPropertyId.Attack:
                    {
                        string baseAttr = UiTools.FormateMoney(mRobot.GetAtkBase());
                        // The rate is multiplied by 100 before formatting, so a rate of 0.25 is
                        // passed to tip 3149 as 25, alongside the formatted base attack.
                        string rateAttr = UiTools.FormateMoney(mRobot.GetAtkRate() * 100d);
                        m_txt_adddetaileddec.SetTips(3149, baseAttr, rateAttr);
                        break;
                    }
                case DataMgr.RobotPropertyId.AttackForRole:
                    {
                        // Tip 3150 is set with no format arguments.
                        m_txt_adddetaileddec.SetTips(3150);
                        break;
                    }
            }
        }
        /// <summary>
        /// Rebuilds one cost item per prop in the robot's rank-up consume. The list container is
        /// hidden at max rank, but its items are still rebuilt from whatever GetRankUpConsume
        /// returns.
        /// </summary>
        private void UpdateRankUpConsume()
        {
            //道具
            m_Rankupitemlist.SetActive(!mRobot.IsRankMax());

            // Recycles last refresh's cost items before new ones are taken, so the item count
            // matches the current cost.
            this.m_Rankitem.CacheInstanceList();
            foreach (PropInfo temp in mRobot.GetRankUpConsume().GetProps())
            {
                RobotRankUp_Rankitem node = this.m_Rankitem.GetInstance(true);
                node.OnShow(temp);
            }
        }

        /// <summary>
        /// Frees the render-to-texture view created in OnNodeInit.
        /// </summary>
        public void OnNodeRelease()
        {
            mRtHolder.Release();
        }
        
    }
}
