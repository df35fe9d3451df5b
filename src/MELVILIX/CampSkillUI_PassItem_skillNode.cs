/*
 * Shows one talent as a button inside a level row. OnInit binds it to the manager, its row, the
 * main screen and one talent config, and fills in the name and icon. OnUpdate greys the button
 * until the talent is unlocked and shows a red dot when the manager reports it can be unlocked. A
 * click opens the main screen's tips for this talent.
 */
using LitJson;
using UnityEngine;

namespace MELVILIX
{
    public class CampSkillUI_PassItem_skillNode : DYBaseResUI
    {
        /// <summary>
        /// 营地管理器
        /// </summary>
        private DataMgr.DYCampsiteMgr m_CampsiteMgr;
        
        /// <summary>
        /// 天赋主界面
        /// </summary>
        private CampSkillUI m_CampSkillUI;

        private DYCampsiteTalentCfgItem m_CampsiteTalentCfgItem;
        /// <summary>
        /// The row that owns this node, passed back to the main screen on click for its scroll
        /// check.
        /// </summary>
        private CampSkillUI_PassItem m_CampSkillUIItem;
        
        /// <summary>
        /// img_skillBG
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_img_skillBG;
        /// <summary>
        /// img_skillIcon
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_skillIcon;
        /// <summary>
        /// txt_skillName
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_skillName;
        
        [SerializeField]
        private RectTransform_Image_Container m_red;
        
        public void OnInit(DataMgr.DYCampsiteMgr campsiteMgr, CampSkillUI_PassItem campSkillUIItem, CampSkillUI campSkillUI, DYCampsiteTalentCfgItem campsiteTalentCfgItem)
        {
            m_CampSkillUIItem = campSkillUIItem;
            m_CampsiteMgr = campsiteMgr;
            m_CampSkillUI = campSkillUI;
            m_CampsiteTalentCfgItem = campsiteTalentCfgItem;

            m_txt_skillName.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(m_CampsiteTalentCfgItem.name));
            // The icon sprite is loaded through the main screen's LoadSprite.
            m_img_skillIcon.SetSprite(campSkillUI.LoadSprite(m_CampsiteTalentCfgItem.icon), false);

            this.gameObject.SetActive(true);
            this.transform.SetAsLastSibling();
            // Removing all listeners first leaves only this handler on the button, even if the
            // instance was set up before.
            m_img_skillBG.button.onClick.RemoveAllListeners();
            m_img_skillBG.SetOnClick(OnBtnTalentLevelU);
        }
        
        public void OnUpdate()
        {
            // Not unlocked means the manager returns no talent for this id; the background and the
            // icon are both greyed then.
            m_img_skillBG.image.SetGray(m_CampsiteMgr.GetCampsiteTalentById(m_CampsiteTalentCfgItem.id) == null);
            m_img_skillIcon.image.SetGray(m_CampsiteMgr.GetCampsiteTalentById(m_CampsiteTalentCfgItem.id) == null);
            m_red.SetActive(m_CampsiteMgr.CanUnLockTalent(m_CampsiteTalentCfgItem.id));
        }
        
        private void OnBtnTalentLevelU()
        {
            // Passes its own transform so the tips are placed at this node and the unlock effect
            // is attached to it.
            m_CampSkillUI.OpenTalentLevelUpUi(m_CampSkillUIItem, this.transform, m_CampsiteTalentCfgItem);
        }
        
        /// <summary>
        /// img_skillBG
        /// </summary>
        public RectTransform_Button_Image_Container img_skillBG
        {
            get { return m_img_skillBG; }
        }
        /// <summary>
        /// img_skillIcon
        /// </summary>
        public RectTransform_Image_Container img_skillIcon
        {
            get { return m_img_skillIcon; }
        }
        /// <summary>
        /// txt_skillName
        /// </summary>
        public RectTransform_Text_Container txt_skillName
        {
            get { return m_txt_skillName; }
        }
        
        public RectTransform_Image_Container red
        {
            get { return m_red; }
        }
    }
}
