/*
 * Exposes one serialized image container, lineImage, through a read-only getter. Unity's
 * serializer fills the field from prefab data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class LuckTurntableUI_Line : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Image_Container m_lineImage;




        public RectTransform_Image_Container lineImage
        {
            get
            {
                return m_lineImage;
            }
        }
    }
}
