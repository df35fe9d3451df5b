/*
 * Plays the "system unlocked" popup and then flies its icon to where the unlocked feature lives.
 * Init(item) sets the icon and schedules Show after 1.5 seconds; Show fills in the tip text and
 * sets m_IsFly, and only after that does a tap on the mask start StartFly. StartFly moves the icon
 * either to a named child of the main UI (mainId -1) or to a CommonUI menu slot. When the move
 * ends it resets the manager's current item, plays the unlock feedback, hides the content, fades
 * the mask and closes. Closing may also ask the main UI to run TryAddGuid.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class UnlockSystemUI : DYBaseUI
    {
        #region 元素声明
        [SerializeField]private RectTransform_Button_Image_Container m_img_mask;
        
        [SerializeField]private RectTransform_Container m_allNode;
        
        [SerializeField]private RectTransform_Text_Container m_txt_unlockTip;
        
        [SerializeField]private RectTransform_Image_Container m_img_icon;
        
        [SerializeField]private RectTransform_Image_Container m_img_unlock;

        #endregion 元素声明
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            // Both effects are placed under the icon and unlock images and get one more than this
            // window's order.
            UiTools.GetEffect(DYUIResCfg.GetUnlocSysEffectPath("texiao_icon"), m_img_icon.rectTransform, m_UiInfo.Order + 1);
            UiTools.GetEffect(DYUIResCfg.GetUnlocSysEffectPath("texiao_guangbao"), m_img_unlock.rectTransform, m_UiInfo.Order+1);

            ChangeLanguage();
        }
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // The mask button is the only trigger for the fly animation.
            m_img_mask.button.onClick.AddListener(StartFly);
        }

        /// <summary>
        /// Stays false until Show runs and is cleared as soon as StartFly begins, so taps during
        /// the 1.5 second delay, and repeated taps during the flight, are ignored.
        /// </summary>
        private bool m_IsFly;
        private DYUnlockSystemShowItem m_UnlockSystemShowItem;

        public void Init(DYUnlockSystemShowItem unSystemShowItem)
        {
            m_UnlockSystemShowItem = unSystemShowItem;
            m_img_icon.image.sprite = LoadSprite(m_UnlockSystemShowItem.icon);
            // Show runs 1.5 seconds after this call, through a DelayCallBack added to this object.
            gameObject.AddComponent<DelayCallBack>().SetAction(Show, 1.5f, true);
        }

        private void Show()
        {
        
            m_txt_unlockTip.gameObject.SetActive(true);
            // Tip 1064 is the format template, and the item's own tip text is inserted as its
            // argument.
            m_txt_unlockTip.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1064), Global.gApp.gGameData.GetTipsInCurLanguage(m_UnlockSystemShowItem.tips));
            m_img_icon.gameObject.SetActive(true);
            m_IsFly = true;

        }

        private void StartFly()
        {
            if (m_IsFly)
            {
                m_IsFly = false;
                var commonUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
                if (commonUI != null)
                {
                    DYBaseUI tmpBase = null;
                    Vector3 tagetPos = Vector3.zero;
                    Transform posTransform=null;
                    Transform effectTransform=null;
                    // Only used when mainId is not -1; it picks the CommonUI menu slot.
                    int menuEnum = 0;
               
                    // For mainId -1 the target is a child of the main UI found by the item's
                    // button path. If the main UI is not open or the path is not found, tagetPos
                    // stays Vector3.zero.
                    if (m_UnlockSystemShowItem.mainId == -1)
                    {
                        tmpBase = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.MainUI);
                        if (tmpBase != null)
                        {
                            posTransform = tmpBase.transform.Find(m_UnlockSystemShowItem.button);
                            effectTransform = tmpBase.transform.Find(m_UnlockSystemShowItem.effect);
                            if (posTransform != null)
                            {
                                tagetPos = posTransform.position;
                            }
                        
                        }
                    }
                    else
                    {
                        menuEnum = m_UnlockSystemShowItem.mainId;
                        tagetPos = commonUI.GetMenuItemPos(menuEnum);
                    }
                
                    // A one-second move with InBack easing. The callback captures commonUI,
                    // menuEnum and the two transforms found above.
                    m_img_icon.rectTransform.DOMove(tagetPos, 1f)
                        .SetEase(Ease.InBack)
                        .OnComplete(() =>
                        {
                            // The manager's current item is reset before any feedback or closing.
                            Global.gApp.gSystemMgr.gUnlockSystemShowMgr.ResetCurUnlockSystemShowItem();
                            if (m_UnlockSystemShowItem.mainId != -1)
                            {
                                commonUI.ShowOnlock(menuEnum);
                            }
                            else
                            {
                                // Both transforms must be found; the button also needs a
                                // DOTweenAnimation component to play.
                                if (posTransform != null && effectTransform != null)
                                {
                                    effectTransform.gameObject.SetActive(true);
                                    posTransform.GetComponent<DOTweenAnimation>().DOPlay();
                                }
                            }

                            m_allNode.gameObject.SetActive(false);
                            // The mask is set to DYColorUtil.Lucency and then fades to alpha 0
                            // over 0.5 seconds; the window closes only when the fade ends.
                            m_img_mask.image.color = DYColorUtil.Lucency;
                            m_img_mask.image.DOFade(0, 0.5f).OnComplete(() =>
                            {
                                TouchClose();
                            });
                        });
                }
                else
                {
                    // With no CommonUI open, the window closes at once, without any animation.
                    TouchClose();
                }
            }
        }

        public override void TouchClose()
        {
            base.TouchClose();
            // The base close runs first. TryAddGuid is called only when the manager's check
            // returns false and the main UI is open.
            if (!Global.gApp.gSystemMgr.gUnlockSystemShowMgr.CheckMainMenuUIShow())
            {
                var nMainUi = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.MainUI) as NMainUi;
                if (nMainUi != null)
                {
                    nMainUi.TryAddGuid();
                }
            }
        }
        #region 元素访问器

        public RectTransform_Button_Image_Container img_mask { get { return this.m_img_mask; } }

		public RectTransform_Container allNode { get { return this.m_allNode; } }

		public RectTransform_Text_Container txt_unlockTip { get { return this.m_txt_unlockTip; } }

		public RectTransform_Image_Container img_icon { get { return this.m_img_icon; } }

		public RectTransform_Image_Container img_unlock { get { return this.m_img_unlock; } }

		#endregion 元素访问器


        #region 元素类型声明
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;
            [SerializeField]private Button m_button;
            [SerializeField]private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Button button { get { return m_button; } }

            public Image image { get { return m_image; } }

        }
        
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

        }
        
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            [SerializeField]private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Image image { get { return m_image; } }

        }
        
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            [SerializeField]private Text m_text;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Text text { get { return m_text; } }

        }
        
        #endregion 元素类型声明
    }
}
