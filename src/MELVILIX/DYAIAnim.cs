/*
 * Drives a monster's animation through one of three backends: a GPU skinning player, a Unity
 * Animator or a Spine SkeletonAnimation. The constructor looks up whichever is on the hero node,
 * and every later call (play, pause, resume, time scale) is sent only to the backend that was
 * found. The speed of an Animator or Spine skeleton is reset to the stored time scale on resume.
 * Only the GPU skinning player needs the per-frame tick from DUpdate; the other two are left to
 * run on their own.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace MELVILIX
{
    public class DYAIAnim : IDYUpdate
    {
        /// <summary>
        /// Spine-only name remap: Run, Death and Idle all play the Walk animation on a Spine
        /// skeleton, and any other name is passed through unchanged.
        /// </summary>
        private static Dictionary<string, string> SpineAnimReflect = new Dictionary<string, string>()
        {
            { DYAnimName.Run, DYAnimName.Walk },
            { DYAnimName.Death, DYAnimName.Walk },
            { DYAnimName.Idle, DYAnimName.Walk },
        };

        private Transform m_HeroNode;
        private Animator MAnimator;
        protected GPUSkinningPlayerMono SkinePlayerAnim;
        private SkeletonAnimation m_Anim2D;

        /// <summary>
        /// Last rate passed to SetRenderTimeScale; Resume applies it again after setting speed back
        /// to 1.
        /// </summary>
        private float m_TimeScale = 1;

        public DYAIAnim(Transform heroNode)
        {
            m_HeroNode = heroNode;
            GetAnim();
            SetRenderTimeScale(1);
        }

        /// <summary>
        /// Backend priority is GPU skinning, then Animator, then Spine; the first one found wins
        /// and the lookups after it are skipped, so at most one of the three fields is set. If none
        /// is present, all three stay null.
        /// </summary>
        private void GetAnim()
        {
            SkinePlayerAnim = m_HeroNode.gameObject.GetComponent<GPUSkinningPlayerMono>();
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.Init();
                return;
            }

            MAnimator = m_HeroNode.gameObject.GetComponent<Animator>();
            if (MAnimator != null)
            {
                return;
            }

            m_Anim2D = m_HeroNode.gameObject.GetComponent<SkeletonAnimation>();
        }

        public void Init()
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.enabled = true;
                SkinePlayerAnim.Born();
            }

            Resume();
            // Run starts at a random normalized time in 0..1, so monsters spawned together are out
            // of phase. The DUpdate(0.033f) that follows advances the GPU player by one frame so
            // the first pose is applied right away.
            PlayAnim(DYAnimName.Run, -1, Random.Range(0, 1f));
            DUpdate(0.033f);
        }

        public void PlayBeatBack()
        {
            if (m_Anim2D != null)
            {
                // Only Spine skeletons show a hit reaction; other backends keep their current
                // animation.
                PlayAnim(DYAnimName.AIHitted);
            }
        }

        public void PlayAnim(string anim, int layer = -1, float normalize = 0f)
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.PlayAnim(anim, normalize);
                return;
            }

            if (MAnimator != null)
            {
                MAnimator.Play(anim, layer, normalize);
                return;
            }

            // Only the Spine path gets here; the layer argument is ignored and the animation loops
            // on track 0.
            if (!SpineAnimReflect.TryGetValue(anim, out var realAnim))
            {
                realAnim = anim;
            }

            m_Anim2D.AnimationState.SetAnimation(0, realAnim, true);
        }

        public void Pause()
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.SetSpeed(0);
                return;
            }

            if (MAnimator != null)
            {
                MAnimator.speed = 0;
                return;
            }

            if (m_Anim2D != null)
            {
                m_Anim2D.timeScale = 0;
            }
        }

        /// <summary>
        /// For an Animator, speed is first set to 1 and then overwritten by SetRenderTimeScale:
        /// after SetRenderTimeScale(0.5), Pause, Resume, the speed is 0.5 again.
        /// </summary>
        public void Resume()
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.SetSpeed(1);
            }
            else if (MAnimator != null)
            {
                MAnimator.speed = 1;
            }
            else if (m_Anim2D != null)
            {
                m_Anim2D.timeScale = 1;
            }

            SetRenderTimeScale(m_TimeScale);
        }

        public void RecysleSelf()
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.enabled = false;
            }
        }

        /// <summary>
        /// Changes Animator.speed or Spine's AnimationState.TimeScale; the GPU skinning player's
        /// speed is not touched here.
        /// </summary>
        public void SetRenderTimeScale(float timeScale)
        {
            m_TimeScale = timeScale;
            if (MAnimator != null)
            {
                MAnimator.speed = timeScale;
                return;
            }

            if (m_Anim2D != null)
            {
                m_Anim2D.AnimationState.TimeScale = timeScale;
            }
        }

        public void ShadowViewStateChanged(bool showView)
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.ShadowViewStateChanged(showView);
            }
        }

        public Animator GetAnimator()
        {
            return MAnimator;
        }

        /// <summary>
        /// The only backend that needs a manual tick is the GPU player; Animator and Spine update
        /// through Unity.
        /// </summary>
        public void DUpdate(float dt)
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.MUpdate(dt);
            }
        }

        //resetBoss展示用的动作速率
        public void ResetBossShowSpeed()
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.SetIngoreTimeScale(false);
            }
        }

        //设置boss展示用的动作速率
        public void SetBossShowAnimSpeed()
        {
            if (SkinePlayerAnim != null)
            {
                SkinePlayerAnim.SetIngoreTimeScale(true);
            }
        }
    }
}
