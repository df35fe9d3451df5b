/*
 * While active, a second copy of the hero rides on the pet. Entry creates it from the hero's path
 * with "1" appended, strips its physics, collision and attack range, and registers it as the
 * player manager's ShadowPlayer. Each update while the pet is follow-moving, it copies the hero's
 * input axes and moves the copy, and exit destroys it with an effect.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 替身术，召唤主播替身宠物
    /// </summary>
    public class DYPetSkillSubShadow : DYPetSkillBase
    {
        private Vector2 m_MoveAxis = Vector2.zero;

        private HeroPlayer m_ShadowHeroPlayer;

        protected override void OnInit()
        {
            AddFirePoint(mPetBase.transform.Find("ModelNode/FirePoint"));
        }

        protected override void OnEnterSkill(float dt)
        {
            PlayFireEffect();
            AddShadowHero();
        }

        protected override void OnUpdate(float dt)
        {
            if (mPetBase.mFollowMoving)
            {
                if (m_ShadowHeroPlayer)
                {
                    m_MoveAxis.x = Global.gApp.CurBattleScene.PlayerMgr.HeroControl.XAxis;
                    m_MoveAxis.y = Global.gApp.CurBattleScene.PlayerMgr.HeroControl.YAxis;
                }
                
                m_ShadowHeroPlayer.DUpdate(dt);
                m_ShadowHeroPlayer.Move(m_MoveAxis.x, m_MoveAxis.y, dt);
            }
        }

        protected override void OnExitSkill(float dt)
        {
            DelShadowHero();
        }

        private void AddShadowHero()
        {
            // Removing any existing copy first means repeated entries never leave two shadows.
            DelShadowHero();
            DYHeroItem heroInfo = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.HeroItem;
            m_ShadowHeroPlayer = Global.gApp.CurBattleScene.PlayerMgr
                .CreateSoldierByPath(heroInfo.path + "1");
            m_ShadowHeroPlayer.Init(heroInfo);
            m_ShadowHeroPlayer.ShadowPlayer = true;
            m_ShadowHeroPlayer.transform.localPosition = Vector3.zero;
            // With simulation off, the collider disabled and the default layer set, the copy takes
            // no part in 2D physics or collisions.
            m_ShadowHeroPlayer.MoveCtrol.MRigidbody2D.simulated = false;
            m_ShadowHeroPlayer.MoveCtrol.MCollider2D.enabled = false;
            m_ShadowHeroPlayer.MoveCtrol.MCollider2D.gameObject.layer = BattleConfig.DefaultLayer;
            
            // Passing false keeps the local position zeroed above, so the copy sits exactly at the
            // pet's origin and moves with it.
            m_ShadowHeroPlayer.transform.SetParent(mPetBase.transform, false);
            m_ShadowHeroPlayer.AtkFight.DisableAtkRange();
            Global.gApp.CurBattleScene.PlayerMgr.ShadowPlayer = m_ShadowHeroPlayer;
        }

        private void DelShadowHero()
        {
            if (m_ShadowHeroPlayer != null)
            {
                Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(3200001, m_ShadowHeroPlayer.transform.position);
                m_ShadowHeroPlayer.DDestroy();
                m_ShadowHeroPlayer = null;
                Global.gApp.CurBattleScene.PlayerMgr.ShadowPlayer = null;
                return;
            }
            
            // ShadowPlayer is cleared on both paths, even when no copy existed.
            Global.gApp.CurBattleScene.PlayerMgr.ShadowPlayer = null;
        }
    }
}
