/*
 * Holds a five-slot star display as ten serialized image containers, with one star and one
 * background per slot, and hands them out through read-only properties. Unity's serializer fills
 * the private fields from prefab or scene data. Nothing in the class writes them, so callers get
 * exactly what was wired in the editor. There is no indexed access, so callers choose a slot by
 * property name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Derives from DYBaseResUI and adds only field accessors. Any lifecycle behaviour comes from
    /// the base class.
    /// </summary>
    public class ItemStar : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star1_bg;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star1;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star2_bg;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star2;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star3_bg;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star3;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star4_bg;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star4;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star5_bg;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_star5;







        /// <summary>
        /// Each slot's background and star are separate containers reached through separate
        /// properties: star1_bg pairs with star1, and so on up to star5_bg and star5.
        /// </summary>
        public RectTransform_Image_Container star1_bg
        {
            get
            {
                return m_star1_bg;
            }
        }

        public RectTransform_Image_Container star1
        {
            get
            {
                return m_star1;
            }
        }

        public RectTransform_Image_Container star2_bg
        {
            get
            {
                return m_star2_bg;
            }
        }

        public RectTransform_Image_Container star2
        {
            get
            {
                return m_star2;
            }
        }

        public RectTransform_Image_Container star3_bg
        {
            get
            {
                return m_star3_bg;
            }
        }

        public RectTransform_Image_Container star3
        {
            get
            {
                return m_star3;
            }
        }

        public RectTransform_Image_Container star4_bg
        {
            get
            {
                return m_star4_bg;
            }
        }

        public RectTransform_Image_Container star4
        {
            get
            {
                return m_star4;
            }
        }

        public RectTransform_Image_Container star5_bg
        {
            get
            {
                return m_star5_bg;
            }
        }

        /// <summary>
        /// star5 is the last slot. A sixth slot would need its own pair of serialized fields and
        /// properties.
        /// </summary>
        public RectTransform_Image_Container star5
        {
            get
            {
                return m_star5;
            }
        }
    }
}
