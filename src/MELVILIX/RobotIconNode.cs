/*
 * Exposes three serialized containers through read-only getters: one text container, txt_level,
 * and two image containers. Unity serialization fills all three fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class RobotIconNode : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Text_Container m_txt_level;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_corner_iconbg;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_corner_icon;





        public RectTransform_Text_Container txt_level
        {
            get
            {
                return m_txt_level;
            }
        }

        /// <summary>
        /// corner_iconbg and corner_icon are separate image containers, so the corner background
        /// and the icon are reached independently.
        /// </summary>
        public RectTransform_Image_Container corner_iconbg
        {
            get
            {
                return m_corner_iconbg;
            }
        }

        public RectTransform_Image_Container corner_icon
        {
            get
            {
                return m_corner_icon;
            }
        }
    }
}
