/*
 * Exposes a single serialized image container, highLight, through a read-only getter. The field is
 * set only by Unity serialization.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class LvLinkWeaponUI_Newstar : DYBaseResUI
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
