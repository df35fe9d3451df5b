/*
 * Guide popup that follows a transform in world space. It closes when the experience level-up
 * event arrives and reports the KillingWeak guide step as finished. InitFollowNode sets the target
 * and the canvas used for coordinate conversion. Until it is called, LateUpdate does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BattleGuideUI : DYBaseUI
    {
        /// <summary>
        /// 跟随的对象
        /// </summary>
        private Transform m_FollwNode;
        /// <summary>
        /// 跟随的对象的RectTransform
        /// </summary>
        private RectTransform m_FollowRectTsf;
        /// <summary>
        /// 父容器的RectTransform
        /// </summary>
        private RectTransform m_ParentRectTsf;
        [SerializeField]
        private RectTransform_Container FollowNode;
        
        [SerializeField]
        private RectTransform_Image_Container img_diaBG;
        
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
        }

        public void InitFollowNode(Transform tsf)
        {
            m_FollwNode = tsf;
            // Despite the field comment, this is this window's own RectTransform. It is the one
            // that gets moved and given the target's local scale.
            m_FollowRectTsf = GetComponent<RectTransform>();
            m_FollowRectTsf.localScale = tsf.localScale;

            // The target's world position is converted into the space of the enclosing canvas, so
            // this window needs a Canvas among its parents.
            Canvas canvas = GetComponentInParent<Canvas>();
            m_ParentRectTsf = canvas.GetComponent<RectTransform>();

        }
        /// <summary>
        /// The same flag adds or removes the ExpLvUp handler, so registering and unregistering stay
        /// symmetric.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.ExpLvUp, LvUp, addListener);
        }
        
        /// <summary>
        /// lv is not used. Any level-up finishes the guide step and closes the window.
        /// </summary>
        private void LvUp(int lv)
        {
            Global.gApp.gSystemMgr.gGuideMgr.GuidFinished((int)GuideStep.KillingWeak);
            TouchClose();
        }
        /// <summary>
        /// Runs after Update, so the target has already moved this frame when the window is placed
        /// over it.
        /// </summary>
        private void LateUpdate()
        {
            if (m_FollwNode != null)
            {
                m_FollowRectTsf.anchoredPosition = UiTools.WorldToRectPos(gameObject, m_FollwNode.position, m_ParentRectTsf);
            }
        }

        #region Collect By SingleUIInnerPrefabHelper
        /// <summary>
        /// Serializable so the inspector can assign the GameObject and RectTransform references.
        /// </summary>
        [System.Serializable]
        private class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }
        [System.Serializable]
        private class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Image image { get { return m_image; } }
        }
        #endregion

        #region Attach
        #endregion
    }
}
