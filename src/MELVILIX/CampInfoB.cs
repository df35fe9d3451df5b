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

    public class CampInfoB : DYBaseUI
    {
        MELVILIX.DataMgr.DYCampsiteMgr m_CampsiteMgr;
        private DYCampsiteBuilding m_BuildingDto;
        private int m_BuildingTag = 0;
        private int m_CurSelectId = -1;
        private int m_CurShowIndex = 0;
        private int m_MaxCurShowIndex = 4;

        [Serializable]
        public class RectTransform_CampInfoB_citiaoNode_Container
        {
            [SerializeField]
            private GameObject m_GameObject = null;
            [SerializeField]
            private RectTransform m_rectTransform = null;
            [SerializeField]
            private CampInfoB_citiaoNode m_citiaoNode = null;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public CampInfoB_citiaoNode citiaoNode { get { return m_citiaoNode; } }

            private List<CampInfoB_citiaoNode> mCachedList = new List<CampInfoB_citiaoNode>();
            private Queue<CampInfoB_citiaoNode> mCachedInstances = null;
            public CampInfoB_citiaoNode GetInstance(bool ignoreSibling = false)
            {
                CampInfoB_citiaoNode instance = null;
                if (null != mCachedInstances)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_citiaoNode);
                    instance.InternalInit();
                }

                Transform prefabT = m_citiaoNode.transform;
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
                instance.gameObject.SetActive(true);

                mCachedList.Add(instance);

                return instance;
            }

            public bool CacheInstance(CampInfoB_citiaoNode instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (null == mCachedInstances)
                {
                    mCachedInstances = new Queue<CampInfoB_citiaoNode>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<CampInfoB_citiaoNode> instanceList)
            {
                gameObject.SetActive(false);
                foreach (CampInfoB_citiaoNode item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (CampInfoB_citiaoNode item in mCachedList)
                {
                    CacheInstance(item);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                foreach (CampInfoB_citiaoNode item in mCachedList)
                {
                    if (null != item)
                    {
                        item.InternalRelease();
                        UnityEngine.Object.Destroy(item.gameObject);
                    }
                }
                mCachedList.Clear();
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
        RectTransform_Button_Image_Container m_btn_left;
        [SerializeField]
        RectTransform_Button_Image_Container m_btn_right;
        [SerializeField]
        RectTransform_Container m_Content;
        private List<CampInfoB_citiaoNode> m_CiTiaoList = new List<CampInfoB_citiaoNode>();
        [SerializeField]
        RectTransform_CampInfoB_citiaoNode_Container m_citiaoNode;
        [SerializeField]
        RectTransform_Text_Container m_citiao_tips_now;//当前等级赐予效果
		[SerializeField]
        RectTransform_Text_Container m_citiao_tips_next;//下一等级赐予效果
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
        public RectTransform_Button_Image_Container btn_left
        {
            get
            {
                return m_btn_left;
            }
        }
        public RectTransform_Button_Image_Container btn_right
        {
            get
            {
                return m_btn_right;
            }
        }
        public RectTransform_Container Content
        {
            get
            {
                return m_Content;
            }
        }
        public RectTransform_CampInfoB_citiaoNode_Container citiaoNode
        {
            get
            {
                return m_citiaoNode;
            }
        }
        public RectTransform_Text_Container citiao_tips_now
        {
            get
            {
                return m_citiao_tips_now;
            }
        }
		public RectTransform_Text_Container citiao_tips_next
        {
            get
            {
                return m_citiao_tips_next;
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
        // This is auto code generation protype, do not edit here.
        #region AUTO_REFERENCE_PROTYPE

        // do not edit this function, this is auto generated code.
        protected override void OnReleaseList()
        {
            citiaoNode.ReleaseList();
        }

        #endregion // AUTO_REFERENCE_PROTYPE
        public override void Init(string name, WndUICfg info)
        {
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);

            ChangeLanguage();
        }

		protected override void InitOnceInfo()
        {
            // This is auto code generation protype, do not edit here.
            #region AUTO_INITONCE_PROTYPE
			citiaoNode.gameObject.SetActive(false);
            #endregion // AUTO_INITONCE_PROTYPE

            base.InitOnceInfo();
            m_Close.SetOnClick(TouchClose);
            m_btn_jump.SetOnClick(OnBtnJump);
            m_btn_left.SetOnClick(OnLeftBtn);
            m_btn_right.SetOnClick(OnRightBtn);
        }

        public override void Release()
        {
            base.Release();
        }

        public void ShowUi(int buildingTag, bool isShowBuild = true)
        {
            m_BuildingTag = buildingTag;
            m_BuildingDto = m_CampsiteMgr.GetBuildingDataByTag(m_BuildingTag);
            if (m_BuildingDto == null)
            {
                TouchClose();
                return;
            }

            if (!Global.gApp.gGameData.CampsiteBuildingIdMap.TryGetValue(m_BuildingTag, out List<DYCampsiteBuildingCfgItem> campsiteBuildingCfgItemList))
            {
                TouchClose();
                return;
            }


            CampInfoB_citiaoNode tmpShowCiTiaoNode = null;
            int tmpShowIndex = 0;
            for (int i = 0; i < campsiteBuildingCfgItemList.Count; i++)
            {
                DYCampsiteBuildingCfgItem cfgItem = campsiteBuildingCfgItemList[i];
                if (cfgItem.citiao.Length > 0)
                {
                    CampInfoB_citiaoNode ciTiaoItem = citiaoNode.GetInstance(false);
                    if (i <= 1 || m_BuildingDto.Lv >= cfgItem.lv)
                    {
                        m_CurSelectId = cfgItem.id;
                        tmpShowCiTiaoNode = ciTiaoItem;
                        tmpShowIndex = i;
                    }

                    ciTiaoItem.Init(this, cfgItem, m_BuildingDto);
                    m_CiTiaoList.Add(ciTiaoItem);
                }
            }
            if (tmpShowIndex > m_MaxCurShowIndex)
            {
                m_CurShowIndex = tmpShowIndex / m_MaxCurShowIndex * m_MaxCurShowIndex;
            }

            UpdateUiInfo();

            if (tmpShowCiTiaoNode != null)
            {
                tmpShowCiTiaoNode.OnUpdateCiTiaoTips();
            }

            UpdateCitiaoContentPos();
            if (!isShowBuild)
                m_build.SetActive(isShowBuild);
        }


        private void UpdateUiInfo()
        {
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

            for (int i = 0; i < m_CiTiaoList.Count; i++)
            {
                m_CiTiaoList[i].UpdateUiInfo(m_CurSelectId);
            }
        }

        private void UpdateBuildingCondition()
        {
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
            DYCampsiteBuildingCfgItem cfgItem = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(building.Tag, building.Lv);
            if (cfgItem == null)
            {
                return;
            }
            m_progress.SetFillAmount(building.Lv, m_BuildingDto.Lv + 1);
            m_progress.SetActive(building.Lv < m_BuildingDto.Lv + 1);
            m_progressF.SetActive(building.Lv >= m_BuildingDto.Lv + 1);
            m_buildcondition.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(3111), Global.gApp.gGameData.GetTipsInCurLanguage(cfgItem.name), m_BuildingDto.Lv + 1));
            m_progressNum.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5004), building.Lv, m_BuildingDto.Lv + 1));
        }
        public void OnUpdateCiTiaoTips(int selectId, int ciTiaoId)
        {
            m_CurSelectId = selectId;
            for (int i = 0; i < m_CiTiaoList.Count; i++)
            {
                m_CiTiaoList[i].UpdateUiInfo(m_CurSelectId);
            }

            var citiaoData = Global.gApp.gGameData.CitiaoDataN.Get(ciTiaoId);
            m_citiao_tips_now.text.text = DYDataReplaceUtils.GetReplaceTips(Global.gApp.gGameData.GetTipsInCurLanguage(citiaoData.citiaoDesc), new List<int>());

            m_citiao_tips_next.text.text = DYDataReplaceUtils.GetReplaceTips(Global.gApp.gGameData.GetTipsInCurLanguage(citiaoData.citiaoDesc), new List<int>() { ciTiaoId });
        }

        #region 事件处理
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
            int targetBuildGingTag = m_CampsiteMgr.GetBuildingTadByTagLast(m_BuildingTag);
            if (targetBuildGingTag == -1)
            {
                return;
            }
            TouchClose();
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

        private void OnLeftBtn()
        {
            if (m_CurShowIndex - m_MaxCurShowIndex >= 0)
            {
                m_CurShowIndex -= m_MaxCurShowIndex;
            }
            UpdateCitiaoContentPos();
        }

        private void OnRightBtn()
        {
            if (m_CurShowIndex + m_MaxCurShowIndex < m_CiTiaoList.Count)
            {
                m_CurShowIndex += m_MaxCurShowIndex;
            }
            UpdateCitiaoContentPos();
        }

        private void UpdateCitiaoContentPos()
        {
            if (m_CurShowIndex > m_CiTiaoList.Count - m_MaxCurShowIndex)
            {
                m_CurShowIndex = Mathf.Max(0, m_CiTiaoList.Count - m_MaxCurShowIndex);
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_Content.rectTransform);
            float x = -(citiaoNode.rectTransform.rect.width + m_Content.gameObject.GetComponent<HorizontalLayoutGroup>().spacing) * m_CurShowIndex;
            m_Content.rectTransform.localPosition = new Vector3(x, m_Content.rectTransform.localPosition.y, m_Content.rectTransform.localPosition.z);
            m_btn_left.SetActive(m_CurShowIndex > 0);
            m_btn_right.SetActive(m_CurShowIndex + m_MaxCurShowIndex < m_CiTiaoList.Count);
        }
        #endregion
    }
}
