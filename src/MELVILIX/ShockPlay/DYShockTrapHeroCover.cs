/*
 * Progress trap that, once filled, shows the cover object and cover effect for m_Duration seconds.
 * When that timer ends it restarts the end animation on the cover effect's Animator, hides the
 * model, and after m_AnimEndTime more seconds deactivates the whole trap. All timing runs on the
 * map manager's one-shot timers.
 */
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    // 在该区域里，角色会被杂草遮挡，此时怪物无法锁定到角色。
    public class DYShockTrapHeroCover : DYShockTrapProgress
    {
        [SerializeField] private GameObject m_Cover;
        [SerializeField] private GameObject m_Model;
        
        [SerializeField] private float m_Duration = 5;
        
        [SerializeField] private GameObject m_EffectCover;
        [SerializeField] private string m_AnimEnd;
        [SerializeField] private float m_AnimEndTime;

        private Animator m_Animator;
        
        
        public override void Init()
        {
            base.Init();
            
            if (m_EffectCover != null)
            {
                // The Animator must sit on the cover effect object itself; without one the end
                // animation is skipped.
                m_Animator = m_EffectCover.GetComponent<Animator>();
            }

            // Starts hidden; after success it stays shown until the whole object is deactivated.
            SetCoverActive(false);
        }


        protected override void OnTriggerSuccess()
        {
            base.OnTriggerSuccess();
            
            SetCoverActive(true);
            
            // 成功后，开启倒计时
            m_ShockMapMgr.GetTimerMgr().AddTimer(m_Duration, 1, OnTimeOver);
        }


        private void OnTimeOver(float arg1, bool arg2)
        {
            PlayEffect_End();
            
            if (m_Model != null)
            {
                m_Model.SetActive(false);
            }
            
            m_ShockMapMgr.GetTimerMgr().AddTimer(m_AnimEndTime, 1, OnEffectEndOver);
        }

        private void OnEffectEndOver(float arg1, bool arg2)
        {
            gameObject.SetActive(false);
        }


        private void SetCoverActive(bool active)
        {
            if (m_Cover != null)
            {
                m_Cover.SetActive(active);
            }
        }
        
        
        
        protected override void PlaySuccessEffect()
        {
            base.PlaySuccessEffect();
            
            PlayEffect_Cover(true);
        }
        
        #region 特效
        
        private void PlayEffect_Cover(bool active)
        {
            if (m_EffectCover != null)
            {
                m_EffectCover.SetActive(active);
            }
        }

        private void PlayEffect_End()
        {
            // Layer -1 and normalized time 0 restart the clip from its beginning.
            m_Animator?.Play(m_AnimEnd, -1, 0);
        }
        

        #endregion


        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);
        }


        public override void DDestroy()
        {
            base.DDestroy();
        }
    }
}
