/*
 * Runs the main campsite screen, which overlays a widget for each building on the world-space
 * camp. Init finds the scene object named ControllerNode for its CampsiteController and shows the
 * camp. It then creates a CampsiteBuildingUI for each building, pairing a screen node with the
 * controller's world anchor, refreshes widgets, red dots and the ad button, and advances the camp
 * guide. Update ticks the countdown of whichever building is being upgraded on every frame, while
 * the building-state and item-changed events drive broader refreshes. Release hides the camp again
 * through the controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class CampsiteUI : DYBaseUI
    {
        /// <summary>
        /// 建筑ui数据
        /// </summary>
        private Dictionary<int, CampsiteBuildingUI> m_AllBuildingUI;
        /// <summary>
        /// debug刷新建筑世界坐标转屏幕坐标
        /// </summary>
        public bool IsDebugUpdateBuildingRtf = false;
        
        /// <summary>
        /// The manager supplies building data and red-dot state. The controller owns the
        /// world-space camp and its building anchors, and it is null if ControllerNode is not in
        /// the scene.
        /// </summary>
        DYCampsiteMgr m_CampsiteMgr;
        CampsiteController m_CampsiteController;
        /// <summary>
        /// 等待处理一次 刷新建筑世界坐标转屏幕坐标 
        /// </summary>
        bool m_IsWaitUpdateBuildingRtf = false;
        #region Layer1
        [SerializeField] private RectTransform_Image_Container titlebg;
        [SerializeField] private RectTransform_Button_Image_Container Wood;
        [SerializeField] private RectTransform_Button_Image_Container Iron;
        [SerializeField] private RectTransform_Button_Image_Container SkillCoreBlue;
        [SerializeField] private RectTransform_Button_Image_Container SkillCoreYellow;
        [SerializeField] private RectTransform_Button_Image_Container btn_campSkill;
        [SerializeField] private RectTransform_Image_Container btn_campSkillred;
        [SerializeField] private RectTransform_Button_Image_Container btn_resADs;
        [SerializeField] private RectTransform_Image_Container img_box;
        [SerializeField] private RectTransform_Image_Container img_video;
        [SerializeField] private RectTransform_Image_Container resRed;
        [SerializeField] private RectTransform_Container node_zhuting;
        [SerializeField] private RectTransform_Container node_yanjiusuo;
        [SerializeField] private RectTransform_Container node_junhuoku;
        [SerializeField] private RectTransform_Container node_yuansuta;
        [SerializeField] private RectTransform_Container node_shipinzhan;
        [SerializeField] private RectTransform_Container node_jitan;
        #endregion
        
        /// <summary>
        /// Keys 1 to 6 must equal the building tags, because UpdateCurBuildUi looks up the current
        /// building by dto.Tag. For example, a dto with Tag 3 finds the entry tied to the Arsenal
        /// anchor and node_junhuoku. The second argument is the tips id of the building name, and
        /// the dictionary is rebuilt on every Init.
        /// </summary>
        private void InitCampsiteBuildingUI()
        {
            m_AllBuildingUI = new Dictionary<int, CampsiteBuildingUI>();
            m_AllBuildingUI.Add(1, new CampsiteBuildingUI(1, 29028, node_zhuting.rectTransform, m_CampsiteController.GetBuildUiNode(CampsiteBuildingTag.MainHome)));
            m_AllBuildingUI.Add(2, new CampsiteBuildingUI(2, 29031, node_yanjiusuo.rectTransform, m_CampsiteController.GetBuildUiNode(CampsiteBuildingTag.Institute)));
            m_AllBuildingUI.Add(3, new CampsiteBuildingUI(3, 29029, node_junhuoku.rectTransform, m_CampsiteController.GetBuildUiNode(CampsiteBuildingTag.Arsenal)));
            m_AllBuildingUI.Add(4, new CampsiteBuildingUI(4, 29030, node_yuansuta.rectTransform, m_CampsiteController.GetBuildUiNode(CampsiteBuildingTag.ElementTower)));
            m_AllBuildingUI.Add(5, new CampsiteBuildingUI(5, 29032, node_shipinzhan.rectTransform, m_CampsiteController.GetBuildUiNode(CampsiteBuildingTag.FoodStation)));
            m_AllBuildingUI.Add(6, new CampsiteBuildingUI(6, 29033, node_jitan.rectTransform, m_CampsiteController.GetBuildUiNode(CampsiteBuildingTag.Altar)));
        }

        /// <summary>
        /// Redraws the state and re-projects the screen position of each building. It runs on open
        /// and after any building state change.
        /// </summary>
        private void UpdateAllBuildingUI()
        {
            foreach (var item in m_AllBuildingUI)
            {
                item.Value.UpdateBuildUi();
                item.Value.UpdateBuildingRtf();
            }
        }

        private void DebugUpdateBuildingRtf()
        {
            foreach (var item in m_AllBuildingUI)
            {
                item.Value.UpdateBuildingRtf();
            }
        }

        /// <summary>
        /// Called every frame from Update. Only the building currently being levelled up has its
        /// timer refreshed, and nothing happens when there is none.
        /// </summary>
        private void UpdateCurBuildUi()
        {
            var dto = m_CampsiteMgr.GetCurLvlUpBuildingDto();
            if (dto == null)
            {
                return;
            }
            if (m_AllBuildingUI.ContainsKey(dto.Tag))
            {
                m_AllBuildingUI[dto.Tag].UpdateBuildTimeUi();
            }
        }
        
        public override void Init(string name, WndUICfg info)
        {
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);
            ChangeLanguage();
            // The controller is looked up by object name each time the screen opens. A missing
            // object leaves m_CampsiteController null, which the ?. calls tolerate.
            GameObject campsiteUI = GameObject.Find("ControllerNode");
            m_CampsiteController = campsiteUI ? campsiteUI.GetComponent<CampsiteController>() : null;
            m_CampsiteController?.ShowCampsite();
            // The building widgets need the controller, because each one is paired with the anchor
            // returned by GetBuildUiNode.
            InitCampsiteBuildingUI();
            UpdateAllBuildingUI();
            UpdateCurrencyBarUi();
            UpdateRed();
            UpdateADIcon();
            // Requests one more position pass on the first Update after opening, on top of the
            // projections already done during Init.
            m_IsWaitUpdateBuildingRtf = true;
            
            // The camp guide moves from step 1 to step 2, which targets the main building's
            // upgrade button.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.CampGuid, 1);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.CampGuid, GetGuidUpTsf(), 2);
        }

        private Transform GetGuidUpTsf()
        {
            return node_zhuting.rectTransform.Find("btn_upgrade");
        }
        
        /// <summary>
        /// Exposes the finish button inside the main building's progress node as a guide target for
        /// callers outside this class.
        /// </summary>
        public Transform GetGuidSpeedTsf() {
            return node_zhuting.rectTransform.Find("proNode").Find("btn_finish");
        }
        
        protected override void InitOnceInfo() {

            base.InitOnceInfo();
            btn_campSkill.SetOnClick(OnBtnCampSkill);
            Wood.SetOnClick(OnBtnWood);
            Iron.SetOnClick(OnBtnIron);
            SkillCoreBlue.SetOnClick(OnBtnSkillCoreBlue);
            SkillCoreYellow.SetOnClick(OnBtnSkillCoreYellow);
            btn_resADs.SetOnClick(OnBtnADIcon);
        }
        
        public override void Release()
        {
            base.Release();
            m_CampsiteController?.HideCampsite();
        }
        
        /// <summary>
        /// On every frame the active build timer is ticked. The screen-position pass runs once
        /// after Init, or on every frame while the public IsDebugUpdateBuildingRtf flag is on.
        /// </summary>
        private void Update()
        {
            UpdateCurBuildUi();
            if (IsDebugUpdateBuildingRtf || m_IsWaitUpdateBuildingRtf)
            {
                // The flag is cleared before the pass so the post-Init request runs exactly once.
                m_IsWaitUpdateBuildingRtf = false;
                DebugUpdateBuildingRtf();
            }
        }

        private void UpdateRed()
        {
            btn_campSkillred.SetActive( m_CampsiteMgr.IsExistCanUnLockTalent() );
            resRed.SetActive( m_CampsiteMgr.IsShowRedAD() );
        }
        
        /// <summary>
        /// A single method both subscribes and unsubscribes depending on addListener, so both
        /// directions always cover the same events.
        /// </summary>
        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CampsiteBuildingStateChange, OnCampsiteBuildingStateChange, addListener);
            // UpdateCurrencyBarUi's int, double, double signature matches ItemChanged. Its
            // arguments are ignored, so any item change refreshes the red dots and the ad icon.
            Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, this.UpdateCurrencyBarUi, addListener);
        }
        
        private void OnCampsiteBuildingStateChange()
        {
            // Once the main building has any level, the camp guide is force-ended.
            if (m_CampsiteMgr.GetMainHomeLv() > 0)
            {
                Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.CampGuid);
            }
            // The world camp is updated first, then the widgets, timer and red dots that mirror
            // it.
            m_CampsiteController?.UpdateBuildState();
            UpdateAllBuildingUI();
            UpdateCurBuildUi();
            UpdateRed();
        }
        
        public void UpdateCurrencyBarUi(int itemId = 0, double oriVal = 0, double curValue = 0)
        {
            UpdateRed();
            UpdateADIcon();
        }

        /// <summary>
        /// The ad button and the controller's BnsNode are both gated on unlock check 917. When
        /// unlocked, the box image shows while IsShowRedAD is true and the video image shows
        /// otherwise, so exactly one of them is visible.
        /// </summary>
        public void UpdateADIcon()
        {
            bool openAd = DYUnlockSystemUtils.IsUnlockSystem(917, false);
            btn_resADs.SetActive( openAd );
            m_CampsiteController.BnsNode.SetActive(openAd);
            if (openAd)
            {
                if (m_CampsiteMgr.IsShowRedAD())
                {
                    img_box.SetActive( true );
                    img_video.SetActive( false );
                }
                else
                {
                    img_box.SetActive( false );
                    img_video.SetActive( true );
                }
            }
        }
        
        private void OnBtnCampSkill()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.CampSkillUI);
        }

        /// <summary>
        /// Each of the four resource buttons opens ItemDescUI with its own fixed id and 0 as the
        /// second argument.
        /// </summary>
        private void OnBtnWood()
        {
            ItemDescUI itemDescUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            itemDescUI.ShowDes(4001, 0d);
        }

        private void OnBtnIron()
        {
            ItemDescUI itemDescUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            itemDescUI.ShowDes(4002, 0d);
        }

        private void OnBtnSkillCoreBlue()
        {
            ItemDescUI itemDescUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            itemDescUI.ShowDes(4003, 0d);
        }

        private void OnBtnSkillCoreYellow()
        {
            ItemDescUI itemDescUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            itemDescUI.ShowDes(4004, 0d);
        }
        
        /// <summary>
        /// Opens the CampResUI window, where resources are claimed through ads.
        /// </summary>
        private void OnBtnADIcon()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.CampResUI);
        }

        protected override void OnReleaseList()
        {
        }
    }
}
