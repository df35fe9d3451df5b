/*
 * On each activation, the pet plays its fire-point effect once and asks the hero's search helper
 * to gather experience pickups within the radius held in the first skill parameter.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPetSkillCollectExp : DYPetSkillBase
    {
        protected override void OnInit()
        {
            AddFirePoint(mPetBase.transform.Find("ModelNode/FirePoint"));
        }

        protected override void OnEnterSkill(float dt)
        {
            PlayFireEffect();
            TryGainProp();
        }

        private void TryGainProp()
        {
            float gainRange = mSkillParam[0];
            Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils
                .GainInRangeExpProps(gainRange, mPetBase);
        }
    }
}
