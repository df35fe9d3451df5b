/*
 * Shows one reward item icon, creating the icon node under ItemNode on first use and reusing it
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class NMainUi_btn_rewardsBox_rewards : DYBaseResUI
    {
        private ItemIconNode m_ItemIcon;
        [SerializeField]
        private RectTransform_Image_Container ItemNode;
        /// <summary>
        /// Also activates this object and moves it last among its siblings on every call.
        /// </summary>
        public void OnInit(int id, double num)
        {
            if (m_ItemIcon == null)
            {
                m_ItemIcon = DYUIResCfg.GetItemIconNode(ItemNode.rectTransform);
            }
            m_ItemIcon.Init(id, num);
            this.gameObject.SetActive(true);
            this.transform.SetAsLastSibling();
        }
    }
}
