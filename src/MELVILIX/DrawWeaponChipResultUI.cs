/*
 * Picks a box-opening presentation from the best reward in a weapon-chip draw and then shows the
 * rewards in the shared item-get window. ShowReward records the list and draw type, finds the
 * highest item quality, maps it with RankId.ToQuality, and enables only the closed and opened
 * boxes for tiers 3, 4 or 5. After an Animator clip picked by draw type and a DelayCallBack wait,
 * CommonGetItemUI opens. When that window closes, some draw types may also open ShopDrawTips
 * before this window closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DrawWeaponChipResultUI : DYBaseUI
    {

        private List<DYItemDTO> m_AllReward;
        private int m_DrawType;

        [SerializeField] private RectTransform_Container m_closeNode;
        
        [SerializeField] private Transform_Container m_boxquality3;
        
        [SerializeField] private Transform_Container m_boxquality4;
        
        [SerializeField] private Transform_Container m_boxquality5;
        
        [SerializeField] private RectTransform_Container m_openNode;

        [SerializeField] private RectTransform_Image_Container m_box_open;
        
        [SerializeField] private RectTransform_Image_Container m_box_openDia;
        
        [SerializeField] private Transform_Container m_boxopnequality3;
        
        [SerializeField] private Transform_Container m_boxopnequality4;
        
        [SerializeField] private Transform_Container m_boxopnequality5;
        
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
        }
        
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
        }

        /// <summary>
        /// itemDTOs must not be null. Quality starts at 1, so an empty list maps from 1, and the
        /// highest qua found wins.
        /// </summary>
        public void ShowReward(List<DYItemDTO> itemDTOs, int drawType)
        {
            m_DrawType = drawType;
            m_AllReward = itemDTOs;
            int quality = 1;
            for (int i = 0; i < itemDTOs.Count; i++)
            {
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemDTOs[i].itemId);
                if (itemItem != null && itemItem.qua > quality)
                {
                    quality = itemItem.qua;
                }
            }
            
            // Only mapped values of 3, 4 and 5 have boxes. Any other result hides both box sets.
            quality = RankId.ToQuality(quality);
            m_boxquality3.SetActive(quality == 3);
            m_boxquality4.SetActive(quality == 4);
            m_boxquality5.SetActive(quality == 5);

            m_boxopnequality3.SetActive(quality == 3);
            m_boxopnequality4.SetActive(quality == 4);
            m_boxopnequality5.SetActive(quality == 5);
            
            // Draw type 5 plays the second chip clip and every other type plays the first.
            gameObject.GetComponent<Animator>()?.Play(m_DrawType == 5 ? "DrawOnceChipUI_chip_2" : "DrawOnceChipUI_chip_1");
            // CommonGetItemUI is opened by PlayOpenBoxAniCallBack only after the DelayCallBack
            // wait set with 3.6330f.
            gameObject.AddComponent<DelayCallBack>().SetAction(PlayOpenBoxAniCallBack, 3.6330f, true);
        }

        /// <summary>
        /// The stored m_AllReward and m_DrawType must be set by ShowReward before this runs.
        /// </summary>
        void PlayOpenBoxAniCallBack()
        {
            CommonGetItemUI ui = (CommonGetItemUI)Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI, null);
            ui.ShowReward(m_AllReward, null,2006);
            ui.SetCloseCallback(() =>
            {
                // Only draw types 2, 3 and 5 can lead to the tips window. Even then, it opens only
                // when the shop draw manager reports that the current weapon needs the upgrade
                // prop.
                if (m_DrawType == 2 || m_DrawType == 3 || m_DrawType == 5)
                {
                    if ( Global.gApp.gSystemMgr.gShopDrawMgr.GetIsNowWeaponNeedWeaponUpgradeProp())
                    {
                        ShopDrawTips drawTips = (ShopDrawTips)Global.gApp.gUiMgr.OpenUI(DYUICfg.ShopDrawTips, null);
                        // The tips window is filled from the manager's sorted reward and is opened
                        // before this window closes.
                        drawTips.InitWeaponChipUI(Global.gApp.gSystemMgr.gShopDrawMgr.GetSortReward());
                    }
                }
                // Runs for every draw type, whether or not tips were shown.
                TouchClose();
            });
        }

        /// <summary>
        /// Read-only accessors to the serialized node references.
        /// </summary>
        public RectTransform_Container closeNode
        {
            get { return m_closeNode; }
        }

        public Transform_Container boxquality3
        {
            get { return m_boxquality3; }
        }

        public Transform_Container boxquality4
        {
            get { return m_boxquality4; }
        }

        public Transform_Container boxquality5
        {
            get { return m_boxquality5; }
        }

        public RectTransform_Container openNode
        {
            get { return m_openNode; }
        }

        public RectTransform_Image_Container box_open
        {
            get { return m_box_open; }
        }

        public RectTransform_Image_Container box_openDia
        {
            get { return m_box_openDia; }
        }

        public Transform_Container boxopnequality3
        {
            get { return m_boxopnequality3; }
        }

        public Transform_Container boxopnequality4
        {
            get { return m_boxopnequality4; }
        }

        public Transform_Container boxopnequality5
        {
            get { return m_boxopnequality5; }
        }

        protected override void OnReleaseList()
        {
        }
    }
}
