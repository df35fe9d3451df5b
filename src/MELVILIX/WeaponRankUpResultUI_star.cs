/*
 * Exposes two serialized containers through read-only getters: an image container, highLight, and
 * a plain RectTransform_Container, texiao_shengxing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class WeaponRankUpResultUI_star : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Image_Container m_highLight;

        // Element
        [SerializeField]
        private RectTransform_Container m_texiao_shengxing;




        public RectTransform_Image_Container highLight
        {
            get
            {
                return m_highLight;
            }
        }

        public RectTransform_Container texiao_shengxing
        {
            get
            {
                return m_texiao_shengxing;
            }
        }
    }
}
