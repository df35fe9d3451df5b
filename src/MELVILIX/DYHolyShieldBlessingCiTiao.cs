/*
 * Grants extra hero buffs, one per parameter value read as a buff id, for as long as the hero has
 * a holy shield. Init covers a shield that is already present. After that, the AddHeroBuff and
 * RemoveHeroBuff handlers add the set when a HolyShield-type buff arrives and remove it when one
 * leaves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 圣盾祝福
    /// </summary>
    public class DYHolyShieldBlessingCiTiao : DYBattleCiTiaoBaseItem
    {
        /// <summary>
        /// Buffs added for the current shield; a non-empty list means the set is already applied.
        /// </summary>
        protected List<DYBaseBuff> ExternBuff = new List<DYBaseBuff>();
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            TryAddParamBuffs();
        }

        protected override void AddHeroBuff(DYBaseBuff dYBaseBuff)
        {
            base.AddHeroBuff(dYBaseBuff);
            if (dYBaseBuff.BuffItem.type == DYBuffType.HolyShield)
            {
                AddParamBuffs();
            }
        }

        private void TryAddParamBuffs()
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.HolyShield) > 0)
            {
                AddParamBuffs();
            }
        }

        private void AddParamBuffs()
        {
            // Stops the set from being applied twice; a second shield buff while the set is
            // present only logs an error. If every AddBuff returned null, the list stays empty and
            // a later shield tries again.
            if (ExternBuff.Count == 0)
            {
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                foreach (var item in GetCitiaoParam())
                {
                    float param = (float)item;
                    DYBaseBuff dYBaseBuff = heroPlayer.BuffMgr.AddBuff(EZMath.IDDoubleToInt(param));
                    if (dYBaseBuff != null)
                    {
                        ExternBuff.Add(dYBaseBuff);
                    }
                }
            }
            else
            {
                Debug.LogError("AddParamBuffs 多次");
            }
        }

        private void RemoveParamBuffs()
        {
            // Removes every buff in the set from the hero and empties the list, so the next shield
            // can reapply it.
            foreach (var item in ExternBuff)
            {
                item.RemoveBuff();
            }
            ExternBuff.Clear();
        }

        protected override void RemoveHeroBuff(DYBaseBuff dYBaseBuff)
        {
            base.RemoveHeroBuff(dYBaseBuff);
            if (dYBaseBuff.BuffItem.type == DYBuffType.HolyShield)
            {
                RemoveParamBuffs();
            }
        }
    }
}
