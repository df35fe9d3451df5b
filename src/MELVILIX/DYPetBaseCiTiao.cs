/*
 * Citiao entries that target a pet. When the entry has no trigger, AddPetBuff puts every
 * configured buff id on the given pet directly. When it has a trigger, subclasses call
 * AddTriggerPetBuff, which finds the pet by PetId in the current battle scene and returns the
 * buffs it added, or an empty list if no pet is found.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYPetBaseCiTiao : DYTriggerEventCiTiao
    {
        public int PetId;

        protected sealed override void AddCommonBuff()
        {
        }

        /// <summary>
        /// Skipped when the entry has a trigger. In that case buffs come only through
        /// AddTriggerPetBuff when the trigger fires.
        /// </summary>
        public sealed override void AddPetBuff(DYBasePet pet)
        {
            if (HasTrigger())
            {
                return;
            }

            foreach (int buffId in CiTiaoItem.citiaoBuff)
            {
                pet.BuffMgr.AddBuff(buffId);
            }
        }

        protected List<DYBaseBuff> AddTriggerPetBuff()
        {
            List<DYBaseBuff> dyBaseBuffs = new List<DYBaseBuff>();
            if (HasTrigger())
            {
                DYBasePet pet = GetPet();
                if (pet != null)
                {
                    foreach (int buffId in CiTiaoItem.citiaoBuff)
                    {
                        DYBaseBuff dyBaseBuff = pet.BuffMgr.AddBuff(buffId);
                        dyBaseBuffs.Add(dyBaseBuff);
                    }
                }
            }

            return dyBaseBuffs;
        }

        protected override void TriggerSucess()
        {
            
        }

        protected DYBasePet GetPet()
        {
            return Global.gApp.CurBattleScene.PlayerMgr.PetMgr.GetPet(PetId);
        }
    }
}
