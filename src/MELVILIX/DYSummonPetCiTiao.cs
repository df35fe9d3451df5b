/*
 * Adds the pet whose id is param 0 to the battle's pet manager once, as soon as the item is
 * initialised.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYSummonPetCiTiao : DYBattleCiTiaoBaseItem
    {
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            int pet = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            Global.gApp.CurBattleScene.PlayerMgr.PetMgr.AddPet(pet);
        }
    }
}
