/*
 * Freezes the AI monster for the buff's life. The monster is paused on init and resumed on the
 * first successful destroy.
 */
namespace MELVILIX
{
    public class DYAIIceBuff : DYAIBaseBuff
    {
        public override void BuffInit(DYAIBuffMgr heroBuffMgr, float keepTime, float val)
        {
            base.BuffInit(heroBuffMgr, keepTime, val);
            m_AIBuffMgr.AIMonnter.Pause();
            if (m_AIBuffMgr.AIMonnter.AIType != DYAIType.Normal)
            {
                // Monsters whose AIType is not Normal are held for only 0.1 seconds.
                SetBuffKeepTime(0.1f);
            }
        }
        public override bool BuffDestroy()
        {
            if (base.BuffDestroy())
            {
                m_AIBuffMgr.AIMonnter.Resume();
                return true;
            }
            return false;
        }
    }
}
