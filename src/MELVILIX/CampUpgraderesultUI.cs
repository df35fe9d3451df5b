/*
 * Shows the result of a finished campsite building upgrade, comparing the previous level with the
 * current one. ShowUi expects the building to be at its new level already, so it shows Lv - 1 as
 * the old level and Lv as the new one. It then shows either an attack comparison or a citiao
 * comparison, depending on the level's atk value. Closing the window asks the scene's
 * CampsiteController, if Init found one, to play the new-building effect for the same tag.
 */
using MELVILIX.DataMgr;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class CampUpgraderesultUI : DYBaseUI
    {
        private MELVILIX.DataMgr.DYCampsiteMgr m_CampsiteMgr;
        private int m_BuildingTag;
        /// <summary>
        /// Found by object name in Init; stays null if there is no ControllerNode, and TouchClose
        /// then skips the effect.
        /// </summary>
        private CampsiteController m_CampsiteController;
        [SerializeField]
        private RectTransform_Image_Container m_mask;
        [SerializeField]
        private RectTransform_Text_Container m_title;

        [SerializeField]
        private RectTransform_Image_Container m_content;

        [SerializeField]
        private RectTransform_Text_Container m_txt_level_now;

        [SerializeField]
        private RectTransform_Text_Container m_txt_level_next;

        [SerializeField]
        private RectTransform_Image_Container m_contentbg;

        [SerializeField]
        private RectTransform_Container m_atkShowNode;

        [SerializeField]
        private RectTransform_Text_Container m_txt_atkOld;

        [SerializeField]
        private RectTransform_Text_Container m_txt_atkNew;

        [SerializeField]
        private RectTransform_Container m_bg_citiao;

        [SerializeField]
        private RectTransform_Container m_citiaoShowNode;

        [SerializeField]
        private RectTransform_Image_Container m_ImageCitiaoIconOld;

        [SerializeField]
        private RectTransform_Text_Container m_TxtCitiaoNameOld;

        [SerializeField]
        private RectTransform_Image_Container m_ImageCitiaoIconNew;

        [SerializeField]
        private RectTransform_Text_Container m_TxtCitiaoNameNew;

        [SerializeField]
        private RectTransform_Container m_citiaoTipsNode;

        [SerializeField]
        private RectTransform_Text_Container m_citiao_tips_old;

        [SerializeField]
        private RectTransform_Text_Container m_citiao_tips_new;

        [SerializeField]
        private RectTransform_Text_Container m_closetip;

        public RectTransform_Image_Container mask => this.m_mask;

        public RectTransform_Text_Container title => this.m_title;

        public RectTransform_Image_Container content => this.m_content;

        public RectTransform_Text_Container txt_level_now => this.m_txt_level_now;

        public RectTransform_Text_Container txt_level_next => this.m_txt_level_next;

        public RectTransform_Image_Container contentbg => this.m_contentbg;

        public RectTransform_Container atkShowNode => this.m_atkShowNode;

        public RectTransform_Text_Container txt_atkOld => this.m_txt_atkOld;

        public RectTransform_Text_Container txt_atkNew => this.m_txt_atkNew;

        public RectTransform_Container bg_citiao => this.m_bg_citiao;

        public RectTransform_Container citiaoShowNode => this.m_citiaoShowNode;

        public RectTransform_Image_Container ImageCitiaoIconOld => this.m_ImageCitiaoIconOld;

        public RectTransform_Text_Container TxtCitiaoNameOld => this.m_TxtCitiaoNameOld;

        public RectTransform_Image_Container ImageCitiaoIconNew => this.m_ImageCitiaoIconNew;

        public RectTransform_Text_Container TxtCitiaoNameNew => this.m_TxtCitiaoNameNew;

        public RectTransform_Container citiaoTipsNode => this.m_citiaoTipsNode;

        public RectTransform_Text_Container citiao_tips_old => this.m_citiao_tips_old;

        public RectTransform_Text_Container citiao_tips_new => this.m_citiao_tips_new;

        public RectTransform_Text_Container closetip => this.m_closetip;

        public override void Init(string name, WndUICfg info)
        {
            // GameObject.Find returns only active objects, so an inactive ControllerNode is not
            // found either.
            GameObject c = GameObject.Find("ControllerNode");
            if (c != null)
                m_CampsiteController = c.GetComponent<CampsiteController>();
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);

            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
        }

        public override void TouchClose()
        {
            base.TouchClose();

            // Runs after base.TouchClose; the effect gets the building re-read by tag, which is
            // null if the manager is null.
            if (m_CampsiteController != null)
                m_CampsiteController.ShowNewBuildEffect(m_CampsiteMgr?.GetBuildingDataByTag(m_BuildingTag));
        }

        public void ShowUi(int buildingTag)
        {
            m_BuildingTag = buildingTag;

            DYCampsiteBuilding dyCampsiteBuilding = m_CampsiteMgr.GetBuildingDataByTag(m_BuildingTag);

            DYCampsiteBuildingCfgItem curLvlCampsiteBuildingCfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, dyCampsiteBuilding.Lv);

            // Tip 3112 is a format string that receives the localized building name.
            title.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3112), Global.gApp.gGameData.GetTipsInCurLanguage(curLvlCampsiteBuildingCfgItem.name)));

            // The building has already levelled up, so at Lv 3 the window shows 2 going to 3.
            m_txt_level_now.SetText((dyCampsiteBuilding.Lv - 1));
            m_txt_level_next.SetText(dyCampsiteBuilding.Lv);
            // atk > 0 selects the attack panel and otherwise the citiao panel; the two opposite
            // conditions keep exactly one of them visible.
            m_atkShowNode.SetActive(curLvlCampsiteBuildingCfgItem.atk > 0);
            m_bg_citiao.SetActive(curLvlCampsiteBuildingCfgItem.atk <= 0);

            if (curLvlCampsiteBuildingCfgItem.atk > 0)
            {
                m_txt_atkOld.SetText(m_CampsiteMgr.GetBuildingAtkByTagLv(m_BuildingTag, (dyCampsiteBuilding.Lv - 1)));
                // The new attack is followed by this level's own atk bonus in green, for example
                // 120 followed by (+20).
                m_txt_atkNew.SetText(m_CampsiteMgr.GetBuildingAtkByTagLv(m_BuildingTag, (dyCampsiteBuilding.Lv)) + "<color=#00FF00>(+" + curLvlCampsiteBuildingCfgItem.atk + ")</color>");
            }
            else
            {
                // Only the first citiao entry of the level is shown.
                DYCitiaoItem curitem = Global.gApp.gGameData.CitiaoDataN.Get(curLvlCampsiteBuildingCfgItem.citiao[0]);
                m_ImageCitiaoIconOld.SetSprite(LoadSprite(curitem.citiaoIcon));
                m_TxtCitiaoNameOld.SetText(UiTools.Localize(curitem.citiaoTips));
                // The old and new sides share icon and name; they differ only in the id list given
                // to GetReplaceTips, which is empty here and holds the citiao's own id for the new
                // side.
                m_citiao_tips_old.text.text = DYDataReplaceUtils.GetReplaceTips(Global.gApp.gGameData.GetTipsInCurLanguage(curitem.citiaoDesc), new List<int>());

                m_ImageCitiaoIconNew.SetSprite(LoadSprite(curitem.citiaoIcon));
                m_TxtCitiaoNameNew.SetText(UiTools.Localize(curitem.citiaoTips));
                m_citiao_tips_new.text.text = DYDataReplaceUtils.GetReplaceTips(Global.gApp.gGameData.GetTipsInCurLanguage(curitem.citiaoDesc), new List<int>() { curitem.id });
            }
        }
    }
}
