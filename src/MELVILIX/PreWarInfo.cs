/*
 * Describes one pre-war requirement. The constructor's type, 1 to 3, selects one of three systems
 * through GetSystemId, and every other method switches on that system id. The methods report the
 * player's current value against the target as a ratio, formatted progress, attack text,
 * navigation and unlock state. Any other type maps to system 0, so each method falls through to 0,
 * an empty string or false.
 */
using UnityEngine;

namespace MELVILIX
{
    public class PreWarInfo
    {
        private readonly int _preWarType;
        private readonly int _targetVal;
        
        public PreWarInfo(int preWarType, int targetVal)
        {
            _preWarType = preWarType;
            _targetVal = targetVal;
        }
        
        public int GetSystemId()
        {
            switch (_preWarType)
            {
                case 1:
                    return 100;
                case 2:
                    return 200;
                case 3:
                    return 300;
            }

            return 0;
        }

        public float GetProgress()
        {
            // Converts to float so the divisions below are not integer divisions. A target of 0
            // makes them divide by zero.
            float targetVal = _targetVal * 1f;
            switch (GetSystemId())
            {
                case 100:
                    var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
                    return weapon.Lv / targetVal;
                case 200:
                    var rank = Global.gApp.gSystemMgr.gEquipMgr.GetWearEquipAverageRank();
                    // The worn equipment's average rank divided by the target rank.
                    return rank / targetVal;
                case 300:
                    var lv = Global.gApp.gSystemMgr.gRobotMgr.GetLevelTotal();
                    return lv / targetVal;
            }

            return 0f;
        }

        public string GetDescTitle()
        {
            switch (GetSystemId())
            {
                case 100:
                    return UiTools.Localize(3191);
                case 200:
                    return UiTools.Localize(3192);
                case 300:
                    return UiTools.Localize(3148);
            }
            return string.Empty;
        }
        
        public string GetDesc()
        {
            switch (GetSystemId())
            {
                case 100:
                    return UiTools.Localize(3136);
                case 200:
                    return UiTools.Localize(3137);
                case 300:
                    return UiTools.Localize(3189);
            }
            return string.Empty;
        }

        public string GetProgressFormat()
        {
            switch (GetSystemId())
            {
                case 100:
                    var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
                    var lv = weapon.Lv.ToString();
                    // Only the current value is tinted, and only while it is below the target.
                    if (weapon.Lv < _targetVal)
                    {
                        lv = DYColorUtil.FormatColor(lv, DYColorUtil.HtmlColorRed);
                    }

                    return UiTools.Localize(5004, lv, _targetVal);
                case 200:
                    var rank = Global.gApp.gSystemMgr.gEquipMgr.GetWearEquipAverageRank();
                    // Both sides are shown as rank names rather than numbers, and there is no
                    // colouring for this system.
                    return UiTools.Localize(5004, RankId.GetRankName(rank), RankId.GetRankName(_targetVal));
                case 300:
                    var lv2 = Global.gApp.gSystemMgr.gRobotMgr.GetLevelTotal();
                    var lv2Text = lv2.ToString();
                    if (lv2 < _targetVal)
                    {
                        lv2Text = DYColorUtil.FormatColor(lv2Text, DYColorUtil.HFF6962);
                    }

                    return UiTools.Localize(5004, lv2Text, _targetVal);
            }
            return string.Empty;
        }

        public string GetAtkNowFormat()
        {
            double atk = 0;
            switch (GetSystemId())
            {
                case 100:
                    var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
                    var tab = Global.gApp.gGameData.WeaponData.Get(weapon.Id);
                    // Recomputes the equipped weapon's attack from its table row, quality and
                    // level.
                    atk = Global.gApp.gSystemMgr.gWeaponMgr.GetWeaponAtk(tab, weapon.GetQuality(), weapon.Lv);
                    break;
                case 200:
                    atk = Global.gApp.gSystemMgr.gEquipMgr.GetWearEquipAtk();
                    break;
                case 300:
                    atk = Global.gApp.gSystemMgr.gRobotMgr.GetAttackForRole();
                    break;
            }
            // An unmatched system leaves atk at 0, which is still formatted.
            return UiTools.FormateMoney(atk);
        }

        public bool HandleGoTo()
        {
            switch (GetSystemId())
            {
                case 100:
                    // Returns the result reported by DirectTo for the matching target.
                    return Global.gApp.gSystemMgr.DirectTo(10002, false);
                case 200:
                    return Global.gApp.gSystemMgr.DirectTo(10003, false);
                case 300:
                    return Global.gApp.gSystemMgr.DirectTo(10030, false);
            }

            return false;
        }

        public bool IsSystemActive()
        {
            // Unknown types check system id 0.
            return DYUnlockSystemUtils.IsUnlockSystem(GetSystemId(), false);
        }
    }
}
