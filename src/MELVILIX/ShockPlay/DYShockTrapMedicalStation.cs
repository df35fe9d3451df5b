/*
 * Progress trap that, when its bar fills, heals the hero by m_AddHp and then deactivates itself,
 * so each station heals once.
 */
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    public class DYShockTrapMedicalStation : DYShockTrapProgress
    {
        [SerializeField] private int m_AddHp = 1; // 一次加几滴血
        
        
        public override void Init()
        {
            base.Init();
        }

        protected override void OnTriggerSuccess()
        {
            base.OnTriggerSuccess();
            
            m_HeroPlayer.AddHp(m_AddHp);
            
            gameObject.SetActive(false); // 整个机关就消失了
        }
    }
}
