/*
 * Drives the campsite resource window. The player claims wood and iron by watching ads or takes a
 * free wood grant, and the window shows how far the current building upgrade falls short of one of
 * those two resources. Init caches the campsite manager and hooks the daily reset, and
 * InitOnceInfo wires the buttons, fixes the wood and iron item ids and does the first RefreshUI.
 * Each successful claim goes through ObtainRewards, which shows the reward popup and calls
 * RefreshUI again so the counts, the free button and the shortfall bar show the new totals.
 * OnDestroy drops the daily-reset hook.
 */
using UnityEngine;
using MELVILIX.DataMgr;
using MELVILIX.SDK;

namespace MELVILIX
{
    public class CampResUI : DYBaseUI
    {
        /// <summary>
        /// Shared campsite manager, set in Init. Every refresh and claim reads ad counts, free
        /// counts and upgrade data from it.
        /// </summary>
        private DYCampsiteMgr m_CampsiteMgr;
        /// <summary>
        /// Item ids set in InitOnceInfo from DYSpecialItemIdConstVal. They key ADData, the count
        /// lookups and the match against the upgrade cost list.
        /// </summary>
        private int m_WoodItemID;
        private int m_IronItemID;

        /// <summary>
        /// Serialized references bound on the prefab. The properties below expose them read-only.
        /// </summary>
        [SerializeField] private RectTransform_Text_Container m_txt_title;
        
        [SerializeField] private RectTransform_Button_Image_Container m_btn_Close;
        [SerializeField] private RectTransform_Text_Container m_txt_adNum;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_woodAD;
        
        [SerializeField] private RectTransform_Container m_woodAdsNode;
        [SerializeField] private RectTransform_Text_Container m_txt_woodAds;
        [SerializeField] private RectTransform_Text_Container m_txt_woodTimes;
        [SerializeField] private RectTransform_Text_Container m_txt_diaNum;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_ironAD;
        [SerializeField] private RectTransform_Container m_ironAdsNode;
        [SerializeField] private RectTransform_Text_Container m_txt_rionTimes;
        [SerializeField] private RectTransform_Image_Container m_buildRes;
        [SerializeField] private RectTransform_Image_Container m_img_resIcon;
        [SerializeField] private RectTransform_Image_Container m_progress;
        [SerializeField] private RectTransform_Text_Container m_upgradeCondition;
        [SerializeField] private RectTransform_Text_Container m_progressNum;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_freeWood;
        [SerializeField] private RectTransform_Image_Container m_boxRP;

        public RectTransform_Text_Container txt_title { get { return m_txt_title; } }
        public RectTransform_Button_Image_Container btn_Close { get { return m_btn_Close; } }
        public RectTransform_Text_Container txt_adNum { get { return m_txt_adNum; } }
        public RectTransform_Button_Image_Container btn_woodAD { get { return m_btn_woodAD; } }
        public RectTransform_Container woodAdsNode { get { return m_woodAdsNode; } }
        public RectTransform_Text_Container txt_woodAds { get { return m_txt_woodAds; } }
        public RectTransform_Text_Container txt_woodTimes { get { return m_txt_woodTimes; } }
        public RectTransform_Text_Container txt_diaNum { get { return m_txt_diaNum; } }
        public RectTransform_Button_Image_Container btn_ironAD { get { return m_btn_ironAD; } }
        public RectTransform_Container ironAdsNode { get { return m_ironAdsNode; } }
        public RectTransform_Text_Container txt_rionTimes { get { return m_txt_rionTimes; } }
        public RectTransform_Image_Container buildRes { get { return m_buildRes; } }
        public RectTransform_Image_Container img_resIcon { get { return m_img_resIcon; } }
        public RectTransform_Image_Container progress { get { return m_progress; } }
        public RectTransform_Text_Container upgradeCondition { get { return m_upgradeCondition; } }
        public RectTransform_Text_Container progressNum { get { return m_progressNum; } }
        public RectTransform_Button_Image_Container btn_freeWood { get { return m_btn_freeWood; } }
        public RectTransform_Image_Container boxRP { get { return m_boxRP; } }
        
        public override void Init(string name, WndUICfg info)
        {
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);
            ChangeLanguage();
            
            // Removing DayFresh before registering it keeps repeated Init calls from leaving it
            // subscribed more than once.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            btn_Close.SetOnClick(TouchClose);
            btn_woodAD.SetOnClick(OnClickWoodAD);
            btn_ironAD.SetOnClick(OnClickIronAD);
            btn_freeWood.SetOnClick(OnClickFreeWood);
            
            // The ids are assigned before RefreshUI, which indexes ADData and scans item costs
            // with them.
            m_WoodItemID = DYSpecialItemIdConstVal.Wood;
            m_IronItemID = DYSpecialItemIdConstVal.Iron;
            RefreshUI();
        }

        private void RefreshUI()
        {
            // The free wood button shows only while the manager reports a free wood grant left.
            btn_freeWood.SetActive(m_CampsiteMgr.HasFreeCount(m_WoodItemID));
            RefreshWoodADUI();
            RefreshIronADUI();
            CheckRefreshUpgradeProcessUI();
        }

