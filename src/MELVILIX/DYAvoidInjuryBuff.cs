/*
 * Hero buff that makes every renderer under the hero's rotate node blink while it lasts. BuffInit
 * caches the renderers and writes 20 into each material's "_Speed" float, and BuffDestroy writes 0
 * back before the base teardown runs.
 */
using Spine;
using UnityEngine;

namespace MELVILIX
{
    public class DYAvoidInjuryBuff : DYHeroBaseBuff
    {
        string m_BlinkKey = "_Speed";
        Renderer[] m_AllRenders;
        public override void BuffInit(DYHeroBuffMgr heroBuffMgr, float keepTime, float val)
        {
            base.BuffInit(heroBuffMgr, keepTime, val);
            // The renderers are collected once here and reused by BuffDestroy.
            m_AllRenders = heroBuffMgr.HeroPlayer.RotateNode.GetComponentsInChildren<Renderer>();
            SetBlinkSpeed(20);
        }

        public override bool BuffDestroy()
        {
            SetBlinkSpeed(0);
            return base.BuffDestroy();
        }

        void SetBlinkSpeed(float speed)
        {
            foreach (var item in m_AllRenders)
            {
                item.material.SetFloat(m_BlinkKey,speed);
            }
        }
    }
}
