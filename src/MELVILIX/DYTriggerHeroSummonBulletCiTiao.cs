/*
 * When triggered, spawns tracking bullets from the hero at enemies found within the weapon's
 * attack range, each dealing weapon attack times the damage param. If the hero carries a
 * configured special buff, each bullet's effect id is changed. With a positive bullet count, the
 * bullets are shared among random targets. With a count of zero or less, one bullet goes to every
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerHeroSummonBulletCiTiao : DYTriggerEventCiTiao
    {
        int m_BulletCount = 1; //生成的子弹个数
        int m_BulletId = 1; //生成的子弹id

        double m_DamageParam = 1; // HeroPlayer的攻击力 * m_DamageParam 
        int m_SpecilBuffId = 0;//特殊的buffid
        int m_ChangeBulletEffectId = 0;//改变子弹的特效id

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageParam = GetCitiaoParam()[2];
            // The special buff and effect ids are read only when there are at least two special
            // trigger params. Otherwise both stay 0 and the effect never changes.
            if (CiTiaoItem.specialtriggerParam.Length > 1)
            {
                m_SpecilBuffId = EZMath.IDDoubleToInt(CiTiaoItem.specialtriggerParam[0]);
                m_ChangeBulletEffectId = EZMath.IDDoubleToInt(CiTiaoItem.specialtriggerParam[1]);
            }
        }


        protected override void  TriggerSucess()
        {
            // Checked once per trigger, before any bullet is spawned.
            bool isHaveSpecialBuff = m_SpecilBuffId > 0 &&
                                     Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffById(m_SpecilBuffId) !=
                                     null; //是否包含了特殊的BUFF

            double damage = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
            damage = damage * m_DamageParam;

            float targetRange = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetAtkRange();
            List<DYLockObj> go = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.FindRangeGo(targetRange);

            // With no targets in range, nothing is fired.
            if (go.Count > 0)
            {
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                if (m_BulletCount > 0)
                {
                    for (int i = 0; i < m_BulletCount; i++)
                    {
                        //大于1的子弹追踪的是对象
                        if (go.Count > 1)
                        {
                            DYBaseBullet DYTrackBullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, damage);
                            int index = Random.Range(0, go.Count);
                            DYTrackBullet.Init(go[index].transform, 0, 0);
                            //移除该对象 保证命中的对象不会再发生变化了
                            go.RemoveAt(index);

                            if (isHaveSpecialBuff)
                            {
                                DYTrackBullet.SetEffectId(m_ChangeBulletEffectId);
                            }
                        }
                        else if (go.Count == 1)
                        {
                            DYBaseBullet DYTrackBullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, damage);
                            DYTrackBullet.Init(go[0].transform, 0, 0);

                            if (isHaveSpecialBuff)
                            {
                                DYTrackBullet.SetEffectId(m_ChangeBulletEffectId);
                            }
                        }
                    }
                }
                else
                {
                    // With a count of zero or less, one bullet goes to each target in range.
                    foreach (DYLockObj lockObj in go)
                    {
                        DYBaseBullet DYTrackBullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, damage);
                        DYTrackBullet.Init(lockObj.transform, 0, 0);

                        if (isHaveSpecialBuff)
                        {
                            DYTrackBullet.SetEffectId(m_ChangeBulletEffectId);
                        }
                    }
                }
            }
        }
        
    }
}
