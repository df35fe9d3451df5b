/*
 * Shows a panel for one campsite building: its name, description, icon and level, a condition
 * section tied to the building that GetBuildingTadByTagLast returns for this tag, and a vertical
 * list of per-level attack totals. After Init, a caller must call ShowUi, which loads the building
 * data by tag (closing the panel if there is none) and then runs UpdateUiInfo. UpdateUiInfo fills
 * the header and then calls UpdateBuildingCondition and UpdateBuildingRewards, in that order.
 * UpdateUiInfo runs again whenever the CampsiteBuildingStateChange message arrives. Level rows are
 * pooled by a nested container that reuses hidden instances before cloning a template.
 */
namespace MELVILIX
{
    using DG.Tweening;
    using LitJson;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Playables;
    using UnityEngine.Video;
    using UnityEngine.EventSystems;

    public class CampInfoMain : DYBaseUI
    {
        /// <summary>
        /// Assigned in Init and used by every building and config lookup below.
        /// </summary>
        MELVILIX.DataMgr.DYCampsiteMgr m_CampsiteMgr;
        private DYCampsiteBuilding m_BuildingDto;
        private int m_BuildingTag = 0;
        /// <summary>
        /// Rows shown at the moment; each refresh returns them to the pool first, so repeated
        /// refreshes do not add duplicate rows.
        /// </summary>
        private List<CampInfoMain_levelitem> m_AllLevelItem = new List<CampInfoMain_levelitem>();
        [Serializable]
        public class RectTransform_CampInfoMain_levelitem_Container
        {
            [SerializeField]
            private GameObject m_GameObject = null;
            [SerializeField]
            private RectTransform m_rectTransform = null;
            [SerializeField]
            private CampInfoMain_levelitem m_levelitem = null;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public CampInfoMain_levelitem levelitem { get { return m_levelitem; } }

            /// <summary>
            /// Stays null until the first CacheInstance call creates it, so GetInstance must check
            /// for null.
            /// </summary>
            private Queue<CampInfoMain_levelitem> mCachedInstances = null;
            /// <summary>
            /// Instances are placed under the template's parent with the template's local position,
            /// rotation and scale. They go right after the template, or last when ignoreSibling is
            /// true. The instance is not activated here, so the caller must call SetActive(true).
            /// </summary>
            public CampInfoMain_levelitem GetInstance(bool ignoreSibling = false)
            {
                CampInfoMain_levelitem instance = null;
                if (null != mCachedInstances)
                {
                    // Equals(null) also catches Unity objects that were destroyed but are not C#
                    // null; such queued entries are dequeued and dropped.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_levelitem);
                }

                Transform prefabT = m_levelitem.transform;
                Transform instanceT = instance.transform;
                instanceT.SetParent(prefabT.parent);
                instanceT.localPosition = prefabT.localPosition;
                instanceT.localRotation = prefabT.localRotation;
                instanceT.localScale = prefabT.localScale;
                if (!ignoreSibling)
                {
                    instanceT.SetSiblingIndex(prefabT.GetSiblingIndex() + 1);
                }
                else
                {
                    instanceT.SetAsLastSibling();
                }

                return instance;
            }

