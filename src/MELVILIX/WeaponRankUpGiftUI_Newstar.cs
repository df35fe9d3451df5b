/*
 * Exposes one serialized image container, highLight, through a read-only getter. Unity
 * serialization sets the field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class WeaponRankUpGiftUI_Newstar : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Image_Container m_highLight;




        public RectTransform_Image_Container highLight
        {
            get
            {
                return m_highLight;
            }
        }
    }
}
