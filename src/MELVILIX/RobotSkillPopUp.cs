/*
 * Popup for one skill entry. ShowCiTiao copies the formatted name, the description and the icon
 * sprite from a CiTiaoInfo into the three bound widgets. It can be called again to show another
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{ 
    public class RobotSkillPopUp : DYBaseUI
    {
        [SerializeField]
        private RectTransform_Image_Container m_skillicon;
        
        [SerializeField]
        private RectTransform_Text_Container m_skillName;
        
        [SerializeField]
        private RectTransform_Text_Container m_skillDec;
        
        public void ShowCiTiao(CiTiaoInfo ciTiaoInfo)
        {
            m_skillName.SetText(ciTiaoInfo.GetNameFormat());
            m_skillDec.SetText(ciTiaoInfo.GetDesc());
            // The sprite is loaded through LoadSprite using the name that GetIcon returns.
            m_skillicon.SetSprite(LoadSprite(ciTiaoInfo.GetIcon()));
        }

        #region Collect By SingleUIInnerPrefabHelper

        #region Collect Value
        public RectTransform_Image_Container skillicon { get { return m_skillicon; } }
        public RectTransform_Text_Container skillName { get { return m_skillName; } }
        public RectTransform_Text_Container skillDec { get { return m_skillDec; } }
        #endregion

        #endregion


        protected override void OnReleaseList()
        {
        }
    }
}