            /// <summary>
            /// Returns false, and does nothing, for a null or destroyed instance or one already
            /// queued. Contains is a linear scan of the queue.
            /// </summary>
            public bool CacheInstance(CampInfoMain_levelitem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (null == mCachedInstances)
                {
                    mCachedInstances = new Queue<CampInfoMain_levelitem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<CampInfoMain_levelitem> instanceList)
            {
                // Hides the template object itself; clones are separate objects and are hidden one
                // by one by CacheInstance.
                gameObject.SetActive(false);
                foreach (CampInfoMain_levelitem item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }
        }

        [SerializeField]
        RectTransform_Text_Container m_txt_level_now;//当前等级
		[SerializeField]
		RectTransform_Text_Container m_titletxtname;//名称
		[SerializeField]
        RectTransform_Button_Image_Container m_Close;
        [SerializeField]
        RectTransform_Image_Container m_img_building_icon;//建筑头像
        [SerializeField]
        RectTransform_Text_Container m_txt_building_desc;//介绍
        [SerializeField]
        RectTransform_Image_Container m_ScrollView;
        [SerializeField]
        RectTransform_Container m_Content;
        [SerializeField]
        RectTransform_CampInfoMain_levelitem_Container m_levelitem;
        [SerializeField]
        RectTransform_Image_Container m_build;
        [SerializeField]
        RectTransform_Image_Container m_progress;
		[SerializeField]
        RectTransform_Image_Container m_progressF;
		[SerializeField]
        RectTransform_Text_Container m_buildcondition;
        [SerializeField]
        RectTransform_Text_Container m_progressNum;
        [SerializeField]
        RectTransform_Button_Image_Container m_btn_jump;
        public RectTransform_Text_Container txt_level_now
        {
            get
            {
                return m_txt_level_now;
            }
        }
		public RectTransform_Text_Container titletxtname
        {
            get
            {
                return m_titletxtname;
            }
        }
		public RectTransform_Button_Image_Container Close
		{
			get
			{
				return m_Close;
			}
		}
        public RectTransform_Image_Container img_building_icon
        {
            get
            {
                return m_img_building_icon;
            }
        }
        public RectTransform_Text_Container txt_building_desc
        {
            get
            {
                return m_txt_building_desc;
            }
        }
        public RectTransform_Image_Container ScrollView
        {
            get
            {
                return m_ScrollView;
            }
        }
        public RectTransform_Container Content
        {
            get
            {
                return m_Content;
            }
        }
        public RectTransform_CampInfoMain_levelitem_Container levelitem
        {
            get
            {
                return m_levelitem;
            }
        }
		public RectTransform_Image_Container build
		{
			get
			{
				return m_build;
			}
		}
		public RectTransform_Image_Container progress
		{
			get
			{
				return m_progress;
			}
		}
		public RectTransform_Image_Container progressF
		{
			get
			{
				return m_progressF;
			}
		}
		public RectTransform_Text_Container buildcondition
		{
			get
			{
				return m_buildcondition;
			}
		}
		public RectTransform_Text_Container progressNum
		{
			get
			{
				return m_progressNum;
			}
		}
        public RectTransform_Button_Image_Container btn_jump
        {
            get
            {
                return m_btn_jump;
            }
        }
        /// <summary>
        /// The manager is assigned ahead of base.Init, so it is already set while the base
        /// initialization runs.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);

            ChangeLanguage();
        }

		protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_Close.SetOnClick(TouchClose);
            m_btn_jump.SetOnClick(OnBtnJump);
        }

        public override void Release()
        {
            base.Release();
        }

        /// <summary>
        /// When isShowBuild is false, the condition section is hidden after UpdateUiInfo has
        /// possibly turned it on. A true value keeps the computed state, and a later state-change
        /// refresh can show the section again.
        /// </summary>
        public void ShowUi(int buildingTag, bool isShowBuild = true)
        {
            m_BuildingTag = buildingTag;
            m_BuildingDto = m_CampsiteMgr.GetBuildingDataByTag(m_BuildingTag);
            if (m_BuildingDto == null)
            {
                TouchClose();
                return;
            }
            UpdateUiInfo();

            if (!isShowBuild)
                m_build.SetActive(isShowBuild);
        }

        private void UpdateUiInfo()
        {
            // Config row for the building's current level; if it is missing the panel closes and
            // nothing else is filled.
            DYCampsiteBuildingCfgItem cfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv);
            if (cfgItem == null)
            {
                TouchClose();
                return;
            }

