/*
 * Pet buff base with empty pre-hit and after-hit hooks; DYPetBuffMgr dispatches after-hit events
 * to these.
 */
namespace MELVILIX
{
    public abstract class PetTriggerEventBuff:DYPetBaseBuff
    {

        public virtual void HandleAIAfterHitted(DYAtkBullet dYAtkBullet, DYAIMonster AIMonster)
        {
            
        }

        public virtual void HandleAIPreHitted(DYAtkBullet dYAtkBullet, DYAIMonster AIMonster)
        {
            
        }
    }
}
