/*
 * Pet counterpart of the hero beheaded-kill buff. After a hit, it kills a live monster whose AI
 * type matches GetParam()[0] once the monster's HP percent is at or below GetParam()[1], and it
 * logs a warning on every kill.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 宠物处刑BUFF  
    /// </summary>
    public class PetBeheadedKillBuff : PetTriggerEventBuff
    {
        public override void HandleAIAfterHitted(DYAtkBullet dYAtkBullet, DYAIMonster AIMonster)
        {
            if (AIMonster.Live && AIMonster.AIType == GetAIType())
            {
                var triggerVal = GetTriggerVal();
                // A missing or non-positive threshold disables the kill entirely.
                if (triggerVal > 0)
                {
                
                    if(AIMonster.GetHpPercent() <= triggerVal){
                        AIMonster.MonsterBeheadedKill();
                        Debug.LogWarning("PetBeheadedKillBuff");
                    }
                }
                
            }
        }

        DYAIType GetAIType()
        {
            // With no params, this warns and falls back to DYAIType.Normal.
            if (BuffItem.param.Length!=0)
            {
                var val = GetParam()[0];
                // The float param is truncated to int before the enum cast.
                return (DYAIType)((int)val);
            }
            Debug.LogWarning("GetAIType error buffId = " + BuffItem.id);
            return DYAIType.Normal;
        }
        
        float GetTriggerVal()
        {
            if (BuffItem.param.Length>1)
            {
                return GetParam()[1];
            }
            // With fewer than two params, the zero returned here switches the kill off.
            Debug.LogWarning("GetTriggerVal error buffId = " + BuffItem.id);
            return 0;
        }
    }
}
