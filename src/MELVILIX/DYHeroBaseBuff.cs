/*
 * Base for hero buffs: BuffInit stores the hero manager for subclasses, then runs the shared Init
 * with the keep time and value.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 所有Buff的基类
    /// </summary>
    public class DYHeroBaseBuff : DYBaseBuff
    {
        protected DYHeroBuffMgr m_HeroBuffMgr;
        public virtual void BuffInit(DYHeroBuffMgr heroBuffMgr,float keepTime,float val)
        {
            m_HeroBuffMgr = heroBuffMgr;
            Init(heroBuffMgr,keepTime,val);
        }
    }
}
