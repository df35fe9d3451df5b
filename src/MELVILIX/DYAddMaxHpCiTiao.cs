/*
 * Runs once, in Init: adds param 0 to the hero's max HP as an integer and, when param 1 is
 * positive, grows the hero's body scale by that amount.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 增加最大血量
    /// </summary>
    public class DYAddMaxHpCiTiao : DYBattleCiTiaoBaseItem
    {
       
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            //1 血量

            int maxHpVal = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            heroPlayer.AddMaxHp(maxHpVal);
            
            //缩放体型
            float bodyScale = (float)GetCitiaoParam()[1];
            if (bodyScale > 0)
            {
                heroPlayer.AddBodyScale(bodyScale);
            }
        }

    }
}
