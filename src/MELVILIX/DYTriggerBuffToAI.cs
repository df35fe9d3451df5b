/*
 * After-hit trigger: for a live monster hit by a bullet flagged to trigger buffs, it rolls against
 * CurVal and adds every buff id in GetParam()[1] onward to the monster.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerBuffToAI : DYTriggerEventBuff
    {
        public override void HandleAIAfterHitted(DYAtkBullet dYAtkBullet, DYAIMonster AIMonster)
        {
            if (AIMonster.Live && dYAtkBullet.AtkData.TiggerBulletBuff)
            {
                // For example, CurVal 0.25 becomes 25, and Range(0,100) yields 0 to 99, so 26 of
                // the 100 rolls pass.
                var val = EZMath.IDFloatToInt(CurVal * 100.0f);
                var v2 = UnityEngine.Random.Range(0, 100);
                if (val >= v2)
                {
                    for (int i = 1; i < BuffItem.param.Length; i++)
                    {
                        var buffId = EZMath.IDFloatToInt(GetParam()[i]);
                        AIMonster.BuffMgr.AddBuff(buffId);
                    }
                }
            }
        }
    }
}
