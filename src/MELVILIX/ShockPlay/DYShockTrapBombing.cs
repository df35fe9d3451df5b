/*
 * Bombing trap. Once its progress bar fills, a plane is shown and, after m_PlaneInterval seconds,
 * the update loop drops one hero bullet every m_BombInterval at each entry of m_Bombs in order.
 * Bomb attack is the hero's weapon attack multiplied by the room's HP parameter; the first bomb
 * starts a camera shake and later ones lengthen it. After the last bomb the trap object
 * deactivates itself. No bullets are created at Init, and the bombs live in their own list, which
 * DDestroy recycles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    public class DYShockTrapBombing : DYShockTrapProgress
    {
        // 飞机飞到特定位置后，开始连续投下炸弹
        
        [SerializeField] private float m_PlaneInterval = 0.5f;
        [SerializeField] private float m_BombInterval = 0.1f;
        
        [SerializeField] private float m_ShakeDelayTime = 0.5f;
        [SerializeField] private float m_ShakeTime = 0.2f;
        [SerializeField] private float m_ShakeAmp = 0.6f;
        
        [SerializeField] private GameObject m_Plane;
        [SerializeField] private List<GameObject> m_Bombs;

        /// <summary>
        /// Separate from the base hero bullet slot, so each bomb stays alive instead of recycling
        /// the one before it.
        /// </summary>
        private List<DYTrackBullet> m_BombBullets = new List<DYTrackBullet>();

        private int m_CurDropBombIndex;
        private bool m_IsDropBombing;
        private float m_BombTimer;


        public override void Init()
        {
            base.Init();
            
            CheckData();
            
            // Hidden until the trigger succeeds; m_Plane must be assigned.
            m_Plane.SetActive(false);
        }


        #region 进度

        protected override void OnTriggerSuccess()
        {
            base.OnTriggerSuccess();
            
            ShowPlane();
        }

        #endregion


        #region 炸弹大轰炸

        private void CheckData()
        {
            if (m_Bombs.Count <= 0)
            {
                Global.Log("the count of m_Bombs is 0");
            }
        }

        private void ShowPlane()
        {
            m_Plane.SetActive(true);
            
            // Only a one-shot delay here; the flag it sets lets DUpdate do the actual dropping.
            m_ShockMapMgr.GetTimerMgr().AddTimer(m_PlaneInterval, 1, StartDropBombs);
        }

        private void StartDropBombs(float arg1, bool arg2)
        {
            m_IsDropBombing = true;
        }

        private void DropABomb()
        {
            // 这里传入的不是通用的transform信息，涉及到炸弹的位置和角色攻击力
            DYTrackBullet bullet = CreateHeroBulletImp(m_HeroBulletID, m_Bombs[m_CurDropBombIndex].transform);

            // Scales the attack through AtkData.MulAtk with the room's HP parameter after the
            // bullet is created.
            bullet.AtkData.MulAtk(m_ShockRoom.GetHpParam());  
            
            m_BombBullets.Add(bullet);

            // Index 0 starts the shake; each later bomb lengthens it by m_ShakeTime, so five bombs
            // lengthen it four times.
            if (m_CurDropBombIndex == 0)
            {
                Global.gApp.gShakeCompt.StartShake(m_ShakeDelayTime, m_ShakeTime, m_ShakeAmp);
            }
            else
            {
                Global.gApp.gShakeCompt.LengthenShakeTime(m_ShakeTime);
            }
             
            // Last index reached: dropping stops and the whole trap is hidden; the index is never
            // reset, so bombing happens once.
            if (m_CurDropBombIndex >= m_Bombs.Count - 1)
            {
                m_IsDropBombing = false;
                gameObject.SetActive(false);
            }
            else
            {
                ++m_CurDropBombIndex;
            }
        }
        

        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);

            if (!m_IsDropBombing)
            {
                return;
            }

            m_BombTimer += dt;
            // Subtracting the interval keeps the remainder so timing does not drift; at most one
            // bomb drops per frame. E.g. interval 0.1, dt 0.25: one bomb, timer 0.15, and the next
            // bomb drops on the following frame.
            if (m_BombTimer >= m_BombInterval)
            {
                m_BombTimer -= m_BombInterval;
                DropABomb();
            }
        }
        
        #endregion


        #region 子弹

        protected override void CreateBullet()
        {
            // 父类的方法不需要，不需要在初始化时创建子弹
        }
        
        #endregion


        #region 销毁

        public override void DDestroy()
        {
            base.DDestroy();

            // Every bomb ever dropped is recycled here, alongside the base bullets.
            foreach (DYTrackBullet bullet in m_BombBullets)
            {
                bullet.RecycleBullet(RecycleReason.TrapInvalid);
            }
        }
        #endregion
    }
}
