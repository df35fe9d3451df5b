/*
 * Pet buff manager. It accepts only DYPetBaseBuff buffs, broadcasts AddPetBuff with the pet after
 * each add, and relays monster-hit events to trigger buffs. It uses the same pattern as the hero
 * manager: store the bullet and monster, walk the buff types, then clear.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 宠物Buff管理类
    /// </summary>
    public class DYPetBuffMgr : DYBuffMgr
    {
        public DYBasePet Pet { get; private set; }
        
        public DYPetBuffMgr(DYBasePet petBase, int src) : base(petBase,src)
        {
            this.Pet = petBase;
            // Delegates are cached once, so hit dispatch allocates nothing per hit.
            m_HandleActionPreAIHitted = TriggerAIPreHitted;
            m_HandleActionAfterAIHitted = TriggerAIBuffAfterHitted;
        }

        protected override bool InitBuff(DYBaseBuff lHBaseBuff, float keepTime,float val1)
        {
            // Other buff classes are rejected, which makes the base log an init error and drop the
            // buff.
            if (lHBaseBuff is DYPetBaseBuff lHPetBaseBuff)
            {
                lHPetBaseBuff.BuffInit(this,keepTime,val1);
                return true;
            }
            return false;
        }

        protected override void AddBuffEnd(DYBaseBuff dYBaseBuff)
        {
            // InitBuff lets only pet buffs through, so in the shown code this cast never yields
            // null.
            Global.gApp.gMsgDispatcher.Broadcast<DYBasePet,DYPetBaseBuff>(MsgIds.AddPetBuff,Pet,dYBaseBuff as DYPetBaseBuff);
        }

        #region TriggerBuffByAIHitted

        DYAIMonster m_HandleAI;
        DYAtkBullet m_HandleBullet;

        Action<DYBaseBuff> m_HandleActionPreAIHitted;
        Action<DYBaseBuff> m_HandleActionAfterAIHitted;

        public void TriggerBuffByPreAIHitted(DYAtkBullet atkBullet, DYAIMonster aiMonster)
        {
            // The bullet and monster are valid only during the two walks below and are cleared
            // afterwards.
            m_HandleAI = aiMonster;
            m_HandleBullet = atkBullet;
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
            (baseBuff as PetTriggerEventBuff)?.HandleAIAfterHitted(m_HandleBullet, m_HandleAI);
        }

        #endregion

        public void RemoveBuffByType(int buffType)
        {
            // Clears the type's list directly, bypassing RemoveBuff, so there is no BuffDestroy
            // call, no total rebuild and no extern buff queuing.
            GetBuffs(buffType).ZMWave_Clear();
        }
    }
}
