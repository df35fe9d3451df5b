/*
 * Exposes four serialized containers through read-only getters: two image containers, one text
 * container, and one plain RectTransform_Container. Unity's serializer fills the fields from
 * prefab data, and the class never writes them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class ShopDrawTips_chipsPro : DYBaseResUI
    {
        // Element
        [SerializeField]
        private RectTransform_Image_Container m_chipIcon;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_proContent;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_txt_proNum;

        // Element
        [SerializeField]
        private RectTransform_Container m_texiao_bianyuanguang;






        public RectTransform_Image_Container chipIcon
        {
            get
            {
                return m_chipIcon;
            }
        }

        public RectTransform_Image_Container proContent
        {
            get
            {
                return m_proContent;
            }
        }

        public RectTransform_Text_Container txt_proNum
        {
            get
            {
                return m_txt_proNum;
            }
        }

        /// <summary>
        /// texiao_bianyuanguang uses RectTransform_Container rather than an image or text container
        /// type, unlike the other three fields.
        /// </summary>
        public RectTransform_Container texiao_bianyuanguang
        {
            get
            {
                return m_texiao_bianyuanguang;
            }
        }
    }
}