        private void RefreshWoodADUI()
        {
            // Direct indexing requires ADData to hold an entry for the wood id.
            var cfgItem = m_CampsiteMgr.ADData[m_WoodItemID];
            woodAdsNode.SetActive(true);
            txt_woodAds.SetActive(false);
            txt_adNum.SetText(cfgItem.ItemCount);
            // The remaining ad uses are rendered through the tips format in
            // FormatSurplusCountTips.
            txt_woodTimes.SetText(FormatSurplusCountTips(m_CampsiteMgr.GetADSurplusCount(m_WoodItemID)));
        }
        private void RefreshIronADUI()
        {
            var cfgItem = m_CampsiteMgr.ADData[m_IronItemID];
            txt_diaNum.SetText(cfgItem.ItemCount);
            txt_rionTimes.SetText(FormatSurplusCountTips(m_CampsiteMgr.GetADSurplusCount(m_IronItemID)));
        }

        private void CheckRefreshUpgradeProcessUI()
        {
            // The panel is hidden first, so every early return below, and a resource that is
            // already sufficient in RefreshUpgradeProcessUI, leaves the shortfall panel off.
            buildRes.SetActive(false);
            var buildingDto = m_CampsiteMgr.GetCurLvlUpBuildingDto();
            if (buildingDto == null)
            {
                return;
            }
            // The panel is filled only for a current level-up building that is not in the Building
            // state.
            if (buildingDto.State == CampsiteBuildingState.Building)
            {
                return;
            }
            var cfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(buildingDto.Tag, buildingDto.Lv);
            if (cfgItem == null)
            {
                return;
            }
            var itemCost = cfgItem.itemCost;
            // itemCost is a flat list of id and count pairs, stepped two at a time, and the first
            // pair naming wood or iron decides what is shown. For [Wood, 500, Iron, 200] the wood
            // pair wins and 500 is passed on. The i != Length-1 checks skip a trailing id that has
            // no count after it.
            for (var i = 0; i < itemCost.Length; i += 2)
            {
                //木材
                if ((int)itemCost[i] == m_WoodItemID && i!=itemCost.Length-1)
                {
                    RefreshUpgradeProcessUI(m_WoodItemID, cfgItem.name, itemCost[i+1]);
                    return;
                }
                if ((int)itemCost[i] == m_IronItemID && i!=itemCost.Length-1)
                {
                    RefreshUpgradeProcessUI(m_IronItemID, cfgItem.name, itemCost[i+1]);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Fills the shortfall panel only when the owned amount is below the required count. With
        /// 300 owned and 500 needed, the bar gets SetFillAmount(300, 500) and text 1271 shows both
        /// amounts formatted. With 500 or more owned, the panel stays hidden.
        /// </summary>
        private void RefreshUpgradeProcessUI(int itemID,int buildingName, double itemCount)
        {
            var curCount = Global.gApp.gGameItemFactory.GetItemCount(itemID);
            if (curCount >= itemCount)
            {
                return;
            }
            buildRes.SetActive(true);
            var cfgItem = Global.gApp.gGameData.ItemDataN.Get(itemID);
            img_resIcon.SetSprite(LoadSprite(cfgItem.image_grow));
            progress.SetFillAmount(curCount,itemCount);
            // Localization 1269 takes the localized building name and the localized resource name
            // as its arguments.
            upgradeCondition.SetText(UiTools.Localize(1269, UiTools.Localize(buildingName), UiTools.Localize(cfgItem.name)));
            progressNum.SetText(UiTools.Localize(1271, UiTools.FormateMoney(curCount),UiTools.FormateMoney(itemCount)));
        }
        
        private void OnClickFreeWood()
        {
            // The free grant plays no ad and passes the manager's reward straight to
            // ObtainRewards.
            var rewards = m_CampsiteMgr.WatchADFree(m_WoodItemID);
            ObtainRewards(rewards);
        }
        
        private void OnClickWoodAD()
        {
            WatchAD(m_WoodItemID);
        }
        private void OnClickIronAD()
        {
            WatchAD(m_IronItemID);
        }

        private void WatchAD(int itemID)
        {
            // The remaining count is checked before an ad is requested. At zero, tip 5003 is
            // broadcast instead and no ad plays.
            if (m_CampsiteMgr.GetADSurplusCount(itemID) > 0)
            {
                // The reward is claimed only inside the callback and only when it reports success.
                // The lambda captures itemID, so wood and iron share this path.
                Global.gApp.gSdkMgr.ADSdkMgr.WatchAd((watchSuccessed) => {
                    if (watchSuccessed)
                    {
                        WatchADSuccessed(itemID);
                    }
                }, this.gameObject, DYAdClickType.campsite);
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
            }
        }
        void WatchADSuccessed(int itemID)
        {
            // The manager performs the claim and returns the granted item, which ObtainRewards
            // null-checks.
            var rewards = m_CampsiteMgr.WatchAD(itemID);
            ObtainRewards(rewards);
        }
        void ObtainRewards(DYItemDTO itemDTO)
        {
            // On null, no popup opens and the window is not refreshed; only an error is logged.
            if (itemDTO != null)
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                ui.ShowReward(itemDTO, 2006);
                // Refreshing after the popup updates the remaining counts, the free button and the
                // shortfall panel.
                RefreshUI();
            }
            else
            {
                Global.LogError("data error");
            }
        }

        /// <summary>
        /// Daily reset callback registered in Init. It redraws so that reset counts show while the
        /// window is open.
        /// </summary>
        private void DayFresh()
        {
            RefreshUI();
        }
        
        private string FormatSurplusCountTips(int count)
        {
            // Tip 1209 is used as a format string, with the count as argument {0}.
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1209), count);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unhooking here stops the daily reset from calling into a destroyed window.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
        }

        protected override void OnReleaseList()
        {
        }
    }
}
