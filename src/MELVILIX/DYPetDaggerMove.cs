/*
 * Movement mode that sends the pet flying at its skill's targets, run as a three-state machine.
 * Idle keeps the pet facing the way the hero faces and looks for a target. Atk flies at the target
 * for a time based on its distance, steering toward it. Back returns the pet to its lock point at
 * fly speed and may retarget on the way. Targets come from the skill's GetFireTarget, and a guid
 * captured at lock time reveals a target that died or changed.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPetDaggerMove : DYPetBaseMove
    {
        private DYLockObj m_LockObj;
        private float m_CurTime;

        private DaggerMoveState m_MoveState;
        /// <summary>
        /// Guid of the target at lock time; -1 means none.
        /// </summary>
        private int m_LockGuid = -1;
        /// <summary>
        /// Replaced by the robot's move speed in InitMoveMode.
        /// </summary>
        private float m_FlySpeed = 10;
        private float m_FlyTime = 0.1f;
        private float m_ExternFlyTime = 0.1f;
        private float m_SynSpeedTime = 1;
        private Vector3 m_AtkSpedV = Vector3.zero;

        enum DaggerMoveState
        {
            Idle,
            Back,
            Atk,
        }

        public override void InitMoveMode(HeroPlayer heroPlayer, DYBasePet basePet, DYPetSkillBase skill)
        {
            base.InitMoveMode(heroPlayer, basePet, skill);
            // Turns off follow, which also zeroes the rigidbody velocity; this mode moves the
            // transform directly.
            m_Pet.SetFollow(false);
            m_FlySpeed = basePet.RobotInfo.GetMoveSpeed();
        }

        protected override void OnModeInit()
        {
            ChangeToIdle();
        }


        public override void DUpdate(float dt)
        {
            if (m_MoveState == DaggerMoveState.Idle)
            {
                m_Pet.FaceSyncHero(dt);
                TryChangeToAtk();
            }
            else if (m_MoveState == DaggerMoveState.Back)
            {
                var tarPos = m_Pet.LockTsf.position;
                var vector3 = (tarPos - m_Pet.transform.position);
                vector3.z = 0;
                var toTarDis = vector3.magnitude;
                var go = m_FlySpeed * dt;
                // If this frame's step would reach or pass the lock point, the pet snaps onto it
                // and goes idle instead of overshooting.
                if (go < toTarDis)
                {
                    m_Pet.transform.position = m_Pet.transform.position + go * vector3.normalized;
                    m_Pet.SetModeFace(vector3);
                    TryChangeToAtk();
                }
                else
                {
                    m_Pet.transform.position = tarPos;
                    ChangeToIdle();
                }
            }
            else if (m_MoveState == DaggerMoveState.Atk)
            {
                // The target must still be the same live object captured at lock time; otherwise
                // the pet retargets or heads back.
                if (m_LockObj != null && m_LockObj.Live && m_LockObj.GetGuid() == m_LockGuid)
                {
                    m_CurTime += dt;
                    if (m_CurTime < m_FlyTime)
                    {
                        m_AtkSpedV = m_LockObj.transform.position - m_Pet.transform.position;
                        // Blends the facing toward the target at rate dt * 5 rather than turning
                        // at once, then moves forward along that facing, so the flight path
                        // curves.
                        m_Pet.SetModeFace(Vector3.Lerp(m_Pet.ModeNode.up, m_AtkSpedV, dt * 5));
                        m_Pet.transform.Translate(m_Pet.ModeNode.up * (m_FlySpeed * dt), Space.World);
                    }
                    else
                    {
                        CheckState();
                    }
                }
                else
                {
                    CheckState();
                }
            }
        }


        private void ChangeToIdle()
        {
            m_MoveState = DaggerMoveState.Idle;
            m_CurTime = 0;
            ClearLockObj();
        }

        private void ChangeToBack()
        {
            m_MoveState = DaggerMoveState.Back;
            m_Pet.SetFollow(false);
            m_CurTime = 0;
            ClearLockObj();
        }

        private void ChangeToAtk()
        {
            m_AtkSpedV = m_LockObj.transform.position - m_Pet.transform.position;
            // Example: a target 5 units away at fly speed 10 gives 0.5 + 0.1 = 0.6 s of flight
            // before the state is checked again.
            m_FlyTime = m_AtkSpedV.magnitude / m_FlySpeed;
            m_FlyTime += m_ExternFlyTime;
            m_MoveState = DaggerMoveState.Atk;
            m_CurTime = 0;
            m_Pet.SetFollow(false);
        }

        /// <summary>
        /// After a flight ends or the target is lost, another target is attacked at once if one
        /// exists; otherwise the pet flies back.
        /// </summary>
        private void CheckState()
        {
            if (!TryChangeToAtk())
            {
                ChangeToBack();
            }
        }

        private bool TryChangeToAtk()
        {
            FindLockObj();
            if (m_LockObj != null && m_LockObj.Live)
            {
                ChangeToAtk();
                return true;
            }

            return false;
        }

        private void FindLockObj()
        {
            var skillTarget = m_Skill.GetFireTarget();
            if (skillTarget)
            {
                m_LockObj = skillTarget;
                m_LockGuid = m_LockObj.GetGuid();
            }
            else
            {
                ClearLockObj();
            }
        }

        private void ClearLockObj()
        {
            m_LockObj = null;
            m_LockGuid = -1;
        }
    }
}
