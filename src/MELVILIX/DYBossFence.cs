/*
 * Shows and hides a fence in response to boss spawn and death messages, using a timed four-state
 * cycle: Wait, Appear, Persist, Over. Init registers the message listeners and parks the object
 * far away, and Destroy unregisters them. A boss spawn outside challenge passes moves Wait to
 * Appear. After 0.1 s, Persist places the fence around the hero by raycasting to nearby static
 * walls and holds it for 60 s. When the boss count reaches zero or the hold expires, Over plays
 * the closing animation for 1 s, then Wait hides the fence again.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYBossFence : MonoBehaviour, IDYUpdate
    {
        private BattleScene m_BattleScene;
        public Animator BossFenceAni;
        /// <summary>
        /// Length of the Persist hold in seconds; it is also used to restart the hold when another
        /// boss spawns while the fence stands.
        /// </summary>
        private float m_ShowMaxTime = 60f;
        /// <summary>
        /// Countdown shared by Appear, Persist and Over; SetFenceState reloads it with each state's
        /// duration (0.1, 60 and 1 seconds).
        /// </summary>
        private float m_ShowCurTime = 60f;

        /// <summary>
        /// Bosses alive as counted from the born and dead messages; reaching zero or below ends the
        /// fence.
        /// </summary>
        private int m_BossCount;
        private BossFenceState m_FenceState;

        public void Init(BattleScene battleScene)
        {
            m_BattleScene = battleScene;
            m_BossCount = 0;
            m_FenceState = BossFenceState.Wait;
            gameObject.SetActive(false);
            // Parks the hidden fence far from the play area; DisappearFence uses the same
            // position.
            transform.position = new Vector3(1000f, 10000f, 10000f);

            Global.gApp.gMsgDispatcher.AddListener<DYAIMonster>(MsgIds.MonsterBorn, OnMonsterBorn);
            Global.gApp.gMsgDispatcher.AddListener<DYAIMonster>(MsgIds.MonsterDead, OnMonsterDead);
        }

        public void Destroy()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster>(MsgIds.MonsterBorn, OnMonsterBorn);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster>(MsgIds.MonsterDead, OnMonsterDead);
        }

        public void DUpdate(float dt)
        {
            // Each active state only counts its timer down and hands the transition work to
            // SetFenceState, moving at most one state per call.
            if (m_FenceState == BossFenceState.Wait)
            {
                return;
            }
            else if (m_FenceState == BossFenceState.Appear)
            {
                m_ShowCurTime -= dt;
                if (m_ShowCurTime <= 0f)
                {
                    SetFenceState(BossFenceState.Persist);
                }
            }
            else if (m_FenceState == BossFenceState.Persist)
            {
                m_ShowCurTime -= dt;
                if (m_ShowCurTime <= 0f)
                {
                    SetFenceState(BossFenceState.Over);
                }
            }
            else if (m_FenceState == BossFenceState.Over)
            {
                m_ShowCurTime -= dt;
                if (m_ShowCurTime <= 0f)
                {
                    SetFenceState(BossFenceState.Wait);
                }
            }
        }

        /// <summary>
        /// Draws the same four-direction probe that ShowFence performs as debug lines. Red lines
        /// show the full 12-unit reach, and green and blue lines show the distance to the nearest
        /// counted hit on each axis.
        /// </summary>
        private void DrawTestLine()
        {
            var heroPos = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.GetPos();

            // 12 units is both the ray length and the fallback distance when nothing is hit in
            // that direction.
            var raycastHitRight = 12f;
            var raycastHitLeft = 12f;
            var raycastHitDown = 12f;
            var raycastHitUp = 12f;

            var hitRights = Physics2D.RaycastAll
                (heroPos, Vector2.right, raycastHitRight, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitRights.Length; i++)
            {
                // Hits tagged with the small-object tag are skipped, so only other static map
                // colliders shorten the distance; the nearest remaining hit wins.
                if (hitRights[i].collider != null && !hitRights[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitRight = Mathf.Min(raycastHitRight, Vector2.Distance(heroPos, hitRights[i].point));
                }
            }

            var hitLefts = Physics2D.RaycastAll
                (heroPos, Vector2.left, raycastHitLeft, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitLefts.Length; i++)
            {
                if (hitLefts[i].collider != null && !hitLefts[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitLeft = Mathf.Min(raycastHitLeft, Vector2.Distance(heroPos, hitLefts[i].point));
                }
            }

            var hitUps = Physics2D.RaycastAll
                (heroPos, Vector2.up, raycastHitUp, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitUps.Length; i++)
            {
                if (hitUps[i].collider != null && !hitUps[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitUp = Mathf.Min(raycastHitUp, Vector2.Distance(heroPos, hitUps[i].point));
                }
            }

            var hitDowns = Physics2D.RaycastAll
                (heroPos, Vector2.down, raycastHitDown, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitDowns.Length; i++)
            {
                if (hitDowns[i].collider != null && !hitDowns[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitDown = Mathf.Min(raycastHitDown, Vector2.Distance(heroPos, hitDowns[i].point));
                }
            }

            Debug.DrawLine(heroPos, heroPos + new Vector3(12, 0, 0), Color.red);
            Debug.DrawLine(heroPos, heroPos + new Vector3(-12, 0, 0), Color.red);
            Debug.DrawLine(heroPos, heroPos + new Vector3(0, 12, 0), Color.red);
            Debug.DrawLine(heroPos, heroPos + new Vector3(0, -12, 0), Color.red);

            Debug.DrawLine(heroPos, heroPos + new Vector3(raycastHitRight, 0, 0), Color.green);
            Debug.DrawLine(heroPos, heroPos + new Vector3(-raycastHitLeft, 0, 0), Color.green);
            Debug.DrawLine(heroPos, heroPos + new Vector3(0, raycastHitUp, 0), Color.blue);
            Debug.DrawLine(heroPos, heroPos + new Vector3(0, -raycastHitDown, 0), Color.blue);
        }

        /// <summary>
        /// Places the fence relative to the hero using the free distance in four directions, then
        /// shows it and plays its opening animation.
        /// </summary>
        private void ShowFence()
        {
            var heroPos = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.GetPos();

            var raycastHitRight = 12f;
            var raycastHitLeft = 12f;
            var raycastHitDown = 12f;
            var raycastHitUp = 12f;

            var hitRights = Physics2D.RaycastAll
                (heroPos, Vector2.right, raycastHitRight, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitRights.Length; i++)
            {
                if (hitRights[i].collider != null && !hitRights[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitRight = Mathf.Min(raycastHitRight, Vector2.Distance(heroPos, hitRights[i].point));
                }
            }

            var hitLefts = Physics2D.RaycastAll
                (heroPos, Vector2.left, raycastHitLeft, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitLefts.Length; i++)
            {
                if (hitLefts[i].collider != null && !hitLefts[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitLeft = Mathf.Min(raycastHitLeft, Vector2.Distance(heroPos, hitLefts[i].point));
                }
            }

            var hitUps = Physics2D.RaycastAll
                (heroPos, Vector2.up, raycastHitUp, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitUps.Length; i++)
            {
                if (hitUps[i].collider != null && !hitUps[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitUp = Mathf.Min(raycastHitUp, Vector2.Distance(heroPos, hitUps[i].point));
                }
            }

            var hitDowns = Physics2D.RaycastAll
                (heroPos, Vector2.down, raycastHitDown, BattleConfig.StaticMapMask);
            for (var i = 0; i < hitDowns.Length; i++)
            {
                if (hitDowns[i].collider != null && !hitDowns[i].collider.CompareTag(BattleConfig.SmallObjTagName))
                {
                    raycastHitDown = Mathf.Min(raycastHitDown, Vector2.Distance(heroPos, hitDowns[i].point));
                }
            }

            // The offset on each axis is the positive-side distance minus the negative-side
            // distance. Example: a wall 4 units to the right and none to the left gives 4 - 12 =
            // -8, pushing the fence toward open space; with no hits on either side the offset is
            // 0.
            transform.position = heroPos + new Vector3(raycastHitRight - raycastHitLeft,
                raycastHitUp - raycastHitDown, 0f);
            gameObject.SetActive(true);
            BossFenceAni?.Play("kongqiqiang1");
        }

        private void DisappearFence()
        {
            gameObject.SetActive(false);
            transform.position = new Vector3(1000f, 10000f, 10000f);
        }

        private void OnMonsterBorn(DYAIMonster aiMonster)
        {
            // In challenge passes a boss spawn is neither counted nor able to raise the fence.
            if (m_BattleScene.PassInfo.GetPassType() == DataMgr.PassType.Challenge)
            {
                return;
            }

            if (aiMonster.AIType != DYAIType.Boss)
            {
                return;
            }

            // During Persist another boss spawn restarts the 60 s hold. During Appear or Over only
            // the count grows.
            m_BossCount += 1;
            if (m_FenceState == BossFenceState.Persist)
            {
                m_ShowCurTime = m_ShowMaxTime;
                return;
            }

            if (m_FenceState == BossFenceState.Wait)
            {
                SetFenceState(BossFenceState.Appear);
            }
        }

        private void OnMonsterDead(DYAIMonster aiMonster)
        {
            if (aiMonster.AIType != DYAIType.Boss)
            {
                return;
            }

            // Once the count drops to zero or below, the state is set to Over whatever the current
            // state is.
            m_BossCount -= 1;
            if (m_BossCount <= 0)
            {
                SetFenceState(BossFenceState.Over);
            }
        }

        /// <summary>
        /// Entering a state sets its timer and does its one-off visual work; DUpdate then counts
        /// that timer down.
        /// </summary>
        private void SetFenceState(BossFenceState newState)
        {
            m_FenceState = newState;
            if (m_FenceState == BossFenceState.Wait)
            {
                DisappearFence();
            }
            else if (m_FenceState == BossFenceState.Appear)
            {
                m_ShowCurTime = 0.1f;
            }
            else if (m_FenceState == BossFenceState.Persist)
            {
                ShowFence();
                m_ShowCurTime = m_ShowMaxTime;
            }
            else if (m_FenceState == BossFenceState.Over)
            {
                // Over holds for 1 s while the closing animation plays; DUpdate then moves to
                // Wait, which hides and parks the object.
                m_ShowCurTime = 1f;
                BossFenceAni?.Play("kongqiqiang2");
            }
        }

        /// <summary>
        /// Takes a tracking bullet from the scene's bullet cache and restores its penetration and
        /// bounce values to their maxima. It also clears the attacker and both trigger flags, then
        /// places the bullet at the fence origin.
        /// </summary>
        private DYTrackBullet GetBullet(int bulletId)
        {
            var bullet = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);
            // 重置子弹数据
            bullet.SetCurPenetrationVal(bullet.MaxPenetrationVal); //设置子弹当前穿透值
            bullet.SetBounceVal(bullet.MaxBounceVal); //剩余反弹值
            bullet.AtkData.AIPlayer = null; // 不作任何区分
            bullet.AtkData.TiggerBulletBuff = false; // 不触发子弹buff
            bullet.AtkData.TiggerMagicCrystal = false; // 不触发魔法结晶
            // 重置子弹初始角度，位置
            bullet.Init(transform, 0f, 0);
            // Parenting to the fence and zeroing localPosition puts the bullet at the fence's
            // position and keeps it moving with the fence.
            bullet.transform.SetParent(transform);
            bullet.transform.localPosition = Vector3.zero;
            return bullet;
        }
    }
}
