/*
 * Exposes a single serialized image container, highLight, through a read-only getter filled by
 * Unity serialization.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class WeaponRankUPUI_Oldstar : DYBaseResUI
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
