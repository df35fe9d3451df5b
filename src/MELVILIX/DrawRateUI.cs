/*
 * Shows the draw-rate panel that matches a shop draw type, or the robot panel through a separate
 * call, and closes the whole window from any close button. Callers open the window and then call
 * InitUI with a draw type or call ShowActivityRobot. Both only switch a panel on, so what is
 * visible depends on the prefab's starting state plus these calls.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DrawRateUI : DYBaseUI
    {
        [SerializeField]
        private RectTransform_Image_Container m_adWeaponChip;
        [SerializeField]
        private RectTransform_Button_Image_Container m_adWpChiplClose;
        [SerializeField]
        private RectTransform_Image_Container m_diaWeaponChip;
        [SerializeField]
        private RectTransform_Button_Image_Container m_diaWpChipClose;
        [SerializeField]
        private RectTransform_Image_Container m_diaWeaponChip10;
        [SerializeField]
        private RectTransform_Button_Image_Container m_diaWpChipClose10;
        [SerializeField]
        private RectTransform_Image_Container m_adEquip;
        [SerializeField]
        private RectTransform_Button_Image_Container m_adEquipClose;
        [SerializeField]
        private RectTransform_Image_Container m_diaEquip;
        [SerializeField]
        private RectTransform_Button_Image_Container m_diaEquipClose;
        [SerializeField]
        private RectTransform_Image_Container m_diaEquip10;
        [SerializeField]
        private RectTransform_Button_Image_Container m_diaEquipClose10;
        [SerializeField]
        private RectTransform_Image_Container m_diaRobot;
        [SerializeField]
        private RectTransform_Button_Image_Container m_diaRobotClose;

        public RectTransform_Image_Container adWeaponChip => m_adWeaponChip;
        public RectTransform_Button_Image_Container adWpChiplClose => m_adWpChiplClose;
        public RectTransform_Image_Container diaWeaponChip => m_diaWeaponChip;
        public RectTransform_Button_Image_Container diaWpChipClose => m_diaWpChipClose;
        public RectTransform_Image_Container diaWeaponChip10 => m_diaWeaponChip10;
        public RectTransform_Button_Image_Container diaWpChipClose10 => m_diaWpChipClose10;
        public RectTransform_Image_Container adEquip => m_adEquip;
        public RectTransform_Button_Image_Container adEquipClose => m_adEquipClose;
        public RectTransform_Image_Container diaEquip => m_diaEquip;
        public RectTransform_Button_Image_Container diaEquipClose => m_diaEquipClose;
        public RectTransform_Image_Container diaEquip10 => m_diaEquip10;
        public RectTransform_Button_Image_Container diaEquipClose10 => m_diaEquipClose10;
        public RectTransform_Image_Container diaRobot => m_diaRobot;
        public RectTransform_Button_Image_Container diaRobotClose => m_diaRobotClose;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            // Applies localized text once the base window is set up.
            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // Every panel's close button is routed to the same TouchClose, whichever panel is
            // visible.
            m_adEquipClose.button.onClick.AddListener(TouchClose);
            m_diaEquipClose.button.onClick.AddListener(TouchClose);
            m_diaWpChipClose10.button.onClick.AddListener(TouchClose);
            m_diaEquipClose10.button.onClick.AddListener(TouchClose);
            m_adWpChiplClose.button.onClick.AddListener(TouchClose);
            m_diaWpChipClose.button.onClick.AddListener(TouchClose);
            m_diaRobotClose.button.onClick.AddListener(TouchClose);
        }


        /// <summary>
        /// Paid single and ten draws share one panel per reward kind (m_diaEquip or
        /// m_diaWeaponChip), while ad draws have their own panels; a draw type not listed turns
        /// nothing on, and nothing here turns panels off.
        /// </summary>
        public void InitUI(int drawType)
        {
            switch (drawType)
            {
                case DataMgr.DrawType.OnceDrawEquip:
                case DataMgr.DrawType.TenDrawEquip:
                    m_diaEquip.gameObject.SetActive(true);
                    break;
                case DataMgr.DrawType.OnceDrawWeaponUpgradeProp:
                case DataMgr.DrawType.TenDrawWeaponUpgradeProp:
                    m_diaWeaponChip.gameObject.SetActive(true);
                    break;
                case DataMgr.DrawType.AdDrawEquip:
                    m_adEquip.gameObject.SetActive(true);
                    break;
                case DataMgr.DrawType.AdDrawWeaponUpgradeProp:
                    m_adWeaponChip.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Works without InitUI and needs no draw type; it only switches the robot panel on.
        /// </summary>
        public void ShowActivityRobot()
        {
            m_diaRobot.gameObject.SetActive(true);
        }

        /// <summary>
        /// Left empty because this window builds no pooled items to release.
        /// </summary>
        protected override void OnReleaseList()
        {
        }
    }
}
