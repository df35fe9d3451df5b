/*
 * Holds the configs, the owned-weapon record, the manager and parent references, and the timers
 * and flags that the card's control code sets in Init and reads afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
using LitJson;

namespace MELVILIX
{
    public partial class WeaponUI_WeaponItemUI : DYBaseResUI
    {
        private DYItemItem m_ItemCfg;
        private DYWeaponCfgItem m_WeaponCfgItem;
        private DYWeaponItemDTO m_WeaponItemDTO;
        private WeaponUI m_WeaponUI;
        private DYWeaponMgr m_WeaponMgr;
        private Animator m_Animator;
        private int m_UiIndex;
        private float m_OneKeyToLvTime;
        private bool m_IsNewEquip;
    }
}
