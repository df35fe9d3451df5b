/*
 * Adds a share of one pet's attack to every bullet summoned while this entry is active; the
 * parameters are the pet id and the share.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 龙之印记
    /// </summary>
    public class DYDragonMarkCiTiao : DYTriggerEventCiTiao
    {
        private int m_PetId = -1;
        private double m_AtkParam;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_PetId = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_AtkParam = GetCitiaoParam()[1];
        }

        protected override bool OnSummonBullet(DYBaseBullet baseBullet)
        {
            DYBasePet dYBasePet = Global.gApp.CurBattleScene.PlayerMgr.PetMgr.GetPet(m_PetId);
            if (dYBasePet != null)
            {
                // Example: a share of 0.3 and a pet attack of 200 add 60. Without the pet the
                // bullet is unchanged, but the hook still returns true.
                baseBullet.AtkData.AddAtk(m_AtkParam * dYBasePet.GetAtk());
            }
            return true;
        }

        protected override void TriggerSucess()
        {
        }
    }
}
