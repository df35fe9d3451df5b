/*
 * Integer constants for six draw modes (single, ten and ad draws of equipment or weapon upgrade
 * props) and for two card pools, weapon and equip.
 */
using UnityEngine;

namespace MELVILIX.DataMgr
{
    //抽卡类型
    public class DrawType
    {
        public const int  OnceDrawEquip = 0;
        public const int  TenDrawEquip = 1;
        public const int  OnceDrawWeaponUpgradeProp = 2;
        public const int  TenDrawWeaponUpgradeProp = 3;
        public const int  AdDrawEquip = 4;
        public const int  AdDrawWeaponUpgradeProp = 5;
    }
    
    //卡池类型
    public class DrawEnum
    {
        public const int  Weapon = 0;
        public const int  Equip = 1;
    }
    

}
