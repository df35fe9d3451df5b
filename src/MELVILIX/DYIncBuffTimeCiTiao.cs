/*
 * Whenever any buff is being added to a monster, passes the first parameter to that buff's
 * MulBuffKeepTime.
 */
namespace MELVILIX
{
    /// <summary>
    /// 持久不衰
    /// </summary>
    public class DYIncBuffTimeCiTiao : DYTriggerEventCiTiao
    {
        protected override void TriggerSucess()
        {
        }

        protected override bool OnTriggerAddAIBuffOR(DYAIMonster aIMonster, DYAIBaseBuff aiBuff)
        {
            aiBuff.MulBuffKeepTime((float)GetCitiaoParam()[0]);
            return false;
        }
    }
}
