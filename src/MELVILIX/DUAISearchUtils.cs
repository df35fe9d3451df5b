/*
 * Runs 2D circle overlap queries for the battle: enemy lookups around the hero or a given point,
 * and locking pickup props onto a target. Each query writes into fixed collider buffers owned by
 * the instance and clamps the hit count to the buffer size, so hits beyond a buffer's length are
 * never seen. Result lists are reused members. FindAssignRangeGO returns the same list on every
 * call, and GetRangeAI returns whatever the last FindInCameraNearestObj left there. Prop gathering
 * can be switched off through SetCanPickPropState.
 */
namespace MELVILIX
{
    using System.Collections.Generic;
    using UnityEngine;

    public class DUAISearchUtils
    {
        /// <summary>
        /// The buffer sizes allow 30 enemy colliders, 300 prop colliders, and 1 collider for the
        /// single-target query.
        /// </summary>
        public static int MaxOverLerpObjCollider = 30;
        public static int MaxOverLerpPropCollider = 300;
        public static int MaxSingleOverLerpCollider = 1;
        /// <summary>
        /// Only FindInCameraNearestObj sets this, as the centre of its last search.
        /// </summary>
        public Vector3 LockStartPos;
        public Collider2D[] AITriggerResult = new Collider2D[MaxOverLerpObjCollider];
        public Collider2D[] PropTriggerResult = new Collider2D[MaxOverLerpPropCollider];
        public List<DYLockObj> InRangeAIs = new List<DYLockObj>(MaxOverLerpObjCollider);
        public Collider2D[] AITriggerSingle = new Collider2D[MaxSingleOverLerpCollider];
        public List<DYLockObj> ColliderListResult = new List<DYLockObj>();
        private int m_TriggerCount;
        private DYPlayerMgr m_PlayerMgr;
        private bool m_CanPickProp = true;

        public DUAISearchUtils(DYPlayerMgr playerMgr)
        {
            this.m_PlayerMgr = playerMgr;
        }

        public List<DYLockObj> FindRangeGo(float raduis)
        {
            // The search is centred on the hero's current transform position.
            Vector3 lockStartPos = this.m_PlayerMgr.HeroPlayer.transform.position;
            return this.FindAssignRangeGO(lockStartPos, raduis);
        }

        public List<DYLockObj> FindAssignRangeGO(Vector3 lockStartPos, float raduis)
        {
            // The returned list is this member, so a later call clears a list an earlier caller
            // may still hold.
            this.ColliderListResult.Clear();
            int triggerCount = Physics2D.OverlapCircleNonAlloc(lockStartPos, raduis, this.AITriggerResult, BattleConfig.BlockEnemyMask);
            triggerCount = Mathf.Min(triggerCount, MaxOverLerpObjCollider);
            for (int i = 0; i < triggerCount; i++)
            {
                DYLockObj Target = this.AITriggerResult[i].gameObject.GetComponent<DYLockObj>();
                if ((Target != null) && Target.CanBeSelected())
                {
                    this.ColliderListResult.Add(Target);
                }
            }

            return this.ColliderListResult;
        }

        public DYLockObj FindAssignRangeGORandom(Vector3 lockStartPos, float raduis)
        {
            List<DYLockObj> result = this.FindAssignRangeGO(lockStartPos, raduis);
            if (result.Count > 0)
            {
                // The roll in [0, 10000) is folded onto the list size; with 3 results, a roll of 7
                // gives index 1.
                int Index = Random.Range(0, 10000) % result.Count;
                return result[Index];
            }
            return null;
        }

