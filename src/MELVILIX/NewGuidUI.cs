/*
 * Overlays a tutorial step on another panel, drawing a ring, pointing hand and tip bubble over one
 * target transform. StartGuide records the target and guide item; StartGuideImp waits 0.5 s and
 * checks the target is still live and active; TipOffset places the overlay on the screen half that
 * holds the target. In a strong guide (handleType 1) the masks and a click catcher are shown, and
 * the target is moved under the overlay's button node after its parent, position and scale are
 * saved. TouchClose calls ResetGuideTsf to restore it. Update and the click catcher end guides
 * through the guide manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using Color = UnityEngine.Color;
using Screen = UnityEngine.Screen;

namespace MELVILIX
{
    public class NewGuidUI : DYBaseUI
    {
        /// <summary>
        /// Init starts m_CurTime at this value, so a weak guide's first MatchTopUI check happens on
        /// its first Update.
        /// </summary>
        private float m_WeakCheckTime=1f;//每隔1秒弱检查UI是否处于打开状态
        /// <summary>
        /// Only decreases, and only on frames of a strong guide, so it limits the whole life of
        /// this instance rather than each guide.
        /// </summary>
        private float m_StrongCheckTime=20f;//超过20秒，直接触发结束引导;
        /// <summary>
        /// Each click on m_RayCastMask decrements it; the 13th click takes it from 1 to 0 and ends
        /// the guide.
        /// </summary>
        private int m_StrongClickCount = 13;//强制性引导可以点击13次，按照客户端习惯，点击次数应该从0开始，实际并非如此;

        /// <summary>
        /// Read by Update and the click handler. It stays null until StartGuide gets valid input,
        /// which keeps Update idle.
        /// </summary>
        public DYGuideItem GuideItem { get { return m_GuideItem; } }
        private DYGuideItem m_GuideItem;//当前引导节点
        private Transform m_GuideTransform;//具体什么效果，需要根据原节点的parent是否为克隆节点考虑，客户端存储赋值变换前的parent
        /// <summary>
        /// Saved only for strong guides, just before the target is reparented. ResetGuideTsf takes
        /// a non-null value here to mean the target was moved.
        /// </summary>
        private Transform m_OldParent;
        private Vector3 m_OldPos;
        private Vector3 m_OldScale;
        float m_CurTime = 0;
        /// <summary>
        /// The target's sibling index under its original parent, recorded for every guide.
        /// ResetGuideTsf restores it after reparenting back.
        /// </summary>
        int m_Index;

        #region 引导节点
        //引导节点
        [SerializeField] RectTransform_Container m_GuideNode1;
        //引导按钮
        [SerializeField] RectTransform_Button_Image_Container m_RayCastMask;
        /// <summary>
        /// The ring is placed on the target when it lies in the right half; m_LeftGuide does the
        /// same for the left half.
        /// </summary>
        [SerializeField] RectTransform_Container m_RightGuide;
        [SerializeField] RectTransform_Container m_RightAdaptNode;
        /// <summary>
        /// A strong guide reparents the target here, at zero local position, when it lies on the
        /// right.
        /// </summary>
        [SerializeField] RectTransform_Container m_RightBtnNode;
        [SerializeField] RectTransform_Container m_RightMask;
        [SerializeField] RectTransform_Container m_LeftGuide;
        [SerializeField] RectTransform_Container m_LeftAdaptNode;
        [SerializeField] RectTransform_Container m_LeftBtnNode;
        [SerializeField] RectTransform_Container m_LeftMask;

        //指引对话节点
        [SerializeField] RectTransform_Container m_GuideNode2;
        [SerializeField] Transform_Container m_RightDialogueNode;
        [SerializeField] RectTransform_Text_Container m_RightTip;
        [SerializeField] Transform_Container m_LeftDialogueNode;
        [SerializeField] RectTransform_Text_Container m_LeftTip;

        //手
        [SerializeField] RectTransform_Container m_HandNode;
        [SerializeField] RectTransform_Image_Container m_Righthand;
        [SerializeField] RectTransform_Image_Container m_Lefthand;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_CurTime = m_WeakCheckTime;
            base.ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // m_RayCastMask is active only in strong guides, so only their taps count toward
            // ending the guide.
            m_RayCastMask.button.onClick.AddListener(() =>
            {
                m_StrongClickCount--;
                if (m_StrongClickCount <= 0)
                {
                    Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(GuideItem.guidtype);
                }
            });
        }

        private void Update()
        {
            if (GuideItem == null)
            {
                return;
            }
            // In a weak guide, every m_WeakCheckTime seconds, the guide is ended if MatchTopUI no
            // longer matches it.
            if (GuideItem.handleType == 0)//弱制性引导
            {
                m_CurTime += Time.deltaTime;
                if (m_CurTime >= m_WeakCheckTime)
                {
                    m_CurTime = 0f;
                    if (!Global.gApp.gSystemMgr.gGuideMgr.MatchTopUI(GuideItem))//如果界面关闭，就直接移除
                    {
                        Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(GuideItem.guidtype);
                        return;
                    }
                }
            }
            else if (GuideItem.handleType == 1)
            {
                // In a strong guide, the guide is ended once the remaining time reaches zero, 20 s
                // after the first strong-guide frame.
                m_StrongCheckTime -= Time.deltaTime;
                if (m_StrongCheckTime <= 0f)
                {
                    //超时，触发强制引导结束
                    Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(GuideItem.guidtype);
                }
            }
        }

        //此方法用于其它界面的引导触发
        public void StartGuide(DYGuideItem guideItem, Transform guideTransform)
        {
            // A missing item or target closes the overlay at once, without the delayed setup.
            if (guideItem == null || guideTransform == null)
            {
                TouchClose();
                return;
            }
            // The index is taken before any reparenting, so ResetGuideTsf can put the target back
            // in the same slot.
            m_Index = guideTransform.GetSiblingIndex();
            m_GuideTransform = guideTransform;
            m_GuideItem = guideItem;
            // Paired with RemoveTouchMask after the delay in StartGuideImp.
            AddTouchMask();
            m_GuideNode1.gameObject.SetActive(false);
            m_GuideNode2.gameObject.SetActive(false);
            StartCoroutine(StartGuideImp());

        }

        IEnumerator StartGuideImp()
        {
            yield return new WaitForSeconds(0.5f);//UI层级排序，需要等待一段时间
            RemoveTouchMask();
            // The target may have been destroyed, detached or hidden during the wait. In any of
            // those cases the guide is ended instead of drawn.
            if (m_GuideTransform != null && m_GuideTransform.parent != null && m_GuideTransform.gameObject.activeInHierarchy)
            {
                //设置指引节点与Mask的大小位置
                m_GuideNode1.gameObject.SetActive(true);
                m_GuideNode2.gameObject.SetActive(true);
                // The click catcher and both masks appear only when handleType is 1.
                m_RayCastMask.gameObject.SetActive(m_GuideItem.handleType == 1);
                m_RightMask.gameObject.SetActive(m_GuideItem.handleType == 1);
                m_LeftMask.gameObject.SetActive(m_GuideItem.handleType == 1);
                // A desTips of zero or less hides both bubbles. Otherwise both get the same text,
                // and TipOffset hides the unused side.
                if (m_GuideItem.desTips > 0)
                {
                    m_RightTip.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(m_GuideItem.desTips);
                    m_LeftTip.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(m_GuideItem.desTips);
                }
                else
                {
                    m_RightDialogueNode.gameObject.SetActive(false);
                    m_LeftDialogueNode.gameObject.SetActive(false);
                }
                //手指放到保护节点
                if (m_GuideItem.handleType == 1)
                {
                    // This state is saved before TipOffset reparents the target, and only when it
                    // will be reparented.
                    m_OldParent = m_GuideTransform.parent;
                    m_OldPos = m_GuideTransform.localPosition;
                    m_OldScale = m_GuideTransform.localScale;
                }
                TipOffset();
            }
            else
            {
                Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(GuideItem.guidtype);
            }
        }

        void TipOffset()
        {
            // This position, read before CheckLaLayoutGroup rebuilds layouts, decides the side;
            // the ring below reads the target position again afterwards.
            Vector3 des = m_GuideTransform.position;
            Vector3 screenPos = Global.gApp.gUICameraCmpt.WorldToScreenPoint(des);
            CheckLaLayoutGroup();
            //tipsOffset
            if (screenPos.x > Screen.width / 2)
            {
                // Ring and hand appear only when hasFinger is positive; the bubble is laid out
                // either way.
                m_RightGuide.gameObject.SetActive(m_GuideItem.hasFinger > 0);
                m_Righthand.gameObject.SetActive(m_GuideItem.hasFinger > 0);
                // Only x and y come from the target; the ring keeps its own z.
                Vector3 guid = new Vector3(m_GuideTransform.position.x, m_GuideTransform.position.y, m_RightGuide.rectTransform.position.z);
                m_RightGuide.rectTransform.position = guid;

                m_HandNode.rectTransform.position = new Vector3(guid.x, guid.y, m_HandNode.rectTransform.position.z);
                if (m_GuideItem.handleType == 1)
                {
                    // With worldPositionStays false, the target keeps its local values through
                    // SetParent. It is then snapped to the button node's origin at its saved
                    // scale.
                    m_GuideTransform.SetParent(m_RightBtnNode.rectTransform.transform, false);
                    m_GuideTransform.localPosition = Vector3.zero;
                    m_GuideTransform.localScale = m_OldScale;//->m_OldScale
                }
                // In the upper half the bubble goes 2.15 world units below the ring, in the lower
                // half 2.15 above. On an 800-pixel-high screen, y = 500 is above 400, so the
                // bubble goes below.
                if (screenPos.y > (Screen.height / 2))
                {
                    m_RightDialogueNode.transform.position =
                        new Vector3(m_RightDialogueNode.transform.position.x, guid.y - 2.15f, m_RightDialogueNode.transform.position.z);
                }
                else
                {
                    m_RightDialogueNode.transform.position =
                        new Vector3(m_RightDialogueNode.transform.position.x, guid.y + 2.15f, m_RightDialogueNode.transform.position.z);
                }
                m_LeftDialogueNode.gameObject.SetActive(false);
            }
            else
            {
                m_LeftGuide.gameObject.SetActive(m_GuideItem.hasFinger > 0);
                m_Lefthand.gameObject.SetActive(m_GuideItem.hasFinger > 0);
                Vector3 guid = new Vector3(m_GuideTransform.position.x, m_GuideTransform.position.y, m_LeftGuide.rectTransform.position.z);
                m_LeftGuide.rectTransform.position = guid;

                m_HandNode.rectTransform.position = new Vector3(guid.x, guid.y, m_HandNode.rectTransform.position.z);
                if (m_GuideItem.handleType == 1)
                {
                    m_GuideTransform.SetParent(m_LeftBtnNode.rectTransform.transform, false);
                    m_GuideTransform.localPosition = Vector3.zero;
                    m_GuideTransform.localScale = m_OldScale;//->m_OldScale
                }
                if (screenPos.y > (Screen.height / 2))
                {
                    m_LeftDialogueNode.transform.position =
                        new Vector3(m_LeftDialogueNode.transform.position.x, guid.y - 2.15f, m_LeftDialogueNode.transform.position.z);
                }
                else
                {
                    // In the lower half the left bubble rises 1.9, not 2.15.
                    m_LeftDialogueNode.transform.position =
                        new Vector3(m_LeftDialogueNode.transform.position.x, guid.y + 1.9f, m_LeftDialogueNode.transform.position.z);
                }
                m_RightDialogueNode.gameObject.SetActive(false);
            }
        }

        //新手引导刚兼容时，就有bug，效果如下：复现方法：卡片升级引导
        //点击卡片，弹出界面，切换到第二个Tab时，出现引导，关闭界面时，引导节点回归之前位置，造成显示为空
        //正常的解决方法应该是：监听界面默认Tab加载后触发引导，实际不太好做，
        void CheckLaLayoutGroup()
        {
            // GetComponentsInParent also returns a LayoutGroup on the target itself. Each one
            // found is rebuilt immediately so the target's position is current when TipOffset
            // reads it again.
            LayoutGroup[] parents = m_GuideTransform.GetComponentsInParent<LayoutGroup>();
            foreach (LayoutGroup tparent in parents)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(tparent.rectTransform());
            }
        }

        public override void TouchClose()
        {
            // A strong guide's target is put back on its own panel before this overlay closes.
            if (m_GuideItem != null && m_GuideItem.handleType == 1)
            {
                ResetGuideTsf();
            }
            base.TouchClose();
        }

        /// <summary>
        /// Puts a moved target back. Without a saved parent, only a node held under this overlay is
        /// destroyed; a target still on its own panel (guide ended during the 0.5 s wait) is left.
        /// </summary>
        public void ResetGuideTsf()
        {
            if (m_GuideTransform != null)
            {
                if (m_OldParent != null)
                {
                    // The parent is restored first so SetSiblingIndex counts among the original
                    // siblings. With worldPositionStays false, the saved local position and scale
                    // apply in that parent's space.
                    m_GuideTransform.SetParent(m_OldParent, false);
                    m_GuideTransform.SetSiblingIndex(m_Index);
                    m_GuideTransform.localPosition = m_OldPos;
                    m_GuideTransform.localScale = m_OldScale;
                    // Cleared so that a second call leaves this target alone.
                    m_GuideTransform = null;
                }
                else if (m_GuideTransform.IsChildOf(transform))
                {
                    Destroy(m_GuideTransform.gameObject);//手动创建节点被销毁
                   
                }
            }
        }

        #endregion

        #region 属性引导节点
        /// <summary>
        /// Read-only accessors for the serialized overlay nodes.
        /// </summary>
        public RectTransform_Container GuideNode1 { get { return m_GuideNode1; } }
        public RectTransform_Button_Image_Container RayCastMask { get { return m_RayCastMask; } }
        public RectTransform_Container RightGuide { get { return m_RightGuide; } }
        public RectTransform_Container RightAdaptNode { get { return m_RightAdaptNode; } }
        public RectTransform_Container RightBtnNode { get { return m_RightBtnNode; } }
        public RectTransform_Container RightMask { get { return m_RightMask; } }
        public RectTransform_Container LeftGuide { get { return m_LeftGuide; } }
        public RectTransform_Container LeftAdaptNode { get { return m_LeftAdaptNode; } }
        public RectTransform_Container LeftBtnNode { get { return m_LeftBtnNode; } }
        public RectTransform_Container LeftMask { get { return m_LeftMask; } }
        public RectTransform_Container GuideNode2 { get { return m_GuideNode2; } }
        public Transform_Container RightDialogueNode { get { return m_RightDialogueNode; } }
        public RectTransform_Text_Container RightTip { get { return m_RightTip; } }
        public Transform_Container LeftDialogueNode { get { return m_LeftDialogueNode; } }
        public RectTransform_Text_Container LeftTip { get { return m_LeftTip; } }
        public RectTransform_Container HandNode { get { return m_HandNode; } }
        public RectTransform_Image_Container Righthand { get { return m_Righthand; } }
        public RectTransform_Image_Container Lefthand { get { return m_Lefthand; } }

        /// <summary>
        /// Serializable holders, filled in the inspector, that pair a GameObject with the
        /// components the overlay uses and expose them through read-only getters.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] Button m_button;
            [SerializeField] Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
            public Image image { get { return m_image; } }
        }

        /// <summary>
        /// The plainest holder, with just the object and its RectTransform.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }

        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Image image { get { return m_image; } }
        }

        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] Text m_text;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Text text { get { return m_text; } }
        }

        /// <summary>
        /// Holds a plain Transform; the dialogue nodes use it and are moved by world position.
        /// </summary>
        [System.Serializable]
        public class Transform_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] Transform m_transform;
            public GameObject gameObject { get { return m_GameObject; } }
            public Transform transform { get { return m_transform; } }
        }
        #endregion
    }
}
