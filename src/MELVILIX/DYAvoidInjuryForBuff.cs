/*
 * Hero buff that decides whether a monster should be unable to injure the hero, based on buffs the
 * monster itself carries.
 */
namespace MELVILIX
{
    public class DYAvoidInjuryForBuff : DYHeroBaseBuff
    {
        public bool IsAvoidInjury(DYAIMonster aiMonster)
        {
            if (aiMonster == null)
                return false;
            // param[1] selects the match mode and param[2] onward are the ids to look for, so a
            // config with fewer than two params never matches.
            if (BuffItem.param.Length < 2)
                return false;
            // Mode 0 matches on a nonzero buff-type total in the monster's manager. Any other mode
            // needs an undestroyed buff with that exact config id.
            if (EZMath.IDFloatToInt(BuffItem.param[1]) == 0)
            {
                for (int i = 2; i < BuffItem.param.Length; i++)
                {
                    if (aiMonster.BuffMgr.HasBuffByType(EZMath.IDFloatToInt(BuffItem.param[i])))
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 2; i < BuffItem.param.Length; i++)
                {
                    if (aiMonster.BuffMgr.GetBuffById(EZMath.IDFloatToInt(BuffItem.param[i])) != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
