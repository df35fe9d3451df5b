/*
 * Exposes one serialized image container, arrow, through a read-only getter. The field is filled
 * only by Unity serialization.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class PrewarTipsUI_item : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Image_Container m_arrow;




        public RectTransform_Image_Container arrow
        {
            get
            {
                return m_arrow;
            }
        }
    }
}
