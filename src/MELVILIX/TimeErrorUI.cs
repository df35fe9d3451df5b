/*
 * Shows a time-error message whose text comes from a tips id, and runs a callback once the user
 * confirms. The framework Init binds the confirm button. The second Init overload supplies the
 * callback and the text and is meant to be called afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class TimeErrorUI : DYBaseUI
    {
        private Action m_ConfirmAct;
        [SerializeField] private RectTransform_Text_Container m_confirmtxt;
        [SerializeField] private RectTransform_Button_Image_Container m_Confirm;   //确认按钮容器
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_Confirm.button.onClick.AddListener(OnConfirm);
            base.ChangeLanguage();
        }

        public void Init(Action confirmAct, int tipsId)
        {
            m_ConfirmAct = confirmAct;
            // The label text is replaced with the tip for tipsId in the current language.
            m_confirmtxt.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(tipsId);
        }

        //点击确认按钮
        private void OnConfirm()
        {
            TouchClose();
            // The null-conditional call makes the callback optional; confirming with none set just
            // closes the dialog.
            m_ConfirmAct?.Invoke();
        }

        //点击取消按钮
        private void OnCancel()
        {
            TouchClose();
            m_ConfirmAct?.Invoke();
        }

        public RectTransform_Text_Container confirmtxt
        {
            get
            {
                return m_confirmtxt;
            }
        }
        public RectTransform_Button_Image_Container Confirm
        {
            get
            {
                return m_Confirm;
            }
        }

        protected override void OnReleaseList()
        {

        }
    }
}
