/*
 * On Init, adds the first parameter to the pass's experience increase; nothing here takes it back
 * on Destroy.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 知识之泉
    /// </summary>
    public class DYIncBattleExpCiTiao : DYBattleCiTiaoBaseItem
    {
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            float expInc = EZMath.DoubleToFloat(GetCitiaoParam()[0]);
            Global.gApp.CurBattleScene.PassInfo.AddExpInc(expInc);
        }
    }
}
