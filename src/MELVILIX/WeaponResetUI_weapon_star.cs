/*
 * Exposes one serialized image container, highLight, through a read-only getter. This is the star
 * type pooled by the star container in WeaponResetUI_weapon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class WeaponResetUI_weapon_star : DYBaseResUI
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
