/*
 * Holds the health and damage numbers for one AI monster, with maximum HP taken from the monster's
 * base HP times the wave's HP factor. CalcDamage scales a bullet's attack by a multiplier that may
 * include rolled crits, and stores the result on the bullet. CalcFinalDamage then raises that
 * value with the hero's or pet's buff bonuses and lowers it by the monster's injury reduction.
 * OnDamageByVal subtracts the damage, reports it to the pass info and broadcasts hit and HP-ratio
 * messages. InitPlayerData must run first, since every later call reads m_AtkSoldier.
 */
using System;
using System.Linq;
using UnityEngine;
using LitJson;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class DYAIData : DYPlayerData
    {
        public DYAIMonster m_AtkSoldier;
        private double BaseAtk = 1;


        public void InitPlayerData(DYAIMonster atkSoldier)
        {
            // The monster object is kept because its buff manager, AI type and guid are read by
            // the damage and broadcast methods below.
            m_AtkSoldier = atkSoldier;
            m_Hp = double.MaxValue;
            BaseAtk = atkSoldier.MonsterItem.baseAtk;
            // Maximum HP is the monster's base HP times the current wave's HP factor, and current
            // HP is then filled to that maximum.
            CalcMaxHp(atkSoldier.MonsterItem.baseHp * atkSoldier.Wave.GetHpParam());
            RegisterListener();
        }

        void CalcMaxHp(double maxHp)
        {
            SetMaxHp(maxHp);
            SetCurHp(m_MaxHp);
        }


        public double GetAtk()
        {
            return BaseAtk;
        }

        public override double CalcDamage(DYAtkBullet atkBullet)
        {
            // The multiplier may include crit rolls, so two calls with the same bullet can give
            // different results; the value is also stored on the bullet as FinalDamageVal.
            double dstAttack = atkBullet.AtkData.BulletAtk * GetDamageParam(atkBullet);
            atkBullet.AtkData.FinalDamageVal = dstAttack;
            return dstAttack;
        }

        /// <summary>
        /// When no sender is given, the hero is taken as the sender, so hero-only buff bonuses
        /// still apply to damage from unknown sources.
        /// </summary>
        public double CalcFinalDamage(double damage, DYLockObj damageSender = null)
        {
            if (damageSender == null)
            {
                damageSender = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            }
            HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            float incDamage = 0f;
            // Ice and curse bonuses come from the hero's buffs, but they only apply while the
            // monster itself carries the matching AI ice or curse buff.
            if (m_AtkSoldier.BuffMgr.HasBuffByType(DYBuffType.AIIceBuff))
            {
                float iceVal = player.BuffMgr.GetBuffVal(DYBuffType.IceBuffIncDamage);
                incDamage += iceVal;
            }
            if (m_AtkSoldier.BuffMgr.HasBuffByType(DYBuffType.AICurseBuff))
            {
                float curseVal = player.BuffMgr.GetBuffVal(DYBuffType.CurseDamageInce);
                incDamage += curseVal;
            }

            // Buff_312 adds its value only against Elite monsters and Buff_313 only against Boss
            // monsters, and in both cases only when the sender is a hero or a pet.
            incDamage = CalcFinalDamageByBuff(incDamage, damageSender, DYBuffType.Buff_312, DYAIType.Elite);
            incDamage = CalcFinalDamageByBuff(incDamage, damageSender, DYBuffType.Buff_313, DYAIType.Boss);

            damage = (1 + incDamage) * damage;
            double avoidInjuryVal = m_AtkSoldier.BuffMgr.GetBuffVal(DYBuffType.AIAvoidInjury);
            // The reduction multiplier never drops below 0.001, so reduction values of 1 or more
            // still let a small amount of damage through. For example, 100 damage with a total
            // bonus of 0.2 becomes 120, and an injury reduction of 0.3 then turns it into 84.
            damage = Mathf.Max(0.001f, (float)(1 - avoidInjuryVal)) * damage;

            return damage;
        }

        /// <summary>
        /// Picks the buff manager of the sender if it is a hero or a pet; any other sender leaves
        /// the running bonus unchanged.
        /// </summary>
        private float CalcFinalDamageByBuff(float damageInc, DYLockObj damageSender, int buffType, DYAIType matchAIType = DYAIType.All)
        {
            DYBuffMgr buffMgr;
            if (damageSender is HeroPlayer heroPlayer)
            {
                buffMgr = heroPlayer.BuffMgr;
            }
            else if (damageSender is DYBasePet petPlayer)
            {
                buffMgr = petPlayer.BuffMgr;
            }
            else
            {
                return damageInc;
            }

            if (matchAIType == DYAIType.All || m_AtkSoldier.AIType == matchAIType)
            {
                if (buffMgr.HasBuffByType(buffType))
                {
                    damageInc += buffMgr.GetBuffVal(buffType);
                }
            }
            return damageInc;
        }


        public override bool OnDamageByVal(double damage, DamageData damageData)
        {
            AddDamageImp(damage, damageData);
            return true;
        }

        /// <summary>
        /// Zero or negative damage changes no HP and sends no report. The death flag is computed
        /// from the unclamped result, so overkill still counts as death.
        /// </summary>
        private void AddDamageImp(double damage, DamageData damageData)
        {
            if (damage > 0)
            {
                double dstHp = m_Hp - damage;
                SetCurHp(dstHp);
                damageData.Deadth = dstHp <= 0;
                damageData.Damage = damage;
                Global.gApp.CurBattleScene.PassInfo.OnDamage(damageData);
            }
            // Damage between 0 and 1 still lowers HP, but it raises no hit message.
            if (damage>= 1)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHitDamage, m_AtkSoldier, damageData.AtkBullet, damage);
            }
        }

        protected override void SetCurHp(double hp)
        {
            base.SetCurHp(hp);
            BroadHpPercent();
        }

        public void BroadHpPercent()
        {
            // Sends HP as a fraction of maximum HP, for example 250 of 1000 gives 0.25.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterHpChanged, m_AtkSoldier.GetGuid(), (float)(m_Hp/m_MaxHp));
        }

        public override double GetDef()
        {
            return 0f;
        }

        private void RegisterListener()
        {
        }

        private void RemoveListener()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
            RemoveListener();
        }

        /// <summary>
        /// Both crit rolls succeed when a random integer from 0 to 99 is no more than the rate
        /// times 100, rounded up. For example, a rate of 0.25 succeeds on rolls 0 through 25.
        /// Bullets that have no hero roll no crits at all.
        /// </summary>
        protected override double GetDamageParam(DYAtkBullet atkBullet)
        {
            double damageParm = atkBullet.AtkData.DamageParam;
            double RandomCritDamage = 1;
            if (atkBullet.AtkData.HeroPlayer != null)
            {
                float critRate = atkBullet.AtkData.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.Crit);
                if (critRate > 0 && Mathf.CeilToInt(critRate * 100) >= UnityEngine.Random.Range(0, 100))
                {
                    atkBullet.AtkData.DamageType = DamageType.Type2;
                    // A normal crit multiplies damage by 2 plus the hero's CritIncVal bonus.
                    RandomCritDamage *= 2f + atkBullet.AtkData.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.CritIncVal);
                    Global.gApp.gMsgDispatcher.Broadcast<DYAtkBullet>(MsgIds.HeroCrit, atkBullet);

                    // 暴击增加弹夹
                    if (Mathf.CeilToInt(atkBullet.AtkData.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.CritAddClip) * 100) >= UnityEngine.Random.Range(0, 100))
                    {
                       atkBullet.AtkData.HeroPlayer.BattleWpnMgr.AddBulletClip(1);
                    }

                    // 暴击增加buff
                    if (Mathf.CeilToInt(atkBullet.AtkData.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.CritAddBuff) * 100) >= UnityEngine.Random.Range(0, 100))
                    {
                        DYBaseBuff buff = atkBullet.AtkData.HeroPlayer.BuffMgr.GetBuff(DYBuffType.CritAddBuff);
                        if (buff!=null)
                        {
                            // The monster receives the buff whose id is stored in the second
                            // parameter of the hero's CritAddBuff buff.
                            m_AtkSoldier.BuffMgr.AddBuff(EZMath.IDFloatToInt(buff.GetParam()[1]));
                        }
                    }
                }

                // The super crit roll is independent of the normal crit, so both can land at once.
                // In that case the multiplier is (2 + bonus) times 10, and the damage type ends up
                // as Type3.
                float superCritRate = atkBullet.AtkData.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.SuperCrit);
                if (superCritRate > 0 && Mathf.CeilToInt(superCritRate * 100) >= UnityEngine.Random.Range(0, 100))
                {
                    atkBullet.AtkData.DamageType = DamageType.Type3;
                    RandomCritDamage *= 10;
                    Global.gApp.gMsgDispatcher.Broadcast<DYAtkBullet>(MsgIds.HeroSuperCrit, atkBullet);
                }
            }
            return damageParm * RandomCritDamage;
        }
    }
}
