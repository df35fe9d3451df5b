/*
 * Re-exposes the Apex Gauntlet privilege types of PrivilegeTypeConstVal as int constants, each
 * equal to the cast enum member, so callers can compare them with plain ints.
 */
using MELVILIX.DataMgr;
using DYProto;
namespace MELVILIX.DataMgr
{
    public class DYPrivilegeType
    {
        public const int ApexGauntletGoldAddition = (int) PrivilegeTypeConstVal.APEX_GAUNTLET_GOLD_ADDITION;

        public const int ApexGauntletItemFixed = (int)PrivilegeTypeConstVal.APEX_GAUNTLET_ITEM_FIXED;

        public const int ApexGauntletItemRandom = (int) PrivilegeTypeConstVal.APEX_GAUNTLET_ITEM_RANDOM;

        public const int ApexGauntletChallengerCount = (int) PrivilegeTypeConstVal.APEX_GAUNTLET_CHALLENGER_COUNT;

        public const int ApexGauntletMoveAddition = (int) PrivilegeTypeConstVal.APEX_GAUNTLET_MOVE_ADDITION;

        public const int ApexGauntletPickupAddition = (int) PrivilegeTypeConstVal.APEX_GAUNTLET_PICKUP_ADDITION;

        public const int ApexGauntletCitiao = (int) PrivilegeTypeConstVal.APEX_GAUNTLET_CITIAO;
    }
}
