/*
 * Shows a popup with a countdown for pool 21, rewritten every frame. Its main button jumps to
 * destination 10025 and its close button closes the popup. Both button handlers are wired once, in
 * InitOnceInfo.
 */
using UnityEngine;
using UnityEngine.Events;
namespace MELVILIX
{
    public class EquipUpPoolTipsUI : DYBaseUI
    {
        [SerializeField] RectTransform_Button_Image_Container m_Btn; public RectTransform_Button_Image_Container Btn{get{ return m_Btn;}}
        [SerializeField] RectTransform_Text_Container m_countdownTxt; public RectTransform_Text_Container countdownTxt{get{ return m_countdownTxt;}}
        [SerializeField] RectTransform_Button_Image_Container m_CloseBtn; public RectTransform_Button_Image_Container CloseBtn{get{ return m_CloseBtn;}}
        protected override void InitOnceInfo() {
            base.InitOnceInfo();
            ChangeLanguage();
            m_Btn.button.onClick.AddListener(OnClick);
            m_CloseBtn.SetOnClick(TouchClose);
        }
        
        private void OnClick()
        {
            Global.gApp.gSystemMgr.DirectTo(10025, false);
        }

        private void Update()
        {
            m_countdownTxt.SetText(Global.gApp.gSystemMgr.gDrawUpPoolMgr.GetDt(21));
        }

        /// <summary>
        /// This popup keeps no pooled list, so there is nothing to release.
        /// </summary>
        protected override void OnReleaseList() {}   
    }
}
