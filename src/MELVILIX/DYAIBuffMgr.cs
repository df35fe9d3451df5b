/*
 * Buff manager for one AI monster. Its add steps become message broadcasts tagged with the
 * monster, and it initialises only buffs derived from DYAIBaseBuff.
 */
namespace MELVILIX
{
    public class DYAIBuffMgr : DYBuffMgr
    {
        public DYAIMonster AIMonnter { get; private set; }
        public DYAIBuffMgr(DYAIMonster heroPlayer, int src) : base(heroPlayer, src)
        {
            AIMonnter = heroPlayer;
        }

        /// <summary>
        /// Nothing is added here: the request is broadcast with MsgIds.TryAddAIBuff, and whatever
        /// handles that message decides the outcome.
        /// </summary>
        override protected void TryAddBuff(DYBuffItem dYBuffItem)
        {
            Global.gApp.gMsgDispatcher.Broadcast<DYAIMonster, DYBuffItem>(MsgIds.TryAddAIBuff, AIMonnter, dYBuffItem);
        }
        override protected bool InitBuff(DYBaseBuff lHBaseBuff, float keepTime, float val1)
        {
            // A buff that is not an AI buff is rejected with false and left uninitialised.
            if (lHBaseBuff is DYAIBaseBuff baseBuff)
            {
                baseBuff.BuffInit(this, keepTime, val1);
                return true;
            }
            return false;
        }

        protected override void AddBuffEnd(DYBaseBuff dYBaseBuff)
        {
            // The cast yields null for a buff that is not a DYAIBaseBuff, and that null is what
            // gets broadcast.
            Global.gApp.gMsgDispatcher.Broadcast<DYAIMonster, DYAIBaseBuff>(MsgIds.AddAIBuff, AIMonnter, dYBaseBuff as DYAIBaseBuff);
        }
    }
}
