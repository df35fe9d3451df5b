/*
 * Hero combat control and facing. DYAtkFight.Init must run before DUpdate: it stores the hero and
 * rotate node and attaches a cached attack-range effect under the hero. Each DUpdate collects
 * props in pickup range, scales that effect to weapon range, searches for the nearest enemy, and
 * enables weapons and turns toward the target only while a team lock exists. Move sets speed,
 * picks a run animation from move direction relative to facing, and turns toward the move only
 * when not firing.
 */
using Spine.Unity;
using UnityEngine;

namespace MELVILIX
{
    public class DYAtkFight : DYFight, IDYUpdate
    {
        private DYEffectNode m_AtkRange;

        public void Init(HeroPlayer player)
        {
            m_HeroPlayer = player;
            m_RotateRoleNode = player.RotateNode;
            m_HeroPlayer.AnimCtrol.PlayIdleAnim();
            // Pass type 2 takes a different effect id from the effect cache; every other pass type
            // uses the default one.
            if (Global.gApp.CurBattleScene.PassInfo.GetPassType() != 2)
            {
                m_AtkRange = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(1006);
            }
            else
            {
                m_AtkRange = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(10061);
            }
            // Parenting under UnScaleNode at local zero keeps the range ring centred on the hero,
            // so DUpdate can set its scale straight from the attack range.
            m_AtkRange.transform.SetParent(m_HeroPlayer.UnScaleNode);
            m_AtkRange.transform.localPosition = Vector3.zero;
        }
        
        public void DisableAtkRange()
        {
            m_AtkRange.gameObject.SetActive(false);
        }

        public void DUpdate(float dt)
        {
            Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.GainInRangeProps(GetPickRange(), m_HeroPlayer);
            float atkRangeVal = m_HeroPlayer.BattleWpnMgr.GetAtkRange();
            // A uniform scale equal to the range value, e.g. range 3 gives (3, 3, 3).
            m_AtkRange.transform.localScale = Vector3.one * atkRangeVal;
            Global.gApp.CurBattleScene.PlayerMgr.SearchNeareastAI(atkRangeVal, dt);
            CalcWpnState(dt);
        }

        public float GetPickRange()
        {
            // Base pickup range grown by the buff fraction: pickupRange 3 with a 0.5 buff gives 3
            // * 1.5 = 4.5.
            return m_HeroPlayer.HeroItem.pickupRange * (1 + m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.PickUpRange));
        }

        private void CalcWpnState(float dt)
        {
            DYLockObj lockEnermy = Global.gApp.CurBattleScene.PlayerMgr.TeamLockEnermy;
            if (lockEnermy != null)
            {
                m_HeroPlayer.BattleWpnMgr.SetWpnEnalble(true);
            }
            else
            {
                m_HeroPlayer.BattleWpnMgr.SetWpnEnalble(false);
            }
            CalcFireRotation(lockEnermy, dt);
        }
        /// <summary>
        /// Rotation toward the move is skipped while weapons fire, so the target facing set in
        /// DUpdate is kept.
        /// </summary>
        public void Move(Vector3 move, float speedVal, float dt)
        {
            m_HeroPlayer.SetSpeed(move, speedVal);
            CalcCurAnim(move.x, move.y);
            CalcMoveRotation(move, dt);
        }
    }


    /// <summary>
    /// Shared facing and run-animation logic; subclasses must set m_HeroPlayer and m_RotateRoleNode
    /// before calling any method.
    /// </summary>
    public abstract class DYFight
    {
        protected HeroPlayer m_HeroPlayer;
        protected Transform m_RotateRoleNode;
        public void CalcCurAnim(float sx, float sy)
        {
            // At a time scale of zero or below the current animation is left unchanged.
            if (m_HeroPlayer.GetTimeScale() <= 0)
            {
                return;
            }
            if (sx != 0 || sy != 0)
            {
                float angle = DYMath.SignedAngleBetween(new Vector3(sx, sy, 0), Vector3.up);
                float selfAngle = m_RotateRoleNode.eulerAngles.z;
                // Move angle relative to facing, wrapped into 0..360: angle 90 with facing 300
                // gives -210, then 150, which selects Run_back.
                float dir = angle - selfAngle;
                dir = dir >= 0 ? dir : dir + 360;
                // Boundaries go to the earlier branch, so exactly 45 plays Run; anything above 215
                // and below 315 falls through to Run_right.
                if (dir <= 45 || dir >= 315)
                {
                    m_HeroPlayer.AnimCtrol.PlayDAnim(DYAnimName.Run);
                }
                else if (dir >= 45 && dir <= 135)
                {
                    m_HeroPlayer.AnimCtrol.PlayDAnim(DYAnimName.Run_left);
                }
                else if (dir >= 135 && dir <= 215)
                {
                    m_HeroPlayer.AnimCtrol.PlayDAnim(DYAnimName.Run_back);
                }
                else
                {
                    m_HeroPlayer.AnimCtrol.PlayDAnim(DYAnimName.Run_right);
                }
            }
            else
            {
                m_HeroPlayer.AnimCtrol.PlayDAnim(DYAnimName.Idle);
            }
        }

        public void CalcMoveRotation(Vector3 move, float dt)
        {
            if (!m_HeroPlayer.BattleWpnMgr.Firing())
            {
                if (move.x != 0 || move.y != 0)
                {
                    SetMoveForward(move, dt);
                }
            }
        }

        protected void CalcFireRotation(DYLockObj dYLockObj, float dt)
        {
            if (dYLockObj != null)
            {
                // This is the raw offset toward the target, not normalized; z is zeroed so only
                // the planar direction drives the turn.
                Vector3 normalized = (dYLockObj.transform.position - m_HeroPlayer.transform.position);
                normalized.z = 0;
                SetFireForward(normalized, dt);
            }
        }

        private void SetMoveForward(Vector3 move, float dt)
        {
            // With an Animator model the node turns gradually about z at rate 10; with Spine it
            // snaps by flipping instead.
            if (!Global.UseSpine2D)
            {
                Vector3 modelRotate = m_RotateRoleNode.localEulerAngles;
                float value = DYMath.CalcAngle(new Vector3(move.x, move.y, 0), modelRotate.z, 10, dt, false);
                m_RotateRoleNode.localEulerAngles = new Vector3(0, 0, value);
                return;
            }
            // Spine models only flip: leftward keeps identity rotation, rightward rotates 180
            // about y, and zero x keeps the current facing.
            if (move.x < 0)
            {
                m_RotateRoleNode.localEulerAngles = Vector3.zero;
                return;
            }
            if (move.x > 0)
            {
                m_RotateRoleNode.localEulerAngles = new Vector3(0, 180, 0);
                return;
            }
        }

        private void SetFireForward(Vector3 move, float dt)
        {
            if (!Global.UseSpine2D)
            {
                Vector3 modelRotate = m_RotateRoleNode.localEulerAngles;
                // Same as SetMoveForward except CalcAngle gets true as its last argument and the
                // offset is passed as is.
                float value = DYMath.CalcAngle(move, modelRotate.z, 10, dt, true);
                m_RotateRoleNode.localEulerAngles = new Vector3(0, 0, value);
                return;
            }
            if (move.x < 0)
            {
                m_RotateRoleNode.localEulerAngles = Vector3.zero;
                return;
            }
            if (move.x > 0)
            {
                m_RotateRoleNode.localEulerAngles = new Vector3(0, 180, 0);
                return;
            }
        }

    }
}
