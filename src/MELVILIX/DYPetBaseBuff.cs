/*
 * Base for pet buffs. BuffInit remembers the pet manager and runs the shared Init, and a
 * successful BuffDestroy broadcasts RemovePetBuff with that manager's pet and this buff.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 所有宠物Buff的基类
    /// </summary>
    public class DYPetBaseBuff : DYBaseBuff
    {
        private DYPetBuffMgr m_AIBuffMgr;

        public virtual void BuffInit(DYPetBuffMgr petBuffMgr,float keepTime,float val)
        {
            m_AIBuffMgr = petBuffMgr;
            Init(petBuffMgr,keepTime,val);
        }

        public override bool BuffDestroy()
        {
            if (base.BuffDestroy())
            {
                // The remove message is sent from the buff itself, so it also goes out when buffs
                // are destroyed outside RemoveBuff.
                Global.gApp.gMsgDispatcher.Broadcast<DYBasePet,DYPetBaseBuff>(MsgIds.RemovePetBuff,m_AIBuffMgr.Pet,this);
                return true;
            }
            return false;
        }
        
    }
}
