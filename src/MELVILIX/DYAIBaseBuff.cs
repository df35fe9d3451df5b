/*
 * Base for buffs placed on an AI monster: it keeps that monster's buff manager for subclasses and
 * announces removal through the global message dispatcher.
 */
namespace MELVILIX
{
    public class DYAIBaseBuff : DYBaseBuff
    {
        protected DYAIBuffMgr m_AIBuffMgr;
        virtual public void BuffInit(DYAIBuffMgr heroBuffMgr, float keepTime, float val)
        {
            // Stored before Init so subclasses can reach the monster as soon as base.BuffInit
            // returns.
            m_AIBuffMgr = heroBuffMgr;
            Init(heroBuffMgr, keepTime, val);
        }

        public override bool BuffDestroy()
        {
            if (base.BuffDestroy())
            {
                // Sent only on the first successful destroy, because the base returns false once
                // IsDestroyed is set.
                Global.gApp.gMsgDispatcher.Broadcast<DYAIMonster, DYBaseBuff>(MsgIds.RemoveAIBuff, m_AIBuffMgr.AIMonnter, this);
                return true;
            }
            return false;
        }
    }
}
