/*
 * Hero buff that freezes the hero. Init pauses the HeroPlayer, and the hero resumes only when the
 * base BuffDestroy reports success, so a destroy that fails leaves the hero paused.
 */
using UnityEngine;
namespace MELVILIX
{
    public class DYHeroIceBuff : DYHeroBaseBuff
    {
        public override void BuffInit(DYHeroBuffMgr heroBuffMgr, float keepTime, float val)
        {
            base.BuffInit(heroBuffMgr, keepTime, val);
            heroBuffMgr.HeroPlayer.Pause();
        }

        public override bool BuffDestroy()
        {
            if (base.BuffDestroy())
            {
                m_HeroBuffMgr.HeroPlayer.Resume();
                return true;
            }
            return false;
        }
    }
}
