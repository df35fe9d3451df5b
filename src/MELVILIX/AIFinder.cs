/*
 * Finds selectable, on-screen enemies around a holder and picks one of them as a target. A caller
 * first runs FindInCircle, which refills the result list and a set of the results' guids, and then
 * calls a picker on the returned instance. The random and nearest pickers share one remembered
 * target. They keep returning it while it is still selectable and its guid is in the latest query,
 * so a target sticks across frames until it stops being selectable or leaves the circle.
 * GetSerriedArea instead passes the result positions to a MeanShift instance and does not touch
 * the remembered target.
 */
namespace MELVILIX
{
    using System.Collections.Generic;
    using UnityEngine;
    
    /// <summary>
    /// ai 的查询
    /// </summary>
    public class AIFinder
    {
        /// <summary>
        /// Matches the length of the overlap buffer, so at most 150 colliders are examined per
        /// query.
        /// </summary>
        private const int RESULT_MAX = 150;
        private readonly List<DYLockObj> _findResult = new List<DYLockObj>();
        /// <summary>
        /// Holds the guids of the current results, filled alongside the list, so the sticky-target
        /// check is a set lookup rather than a list scan.
        /// </summary>
        private readonly HashSet<int> _findResultGuidCache = new HashSet<int>();
        private readonly Collider2D[] _triggerResult = new Collider2D[RESULT_MAX];
        private readonly DYLockObj mHolder;
        // 上一帧的目标，后一帧找最近点的时候优先考虑
        private DYLockObj mLastResult;

        public AIFinder(DYLockObj holder)
        {
            mHolder = holder;
        }

        public AIFinder FindInCircle(float radius)
        {
            _findResult.Clear();
            _findResultGuidCache.Clear();
            // Only colliders on the enemy layers in BattleConfig.BlockEnemyMask are gathered,
            // centred on the holder's current position.
            int count = Physics2D.OverlapCircleNonAlloc(mHolder.GetPos(), radius, _triggerResult, BattleConfig.BlockEnemyMask);
            count = Mathf.Min(count, RESULT_MAX);
            for (int i = 0; i < count; i++)
            {
                if (_triggerResult[i].TryGetComponent(out DYLockObj lockObj)
                    && lockObj != null
                    && lockObj.CanBeSelected()
                    && lockObj.InCameraView)
                {
                    _findResult.Add(lockObj);
                    _findResultGuidCache.Add(lockObj.GetGuid());
                }
            }

            return this;
        }

        public DYLockObj GetRandomInResult()
        {
            // A remembered target that still qualifies wins even if the random roll would pick
            // another one.
            if (IsLastTargetLiveAndInResult())
            {
                return mLastResult;
            }
            
            // Random.Range with int bounds excludes the upper bound, so the index stays inside the
            // list; an empty result also clears the remembered target.
            mLastResult = _findResult.Count > 0
                ? _findResult[Random.Range(0, _findResult.Count)]
                : null;
            return mLastResult;
        }
        
        //均值漂移查找最大的密集区
        private MeanShift _meanShift;
        public DYLockObj GetSerriedArea()
        {
            if (_meanShift == null)
                _meanShift=new MeanShift();
            List<MeanShift.Point> points = new List<MeanShift.Point>();
            foreach (DYLockObj target in _findResult)
            {//半径1.5 1.5算是个阈值
                Vector3 pos = target.transform.position;
                points.Add(new MeanShift.Point(pos.x,pos.y, target));
            }
            // The points carry transform x and y only, and the object of the first point Shift
            // returns is chosen.
            List<MeanShift.Point> centroids = _meanShift.Shift(points, 1.5);
            if (centroids.Count > 0)
                return centroids[0].LockObj;
            else
            {//没有找到的话取第一个
                if (_findResult != null && _findResult.Count > 0)
                    return _findResult[0];
                else
                    return null;
            }
        }

        public DYLockObj GetNearestInResult()
        {
            if (IsLastTargetLiveAndInResult())
            {
                return mLastResult;
            }
            
            float minSqrDis = float.MaxValue;
            Vector3 holderPos = mHolder.GetPos();
            DYLockObj resultTarget = null;
            foreach (DYLockObj target in _findResult)
            {
                // Squared distances avoid a square root and keep the order; targets at 2 and 3
                // units compare as 4 and 9.
                float sqrDis = (target.transform.position - holderPos).sqrMagnitude;
                if (sqrDis < minSqrDis)
                {
                    resultTarget = target;
                    minSqrDis = sqrDis;
                }
            }

            mLastResult = resultTarget;
            return mLastResult;
        }
        
        private bool IsLastTargetLiveAndInResult()
        {
            return mLastResult != null
                   && mLastResult.CanBeSelected()
                   && _findResultGuidCache.Contains(mLastResult.GetGuid());
        }
    }
}
