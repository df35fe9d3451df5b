/*
 * On trigger success, each monster hit and each hero super crit, adds param 1 bullets to the
 * hero's clip with probability param 0.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerAddBulletClipCiTiao : DYTriggerEventCiTiao
    {
        protected override void TriggerSucess()
        {
            AddClip();
        }

        private void AddClip()
        {
            // Fewer than two params logs an error with the item id and adds nothing.
            if (GetCitiaoParam().Length < 2)
            {
                Debug.LogError("DYTriggerAddBulletClipCiTiao.NoBuff DYTriggerBuffCiTiao" + CiTiaoItem.id.ToString());
                return;
            }

            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;

            //计算概率
            if (Mathf.CeilToInt((float)GetCitiaoParam()[0] * 10000) >= UnityEngine.Random.Range(0, 10000))
            {
                // This runs when ceil(param 0 × 10000) is at least a random int from 0 to 9999. A
                // value of 0.25 gives 2500, which passes for 2501 of the 10000 values, and 1
                // always passes.
                heroPlayer.BattleWpnMgr.AddBulletClip(EZMath.IDDoubleToInt(GetCitiaoParam()[1]));
            }
        }

        protected override bool OnMonsterOnHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            AddClip();
            return true;
        }

        protected override bool OnTriggerHeroSuperCrit(DYAtkBullet bullet)
        {
            AddClip();
            return true;
        }
    }
}
