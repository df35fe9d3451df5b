/*
 * Shows the remaining build time of a campsite building under construction and lets the player pay
 * diamonds to finish it at once. ShowUi stores the building tag and closes the window if the
 * building or its level config is missing. It then fills the icon, level and name through
 * UpdateUiInfo and runs Update once so the countdown is filled before the first frame. After that,
 * Update re-reads the building each frame, refreshes the time, the diamond price and its color,
 * and slides a progress image, closing the window when the time has run out.
 */
using MELVILIX.DataMgr;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class CampUpgradeOver : DYBaseUI
    {
        private DYCampsiteMgr m_CampsiteMgr;
        private DYCampsiteBuilding m_BuildingDto;
        /// <summary>
        /// Tag of the building shown; set only by ShowUi and used by Update on every refresh to
        /// look the building up again.
        /// </summary>
        private int m_BuildingTag;
        /// <summary>
        /// Resting x of the progress image, read in Init before base.Init and before any Update
        /// moves it; it marks the full bar, and Update offsets left from it by up to the background
        /// width.
        /// </summary>
        private float m_BeginX;

        [SerializeField]
        private RectTransform_Text_Container m_txt_level_now;

        [SerializeField]
        private RectTransform_Text_Container m_titletxtname;

        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;

        [SerializeField]
        private RectTransform_Image_Container m_img_building_icon;

        [SerializeField]
        private RectTransform_Image_Container m_img_bonus_BG;

        [SerializeField]
        private RectTransform_Image_Container m_img_bonus_pro;

        [SerializeField]
        private RectTransform_Container m_timeNode;

        [SerializeField]
        private RectTransform_Text_Container m_txt_timeTitle;

        [SerializeField]
        private RectTransform_Image_Container m_img_itemIcon;

        [SerializeField]
        private RectTransform_Text_Container m_txt_residueTime;

        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnUpgrade;
        [SerializeField]
        private RectTransform_Text_Container m_OverPrice;

        public RectTransform_Text_Container txt_level_now => this.m_txt_level_now;

        public RectTransform_Text_Container titletxtname => this.m_titletxtname;

        public RectTransform_Button_Image_Container Close => this.m_Close;

        public RectTransform_Image_Container img_building_icon => this.m_img_building_icon;

        public RectTransform_Image_Container img_bonus_BG => this.m_img_bonus_BG;

        public RectTransform_Image_Container img_bonus_pro => this.m_img_bonus_pro;

        public RectTransform_Container timeNode => this.m_timeNode;

        public RectTransform_Text_Container txt_timeTitle => this.m_txt_timeTitle;

        public RectTransform_Image_Container img_itemIcon => this.m_img_itemIcon;

        public RectTransform_Text_Container txt_residueTime => this.m_txt_residueTime;

        public RectTransform_Button_Image_Container BtnUpgrade => this.m_BtnUpgrade;
        public RectTransform_Text_Container OverPrice => this.m_OverPrice;

        public override void Init(string name, WndUICfg info)
        {
            m_BeginX = m_img_bonus_pro.rectTransform.localPosition.x;
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);

            ChangeLanguage();
            // Registers step 5 of the camp guide on the upgrade button; OnRelease removes the same
            // step, so the two numbers must stay in sync.
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.CampGuid, m_BtnUpgrade.rectTransform, 5);
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();

            m_Close.SetOnClick(TouchClose);
            m_BtnUpgrade.SetOnClick(OnBtnUpgrade);
        }

        public override void Release()
        {
            base.Release();
        }

        /// <summary>
        /// Unity calls this each frame while the window is active, and ShowUi calls it once
        /// directly; it does nothing unless the building exists, has a level config and is still in
        /// the Building state.
        /// </summary>
        void Update()
        {
            m_BuildingDto = m_CampsiteMgr.GetBuildingDataByTag(m_BuildingTag);
            DYCampsiteBuildingCfgItem campsiteBuildingCfgItem = m_BuildingDto != null ? m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv) : null;

            if (m_BuildingDto != null && campsiteBuildingCfgItem != null && m_BuildingDto.State == CampsiteBuildingState.Building)
            {
                double nowTime = DateTimeUtil.GetMills(DateTime.Now);
                // Build duration in milliseconds: buildTimes is scaled by
                // DateTimeUtil.m_Minute_Mills, so StartTime must be a millisecond timestamp on the
                // same clock as DateTimeUtil.GetMills(DateTime.Now).
                double needTime = campsiteBuildingCfgItem.buildTimes * DateTimeUtil.m_Minute_Mills;
                double endTime = m_BuildingDto.StartTime + needTime;
                double overTime = endTime - nowTime;

                if (nowTime < endTime)
                {
                    int xfdim = m_CampsiteMgr.GetBuildingSpeedUpDiamond(m_BuildingTag);//完成需要的钻石
                    // A price of zero or less shows the localized tip 1107 instead of a number.
                    if (xfdim > 0)
                    {
                        OverPrice.SetText(UiTools.FormateMoney(xfdim));
                    }
                    else
                    {
                        OverPrice.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(1107));
                    }
                    txt_residueTime.SetText(Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(overTime));
                    double dmcount = Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.Diamond);
                    // Red when the diamonds owned are fewer than xfdim; an equal count is enough.
                    OverPrice.SetTextColor(dmcount >= xfdim ? DYColorUtil.Common : DYColorUtil.RedColor);
                    // x = m_BeginX + W*(1 - overTime/needTime) - W, which is m_BeginX -
                    // W*overTime/needTime: with W = 200 and a quarter of the time left, the image
                    // sits 50 units left of its rest position, reaching m_BeginX as the time runs
                    // out.
                    img_bonus_pro.rectTransform.localPosition = new Vector3(m_BeginX + (float)(m_img_bonus_BG.rectTransform.rect.width * (1 - overTime / needTime)) - img_bonus_BG.rectTransform.rect.width,
                        img_bonus_pro.rectTransform.localPosition.y, img_bonus_pro.rectTransform.localPosition.z);
                }
                else
                {
                    OverPrice.SetText(0);
                    OverPrice.SetTextColor(DYColorUtil.Common);
                    txt_residueTime.SetText(Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(0));
                    img_bonus_pro.rectTransform.localPosition = new Vector3(m_BeginX, img_bonus_pro.rectTransform.localPosition.y, img_bonus_pro.rectTransform.localPosition.z);

                    this.TouchClose();
                }

                // Rebuilds the layout under timeNode now, so a change in the time text width is
                // laid out in the same frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(timeNode.rectTransform);
            }
        }

        public void ShowUi(int buildingTag)
        {
            m_BuildingTag = buildingTag;
            m_BuildingDto = m_CampsiteMgr.GetBuildingDataByTag(m_BuildingTag);
            DYCampsiteBuildingCfgItem campsiteBuildingCfgItem = m_BuildingDto != null ? m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv) : null;
            if (m_BuildingDto == null || campsiteBuildingCfgItem == null)
            {
                this.TouchClose();
                return;
            }
            UpdateUiInfo();
            // Runs the refresh right away so time, price and bar are set before the first frame.
            Update();
        }

        private void UpdateUiInfo()
        {
            DYCampsiteBuildingCfgItem curLvlCampsiteBuildingCfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv);
            // The next level's config is required too; if either level has no entry the window
            // closes without filling anything.
            DYCampsiteBuildingCfgItem nextLvlCampsiteBuildingCfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv + 1);
            if (curLvlCampsiteBuildingCfgItem == null || nextLvlCampsiteBuildingCfgItem == null)
            {
                this.TouchClose();
                return;
            }
            img_building_icon.SetSprite(this.LoadSprite(DYUIResCfg.GetCampsiteIcon(curLvlCampsiteBuildingCfgItem.buildIcon), false));
            this.txt_level_now.SetText(m_BuildingDto.Lv);
            this.titletxtname.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(curLvlCampsiteBuildingCfgItem.name));
        }


        void OnBtnUpgrade()
        {
            // Result 0 closes the window and -1 opens the buy-diamonds prompt with no follow-up
            // action; any other value leaves the window open with no feedback here.
            int result = m_CampsiteMgr.BuildingSpeedUp(m_BuildingTag);
            if (result == 0)
            {
                this.TouchClose();
            }
            else if (result == -1)
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI) as BuyDiamondsTipsUI).SetAction(null);
            }
        }

        protected override void OnRelease()
        {
            base.OnRelease();
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.CampGuid, 5);
        }
    }
}
