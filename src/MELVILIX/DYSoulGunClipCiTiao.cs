/*
 * Grants a set of hero buffs on every monster death and tracks each buff that was actually added.
 * Init also registers the HeroReloadGun event with the base class, and TriggerSucess removes every
 * tracked buff. So the buffs pile up until that trigger succeeds. Each config param is read as one
 * buff id.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYSoulGunClipCiTiao : DYTriggerEventCiTiao
    {
        /// <summary>
        /// Holds only the buffs this item added, so removing them never touches buffs from other
        /// sources.
        /// </summary>
        protected List<DYBaseBuff> ExternBuff = new List<DYBaseBuff>();

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            AddTriggerEvent(DYCiTiaoEventType.HeroReloadGun);
        }

        protected override bool OnTriggerAIDeadth(DYAIMonster aiMonster)
        {
            AddBuff();
            return true;
        }

        protected override void TriggerSucess()
        {
            RemoveAllBuff();
        }

        #region HeroBuff
        private void RemoveAllBuff()
        {
            foreach(var buff in ExternBuff)
            {
                buff.RemoveBuff();
            }
            // Clearing after removal means a later TriggerSucess will not call RemoveBuff on the
            // same buffs again.
            ExternBuff.Clear();
        }

        private void AddBuff()
        {
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            for (int i = 0; i < GetCitiaoParam().Length; i++)
            {
                int buffId = EZMath.IDDoubleToInt(GetCitiaoParam()[i]);

                var buff = heroPlayer.BuffMgr.AddBuff(buffId);
                // AddBuff can return null, and those ids are skipped instead of tracked, so
                // ExternBuff may be shorter than the param list.
                if (buff != null)
                {
                    ExternBuff.Add(buff);
                }
            }
        }
        #endregion
    }
}
