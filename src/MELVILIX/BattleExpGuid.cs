/*
 * Shows a one-off guide overlay in battle that highlights a point with a circular or rectangular
 * mask, a pointing hand and a tip bubble. A caller starts it with StartGuideByWorldPos, which
 * places the highlight from a world position, or with StartGuideByAnchoredPos, which sets anchors
 * and a UI position directly. Both set the tip text at once but wait one second before TipOffset
 * reveals the nodes and pauses the battle scene. Update closes the panel after 15 seconds, and the
 * close button works only after about 3 seconds. CloseUI resumes the scene and asks the pass info
 * to listen for experience gain.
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
    public class BattleExpGuid : DYBaseUI
    {
        /// <summary>
        /// Seconds accumulated by Update since the panel began updating. Init does not reset it.
        /// Both the 15 s auto-close and the 2.9 s gate in OnClose read it.
        /// </summary>
        float m_CurTime=0;
        #region passInfo.inBattleExpGuid==true
        //引导节点
        [SerializeField] RectTransform_Container m_GuideNode1;
        //引导按钮
        [SerializeField] RectTransform_Container m_RightGuide;
        [SerializeField] RectTransform_Container m_RightAdaptNode;
        [SerializeField] RectTransform_Container m_RightBtnNode;
        /// <summary>
        /// TipOffset shows only one of this and m_RightMaskRect, chosen by its circle flag, and
        /// scales both with the same tween.
        /// </summary>
        [SerializeField] RectTransform_Container m_RightMaskCircle;
        [SerializeField] RectTransform_Container m_RightMaskRect;
        /// <summary>
        /// Clicks go to OnClose rather than closing directly, so early clicks are ignored.
        /// </summary>
        [SerializeField] RectTransform_Button_Image_Container m_CloseBtn;

        //指引对话节点
        [SerializeField] RectTransform_Container m_GuideNode2;
        [SerializeField] Transform_Container m_RightDialogueNode;
        [SerializeField] RectTransform_Text_Container m_RightTip;
        [SerializeField] Transform_Container m_LeftDialogueNode;
        [SerializeField] RectTransform_Text_Container m_LeftTip;

        //手
        [SerializeField] RectTransform_Container m_HandNode;
        /// <summary>
        /// TipOffset switches on only the hand on the side of the screen where the highlight lands.
        /// </summary>
        [SerializeField] RectTransform_Image_Container m_Righthand;
        [SerializeField] RectTransform_Image_Container m_Lefthand;

        /// <summary>
        /// Only the close button is wired here; no guide content is set until one of the StartGuide
        /// calls.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            
            m_CloseBtn.SetOnClick(OnClose);

            base.ChangeLanguage();
        }

        private void Update()
        {
            m_CurTime += Time.deltaTime;
            // Once 15 s have passed, the panel closes itself even if the player never taps, and
            // CloseUI then resumes the battle.
            if(m_CurTime>15f)
            {
                TouchClose();
            }
        }

        void OnClose()
        {
            // Taps are ignored until just under 3 s have passed: a tap at 2.5 s does nothing,
            // while one at 3.0 s closes.
            if(m_CurTime>2.9f)
            TouchClose();
        }

        public void StartGuideByWorldPos(int tipsId, bool circle, Vector3 scale, Vector3 worldPos,float scaleTime = 1f)
        {
            // Both nodes stay hidden through the one-second delay, so nothing shows until
            // TipOffset has placed the overlay.
            m_GuideNode2.gameObject.SetActive(false);
            m_GuideNode1.gameObject.SetActive(false);

            // The same text goes into both bubbles because TipOffset chooses the side later.
            m_LeftTip.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
            m_RightTip.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
            StartCoroutine(DelayTipOffset(circle,scale, worldPos,scaleTime));
        }

        IEnumerator DelayTipOffset(bool circle, Vector3 scale, Vector3 worldPos,float scaleTime)
        {
            yield return new WaitForSeconds(1f);
            // The value UiTools.WorldToRectPos returns for m_GuideNode1 and worldPos becomes the
            // highlight's anchoredPosition.
            Vector3 newWorldPos = (Vector3)UiTools.WorldToRectPos(m_GuideNode1.gameObject, worldPos, null);
            m_RightGuide.rectTransform.anchoredPosition = newWorldPos;

            TipOffset(circle, scale, scaleTime);
        }

        public void StartGuideByAnchoredPos(int tipsId, bool circle, Vector3 scale, Vector3 uiWorldPos, Vector2 anchorMin, Vector2 anchorMax, float scaleTime = 1f)
        {
            m_GuideNode2.gameObject.SetActive(false);
            m_GuideNode1.gameObject.SetActive(false);

            m_LeftTip.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
            m_RightTip.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);

            // Anchors are set first and the position last, so the final world position is exactly
            // uiWorldPos whatever the anchors are.
            m_RightGuide.rectTransform.anchorMin = anchorMin;
            m_RightGuide.rectTransform.anchorMax = anchorMax;
            m_RightGuide.rectTransform.position = uiWorldPos;

            StartCoroutine(DelayTipOffset(circle, scale, scaleTime));
        }

        /// <summary>
        /// This overload takes no position because the caller has already placed the highlight, so
        /// only the one-second wait remains.
        /// </summary>
        IEnumerator DelayTipOffset(bool circle, Vector3 scale, float scaleTime)
        {
            yield return new WaitForSeconds(1f);

            TipOffset(circle, scale, scaleTime);
        }

        /// <summary>
        /// Pauses the battle scene, which CloseUI resumes, then picks the mask shape, tweens it to
        /// scale, and places the hand and one dialogue bubble relative to the highlight.
        /// </summary>
        void TipOffset(bool circle, Vector3 scale,float scaleTime)
        {
            Global.gApp.CurBattleScene.Pause();
            //设置指引节点与Mask的大小位置
            m_GuideNode2.gameObject.SetActive(true);
            m_GuideNode1.gameObject.SetActive(true);
            m_RightMaskCircle.gameObject.SetActive(circle);
            m_RightMaskRect.gameObject.SetActive(!circle);
            // Both masks are tweened linearly to the target scale over scaleTime, including the
            // hidden one.
            m_RightMaskCircle.gameObject.transform.DOScale(scale, scaleTime).SetEase(Ease.Linear);
            m_RightMaskRect.gameObject.transform.DOScale(scale, scaleTime).SetEase(Ease.Linear);
            //tipsOffset
            m_RightGuide.gameObject.SetActive(true);
            Vector3 des = m_RightGuide.rectTransform.position;
            // The UI-camera screen position picks the side. Screen.width / 2 is integer division,
            // so on a 1081-pixel-wide screen the split is at 540 and x = 541 goes right.
            Vector3 screenPos = Global.gApp.gUICameraCmpt.WorldToScreenPoint(des);
            m_HandNode.rectTransform.position = des;
            if (screenPos.x > Screen.width / 2)
            {
                m_Righthand.gameObject.SetActive(true);
                // The bubble is offset in world units from the highlight. In the upper half below
                // 70% of the height it goes 2.15 below, and at 70% or higher it goes 5.15 below.
                // On a 1000-pixel-high screen, y = 600 gives -2.15 and y = 800 gives -5.15.
                if (screenPos.y > (Screen.height / 2))
                {
                    if (screenPos.y < (Screen.height * 0.7f))
                    {
                        m_RightDialogueNode.transform.position =
                            new Vector3(m_RightDialogueNode.transform.position.x, des.y - 2.15f, m_RightDialogueNode.transform.position.z);
                    }
                    else
                    {
                        m_RightDialogueNode.transform.position =
                            new Vector3(m_RightDialogueNode.transform.position.x, des.y - 5.15f, m_RightDialogueNode.transform.position.z);
                    }
                }
                else
                {
                    m_RightDialogueNode.transform.position =
                        new Vector3(m_RightDialogueNode.transform.position.x, des.y + 2.15f, m_RightDialogueNode.transform.position.z);
                }
                // Only the bubble on the hand's side stays visible.
                m_LeftDialogueNode.gameObject.SetActive(false);
            }
            else
            {
                m_Lefthand.gameObject.SetActive(true);
                if (screenPos.y > (Screen.height / 2))
                {
                    if (screenPos.y < (Screen.height * 0.7f))
                    {
                        m_LeftDialogueNode.transform.position =
                            new Vector3(m_LeftDialogueNode.transform.position.x, des.y - 2.15f, m_LeftDialogueNode.transform.position.z);
                    }
                    else
                    {
                        m_LeftDialogueNode.transform.position =
                            new Vector3(m_LeftDialogueNode.transform.position.x, des.y - 5.15f, m_LeftDialogueNode.transform.position.z);
                    }
                }
                else
                {
                    // In the lower half the left bubble rises 1.9, not the 2.15 used on the right.
                    m_LeftDialogueNode.transform.position =
                        new Vector3(m_LeftDialogueNode.transform.position.x, des.y + 1.9f, m_LeftDialogueNode.transform.position.z);
                }
                m_RightDialogueNode.gameObject.SetActive(false);

            }
        }

        /// <summary>
        /// Runs after base.CloseUI. It hides the BattleUI hint effect if that panel is open,
        /// resumes the scene paused in TipOffset and calls TryListenGainExp on the pass info.
        /// </summary>
        protected override void CloseUI()
        {
            base.CloseUI();
            BattleUI battleUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
            if(battleUI!=null)
            {
                battleUI.texiao_tishi.gameObject.SetActive(false);
            }
            Global.gApp.CurBattleScene.Resume();
            Global.gApp.CurBattleScene.PassInfo.TryListenGainExp();
        }
            #endregion

        #region 属性
            /// <summary>
            /// Read-only accessors for the serialized nodes.
            /// </summary>
            public RectTransform_Container GuideNode1 { get { return m_GuideNode1; } }
        public RectTransform_Container RightGuide { get { return m_RightGuide; } }
        public RectTransform_Container RightAdaptNode { get { return m_RightAdaptNode; } }
        public RectTransform_Container RightBtnNode { get { return m_RightBtnNode; } }
        public RectTransform_Container RightMaskCircle { get { return m_RightMaskCircle; } }
        public RectTransform_Container RightMaskRect { get { return m_RightMaskRect; } }
        public RectTransform_Button_Image_Container CloseBtn { get { return m_CloseBtn; } }
        public RectTransform_Container GuideNode2 { get { return m_GuideNode2; } }
        public Transform_Container RightDialogueNode { get { return m_RightDialogueNode; } }
        public RectTransform_Text_Container RightTip { get { return m_RightTip; } }
        public Transform_Container LeftDialogueNode { get { return m_LeftDialogueNode; } }
        public RectTransform_Text_Container LeftTip { get { return m_LeftTip; } }
        public RectTransform_Container HandNode { get { return m_HandNode; } }
        public RectTransform_Image_Container Righthand { get { return m_Righthand; } }
        public RectTransform_Image_Container Lefthand { get { return m_Lefthand; } }
        #endregion

        /// <summary>
        /// This panel has nothing to release.
        /// </summary>
        protected override void OnReleaseList()
        {
        }
    }
}
