/*
 * Shows one of two child panels for the DailyOld offer, picked by the shop manager's
 * HasClickDailyold flag, and resizes a background image to fit. InitOnce builds both panels from
 * UI prefabs under this node and ends by calling InitUI. InitUI picks the panel and then calls
 * ChangeBG, which reads the panel state it has just set.
 */
using System;
using MELVILIX.Shop;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MELVILIX
{
    public class DailyShopNode_DailyOldShop : DYBaseResUI, IShop
    {
        #region RectT

        #region RectT
        
        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
        }

        #endregion
        /// <summary>
        /// Created in InitOnce and shown while HasClickDailyold is false.
        /// </summary>
        DailyShopNode_DailyOldShop_DailyOldShopOpen m_dsShop_DailyOldShopOpen;
        [SerializeField]
        private RectTransform_Image_Container m_img_dsShop_LightYellowTebi;

        public RectTransform_Image_Container img_dsShop_LightYellowTebi { get { return m_img_dsShop_LightYellowTebi; } }

        /// <summary>
        /// Created in InitOnce and shown while HasClickDailyold is true.
        /// </summary>
        DailyShopNode_DailyOldShop_DailyOldShopClose m_dsShop_DailyOldShopClose;
        #endregion

        /// <summary>
        /// Each panel is cloned from its prefab, parented here with a reset local transform, and
        /// given InternalInit before InitOnce. The open panel builds its icon node in InternalInit,
        /// and its InitUI, reached through the closing InitUI call, needs that node.
        /// </summary>
        public void InitOnce()
        {
            m_dsShop_DailyOldShopOpen = Instantiate(Global.gApp.gUiMgr.GetUiPrefab(DYUICfg.DailyShopNode_DailyOldShop_DailyOldShopOpen)?.GetComponent<DailyShopNode_DailyOldShop_DailyOldShopOpen>());
            m_dsShop_DailyOldShopOpen.transform.SetParent(transform);
            m_dsShop_DailyOldShopOpen.transform.localScale = Vector3.one;
            m_dsShop_DailyOldShopOpen.transform.localPosition = Vector3.zero;
            m_dsShop_DailyOldShopOpen.transform.localRotation = Quaternion.identity;
            m_dsShop_DailyOldShopOpen.InternalInit();
            m_dsShop_DailyOldShopOpen.InitOnce();
            
            m_dsShop_DailyOldShopClose = Instantiate(Global.gApp.gUiMgr.GetUiPrefab(DYUICfg.DailyShopNode_DailyOldShop_DailyOldShopClose)?.GetComponent<DailyShopNode_DailyOldShop_DailyOldShopClose>());
            m_dsShop_DailyOldShopClose.transform.SetParent(transform);
            m_dsShop_DailyOldShopClose.transform.localScale = Vector3.one;
            m_dsShop_DailyOldShopClose.transform.localPosition = Vector3.zero;
            m_dsShop_DailyOldShopClose.transform.localRotation = Quaternion.identity;
            m_dsShop_DailyOldShopClose.InternalInit();
            m_dsShop_DailyOldShopClose.InitOnce();

            InitUI();
        }

        /// <summary>
        /// Releases both child panels together with this node.
        /// </summary>
        public override void InternalRelease()
        {
            base.InternalRelease();
            m_dsShop_DailyOldShopOpen.InternalRelease();
            m_dsShop_DailyOldShopClose.InternalRelease();
        }

        /// <summary>
        /// Exactly one panel is active after this call, and only the visible one is repainted.
        /// </summary>
        public void InitUI()
        {
            if (Global.gApp.gSystemMgr.gShopMgr.HasClickDailyold())
            {
                m_dsShop_DailyOldShopClose.gameObject.SetActive(true);
                m_dsShop_DailyOldShopOpen.gameObject.SetActive(false);
                m_dsShop_DailyOldShopClose.InitUI();
            }
            else
            {
                m_dsShop_DailyOldShopClose.gameObject.SetActive(false);
                m_dsShop_DailyOldShopOpen.gameObject.SetActive(true);
                m_dsShop_DailyOldShopOpen.InitUI();
            }

            ChangeBG();
        }

        /// <summary>
        /// The shop refresh hook redoes the full panel choice and background size.
        /// </summary>
        void IShop.RefreshUI()
        {
            InitUI();
        }

        /// <summary>
        /// Relies on InitUI having set the close panel's active flag first: the size is 198x140
        /// while the close panel is active and 198x290 while the open panel is.
        /// </summary>
        public void ChangeBG()
        {
            if (m_dsShop_DailyOldShopClose.gameObject.activeSelf)
            {
                m_img_dsShop_LightYellowTebi.rectTransform.sizeDelta = new Vector2(198, 140);
            }
            else
            {
                m_img_dsShop_LightYellowTebi.rectTransform.sizeDelta = new Vector2(198, 290);
            }
        }
    }
}