        public DYLockObj FingSingleGo(Vector3 lockStartPos, float raduis)
        {
            // With a one-slot buffer only the first collider physics reports is tested, so an
            // unselectable first hit returns null even when others overlap the circle.
            int triggerCount = Physics2D.OverlapCircleNonAlloc(lockStartPos, raduis, this.AITriggerSingle, BattleConfig.BlockEnemyMask);
            triggerCount = Mathf.Min(triggerCount, MaxSingleOverLerpCollider);

            for (int i = 0; i < triggerCount; i++)
            {
                DYLockObj Target = this.AITriggerSingle[i].gameObject.GetComponent<DYLockObj>();
                if ((Target != null) && Target.CanBeSelected())
                {
                    return Target;
                }
            }

            return null;
        }

        public DYLockObj FindInCameraNearestObj(float raduis, Vector3 startPos, int layerMask)
        {
            this.InRangeAIs.Clear();
            this.LockStartPos = startPos;
            Vector3 lockStartPos = startPos;
            this.m_TriggerCount = Physics2D.OverlapCircleNonAlloc(lockStartPos, raduis, this.AITriggerResult, layerMask);
            this.m_TriggerCount = Mathf.Min(this.m_TriggerCount, MaxOverLerpObjCollider);
            // A target whose squared distance is at least 10000000, about 3162 units away, can
            // never become the nearest.
            float minSqrDis = 10000000f;
            DYLockObj minObj = null;
            for (int i = 0; i < this.m_TriggerCount; ++i)
            {
                DYLockObj Target = this.AITriggerResult[i].gameObject.GetComponent<DYLockObj>();
                // Unlike the other enemy queries here, this one also requires the object to be in
                // camera view, and the layer mask comes from the caller.
                if ((Target != null) && Target.CanBeSelected() && Target.InCameraView)
                {
                    // Every qualifying object is kept, not only the nearest one, so GetRangeAI can
                    // return the full set.
                    this.InRangeAIs.Add(Target);
                    float deltaSquareDis = (Target.transform.position - lockStartPos).sqrMagnitude;
                    if (deltaSquareDis < minSqrDis)
                    {
                        minObj = Target;
                        minSqrDis = deltaSquareDis;
                    }
                }
            }
            return minObj;
        }

        public List<DYLockObj> GetRangeAI()
        {
            return this.InRangeAIs;
        }

        public void SetCanPickPropState(bool pickState)
        {
            this.m_CanPickProp = pickState;
        }

        public void GainInRangeProps(float raduis, DYLockObj dstObj)
        {
            // While the flag is off, no props are locked at all.
            if (!this.m_CanPickProp)
            {
                // 拾取飞行中断口
                return;
            }

            // The circle is centred on the hero; dstObj is only the object the props get locked
            // to.
            int len = Physics2D.OverlapCircleNonAlloc(this.m_PlayerMgr.HeroPlayer.transform.position, raduis, this.PropTriggerResult, BattleConfig.PropLayerMask);
            len = Mathf.Min(len, MaxOverLerpPropCollider);
            for (int i = 0; i < len; i++)
            {
                DYBattleBaseProp prop = this.PropTriggerResult[i].gameObject.GetComponent<DYBattleBaseProp>();
                if ((prop != null) && prop.CanBeSelected())
                {
                    prop.SetHeroLock(dstObj);
                }
            }
        }
        public void GainInRangeExpProps(float raduis, DYLockObj dstObj)
        {
            if (!this.m_CanPickProp)
            {
                // 拾取飞行中断口
                return;
            }

            int len = Physics2D.OverlapCircleNonAlloc(this.m_PlayerMgr.HeroPlayer.transform.position, raduis, this.PropTriggerResult, BattleConfig.PropLayerMask);
            len = Mathf.Min(len, MaxOverLerpPropCollider);
            for (int i = 0; i < len; i++)
            {
                DYBattleBaseProp prop = this.PropTriggerResult[i].gameObject.GetComponent<DYBattleBaseProp>();
                if ((prop != null) && prop.CanBeSelected())
                {
                    // This runs the same query as GainInRangeProps but locks only props whose drop
                    // type is Exp.
                    if (prop.DropType == DYPropType.Exp)
                    {
                        prop.SetHeroLock(dstObj);
                    }
                }
            }
        }
    }

}
