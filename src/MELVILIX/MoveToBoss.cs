using System;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Camera moves of the boss show and the shock play. Sits on the camera's AnimNode under the
    /// AutoCam rig. StartAct slides the rig to a target in x and y over a time, then calls back;
    /// the Start...Anim calls play a state on this node's Animator and call back when it has run
    /// m_AnimTime seconds. Frame time is Unity's, so the moves run while the battle is paused.
    /// </summary>
    public class MoveToBoss : MonoBehaviour
    {
        private const string ShowCarOn = "showcaron";
        private const string ShowCarOff = "showcaroff";

        [SerializeField]
        private float m_AnimTime = 1f; // length of each show state

        private Animator m_Animator;
        private Transform m_MoveNode;

        private Transform m_Target;
        private Vector3 m_From;
        private float m_ActTime;
        private float m_ActElapsed;
        private Action m_ActCallBack;
        private bool m_Acting;

        private Action m_AnimCallBack;
        private float m_AnimLeft;
        private bool m_Animating;

        private void Awake()
        {
            m_Animator = GetComponent<Animator>();
            AutoCam rig = GetComponentInParent<AutoCam>();
            m_MoveNode = rig != null ? rig.transform : transform;
        }

        public void StartAct(Transform target, Action callBack, float time)
        {
            if (m_MoveNode == null)
            {
                Awake();
            }
            m_Target = target;
            m_From = m_MoveNode.position;
            m_ActTime = Mathf.Max(0f, time);
            m_ActElapsed = 0f;
            m_ActCallBack = callBack;
            m_Acting = true;
            if (m_ActTime <= 0f)
            {
                StepAct(0f);
            }
        }

        public void StartShowBossAnim(Action callBack)
        {
            PlayAnim(GameConstVal.ShowBoss, callBack);
        }

        public void StartShowBossEndAnim(Action callBack)
        {
            PlayAnim(GameConstVal.ShowBossEnd, callBack);
        }

        public void StartShowWeiLanAnim(Action callBack)
        {
            PlayAnim(GameConstVal.ShowBoss_Tuwei, callBack);
        }

        public void StartShowWeiLanEndAnim(Action callBack)
        {
            PlayAnim(GameConstVal.ShowBossEnd_Tuwei, callBack);
        }

        public void StartShowCarOnAnim()
        {
            PlayAnim(ShowCarOn, null);
        }

        public void StartShowCarOffAnim()
        {
            PlayAnim(ShowCarOff, null);
        }

        /// <summary>
        /// Stops any move or show and puts the node back at rest; no callback runs.
        /// </summary>
        public void Ended()
        {
            m_Acting = false;
            m_ActCallBack = null;
            m_Animating = false;
            m_AnimCallBack = null;
            m_Target = null;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
        }

        private void PlayAnim(string stateName, Action callBack)
        {
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            if (m_Animator != null)
            {
                m_Animator.Play(stateName, 0, 0f);
            }
            m_AnimCallBack = callBack;
            m_AnimLeft = m_AnimTime;
            m_Animating = true;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            if (m_Acting)
            {
                StepAct(dt);
            }
            if (m_Animating)
            {
                m_AnimLeft -= dt;
                if (m_AnimLeft <= 0f)
                {
                    m_Animating = false;
                    Action cb = m_AnimCallBack;
                    m_AnimCallBack = null;
                    cb?.Invoke();
                }
            }
        }

        private void StepAct(float dt)
        {
            m_ActElapsed += dt;
            float t = m_ActTime > 0f ? Mathf.Clamp01(m_ActElapsed / m_ActTime) : 1f;
            Vector3 to = m_Target != null ? m_Target.position : m_From;
            Vector3 pos = Vector3.Lerp(m_From, to, t);
            m_MoveNode.position = new Vector3(pos.x, pos.y, m_MoveNode.position.z);
            if (t >= 1f)
            {
                m_Acting = false;
                Action cb = m_ActCallBack;
                m_ActCallBack = null;
                cb?.Invoke();
            }
        }
    }
}