            m_titletxtname.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(cfgItem.name));
            m_txt_building_desc.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(cfgItem.desc));
            m_img_building_icon.SetSprite(LoadSprite(DYUIResCfg.GetCampsiteIcon(cfgItem.buildIcon)));
            m_txt_level_now.SetText(m_BuildingDto.Lv);

            UpdateBuildingCondition();
            UpdateBuildingRewards();
        }

        private void UpdateBuildingCondition()
        {
            // A level-0 building never shows the condition section.
            if (m_BuildingDto.Lv == 0)
            {
                m_build.SetActive(false);
                return;
            }

            // This next-level row is only tested for existence; at the last configured level it is
            // null and the section is hidden.
            DYCampsiteBuildingCfgItem cfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv + 1);
            int targetBuildGingTag = m_CampsiteMgr.GetBuildingTadByTagLast(m_BuildingTag);
            DYCampsiteBuilding building = m_CampsiteMgr.GetBuildingDataByTag(targetBuildGingTag);

            //符合解锁条件:
            if (building == null || cfg == null)
            {
                m_build.SetActive(false);
                return;
            }

            m_build.SetActive(true);
            // The related building's own config supplies the name in the condition text. If that
            // config is missing, the section stays visible with whatever it showed before.
            DYCampsiteBuildingCfgItem cfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(building.Tag, building.Lv);
            if (cfgItem == null)
            {
                return;
            }
            // Compares the related building's level with this building's current level. Example:
            // related Lv 3 and this Lv 5 pass 3 and 5 to SetFillAmount, show progress, hide
            // progressF and format the numbers 3 and 5. At related Lv 5 or more, only progressF
            // shows.
            m_progress.SetFillAmount(building.Lv, m_BuildingDto.Lv);
            m_progress.SetActive(building.Lv < m_BuildingDto.Lv);
            m_progressF.SetActive(building.Lv >= m_BuildingDto.Lv);
            m_buildcondition.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3111), Global.gApp.gGameData.GetTipsInCurLanguage(cfgItem.name), m_BuildingDto.Lv));
            m_progressNum.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5004), building.Lv, m_BuildingDto.Lv));
        }

        private void UpdateBuildingRewards()
        {
            levelitem.gameObject.SetActive(false);
            // Earlier rows go back to the pool before new ones are taken, so the list is rebuilt
            // from scratch on each refresh.
            levelitem.CacheInstanceList(m_AllLevelItem);
            // This check runs after the header was already filled, so the panel can close after
            // partly updating.
            if (!Global.gApp.gGameData.CampsiteBuildingIdMap.TryGetValue(m_BuildingTag, out List<DYCampsiteBuildingCfgItem> campsiteBuildingCfgItemList))
            {
                TouchClose();
                return;
            }

            // Rows show a running total, not each level's own value. Example: lv1 atk 10 and lv2
            // atk 15 give rows reading 10 and 25. Rows with lv 0 are skipped and add nothing.
            int tmpAtkSum = 0;
            for (int i = 0; i < campsiteBuildingCfgItemList.Count; i++)
            {
                DYCampsiteBuildingCfgItem cfgItem = campsiteBuildingCfgItemList[i];
                if (cfgItem.lv > 0)
                {
                    CampInfoMain_levelitem ciTiaoItem = levelitem.GetInstance(false);
                    m_AllLevelItem.Add(ciTiaoItem);

                    tmpAtkSum += cfgItem.atk;
                    ciTiaoItem.txt_atk.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(2009), cfgItem.lv) + "   " + string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(4002), tmpAtkSum));
                    // Highlights only the row whose level equals the building's current level.
                    ciTiaoItem.txt_atk.SetTextColor(cfgItem.lv == m_BuildingDto.Lv ? DYColorUtil.YellowColor2 : DYColorUtil.DefaultColor);
                    ciTiaoItem.gameObject.SetActive(true);
                    // Moving each row last overrides the placement from GetInstance, so rows
                    // follow config list order.
                    ciTiaoItem.transform.SetAsLastSibling();
                }
            }
            // The layout is rebuilt now so that row and viewport sizes are current before the
            // scroll offset is computed.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_Content.rectTransform);
            // Centers the current level's row, treating row n as spanning height*(n-1) to
            // height*n. Example: row height 100, Lv 5 and viewport 300 give 450 - 150 = 300. At Lv
            // 1 the result is 50 - 150 = -100, which the next line clamps to 0.
            float y = levelitem.rectTransform.rect.height * (m_BuildingDto.Lv - 1 + 0.5f) - ScrollView.rectTransform.rect.height / 2;
            m_Content.rectTransform.localPosition = new Vector3(m_Content.rectTransform.localPosition.x, Mathf.Max(0, y), m_Content.rectTransform.localPosition.z);
        }
        #region 事件处理
        /// <summary>
        /// True subscribes to the state-change message and false unsubscribes, so the two calls
        /// must be paired.
        /// </summary>
        protected override void RegEvent(bool addListener)
		{
			base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CampsiteBuildingStateChange, OnCampsiteBuildingStateChange, addListener);
        }

        private void OnCampsiteBuildingStateChange()
        {
            UpdateUiInfo();
        }


        private void OnBtnJump()
        {
            // -1 means there is no related building, and the button then does nothing.
            int targetBuildGingTag = m_CampsiteMgr.GetBuildingTadByTagLast(m_BuildingTag);
            if (targetBuildGingTag == -1)
            {
                return;
            }
            TouchClose();
            // This test comes first, so the stored upgrade target opens the upgrade panel even
            // when its tag is 1. Tag 1 otherwise opens a new instance of this class, and any other
            // tag opens CampInfoB.
            if (targetBuildGingTag == m_CampsiteMgr.GetLocalData().TargetBuildingTag)//点击的建筑是升级建筑时
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CampUpgradeUI) as CampUpgradeUI).ShowUi(targetBuildGingTag);
                return;
            }
            else if (targetBuildGingTag == 1)//主基地
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CampInfoMain) as CampInfoMain).ShowUi(targetBuildGingTag, true);
            }
            else
            {
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.CampInfoB) as CampInfoB).ShowUi(targetBuildGingTag, true);
            }
        }
        #endregion
    }
}
