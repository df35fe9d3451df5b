/*
 * Reward tile behaviour: exposes its background image container, under which the popup builds the
 * item icon, and keeps the item config that the popup sorts and filters tiles by.
 */
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class CommonGetItemUI_AwardItem : DYBaseResUI
    {
        #region 暴露组件
        #pragma warning disable
        [SerializeField] private RectTransform_Image_Container m_BG;
        #pragma warning restore
        
        #pragma warning disable
        public RectTransform_Image_Container BG => m_BG;
        #pragma warning restore
        #endregion

        public DYItemItem itemCfg;

        public void InitUi(DYItemItem itemItem)
        {
            itemCfg = itemItem;
        }
    }
}
