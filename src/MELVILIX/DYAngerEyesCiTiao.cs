/*
 * Fires tracking bullets at monsters inside the hero's attack range on a repeating timer. DUpdate
 * builds up time, sped up by the AngerEyesDamageFireSpeed buff, and calls AddBullet each time the
 * interval from param 3 is reached. Damage is weapon attack times param 2 times one plus the
 * AngerEyesDamage buff. A positive MagicEyes buff lets the bullets trigger bullet buffs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 坚毅被动条
    /// </summary>
    public class DYAngerEyesCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount = 1;
        private int m_BulletId = 1;
        private double m_DamageParamVal = 1;
        float m_CurTime = 0;
        float m_DtTime = 1;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageParamVal = GetCitiaoParam()[2];
            m_DtTime = (float)GetCitiaoParam()[3];
            // Starting at the full interval makes the first DUpdate fire at once.
            m_CurTime = m_DtTime;
        }

        float GetDt(float dt)
        {
            // A buff of 0.5 makes one second count as 1.5, so a 3 second interval fires every 2
            // seconds.
            return dt * (1 + Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.AngerEyesDamageFireSpeed));
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += GetDt(dt);
            if (m_CurTime >= m_DtTime)
            {
                // Subtracting keeps the leftover time; no more than one volley fires per frame,
                // even when several intervals have passed.
                m_CurTime -= m_DtTime;
                AddBullet();
            }
            
        }

        void AddBullet()
        {
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            double atk = heroPlayer.BattleWpnMgr.GetWpnAtk();
            atk *= m_DamageParamVal;
            atk *= (1 + heroPlayer.BuffMgr.GetBuffVal(DYBuffType.AngerEyesDamage));

            float range = heroPlayer.BattleWpnMgr.GetAtkRange();
            List<DYLockObj> objs = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.FindRangeGo(range);
            //神眼
            bool tiggerBuff = heroPlayer.BuffMgr.GetBuffVal(DYBuffType.MagicEyes) > 0;
            if (objs.Count > 0)
            {
                //射击范围内怪物
                if (m_BulletCount > 0)
                {
                    // With a positive count, each bullet takes a random target and removes it from
                    // the list returned by FindRangeGo; once one target remains, every remaining
                    // bullet goes to it. For 3 bullets and 2 targets, one bullet hits a random
                    // target and the other two share the one that is left.
                    for (int i = 0; i < m_BulletCount; i++)
                    {
                        if (objs.Count > 1)
                        {
                            DYTrackBullet bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk, SummType.Normal);
                            int index = Random.Range(0, objs.Count);
                            bullet.Init(objs[index].transform, 0, 0);
                            objs.RemoveAt(index);
                            bullet.AtkData.TiggerBulletBuff = tiggerBuff;
                        }
                        else if (objs.Count == 1)
                        {
                            DYTrackBullet bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk, SummType.Normal);
                            bullet.Init(objs[0].transform, 0, 0);
                            bullet.AtkData.TiggerBulletBuff = tiggerBuff;
                        }

                    }
                }
                else
                {
                    // A count of zero or less fires one bullet at every target in range.
                    foreach (DYLockObj monster in objs)
                    {
                        DYTrackBullet bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk, SummType.Normal);
                        bullet.Init(monster.transform, 0, 0);
                        bullet.AtkData.TiggerBulletBuff = tiggerBuff;
                    }
                }
            }
            return;
        }
    }
}
