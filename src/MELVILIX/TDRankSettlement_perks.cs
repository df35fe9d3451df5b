/*
 * Exposes six serialized containers through read-only getters: two image containers, two text
 * containers, and two plain RectTransform_Container fields, texiao_guangyun1 and texiao_saoguang2.
 * Unity's serializer fills the fields from prefab data, and nothing in the class assigns them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Derives from MonoBehaviour directly, unlike the DYBaseResUI item classes.
    /// </summary>
    public class TDRankSettlement_perks : MonoBehaviour
    {
        // Element
        [SerializeField]
        private RectTransform_Image_Container m_perkIcon;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_duanTitle;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_img_duanMask;

        // Element
        [SerializeField]
        private RectTransform_Container m_texiao_guangyun1;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_perkDesc;

        // Element
        [SerializeField]
        private RectTransform_Container m_texiao_saoguang2;





        public RectTransform_Image_Container perkIcon
        {
            get
            {
                return m_perkIcon;
            }
        }

        public RectTransform_Text_Container duanTitle
        {
            get
            {
                return m_duanTitle;
            }
        }

        public RectTransform_Image_Container img_duanMask
        {
            get
            {
                return m_img_duanMask;
            }
        }

        /// <summary>
        /// texiao_guangyun1 and texiao_saoguang2 are the only RectTransform_Container properties
        /// here. The others are image or text containers.
        /// </summary>
        public RectTransform_Container texiao_guangyun1
        {
            get
            {
                return m_texiao_guangyun1;
            }
        }

        public RectTransform_Text_Container perkDesc
        {
            get
            {
                return m_perkDesc;
            }
        }

        public RectTransform_Container texiao_saoguang2
        {
            get
            {
                return m_texiao_saoguang2;
            }
        }
    }
}
