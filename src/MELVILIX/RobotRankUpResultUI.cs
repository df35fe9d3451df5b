/*
 * Shows the result after a robot ranks up: its 3D model, name and stars right away, then delayed
 * old-versus-new property rows and the skill for its current rank. ShowRobot runs the sequence. It
 * fills the static info and starts the delayed reveal, then builds the model view, then plays the
 * intro animation. A longer animation is chosen when the quality tier changed, and the reveal then
 * waits longer. Property rows come from a nested pool container like the rank-up panel's. OnInit
 * sets up the render view, star node and Animator that ShowRobot needs, and OnRelease frees the
 * view and broadcasts a guide message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class RobotRankUpResultUI : DYBaseUI
    {
        [Serializable]
        public class RectTransform_RobotRankUpResultUI_Property_Container: object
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
            private RobotRankUpResultUI_Property m_Property;
            public RobotRankUpResultUI_Property Property
            {
                get
                {
                    return m_Property;
                }
            }

            [NonSerialized]
            public List<RobotRankUpResultUI_Property> mCachedList = new List<RobotRankUpResultUI_Property>();
            private System.Collections.Generic.Queue<RobotRankUpResultUI_Property> mCachedInstances;
            public RobotRankUpResultUI_Property GetInstance(bool ignoreSibling = false)
            {
                RobotRankUpResultUI_Property instance = null;
                if(mCachedInstances != null)
                {
                    while((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                
                if(instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_Property);
                    instance.InternalInit();
                }
                
                Transform origin = m_Property.transform;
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

            public bool CacheInstance(RobotRankUpResultUI_Property instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                
                if (mCachedInstances == null)
                {
                    mCachedInstances = new System.Collections.Generic.Queue<RobotRankUpResultUI_Property>();
                }
                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<RobotRankUpResultUI_Property> instanceList)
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
        /// Creates the render holder bound to m_robotNode with a factor of 2, loads the robot
        /// camera prefab, attaches the star node under m_quaNumNode, and caches the Animator used
        /// by PlayAnims.
        /// </summary>
        protected override void OnInit()
        {
            mRtHolder = new RTHolder();
            mRtHolder.InitImage(m_robotNode.rectTransform, 2f);
            mRtHolder.LoadCameraView("PrefabsN/RobotUI/RobotView");
            mStarNode = ResId.GetStarNode(m_quaNumNode.rectTransform);
            mAnimator = transform.GetComponent<Animator>();
        }

        protected override void OnRelease()
        {
            mRtHolder.Release();
            // Sends DYGuideAccept when the result UI is released, so listeners for that message
            // run after this screen closes.
            Global.gApp.gMsgDispatcher.Broadcast((ushort)DYMessage.DYGuideAccept);
        }
        private RTHolder mRtHolder;
        private ItemStar mStarNode;
        private RobotInfo mRobotInfo;
        private Animator mAnimator;
        /// <summary>
        /// Intro animation state used when the quality tier did not change.
        /// </summary>
        string _animName = "RobotRankUpResultUI";
        /// <summary>
        /// Format for the tier-change animation. The {0} is filled with the quality of the previous
        /// rank.
        /// </summary>
        string _animNameRankUp = "RobotRankUpResultUI_{0}";
        private string GetRankUpAnimName()
        {
            return string.Format(_animNameRankUp, RankId.ToQuality(mRobotInfo.GetPrevRank()));
        }
        /// <summary>
        /// Stores the robot first because the three steps all read mRobotInfo. The property and
        /// skill reveal is started inside UpdateView and finishes later, through coroutines.
        /// </summary>
        public void ShowRobot(RobotInfo robot)
        {
            mRobotInfo = robot;
            UpdateView();
            UpdateRobotRT();
            PlayAnims();
        }

        [SerializeField]
        private RectTransform_Image_Container m_bg;
        public RectTransform_Image_Container bg
        {
            get{
                return m_bg;
            }    
        }

        [SerializeField]
        private RectTransform_Container m_quatexiao;
        public RectTransform_Container quatexiao
        {
            get{
                return m_quatexiao;
            }    
        }

        [SerializeField]
        private RectTransform_Container m_PropertyNode;
        public RectTransform_Container PropertyNode
        {
            get{
                return m_PropertyNode;
            }    
        }
        [SerializeField]
        private RectTransform_Container m_Property_node;
        public RectTransform_Container Property_node
        {
            get{
                return m_Property_node;
            }    
        }
        [SerializeField]
        private RectTransform_RobotRankUpResultUI_Property_Container m_Property;
        public RectTransform_RobotRankUpResultUI_Property_Container Property
        {
            get{
                return m_Property;
            }    
        }
        [SerializeField]
        private RectTransform_Container m_SkillNode;
        public RectTransform_Container SkillNode
        {
            get{
                return m_SkillNode;
            }    
        }
        [SerializeField]
        private RectTransform_Container m_skillBg;
        public RectTransform_Container skillBg
        {
            get{
                return m_skillBg;
            }    
        }
        [SerializeField]
        private RectTransform_Image_Container m_img_quaIcon;
        public RectTransform_Image_Container img_quaIcon
        {
            get{
                return m_img_quaIcon;
            }    
        }
        [SerializeField]
        private RectTransform_Container m_skilllock;
        public RectTransform_Container skilllock
        {
            get{
                return m_skilllock;
            }    
        }
        [SerializeField]
        private RectTransform_Image_Container m_img_skillqua;
        public RectTransform_Image_Container img_skillqua
        {
            get{
                return m_img_skillqua;
            }    
        }
        [SerializeField]
        private RectTransform_Image_Container m_img_skillicon;
        public RectTransform_Image_Container img_skillicon
        {
            get{
                return m_img_skillicon;
            }    
        }
        [SerializeField]
        private RectTransform_Text_Container m_txt_skill;
        public RectTransform_Text_Container txt_skill
        {
            get{
                return m_txt_skill;
            }    
        }
        [SerializeField]
        private RectTransform_Text_Container m_txt_robot_name;
        public RectTransform_Text_Container txt_robot_name
        {
            get{
                return m_txt_robot_name;
            }    
        }
        [SerializeField]
        private RectTransform_Container m_quaNumNode;
        public RectTransform_Container quaNumNode
        {
            get{
                return m_quaNumNode;
            }    
        }
        [SerializeField]
        private RectTransform_Container m_robotNode;
        public RectTransform_Container robotNode
        {
            get{
                return m_robotNode;
            }    
        }
        


        
        /// <summary>
        /// Fills name and stars at once. The delayed coroutine later fills properties and skills,
        /// and the skill block is hidden here until UpdateSkills decides whether to show it.
        /// </summary>
        private void UpdateView()
        {
            UpdateRobotInfo();
            StartCoroutine(ShowNodeDelay());
            m_SkillNode.SetActive(false);
            PlayEffect(mRobotInfo.GetBottomEffect(), m_quatexiao.rectTransform);
        }
        private void UpdateRobotRT()
        {
            //3d机器人视图id
            var modelId = mRobotInfo.GetRobotId() + 200;
            if (mRtHolder.GetViewId() != modelId)
            {
                //释放当前3d机器人
                mRtHolder.ReleaseView();
                if (mRobotInfo.IsFloating())
                {
                    GameObject model = Global.gApp.gResMgr.InstantiateObj(mRobotInfo.GetModelPathForRT());
                    GameObject robotAnim = ViewHelper.RobotAnim();
                    // Same floating-robot setup as in RobotRankUp. The model goes under the rig's
                    // "Anim" child with its local transform kept, and the rig root is used as the
                    // view.
                    model.transform.SetParent(robotAnim.transform.Find("Anim"), false);
                    mRtHolder.SetView(robotAnim.transform, modelId);
                }
                else
                {
                    GameObject robot = Global.gApp.gResMgr.InstantiateObj(mRobotInfo.GetModelPathForRT()); //加载机器人模型
                    mRtHolder.SetView(robot.transform, modelId);    // 显示在2d界面中
                }
            }
        }

        //  更新基本信息
        private void UpdateRobotInfo()
        {
            //名字
            m_txt_robot_name.SetText(mRobotInfo.GetName());
            m_txt_robot_name.SetTextColor(mRobotInfo.GetNameColor());
            //星级
            ViewHelper.UpdateIconStar(mStarNode, mRobotInfo.GetRank(), mRobotInfo.GetRankMax(), true);
        }

        /// <summary>
        /// Recycles rows from a previous showing, then starts one delayed coroutine per property.
        /// The rows themselves are created only when each timer ends.
        /// </summary>
        private void UpdateProperty()
        {
            m_Property.CacheInstanceList();
            List<int> propertyListShow = mRobotInfo.GetPropertyList();
            // Level goes first, so it gets the shortest delay and appears before the robot's own
            // properties.
            propertyListShow.Insert(0,DataMgr.RobotPropertyId.Level);
            var delay = 0f;
            foreach (int propertyId in propertyListShow)
            { 
                // The delay is raised before it is passed, so the first row waits 0.2 s, the next
                // 0.4 s, then 0.6 s. With Level plus two properties the rows appear at 0.2, 0.4
                // and 0.6 s after this call.
                StartCoroutine(ShowNodeDelayProperty(delay += 0.2f ,propertyId));
            }
        }
         /// <summary>
         /// Waits, takes a row from the pool (appended last, so rows keep their reveal order),
         /// fills it with old and new values, and rebuilds the layout so each added row is laid out
         /// as it appears.
         /// </summary>
         private IEnumerator ShowNodeDelayProperty(float delay, int propertyId)
        {
            yield return new WaitForSeconds(delay);
            m_Property.GetInstance(true).OnShow(mRobotInfo, propertyId);
            LayoutRebuild();
        }

        /// <summary>
        /// Waits 2 s after a quality-tier change and 0.5 s otherwise, which lets the longer rank-up
        /// animation play before the rows and skill appear.
        /// </summary>
        private IEnumerator ShowNodeDelay()
        {
            yield return new WaitForSeconds(IsRankUp() ? 2f : 0.5f);
            UpdateProperty();
            UpdateSkills();
        }

        ///<summary>                        
        ///更新技能
        ///</summary>
        private void UpdateSkills()
        {
            // Uses the robot's current rank, not the next one. The skill block stays hidden when
            // GetSkillInfo returns null.
            RobotSkillInfo skillinfo = mRobotInfo.GetSkillInfo(mRobotInfo.GetRank());
            if(skillinfo != null)
            {
                m_SkillNode.SetActive(true);
                string szQuaIcon = DYUIResCfg.GetWeaponSkillRank(skillinfo.GetBaseRank());
                m_img_quaIcon.SetSprite(LoadSprite(szQuaIcon, false), false);
                m_img_skillicon.SetSprite(LoadSprite(skillinfo.GetIcon(), false), false);
                m_img_skillqua.SetSprite(LoadSprite(skillinfo.GetIconBG(), false), false);
                m_txt_skill.SetText(skillinfo.GetDesc());
            }else{
                m_SkillNode.SetActive(false);
            }
        }

        ///<summary>                        
        ///播放动画
        ///</summary>
        private void PlayAnims()
        {
            // The choice matches the wait in ShowNodeDelay. A tier change plays the animation
            // named after the previous quality, and otherwise the plain intro plays.
            bool rankUp = IsRankUp();
            if (rankUp)
            {
                mAnimator.Play(GetRankUpAnimName());
            }
            else
            {
                mAnimator.Play(_animName);
            }
        }
        /// <summary>
        /// True when the quality of the previous rank differs from the robot's base rank, meaning
        /// the rank-up moved the robot into another quality tier.
        /// </summary>
        private bool IsRankUp()
        {
            return !(RankId.ToQuality(mRobotInfo.GetPrevRank()) == mRobotInfo.GetBaseRank());
        }

        /// <summary>
        /// Destroys the property rows tracked by the pool when the UI releases its lists.
        /// </summary>
        protected override void OnReleaseList()
        {
            Property.ReleaseList();
        }
    }
}
