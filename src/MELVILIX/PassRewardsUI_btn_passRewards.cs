/*
 * Exposes the five serialized UI containers of a pass-rewards button through read-only getters:
 * four image containers and one text container. Unity's serializer fills the private fields from
 * prefab data. The class never assigns them, so each getter returns exactly what was linked in the
 * editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class PassRewardsUI_btn_passRewards : DYBaseResUI
    {

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_lightDT;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_img_received;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_img_duihao;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_txt_times;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_img_RP_item;





        public RectTransform_Image_Container lightDT
        {
            get
            {
                return m_lightDT;
            }
        }

        /// <summary>
        /// img_received and img_duihao are distinct containers, so each is reached through its own
        /// property.
        /// </summary>
        public RectTransform_Image_Container img_received
        {
            get
            {
                return m_img_received;
            }
        }

        public RectTransform_Image_Container img_duihao
        {
            get
            {
                return m_img_duihao;
            }
        }

        /// <summary>
        /// txt_times is the only text container here. The other four properties return image
        /// containers.
        /// </summary>
        public RectTransform_Text_Container txt_times
        {
            get
            {
                return m_txt_times;
            }
        }

        public RectTransform_Image_Container img_RP_item
        {
            get
            {
                return m_img_RP_item;
            }
        }
    }
}
