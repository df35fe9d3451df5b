/*
 * Exposes four serialized containers through read-only getters: two image containers, perkIcon and
 * img_duanMask, and two text containers, duanTitle and perkDesc. Unity serialization fills the
 * fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Derives directly from MonoBehaviour rather than from DYBaseResUI, so it inherits none of
    /// that base class's members.
    /// </summary>
    public class TDBattleSettlement_perks : MonoBehaviour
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
        private RectTransform_Text_Container m_perkDesc;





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

        public RectTransform_Text_Container perkDesc
        {
            get
            {
                return m_perkDesc;
            }
        }
    }
}
