/*
 * While a BasePlayer is inside the trigger, DUpdate raises m_CurProgress by m_IncSpeed per second
 * and broadcasts the fraction with m_NameTipsID; outside, progress falls by m_DecSpeed per second
 * down to zero. Reaching m_ProgressMax sets m_IsTriggerSuccess and calls OnTriggerSuccess once,
 * which subclasses extend. In and out effects follow entry and exit until success, after which
 * both are hidden and no longer change.
 */
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    // 进度型机关，类似掌握医疗机关
    // 出发区域后，机关（UI）会自上而下的开始填充，填充满后，机关激活/完成/消失；
    // 如果触发期间停止站立在区域里，则填充会倒退
    public class DYShockTrapProgress : DYShockTrap
    {
        [SerializeField] private int m_NameTipsID;
        [SerializeField] private GameObject m_InEffect;
        [SerializeField] private GameObject m_OutEffect;

        [SerializeField] private float m_ProgressMax = 10; // 目标进度
        [SerializeField] private float m_IncSpeed = 1; // 增长速度
        [SerializeField] private float m_DecSpeed = 1; // 减少速度
        
        /// <summary>
        /// Starts at 0 and can exceed m_ProgressMax by up to one frame's increment on the filling
        /// frame.
        /// </summary>
        protected float m_CurProgress; // 当前进度
        protected bool m_IsTriggerSuccess; // 是否触发成功
        /// <summary>
        /// One flag for any BasePlayer; any exit clears it.
        /// </summary>
        protected bool m_InTrigger; // 是否在触发器内
        
        
        // 入口
        public override void Init()
        {
            base.Init();

            m_CurProgress = 0;
            m_IsTriggerSuccess = false;
            m_InTrigger = false;
            
            PlayOutEffect();
        }


        #region 碰撞相关

        public override void OnTriggerEnterImp(DYLockObj obj)
        {
            base.OnTriggerEnterImp(obj);

            if (obj is BasePlayer)
            {
                m_InTrigger = true;
                PlayInEffect();
            }
        }


        public override void OnTriggerExitImp(DYLockObj obj)
        {
            base.OnTriggerExitImp(obj);
            
            if (obj is BasePlayer)
            {
                m_InTrigger = false;
                PlayOutEffect();
            }
        }

        #endregion


        #region 进度相关

        protected virtual void UpdateProgress()
        {
            // Fraction of the target, e.g. 4 of 10 broadcasts 0.4.
            float progress = m_CurProgress / m_ProgressMax;
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShockExitTriggerProcess, m_NameTipsID, progress);
        }


        /// <summary>
        /// Called once from DUpdate after m_IsTriggerSuccess is set; overrides call the base to
        /// keep the success effects.
        /// </summary>
        protected virtual void OnTriggerSuccess()
        {
            PlaySuccessEffect();
        }

        #endregion


        #region 特效

        private void PlayInEffect()
        {
            // After success, entry and exit no longer switch the effects.
            if (m_IsTriggerSuccess)
            {
                return;
            }
            
            if (m_InEffect != null)
            {
                m_InEffect?.SetActive(true);
            }
            
            if (m_OutEffect != null)
            {
                m_OutEffect?.SetActive(false);
            }
        }

        private void PlayOutEffect()
        {
            if (m_IsTriggerSuccess)
            {
                return;
            }
            
            if (m_InEffect != null)
            {
                m_InEffect?.SetActive(false);
            }
            
            if (m_OutEffect != null)
            {
                m_OutEffect?.SetActive(true);
            }
        }

        protected virtual void PlaySuccessEffect()
        {
            if (m_InEffect != null)
            {
                m_InEffect?.SetActive(false);
            }
            
            if (m_OutEffect != null)
            {
                m_OutEffect?.SetActive(false);
            }
        }
        

        #endregion


        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);

            // Nothing changes after success, and no further progress is broadcast.
            if (m_IsTriggerSuccess)
            {
                return;
            }
            
            if (m_InTrigger)
            {
                // E.g. speed 1 and max 10: ten seconds inside fills it. The broadcast comes before
                // the success check, so the last message can report 1 or more.
                m_CurProgress += dt* m_IncSpeed;
                UpdateProgress();
                
                if (m_CurProgress >= m_ProgressMax)
                {
                    m_IsTriggerSuccess = true;
                    OnTriggerSuccess();
                }
            }
            
            else if (m_CurProgress > 0)
            {
                // E.g. progress 3 at speed 1 drains in three seconds; clamped at 0 and broadcast
                // every frame until it reaches 0.
                m_CurProgress -= dt* m_DecSpeed;
                m_CurProgress = Mathf.Max(0, m_CurProgress);
                UpdateProgress();
            }
        }

        public override void DDestroy()
        {
            base.DDestroy();
        }
    }
}
