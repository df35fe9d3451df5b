/*
 * Holds the screen widget for one camp building: its name and level label, upgrade button, build
 * progress bar and countdown, and buttons that open the upgrade, finish and info windows. The
 * constructor looks up the building's data by tag and its child objects by path, then places the
 * widget over its world anchor. UpdateBuildUi redraws from the data and arms the countdown only
 * for the building currently being levelled up. UpdateBuildTimeUi then advances that countdown on
 * each frame until the build time ends or the state returns to Normal.
 */
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class CampsiteBuildingUI
    {
        private int m_Tag;
        private int m_NameTipsId;
        private RectTransform m_BuildingRtf;
        private GameObject m_BuildWorldUiNode;

        private GameObject m_ProNode;
        private GameObject m_BtnUpgrade;
        private DYCampsiteMgr m_CampsiteMgr;
        /// <summary>
        /// Looked up once in the constructor. UpdateBuildUi later compares this same object with
        /// the manager's current level-up building.
        /// </summary>
        private DYCampsiteBuilding m_BuildingDto;

        private GameObject m_NameNode;
        private Text m_BuildingName;
        private Text m_TxtLvNum;

        private Image m_BuildPro;
        private Text m_TxtLeftTime;
        private Button m_BtnFinish;
        private Button m_BtnUpgradeh;
        private Button m_BtnDes;

        /// <summary>
        /// Countdown gate, set true only by UpdateBuildUi for the current level-up building and
        /// cleared when the state is Normal or the end time has passed. It stays false when the
        /// building has no data, so UpdateBuildTimeUi returns before touching any unset reference.
        /// </summary>
        private bool m_IsUpdate;

        private CampsiteController m_CampsiteController;

        public CampsiteBuildingUI(int tag, int nameTipId, RectTransform buildingRtf, GameObject buildWorldUiNode)
        {
            GameObject campsiteUI = GameObject.Find("ControllerNode");
            m_CampsiteController = campsiteUI ? campsiteUI.GetComponent<CampsiteController>() : null;
            m_Tag = tag;
            m_NameTipsId = nameTipId;
            m_BuildingRtf = buildingRtf;
            m_BuildWorldUiNode = buildWorldUiNode;
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            m_BuildingDto = m_CampsiteMgr.GetBuildingDataByTag(tag);

            // Without data the widget is hidden and no child references or listeners are set up,
            // so UpdateBuildUi returns at once.
            if (m_BuildingDto == null)
            {
                m_BuildingRtf.gameObject.SetActive(false);
                return;
            }
            
            m_IsUpdate = false;
            
            // The child paths must match the prefab layout. The text, image and button components
            // found below are null-checked before use.
            m_ProNode = buildingRtf.Find("proNode").gameObject;
            m_BtnUpgrade = buildingRtf.Find("btn_upgrade").gameObject;
            m_NameNode = buildingRtf.Find("nameNode").gameObject;
            m_BuildingName = buildingRtf.Find("nameNode/img_nameBG/txt_buildingName").gameObject?.GetComponent<Text>();
            m_TxtLvNum = buildingRtf.Find("nameNode/img_nameBG/txt_buildingName/img_lvbg/txt_lvNum").gameObject?.GetComponent<Text>();
            m_BuildPro = buildingRtf.Find("proNode/img_proBG/img_pro").gameObject?.GetComponent<Image>();
            m_TxtLeftTime = buildingRtf.Find("proNode/img_proBG/txt_lefttime").gameObject?.GetComponent<Text>();
            m_BtnFinish = buildingRtf.Find("proNode/btn_finish").gameObject?.GetComponent<Button>();
            m_BtnUpgradeh = buildingRtf.Find("btn_upgrade").gameObject?.GetComponent<Button>();
            m_BtnDes = buildingRtf.Find("btn_des").gameObject?.GetComponent<Button>();
            
            // Listeners are cleared first because a new instance is built over the same scene
            // buttons each time CampsiteUI runs Init. Without this, one click would fire a handler
            // for every earlier instance.
            m_BtnFinish?.onClick?.RemoveAllListeners();
            m_BtnUpgradeh?.onClick?.RemoveAllListeners();
            m_BtnDes?.onClick?.RemoveAllListeners();

            m_BtnFinish?.AddOnClick(OnBtnFinish);
            m_BtnUpgradeh?.AddOnClick(OnBtnUpgradeh);
            m_BtnDes?.AddOnClick(OnBtnDes);

            UpdateBuildingRtf();
        }

        /// <summary>
        /// Converts the world anchor's position into an anchored position in this widget's UI
        /// space, so the widget follows the building in the world.
        /// </summary>
        public void UpdateBuildingRtf()
        {
            if (m_BuildingRtf != null)
            {
                m_BuildingRtf.anchoredPosition = UiTools.WorldToRectPos(m_BuildingRtf.gameObject, m_BuildWorldUiNode.transform.position);
            }
        }

        public void UpdateBuildUi()
        {
            if (m_BuildingDto == null)
            {
                return;
            }
            if (m_BuildingName != null)
            {
                m_BuildingName.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(m_NameTipsId));
            }
            if (m_TxtLvNum != null)
            {
                m_TxtLvNum.SetText(m_BuildingDto.Lv);
            }
            // The name plate stays hidden until the building reaches level 1.
            m_NameNode?.gameObject.SetActive(m_BuildingDto.Lv > 0);
            // For a building flagged as new, the manager handles the flag and the upgrade result
            // window opens for its tag.
            if (m_BuildingDto.IsNew == 1)
            {
                m_CampsiteMgr.UpdateBuildingNewState(m_BuildingDto.Tag);
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampUpgraderesultUI) as CampUpgraderesultUI;
                ui.ShowUi(m_Tag);
            }

            // Any building other than the current level-up one shows neither the progress node nor
            // the upgrade button.
            if (m_CampsiteMgr.GetCurLvlUpBuildingDto() != m_BuildingDto)
            {
                m_ProNode.gameObject.SetActive(false);
                m_BtnUpgrade.gameObject.SetActive(false);
                return;
            }
            
            m_IsUpdate = true;
            // The Building state shows the progress node and the Normal state shows the upgrade
            // button. The countdown is then drawn at once.
            m_ProNode.gameObject.SetActive(m_BuildingDto.State == CampsiteBuildingState.Building);
            m_BtnUpgrade.gameObject.SetActive(m_BuildingDto.State == CampsiteBuildingState.Normal);
            UpdateBuildTimeUi();
        }

        public void UpdateBuildTimeUi()
        {
            if (!m_IsUpdate)
            {
                return;
            }
            
            // Back in the Normal state, the timer stops and the upgrade button returns.
            if (m_BuildingDto.State == CampsiteBuildingState.Normal)
            {
                m_IsUpdate = false;
                m_ProNode.gameObject.SetActive(false);
                m_BtnUpgrade.gameObject.SetActive(true);
                return;
            }

            // The end time is StartTime plus buildTimes minutes, all in milliseconds.
            var cfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem();
            double nowMills = DateTimeUtil.GetMills(System.DateTime.Now);
            double sumTime = cfgItem.buildTimes * DateTimeUtil.m_Minute_Mills;
            double endMills = m_BuildingDto.StartTime + sumTime;
            if (m_TxtLeftTime != null)
            {
                // Once the end has passed, the remaining time is clamped at zero.
                if (nowMills < endMills)
                {
                    m_TxtLeftTime.text = Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(endMills - nowMills);
                }
                else
                {
                    m_TxtLeftTime.text = Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(0);
                }
            }
            
            if (m_BuildPro != null)
            {
                if (nowMills < endMills)
                {
                    // Fill is the elapsed fraction: with 10 minutes in total and 4 left, it is 1 -
                    // 4/10 = 0.6. Past the end it stays at 1.
                    m_BuildPro.fillAmount = (float) (1 - ((endMills - nowMills) / sumTime));
                }
                else
                {
                    m_BuildPro.fillAmount = 1;
                }
            }
            // The countdown keeps running only while the building is still in the Building state
            // and not past its end. After that it waits for the next UpdateBuildUi to re-arm it.
            m_IsUpdate = m_BuildingDto.State == CampsiteBuildingState.Building && nowMills <= endMills;
        }

        private void OnBtnFinish()
        {
            // Tapping finish removes camp guide step 4 before opening CampUpgradeOver for this
            // tag.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.CampGuid, 4);
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampUpgradeOver) as CampUpgradeOver;
            ui.ShowUi(m_Tag);
        }

        private void OnBtnUpgradeh()
        {
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampUpgradeUI) as CampUpgradeUI;
            ui.ShowUi(m_Tag);
        }
        
        private void OnBtnDes()
        {
            // Tag 1, the entry CampsiteUI pairs with the MainHome anchor, opens CampInfoMain;
            // every other tag opens CampInfoB.
            if (m_BuildingDto.Tag == 1)
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampInfoMain) as CampInfoMain;
                ui.ShowUi(m_Tag, true);
            }
            else
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampInfoB) as CampInfoB;
                ui.ShowUi(m_Tag, true);
            }
        }
    }
}
