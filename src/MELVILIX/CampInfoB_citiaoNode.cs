namespace MELVILIX
{
    using DG.Tweening;
    using LitJson;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Playables;
    using UnityEngine.Video;
    using UnityEngine.EventSystems;

    /// <summary> CampInfoBUi中的赐予 </summary>
    public class CampInfoB_citiaoNode : DYBaseResUI
    {
        // This is auto code generation protype, do not edit here.
        #region AUTO_REFERENCE_PROTYPE

        [SerializeField]
        RectTransform_Button_Image_Container m_img_select;//赐予框
		[SerializeField]
        RectTransform_Image_Container m_img_citiaoOK;
		[SerializeField]
        RectTransform_Image_Container m_img_citiaoIconOK;//赐予头像
        [SerializeField]
        RectTransform_Image_Container m_img_citiaolock;//赐予锁

        [SerializeField]
        RectTransform_Button_Image_Container m_img_citiaobg;//赐予框
        [SerializeField]
        RectTransform_Text_Container m_txt_lv;//赐予等级
		public RectTransform_Button_Image_Container img_select
        {
            get
            {
                return m_img_select;
            }
        }
		public RectTransform_Image_Container img_citiaoOK
        {
            get
            {
                return m_img_citiaoOK;
            }
        }
		public RectTransform_Image_Container img_citiaoIconOK
        {
            get
            {
                return m_img_citiaoIconOK;
            }
        }
        public RectTransform_Image_Container img_citiaolock
        {
            get
            {
                return m_img_citiaolock;
            }
        }
        public RectTransform_Button_Image_Container img_citiaobg
        {
            get
            {
                return m_img_citiaobg;
            }
        }
		public RectTransform_Text_Container txt_lv
        {
            get
            {
                return m_txt_lv;
            }
        }

        #endregion // AUTO_REFERENCE_PROTYPE

        private DYCampsiteBuildingCfgItem m_BuildingCfgItem;
        private DYCampsiteBuilding m_BuildingDto;
        private CampInfoB m_CampInfoBUi;
        public void Init(CampInfoB campInfoBUi, DYCampsiteBuildingCfgItem buildingCfgItem, DYCampsiteBuilding buildingDto)
        {
            m_CampInfoBUi = campInfoBUi;
            m_BuildingCfgItem = buildingCfgItem;
            m_BuildingDto = buildingDto;

            var citiaoData = Global.gApp.gGameData.CitiaoDataN.Get(m_BuildingCfgItem.citiao[0]);
            m_img_citiaoIconOK.SetSprite(campInfoBUi.LoadSprite(citiaoData.citiaoIcon));
            m_txt_lv.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(2009), buildingCfgItem.lv));
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            m_img_citiaobg.SetOnClick(OnUpdateCiTiaoTips);
        }

        public void UpdateUiInfo(int curId)
        {
            m_img_select.SetActive(curId == m_BuildingCfgItem.id);
            m_img_citiaolock.SetActive(m_BuildingCfgItem.lv > m_BuildingDto.Lv);
        }

        public void OnUpdateCiTiaoTips()
        {
            m_CampInfoBUi.OnUpdateCiTiaoTips(m_BuildingCfgItem.id, m_BuildingCfgItem.citiao[0]);
        }
    }
}
