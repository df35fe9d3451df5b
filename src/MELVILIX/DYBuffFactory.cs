/*
 * Chooses a buff class for a buff item from its targetType, its type and a source code. For
 * targetType 0, source 2 yields pet buffs, source 1 yields hero buffs, and any other source
 * returns null. Every other targetType yields an AI buff chosen by type, with DYAINormalBuff as
 * the fallback.
 */
namespace MELVILIX
{
    public class DYBuffFactory
    {
        public static DYBaseBuff ZMWave_GetBuff(DYBuffItem buffItem, int src)
        {
            DYBaseBuff lHBaseBuff = null;
            if (buffItem.targetType == 0)
            {
                // Source 2 returns early; only HpBeheadedKill has a pet class of its own.
                if (src == 2)
                {
                    if (buffItem.type == DYBuffType.HpBeheadedKill)
                    {
                        lHBaseBuff = new PetBeheadedKillBuff();
                    }
                    else
                    {
                        lHBaseBuff = new DYPetNormalBuff();
                    }
                    return lHBaseBuff;
                }
                // With targetType 0 and a source other than 1 or 2, nothing is created and null is
                // returned.
                if (src == 1)
                {
                    if (buffItem.type == DYBuffType.AIHittedTriggerAIBuff)
                    {
                        lHBaseBuff = new DYTriggerBuffToAI();
                    }
                    else if (buffItem.type == DYBuffType.HolyHeart)
                    {
                        lHBaseBuff = new DYHolyHeartBuff();
                    }
                    else if (buffItem.type == DYBuffType.AvoidInjury)
                    {
                        lHBaseBuff = new DYAvoidInjuryBuff();
                    }
                    else if (buffItem.type == DYBuffType.HpBeheadedKill)
                    {
                        lHBaseBuff = new DYBeheadedKillBuff();
                    }
                    else if (buffItem.type == DYBuffType.IceFrozen)
                    {
                        lHBaseBuff = new DYHeroIceBuff();
                    }
                    else if (buffItem.type == DYBuffType.AvoidInjuryForBuff)
                    {
                        lHBaseBuff = new DYAvoidInjuryForBuff();
                    }
                    else
                    {
                        lHBaseBuff = new DYNormalBuff();
                    }
                }
            }
            else if (buffItem.type == DYBuffType.AIIceBuff)
            {
                lHBaseBuff = new DYAIIceBuff();
            }
            else if (buffItem.type >= DYBuffType.AIDamageBuffStart && buffItem.type <= DYBuffType.AIDamageBuffEnd)
            {
                lHBaseBuff = new DYAIDamageBuff();
            }
            else if (buffItem.type == DYBuffType.AICurseBuff)
            {
                lHBaseBuff = new DYAICurseDamageBuff();
            }
            else
            {
                lHBaseBuff = new DYAINormalBuff();
            }
            return lHBaseBuff;

        }
    }
}
