/*
 * Hero buff manager. It accepts only DYHeroBaseBuff buffs, offers invincibility and shield
 * queries, broadcasts add and remove messages, and routes monster-hit events to trigger buffs. Hit
 * dispatch stores the bullet and monster in fields, walks selected buff types with cached
 * delegates, then clears the fields. Handlers therefore see the data only during that walk.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 英雄角色Buff管理类
    /// </summary>
    public class DYHeroBuffMgr : DYBuffMgr
    {
        public HeroPlayer HeroPlayer { get; private set; }

        /// <summary>
        /// Config ids used by AddAvoidInjury and by ConsumeShieldBuff.
        /// </summary>
        int AvoidInjuryBuffId = 1001;
        int ShieldInvincibleBuffId = 1002;

        public DYHeroBuffMgr(HeroPlayer heroPlayer, int src) : base(heroPlayer, src)
        {
            this.HeroPlayer = heroPlayer;
            // The delegates are created once here and reused for every hit, so dispatch allocates
            // nothing per hit.
            m_HandleActionPreAIHitted = TriggerAIPreHitted;
            m_HandleActionAfterAIHitted = TriggerAIBuffAfterHitted;
        }


        protected override bool InitBuff(DYBaseBuff lHBaseBuff, float keepTime, float val1)
        {
            if (lHBaseBuff is DYHeroBaseBuff lHHeroBaseBuff)
            {
                lHHeroBaseBuff.BuffInit(this, keepTime, val1);
                return true;
            }

            // Any other buff class is rejected, which makes the base log an init error.
            return false;
        }


        public DYBaseBuff AddAvoidInjury()
        {
            return AddBuff(AvoidInjuryBuffId);
        }

        public float GetInvincible()
        {
            // Returns the sum of both type totals rather than a flag, so callers compare it
            // against zero.
            return GetBuffVal(DYBuffType.AvoidInjury) + GetBuffVal(DYBuffType.Invincible);
        }

        public bool ConsumeShieldBuff()
        {
            // Baby shield goes first and only one of its buffs is removed; otherwise every holy
            // shield buff is removed at once. Either way the hero gets a beat-back bullet and the
            // ShieldInvincibleBuffId buff, and true is returned.
            if (GetBuffVal(DYBuffType.BabyShield) > 0)
            {
                DYBaseBuff babyShieldBuff = GetBuff(DYBuffType.BabyShield);
                // The total can be positive while no undestroyed buff remains. In that case
                // control falls through to the holy shield check.
                if (babyShieldBuff != null)
                {
                    babyShieldBuff.RemoveBuff();
                    HeroPlayer.AddBeatBackBullet();
                    AddBuff(ShieldInvincibleBuffId);
                    return true;
                }
            }

            if (GetBuffVal(DYBuffType.HolyShield) > 0)
            {
                GetBuffs(DYBuffType.HolyShield)
                    .Foreach((buff) => { buff.RemoveBuff(); });
                HeroPlayer.AddBeatBackBullet();
                AddBuff(ShieldInvincibleBuffId);
                return true;
            }

            return false;
        }

        public bool CheckAvoidInjuryForBuff(DYAIMonster aiMonster)
        {
            if (aiMonster == null)
                return false;
            // Returns true at the first buff of this type whose class is DYAvoidInjuryForBuff and
            // that matches the monster; buffs of other classes are skipped.
            var buffs = GetBuffs(DYBuffType.AvoidInjuryForBuff).GetAll();
            foreach (var baseBuff in buffs)
            {
                DYAvoidInjuryForBuff avoidInjuryForBuff = baseBuff as DYAvoidInjuryForBuff;
                if (avoidInjuryForBuff != null)
                {
                    if (avoidInjuryForBuff.IsAvoidInjury(aiMonster))
                        return true;
                }
            }

            return false;
        }

        protected override void AddBuffEnd(DYBaseBuff dYBaseBuff)
        {
            // A buff that is already destroyed once init finishes is not announced.
            if (!dYBaseBuff.IsDestroyed)
                Global.gApp.gMsgDispatcher.Broadcast<DYBaseBuff>(MsgIds.AddHeroBuff, dYBaseBuff);
        }

        protected override void RemoveBuffEnd(DYBaseBuff dYBaseBuff)
        {
            Global.gApp.gMsgDispatcher.Broadcast<DYBaseBuff>(MsgIds.RemoveHeroBuff, dYBaseBuff);
        }


        #region TriggerBuffByAIHitted

        /// <summary>
        /// Set only while a trigger walk runs, and null otherwise.
        /// </summary>
        DYAIMonster m_HandleAI;
        DYAtkBullet m_HandleBullet;

        Action<DYBaseBuff> m_HandleActionPreAIHitted;
        Action<DYBaseBuff> m_HandleActionAfterAIHitted;

        public void TriggerBuffByPreAIHitted(DYAtkBullet atkBullet, DYAIMonster aiMonster)
        {
            m_HandleAI = aiMonster;
            m_HandleBullet = atkBullet;
            // Pre-hit handlers run for the AIHittedTriggerAIBuff and HolyHeart types, in that
            // order.
            GetBuffs(DYBuffType.AIHittedTriggerAIBuff).Foreach(m_HandleActionPreAIHitted);
            GetBuffs(DYBuffType.HolyHeart).Foreach(m_HandleActionPreAIHitted);
            m_HandleAI = null;
            m_HandleBullet = null;
        }

        void TriggerAIPreHitted(DYBaseBuff baseBuff)
        {
            (baseBuff as DYTriggerEventBuff)?.HandleAIPreHitted(m_HandleBullet, m_HandleAI);
        }

        public void TriggerBuffByAfterAIHitted(DYAtkBullet atkBullet, DYAIMonster aiMonster)
        {
            m_HandleAI = aiMonster;
            m_HandleBullet = atkBullet;
            // After-hit handlers run for the AIHittedTriggerAIBuff and HpBeheadedKill types, in
            // that order.
            GetBuffs(DYBuffType.AIHittedTriggerAIBuff).Foreach(m_HandleActionAfterAIHitted);
            GetBuffs(DYBuffType.HpBeheadedKill).Foreach(m_HandleActionAfterAIHitted);
            m_HandleAI = null;
            m_HandleBullet = null;
        }

        void TriggerAIBuffAfterHitted(DYBaseBuff baseBuff)
        {
            (baseBuff as DYTriggerEventBuff)?.HandleAIAfterHitted(m_HandleBullet, m_HandleAI);
        }

        #endregion
    }
}
