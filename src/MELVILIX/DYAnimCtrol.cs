/*
 * Plays hero animations on either a Unity Animator or a Spine SkeletonAnimation, whichever Init
 * finds on the hero model, and records the choice in Global.UseSpine2D for the facing code.
 * Animations are split into an upper track on layer 0 and a lower track on layer 1, whose weight
 * is 1 only for names in DYAnimName.MoveAnim. Speed parameters are products of base values,
 * current speeds and the render time scale and go only to the Animator; Spine takes the time scale
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
namespace MELVILIX
{

    public class DYAnimCtrol
    {
        /// <summary>
        /// Spine has one looping track, so these names all play Run; names not listed play under
        /// their own name.
        /// </summary>
        private static Dictionary<string, string> SpineAnimReflect = new Dictionary<string, string>
        {
            { DYAnimName.Run, DYAnimName.Run},
            { DYAnimName.Run_left, DYAnimName.Run },
            { DYAnimName.Run_right, DYAnimName.Run },
            { DYAnimName.Run_back, DYAnimName.Run },
            { DYAnimName.Death, DYAnimName.Run },
            { DYAnimName.Idle, DYAnimName.Run },
        };

        public static string SkillKey = "SkillSpeed";
        private static string BodySpeedKey = "BodySpeed";
        private static string MoveSpeedKey = "MoveSpeed";
        protected string m_UAnim = string.Empty;
        protected string m_DAnim = string.Empty;
        protected Animator m_Anim;
        private SkeletonAnimation m_Anim2D;

        private float m_MoveSpeed = 1;
        private float m_BodySpeed = 1;
        private float m_TimeScale = 1;
        private float m_BaseSpeed = 1;
        private float m_BaseBodySpeed = 1;
        private float m_BaseMoveSpeed = 1;
        private Func<string, string> AnimNameCreater;
        private HeroPlayer m_AtkSoldier;

        private float m_ForceRef = 0;
        public void Init(HeroPlayer atkSoldier)
        {
            m_Anim = atkSoldier.transform.Find("ModelNode/HeroNode/hero").GetComponent<Animator>();
            if (m_Anim != null)
            {
                m_Anim.speed = 1;
                m_Anim.enabled = true;
                // A static flag, so the most recently initialised hero decides the mode seen by
                // DYFight's facing code.
                Global.UseSpine2D = false;
            }
            else
            {
                m_Anim2D = atkSoldier.transform.Find("ModelNode/HeroNode/hero").GetComponent<SkeletonAnimation>();
                m_Anim2D.timeScale = 1;
                Global.UseSpine2D = true;
            }
            m_ForceRef = 0;
            m_AtkSoldier = atkSoldier;
            if (m_AtkSoldier != null)
            {
                AnimNameCreater = GetAtkAnimName;
            }
            else
            {
                AnimNameCreater = GetAIAnimName;
            }
            SetRenderTimeScale(m_TimeScale);
        }

        public void SetRenderTimeScale(float timeScale)
        {
            m_TimeScale = timeScale;
            SetAnimSpeedImp(SkillKey, timeScale);
            // Body and move speeds are re-sent so the new time scale is multiplied into them.
            SetBodyAnimSpeed(m_BodySpeed);
            SetMoveAnimSpeed(m_MoveSpeed);
            if (m_Anim2D != null)
            {
                m_Anim2D.AnimationState.TimeScale = timeScale;
            }
        }

        public void SetBodyAnimSpeed(float bodySpeed)
        {
            m_BodySpeed = bodySpeed;
            // E.g. all bases 1, body speed 1.5 and time scale 0.5 set BodySpeed to 0.75.
            SetAnimSpeedImp(BodySpeedKey, m_BaseSpeed * m_BaseBodySpeed * m_BodySpeed * m_TimeScale);
        }

        public void SetMoveAnimSpeed(float moveSpeed)
        {
            m_MoveSpeed = moveSpeed;
            SetAnimSpeedImp(MoveSpeedKey, m_BaseSpeed * m_BaseMoveSpeed * m_MoveSpeed * m_TimeScale);
        }

        private void SetAnimSpeedImp(string key, float bodySpeed)
        {
            // Skipped for Spine models, when no controller is assigned, or while m_ForceRef is
            // non-zero; the value is not stored for later.
            if (m_ForceRef == 0 && m_Anim != null && m_Anim.runtimeAnimatorController != null)
            {
                m_Anim.SetFloat(key, bodySpeed);
            }
        }
        public void PlayUAnim(string anim, bool forece = false, float normalized = 0.0f)
        {
            // While the lower track runs Run_fast, an Idle request on the upper track plays
            // Run_fast instead.
            if (anim == DYAnimName.Idle && m_DAnim == DYAnimName.Run_fast)
            {
                anim = m_DAnim;
            }
            // Plays only when the name differs from the current one or forece is set; empty names
            // are ignored unless forced.
            if (!string.IsNullOrEmpty(anim) && (!m_UAnim.Equals(anim))  | forece)
            {
                m_UAnim = anim;
                PlayAnim(AnimNameCreater(anim), 0, normalized);
            }
        }

        public void PlayDAnim(string anim, bool forece = false, float normalized = 0.0f)
        {
            // Weight 1 for move animations and 0 otherwise; the Animator's layer 1 is weighted to
            // match.
            int weight = CalcDAnimWeight(anim);
            if (m_Anim != null)
            {
                m_Anim.SetLayerWeight(1, weight);
            }
            if (weight > 0)
            {
                if (!m_DAnim.Equals(anim) | forece)
                {
                    SetDAnim(anim);
                    PlayAnim(AnimNameCreater(anim), 1, normalized);
                }
                // A position animation on the lower track is copied to the upper track while that
                // track is idle.
                if (DYAnimName.PosAnim.Contains(m_DAnim) && m_UAnim == DYAnimName.Idle)
                {
                    PlayUAnim(m_DAnim);
                }
            }
            else
            {
                // Clearing the lower name means the next move request always replays; a moving
                // upper track falls back to Idle.
                SetDAnim(string.Empty);
                if (DYAnimName.MoveAnim.Contains(m_UAnim))
                {
                    PlayUAnim(DYAnimName.Idle);
                }
            }
        }

        public void PlayIdleAnim()
        {
            PlayUAnim(DYAnimName.Idle);
            m_AtkSoldier.Move(0, 0, 0.1f);
        }

        private void SetDAnim(string dAnim)
        {
            m_DAnim = dAnim;
        }

        private void PlayAnim(string anim, int layer, float normalized)
        {
            if (m_Anim != null)
            {
                m_Anim.Play(anim, layer, normalized);
            }
            else if (m_Anim2D != null)
            {
                // Spine ignores layer and normalized time and always loops on track 0.
                if (!SpineAnimReflect.TryGetValue(anim, out string realAnim))
                {
                    realAnim = anim;
                }
                m_Anim2D.AnimationState.SetAnimation(0, realAnim, true);
            }
        }

        private string GetAIAnimName(string anim)
        {
            return anim;
        }

        private string GetAtkAnimName(string anim)
        {
            return anim;
        }

        private int CalcDAnimWeight(string anim)
        {
            if (DYAnimName.MoveAnim.Contains(anim))
            {
                return 1;
            }
            return 0;
        }

        public void Pause()
        {
            if (m_Anim != null)
            {
                // Pause and Resume change playback speed only; Resume sets 1, separately from the
                // time scale applied by SetRenderTimeScale.
                m_Anim.speed = 0;
            }
            else if (m_Anim2D != null)
            {
                m_Anim2D.timeScale = 0;
            }
        }

        public void Resume()
        {
            if (m_Anim != null)
            {
                m_Anim.speed = 1;
            }
            else if (m_Anim2D != null)
            {
                m_Anim2D.timeScale = 1;
            }
        }
        public void OnDestroy()
        {
            
        }
    }
}
