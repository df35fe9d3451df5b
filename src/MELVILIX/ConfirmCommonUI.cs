/*
 * Generic confirm/cancel popup. The framework Init wires the confirm button to OnConfirm, and
 * wires both the close button and the delay button to OnCancel. Callers then call the
 * four-argument Init to store the two callbacks and pick the tip text and confirm label. Each
 * handler closes the window first and then runs its stored callback, which may be null.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace MELVILIX
{
    public class ConfirmCommonUI : DYBaseUI
    {
        //回调中执行的事件
        private Action m_ConfirmAct;
        private Action m_CancelAct;
        #region UI脚本（自动生成相关代码再次运行会被覆盖掉，如有修改需要先把UI脚本内容删除）
        //关闭
        [SerializeField] private RectTransform_Button_Image_Container m_Close;
        //提示文本
        [SerializeField] private RectTransform_Text_Container m_confirmtxt;
        //延后购买
        [SerializeField] private RectTransform_Button_Image_Container m_DelayBtn;
        //确认按钮
        [SerializeField] private RectTransform_Button_Image_Container m_Confirm;
        //确认提示文本
        [SerializeField] private RectTransform_Text_Container m_ConText;
        public RectTransform_Button_Image_Container Close { get { return m_Close; } }

        public RectTransform_Text_Container confirmtxt { get { return m_confirmtxt; } }

        public RectTransform_Button_Image_Container DelayBtn { get { return m_DelayBtn; } }

        public RectTransform_Button_Image_Container Confirm { get { return m_Confirm; } }

        public RectTransform_Text_Container ConText { get { return m_ConText; } }

        #endregion

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            m_Confirm.button.onClick.AddListener(OnConfirm);
            m_Close.button.onClick.AddListener(OnCancel);
            m_DelayBtn.button.onClick.AddListener(OnCancel);

            ChangeLanguage();
        }

        /// <summary>
        /// Call after the window is opened; until then both callbacks are null and the buttons only
        /// close the window. tipsId is read through the game data's current-language tips, while
        /// the confirm label goes through UiTools.Localize.
        /// </summary>
        public void Init(Action confirmAct, Action cancelAct,int tipsId, int confirmTopsId=3091)
        {
            m_ConfirmAct = confirmAct;
            m_CancelAct = cancelAct;
            
            m_confirmtxt.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
            m_ConText.SetText(UiTools.Localize(confirmTopsId));
        }

        private void OnConfirm()
        {
            TouchClose();
            // Runs after TouchClose, so the callback sees this window already closing and can open
            // another popup.
            m_ConfirmAct?.Invoke();
        }

        private void OnCancel()
        {
            TouchClose();
            m_CancelAct?.Invoke();
        }
        
        /// <summary>
        /// No pooled list items to release.
        /// </summary>
        protected override void OnReleaseList()
        {
        }
    }
}
