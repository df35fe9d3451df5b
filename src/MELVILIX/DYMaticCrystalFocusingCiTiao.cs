/*
 * At Init, multiplies one pet's scale by the second parameter. If the pet is absent at that
 * moment, nothing retries, and the scale is not undone on Destroy.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYMaticCrystalFocusingCiTiao : DYBattleCiTiaoBaseItem
    {
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            int petId = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            DYBasePet dYBasePet = Global.gApp.CurBattleScene.PlayerMgr.PetMgr.GetPet(petId);
            if (dYBasePet != null)
            {
                // Example: a factor of 1.2 on a scale of 1 gives 1.2.
                dYBasePet.transform.localScale = dYBasePet.transform.localScale * (float)GetCitiaoParam()[1];
            }
        }

    }
}
