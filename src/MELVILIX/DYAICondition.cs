/*
 * Skill conditions read from table data. Init looks up an AISkillCondition row by id and turns it
 * into a DYConditionItem, which holds a predicate plus its float parameters. Matched then runs
 * that predicate. The only predicate built here is GetTargetDis, a distance range check from the
 * monster to the AI manager's locked target.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYAICondition : DYAIConditionBase
    {
    }

    public class DYConditionItem
    {
        /// <summary>
        /// Predicate together with the table parameters it is called with; set once by
        /// SetCondition.
        /// </summary>
        private Func<float[], bool> m_ConditionFunc;
        private float[] m_Param;

        public void SetCondition(Func<float[], bool> func, float[] param)
        {
            m_ConditionFunc = func;
            m_Param = param;
        }

        public bool Matched()
        {
            return m_ConditionFunc(m_Param);
        }
    }

    public abstract class DYAIConditionBase
    {
        private DYConditionItem m_ConditionItem;
        private DYAISkillConditionItem m_AISkillConditionItem;
        private DYAIMgr m_AIMgr;
        private DYAIMonster m_AIMonster;

        public virtual void Init(DYAIMgr aiMgr, DYAIMonster aiMonster, int conditionId)
        {
            var conditionItem = Global.gApp.gGameData.AISkillConditionN.Get(conditionId);
            this.m_AIMgr = aiMgr;
            this.m_AIMonster = aiMonster;
            m_AISkillConditionItem = conditionItem;
            m_ConditionItem = CreateConditionItem(conditionItem);
        }

        public bool Matched()
        {
            return m_ConditionItem.Matched();
        }

        private DYConditionItem CreateConditionItem(DYAISkillConditionItem conditionItem)
        {
            var ret = new DYConditionItem();
            // Enum.Parse throws if condition1 is not the name of a DYConditionType.
            var condition =
                (DYConditionType)Enum.Parse(typeof(DYConditionType), conditionItem.condition1);
            if (condition == DYConditionType.GetTargetDis)
            {
                ret.SetCondition(this.GetTargetDis, conditionItem.param1);
            }

            return ret;
        }

        private bool GetTargetDis(float[] param)
        {
            var lockObj = this.m_AIMgr.GetLockObj();
            if (lockObj != null && lockObj.Live)
            {
                var dis = (lockObj.transform.position - this.m_AIMonster.transform.position).sqrMagnitude;
                // Squared distances are compared with squared bounds, which avoids a square root:
                // param 2 and 5 match distances from 2 to 5 (sqr 4 to 25), inclusive at both ends.
                return dis >= Mathf.Pow(param[0], 2) && dis <= Mathf.Pow(param[1], 2);
            }

            // No locked target, or one that is not Live, never matches.
            return false;
        }
    }
}
