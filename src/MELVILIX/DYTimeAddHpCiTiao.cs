/*
 * Heals the hero by param 1 HP every param 0 seconds, keeping the leftover time so the rate holds
 * steady over frames.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYTimeAddHpCiTiao : DYBattleCiTiaoBaseItem
    {
        private float m_DtTime = 1;
        private int m_AddHp = 1;
        private float m_CurTime = 0;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_DtTime = (float)GetCitiaoParam()[0];
            m_AddHp = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            // Starting at a full interval makes the first heal happen on the very first DUpdate.
            m_CurTime = m_DtTime;
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_CurTime >= m_DtTime)
            {
                m_CurTime -= m_DtTime;
                TryAddHp();
            }
        }

        private void TryAddHp()
        {
            Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.AddHp(m_AddHp);
        }
    }
}
