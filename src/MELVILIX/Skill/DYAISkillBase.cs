/*
 * Abstract base for monster AI skills. The manager calls SetBaseInfo with the AI manager, skill
 * manager, monster and skill config, which also builds a DYAICondition when the config names one,
 * and MatchCondition then gates use. Subclasses implement DUpdate, use FaceTarget and
 * FindFirePoint as needed, read typed values from the config arrays through the Parse helpers, and
 * finish through ReleaseSkillEnd, which reports to the state given by SetExcuteState. Enter and
 * Exit make the monster's rigidbody Static and then Dynamic again for skills whose skillIdle is
 * positive.
 */
using UnityEngine;

namespace MELVILIX.Skill
{
    public abstract class DYAISkillBase : ILifeCycle, IDYUpdate
    {
        protected DYAIMgr m_AIMgr;
        protected DYAISkillMgr m_SkillMgr;

        protected DYAIMonster m_Monster;
        private DYAICondition m_AICondition;
        public DYAISkillNItem AISkillItem { get; private set; }
        /// <summary>
        /// Must be set through SetExcuteState before ReleaseSkillEnd runs.
        /// </summary>
        protected DYAISkillState ExcuteState;

        public abstract void DUpdate(float dt);

        #region LifeCyle

        public virtual void Enter()
        {
            // Exit restores Dynamic under the same test, so overrides must keep the two calls
            // paired.
            if (AISkillItem.skillIdle>0)
            {
                m_Monster.SetRigidBodyType(RigidbodyType2D.Static);
            }
        }

        public virtual void Exit()
        {
            if (AISkillItem.skillIdle>0)
            {
                m_Monster.SetRigidBodyType(RigidbodyType2D.Dynamic);
            }
        }

        #endregion

        public virtual void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster,
            DYAISkillNItem dYAISkillItem)
        {
            m_AIMgr = aiMgr;
            m_SkillMgr = skillMgr;
            m_Monster = aiMonster;

            AISkillItem = dYAISkillItem;
            // A condition of 0 or less leaves m_AICondition null, which MatchCondition treats as
            // always met.
            if (AISkillItem.condition > 0)
            {
                m_AICondition = new DYAICondition();
                m_AICondition.Init(aiMgr, aiMonster, AISkillItem.condition);
            }
        }

        public void SetExcuteState(DYAISkillState state)
        {
            ExcuteState = state;
        }

        protected void ReleaseSkillEnd()
        {
            ExcuteState.UseSkillEnd(this);
        }

        public virtual bool MatchCondition()
        {
            return m_AICondition == null || m_AICondition.Matched();
        }

        protected Transform FindFirePoint()
        {
            // A null or empty name falls back to RotateNode; an unknown name logs an error and
            // falls back too.
            if (string.IsNullOrEmpty(AISkillItem.firePoint))
            {
                return m_Monster.RotateNode;
            }

            // Transform.Find matches a child name or a slash-separated path below the monster's
            // transform.
            var firePoint = m_Monster.transform.Find(AISkillItem.firePoint);
            if (firePoint)
            {
                return firePoint;
            }

            Debug.LogError("fire point not found. name = " + AISkillItem.firePoint);
            return m_Monster.RotateNode;
        }

        protected void FaceTarget()
        {
            var obj = m_AIMgr.GetLockObj();
            // The lock target must exist and be alive; otherwise facing is left unchanged.
            if (obj && obj.Live)
            {
                m_Monster.SetForward(obj.GetPos() - m_Monster.GetPos());
            }
        }

        /// <summary>
        /// The Parse helpers return the array entry at index when it exists, otherwise the default;
        /// e.g. a skillParam of length 2 asked for index 2 gives defaultVal.
        /// </summary>
        protected void ParseAnimParam(int index, out string val, string defaultVal = "")
        {
            if (AISkillItem.animParam.Length > index)
            {
                val = AISkillItem.animParam[index];
            }
            else
            {
                val = defaultVal;
            }
        }

        protected void ParseTotalTime(int index, out float val)
        {
            if (AISkillItem.totalTime.Length > index)
            {
                // Cast to float; with no entry the value is 0, since this helper takes no default.
                val = (float)AISkillItem.totalTime[index];
            }
            else
            {
                val = 0;
            }
        }


        protected void ParseSkillParam(int index, out double val, double defaultVal = 0)
        {
            if (AISkillItem.skillParam.Length > index)
            {
                val = AISkillItem.skillParam[index];
            }
            else
            {
                val = defaultVal;
            }
        }

        protected void ParseSkillParam(int index, out float val, float defaultVal = 0)
        {
            if (AISkillItem.skillParam.Length > index)
            {
                val = (float)AISkillItem.skillParam[index];
            }
            else
            {
                val = defaultVal;
            }
        }

        protected void ParseSkillParamInt(int index, out int val, int defaultVal = 0)
        {
            if (AISkillItem.skillParam.Length > index)
            {
                // Converted through EZMath.IDDoubleToInt rather than a plain cast.
                val = EZMath.IDDoubleToInt(AISkillItem.skillParam[index]);
            }
            else
            {
                val = defaultVal;
            }
        }
    }
}
