/*
 * Base for hero trigger buffs. The managers call HandleAIPreHitted before a hit and
 * HandleAIAfterHitted after it, and both do nothing by default.
 */
namespace MELVILIX
{
    /// <summary>
    /// 触发事件Buff的基类
    /// </summary>
    public abstract class DYTriggerEventBuff : DYHeroBaseBuff
    {
        public virtual void HandleAIAfterHitted(DYAtkBullet dYAtkBullet, DYAIMonster AIMonster)
        {
            
        }

        public virtual void HandleAIPreHitted(DYAtkBullet dYAtkBullet, DYAIMonster AIMonster)
        {
            
        }
    }
    
}
