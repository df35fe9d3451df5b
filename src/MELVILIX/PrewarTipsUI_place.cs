/*
 * Exposes three serialized containers through read-only getters: two text containers, place and
 * txt_jump, and one button-and-image container, jump.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class PrewarTipsUI_place : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Text_Container m_place;

        // Element
        [SerializeField]
        private RectTransform_Button_Image_Container m_jump;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_txt_jump;




        public RectTransform_Text_Container place
        {
            get
            {
                return m_place;
            }
        }

        /// <summary>
        /// jump is the only container here that includes a Button. Its label is the separate
        /// txt_jump container, reached through its own property.
        /// </summary>
        public RectTransform_Button_Image_Container jump
        {
            get
            {
                return m_jump;
            }
        }

        public RectTransform_Text_Container txt_jump
        {
            get
            {
                return m_txt_jump;
            }
        }
    }
}
