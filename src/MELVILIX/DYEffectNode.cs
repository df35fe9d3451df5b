/*
 * Wraps a pooled effect prefab's particle systems, trail renderers and animator, and plays them
 * for a configured lifetime. Awake caches the child named by BattleConfig.ParticleName and
 * disables the component. Init supplies the config and the owning DYEffectMgr, and ZMWave_Play
 * restarts every part. DUpdate returns the node to the pool once its lifetime passes. The file
 * also holds a shield-wall lock object that can spawn a hit effect, plus effect id constants.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYShiledWall : DYLockObj
    {
        /// <summary>
        /// Values of 0 or below mean no hit effect, and AddHitEffect then returns false.
        /// </summary>
        public int HitEffectID = -1;

        public bool AddHitEffect(Vector3 pos)
        {
            if (HitEffectID > 0)
            {
                Global.gApp.CurBattleScene.EffectCacheMgr
                    .AddDelayEffectNode(HitEffectID, pos);
                return true;
            }

            return false;
        }
    }

    public class DYEffectIds
    {
        public const int w3400001 = 3400001;
        public const int w3400005 = 3400005;
        public const int w3400006 = 3400006;

        public static int LockEnemy = 1001;
    }

    public class DYEffectNode : MonoBehaviour, IDYUpdate
    {
        private bool KeepTrail = false;
        private ParticleSystem[] m_AllParticleSystems;
        private ParticleSystem m_TopParticleSystem;
        private Animator m_Animator;
        private string m_AnimName;
        private TrailRenderer[] m_TrailRenderer;
        private int m_EffectId = 0;
        private Vector3 m_OriScale;

        private float m_CurTime;
        private float LiveTime = 1;
        private float m_TimeScale = 1f;
        private bool m_IngroUnZoreScale = false; //是否忽略非0的变速,若为true,则只执行0及1的变速

        private DYEffectMgr m_BattleEffectCacheMgr;
        private DYEffectCfgItem m_EffectCfgItem;
        public Transform Tsf { get; private set; }

        public void Awake()
        {
            Tsf = transform;
            var tf = transform.Find(BattleConfig.ParticleName);
            if (tf != null)
            {
                m_TopParticleSystem = tf.GetComponent<ParticleSystem>();
                m_Animator = tf.gameObject.GetComponent<Animator>();
                if (m_Animator != null)
                {
                    // Updating with 0 makes the animator evaluate its starting state so the clip
                    // name can be read; this assumes layer 0 has a clip playing.
                    m_Animator.Update(0f);
                    var clipInfo = m_Animator.GetCurrentAnimatorClipInfo(0)[0];
                    m_AnimName = clipInfo.clip.name;
                }

                // Trails are gathered from the whole node, not only from the particle child.
                m_TrailRenderer = GetComponentsInChildren<TrailRenderer>();
            }
            else
            {
                Debug.LogError("No 01 particles " + gameObject.name);
            }

            enabled = false;
            // Captured once so every stop can restore any scale changed while the effect was in
            // use.
            m_OriScale = transform.localScale;
        }

        public void Init(DYEffectCfgItem effectCfgItem, DYEffectMgr bT_BattleEffectCacheMgr)
        {
            m_BattleEffectCacheMgr = bT_BattleEffectCacheMgr;
            LiveTime = effectCfgItem.livetime;
            m_EffectCfgItem = effectCfgItem;
        }

        public void ZMWave_Play()
        {
            enabled = true;
            m_CurTime = 0;
            StartEffect();
        }

        public void ZMWave_SetEffectId(int effectId)
        {
            m_EffectId = effectId;
        }

        public int ZMWave_GetEffectId()
        {
            return m_EffectId;
        }

        public void SetIngroUnZeroScale(bool tag)
        {
            m_IngroUnZoreScale = tag;
        }

        public void ZMWave_SetTimeScale(float scale)
        {
            if (m_TimeScale == scale)
            {
                return;
            }

            // With the ignore flag set, only 0 or values of at least 0.98 pass. Slow-motion values
            // such as 0.5 are dropped, while a pause (0) and normal speed (1) still apply.
            if (m_IngroUnZoreScale && scale > 0 && scale < 0.98)
            {
                return;
            }

            m_TimeScale = scale;
            if (m_AllParticleSystems == null)
            {
                // The full particle list is gathered on the first real scale change and reused
                // afterwards.
                m_AllParticleSystems = GetComponentsInChildren<ParticleSystem>();
            }

            if (m_AllParticleSystems != null)
            {
                foreach (var ps in m_AllParticleSystems)
                {
                    var main = ps.main;
                    main.simulationSpeed = scale;
                }
            }

            if (m_Animator != null)
            {
                m_Animator.speed = scale;
            }
        }

        public void DUpdate(float dt)
        {
            m_CurTime += dt;
            // Example: with LiveTime 1.5 and 0.5 s ticks, recycling happens on the fourth tick at
            // 2.0, because the test is strictly greater.
            if (m_CurTime > LiveTime)
            {
                StopAndRecycleEffect();
            }
        }

        public void ZMWave_SetLiveTime(float liveTime)
        {
            LiveTime = liveTime;
        }

        /// <summary>
        /// Stops the visuals and restores scale without resetting the time scale or returning the
        /// node to the pool.
        /// </summary>
        public void StopSimple()
        {
            enabled = false;
            transform.localScale = m_OriScale;
            StopEffect();
        }

        public void StopAndRecycleEffect()
        {
            // A time of -10 marks a recycled node. A second call before ZMWave_Play resets the
            // time logs an error instead of returning the node to the pool again.
            if (m_CurTime >= 0)
            {
                enabled = false;
                m_CurTime = -10;
                transform.localScale = m_OriScale;
                // Clearing the ignore flag first lets the reset to speed 1 always apply.
                SetIngroUnZeroScale(false);
                ZMWave_SetTimeScale(1f);
                StopEffect();
                m_BattleEffectCacheMgr.RecycleEffectNode(m_EffectId, this);
            }
            else
            {
                Debug.LogError("StopAndRecycle 多次");
            }
        }

        private void StartEffect()
        {
            if (m_TopParticleSystem != null)
            {
                // KeepTrail starts false and is never assigned in this class, so the particle
                // system is always cleared here.
                if (!KeepTrail)
                {
                    m_TopParticleSystem.Clear();
                }

                m_TopParticleSystem.Play();
            }

            if (m_TrailRenderer != null)
            {
                foreach (var tr in m_TrailRenderer)
                {
                    tr.Clear();
                    tr.enabled = true;
                }
            }

            if (m_Animator != null)
            {
                m_Animator.enabled = true;
                m_Animator.Play(m_AnimName, 0, 0.0f);
            }

            // Each start also plays the configured sound once, when one is set.
            if (m_EffectCfgItem.Sound != null)
            {
                Global.gApp.gAudioSource.ZMWave_PlayEffect(m_EffectCfgItem.Sound, 1f);
            }
        }

        private void StopEffect()
        {
            if (m_TopParticleSystem != null)
            {
                if (!KeepTrail)
                {
                    m_TopParticleSystem.Clear();
                }

                m_TopParticleSystem.Stop();
            }

            if (m_TrailRenderer != null)
            {
                foreach (var tr in m_TrailRenderer)
                {
                    tr.Clear();
                    tr.enabled = false;
                }
            }

            if (m_Animator != null)
            {
                m_Animator.enabled = false;
            }
        }

        public ParticleSystem GetTopParticleSystem()
        {
            return m_TopParticleSystem;
        }
    }
}
