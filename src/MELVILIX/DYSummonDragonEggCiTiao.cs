/*
 * Spawns an egg effect (param 2) above the hero at Init, then counts down param 1 seconds. When
 * the countdown ends, it plays delayed effect param 3 at the egg's position, recycles the egg and
 * adds pet param 0. m_AddPet latches after hatching, so the pet is added once. Destroy recycles
 * the egg if it has not hatched yet.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYSummonDragonEggCiTiao : DYBattleCiTiaoBaseItem
    {
        private float m_CountDownTime = 99;
        private bool m_AddPet = false;

        private DYEffectNode m_EggEffect;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_CountDownTime = (float)GetCitiaoParam()[1];

            Global.Log(GetCitiaoParam()[2]);

            m_EggEffect = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(GetCitiaoParam()[2]);

            m_EggEffect.transform.SetParent(Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.transform, false);
            // Parenting with worldPositionStays false and a local Vector3.up keeps the egg one
            // unit above the hero's origin as it moves.
            m_EggEffect.transform.localPosition = Vector3.up;

            m_AddPet = false;

        }

        public override void DUpdate(float dt)
        {
            if (m_AddPet == false)
            {
                m_CountDownTime -= dt;
                if (m_CountDownTime <= 0)
                {
                    if(m_EggEffect != null)
                    {
                        Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode( EZMath.IDDoubleToInt(GetCitiaoParam()[3]) ,m_EggEffect.transform.position);
                        m_EggEffect.StopAndRecycleEffect();
                        m_EggEffect = null;
                    }
                    

                    m_AddPet = true;
                    // m_AddPet already stops the countdown, and the large value keeps it from
                    // reaching zero again as well.
                    this.m_CountDownTime = 1e9f;
                    int pet = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
                    Global.gApp.CurBattleScene.PlayerMgr.PetMgr.AddPet(pet);
                }
            }
        }

        public override void Destroy()
        {
            base.Destroy();

            // Hatching sets m_EggEffect to null, so only an egg that never hatched is recycled
            // here.
            if(m_EggEffect != null)
            {
                m_EggEffect.StopAndRecycleEffect();
                m_EggEffect = null;
            }
        }
    }
}
