/*
 * When a monster carrying an AIIceBuff-type buff dies, spreads a ring of delayed bullets from just
 * above its position. The parameters are bullet count and bullet id.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 寒冰刺骨
    /// </summary>
    public class DYIceForzenExplodeCITiao : DYTriggerEventCiTiao
    {
        private int m_BulletCount = 1;
        private int m_BulletId = 1;
        private double m_DamageParam = 1;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
        }
        protected override bool OnTriggerAIDeadth(DYAIMonster aiMonster)
        {
            if (aiMonster.BuffMgr.HasBuffByType(DYBuffType.AIIceBuff))
            {
                // A random integer start angle from 0 to 359, so the ring's orientation varies.
                float offsetAngle = Random.Range(0, 360);
                // Integer division: 4 bullets step 90 degrees, 7 bullets step 51.
                float dt = 360 / m_BulletCount;
                Vector3 pos = aiMonster.transform.position + Vector3.up * 0.8f;
                HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                for (int i = 0; i < m_BulletCount; i++)
                {
                    float angle = offsetAngle + dt * i;
                    // Each bullet is summoned with a 0.1 second delay.
                    player.BulletEmitter.SummonDelayBullet(m_BulletId, 0.1f, SummType.Normal, pos, angle, 0);
                }
            }
            return true;
        }

        protected override void TriggerSucess()
        {
        }
    }
}
