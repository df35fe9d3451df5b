/*
 * Trap whose bullets follow an animated spike child. Each frame, both bullets are deactivated
 * while m_Spine's local y is below m_EnablePosY and activated otherwise. The Animator on this
 * object starts disabled and is enabled after m_Delay seconds. DUpdate skips the base.
 */
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    // 带骨骼动画的机关
    // 角色区域会消失，而子弹会生成；
    // 角色区域会出现，而子弹会停留在场景中
    public class DYShockTrapSpine : DYShockTrap
    {
        [SerializeField] private GameObject m_Spine;
        [SerializeField] private float m_EnablePosY; // 当角色区域到指定位置之后，子弹会出现
        [SerializeField] private float m_Delay; // 防止所有的子刺看起来都是同步的

        private Animator m_Animator;
        
        
        
        // 入口
        public override void Init()
        {
            base.Init();

            m_Animator = GetComponent<Animator>();
            SetAnimatorEnable(false);
            
            m_ShockMapMgr.GetTimerMgr().AddTimer(m_Delay, 1, DelayStart);
        }


        private void DelayStart(float arg1, bool arg2)
        {
            SetAnimatorEnable(true);
        }


        private void SetAnimatorEnable(bool enable)
        {
            if (m_Animator == null)
            {
                return;
            }

            m_Animator.enabled = enable;
        }


        public override void DUpdate(float dt)
        {
            if (m_Spine == null)
            {
                return;
            }
            
            if (m_Spine.transform.localPosition.y < m_EnablePosY)
            {
                // Checking the flag first calls SetActive only when the state flips, e.g. with a
                // threshold of 0.5, y at 0.2 disables once and nothing more happens until y
                // reaches 0.5.
                if (m_IsAllBulletEnable)
                {
                    SetAllBulletEnable(false);
                }
            }
            else
            {
                if (!m_IsAllBulletEnable)
                {
                    SetAllBulletEnable(true);
                }
            }
        }


        public override void DDestroy()
        {
            base.DDestroy();
        }
    }
}
