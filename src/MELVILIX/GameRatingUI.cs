/*
 * Rating prompt panel. Its close and cancel buttons simply close it, while the rate button calls
 * the game-score manager's PageScore and then closes. The listeners are attached once in
 * InitOnceInfo, after the base setup and a language refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
using UnityEngine.EventSystems;
namespace MELVILIX
{
    public class GameRatingUI : DYBaseUI
    {
        [SerializeField]
        private RectTransform_Button_Image_Container m_Close = default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container Close { get { return m_Close; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_cancle = default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container btn_cancle { get { return m_btn_cancle; } }
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_rate = default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container btn_rate { get { return m_btn_rate; } }
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            ChangeLanguage();
            m_Close.button.onClick.AddListener(TouchClose);
            m_btn_cancle.button.onClick.AddListener(TouchClose);
            // PageScore runs first, so the panel closes only after that call returns.
            m_btn_rate.button.onClick.AddListener(() => {
                Global.gApp.gSystemMgr.gGameScoreMgr.PageScore(); TouchClose();
            });
        }
        
        /// <summary>
        /// Nothing is pooled in this panel, so there is nothing to release.
        /// </summary>
        protected override void OnReleaseList()
        {
            
        }
        
    }
}
