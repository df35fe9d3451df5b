/*
 * Exposes eight serialized containers for one ranking row through read-only getters. Four are text
 * containers, for the rank number, player name, power and score. Four are image containers, for
 * the avatar and three separate tip images. Unity's serializer fills the private fields from
 * prefab data, and the class never writes them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Derives from DYBaseUI rather than DYBaseResUI and overrides that base class's OnReleaseList
    /// hook.
    /// </summary>
    public class TDRankSettlement_rank : DYBaseUI
    {
        // Element
        [SerializeField]
        private RectTransform_Text_Container m_txt_rankNum;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_img_avatar;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_playnameTxt;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_powerTxt;

        // Element
        [SerializeField]
        private RectTransform_Text_Container m_scoreTxt;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_upgradeTip;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_RelegationTip;

        // Element
        [SerializeField]
        private RectTransform_Image_Container m_downgradeTip;





        public RectTransform_Text_Container txt_rankNum
        {
            get
            {
                return m_txt_rankNum;
            }
        }

        public RectTransform_Image_Container img_avatar
        {
            get
            {
                return m_img_avatar;
            }
        }

        public RectTransform_Text_Container playnameTxt
        {
            get
            {
                return m_playnameTxt;
            }
        }

        public RectTransform_Text_Container powerTxt
        {
            get
            {
                return m_powerTxt;
            }
        }

        public RectTransform_Text_Container scoreTxt
        {
            get
            {
                return m_scoreTxt;
            }
        }

        /// <summary>
        /// upgradeTip, RelegationTip and downgradeTip are three separate image containers, so each
        /// tip is reached through its own property rather than one shared image.
        /// </summary>
        public RectTransform_Image_Container upgradeTip
        {
            get
            {
                return m_upgradeTip;
            }
        }

        public RectTransform_Image_Container RelegationTip
        {
            get
            {
                return m_RelegationTip;
            }
        }

        public RectTransform_Image_Container downgradeTip
        {
            get
            {
                return m_downgradeTip;
            }
        }

        /// <summary>
        /// Handles to release all Elements.
        /// </summary>
        protected override void OnReleaseList()
        {
        }
    }
}
