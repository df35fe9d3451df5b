/*
 * A list of updatable items that can be added to, removed from or cleared while it is being
 * walked. Foreach and DUpdate raise m_TraversalCount. While the count is above zero, ZMWave_Add
 * and ZMWave_Remove only record the change in m_AddCache or m_RemoveCache and mark the list dirty,
 * and ClearCacheData applies the queued changes when the outermost traversal ends. Items queued
 * for removal are skipped for the rest of the walk, and queued additions are first visited on the
 * next one.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX
{
    public class DYSafeList<TVal> : IDYUpdate where TVal : IDYUpdate
    {
        #region 属性

        public int ZMWave_Count
        {
            get
            {
                // Counts stored items minus pending removals and ignores pending additions, which
                // RCount below includes.
                return m_Datas.Count - m_RemoveCache.Count;
            }
        }

        public int RCount
        {
            get
            {
                return m_Datas.Count - m_RemoveCache.Count + m_AddCache.Count;
            }
        }

        public int ValCount
        {
            get
            {
                return m_Datas.Count;
            }
        }

        #endregion

        #region 字段
        protected List<TVal> m_Datas;
        protected List<TVal> m_AddCache;
        protected List<TVal> m_RemoveCache;

        /// <summary>
        /// 遍历引用计数
        /// </summary>
        protected int m_TraversalCount;

        /// <summary>
        /// 有数据写，如果在遍历时
        /// </summary>
        protected bool m_IsDirty;
        protected bool m_IsClearData;
        /// <summary>
        /// Holds one of the two cached delegates below, so switching between them allocates
        /// nothing.
        /// </summary>
        protected Action<TVal, float> m_UpdateAct;
        protected Action<TVal, float> m_DirtyUpdateAct;
        protected Action<TVal, float> m_CleanUpdateAct;
        #endregion

        #region 构造


        public DYSafeList()
        {
            m_DirtyUpdateAct = DirtyUpdate;
            m_CleanUpdateAct = CleanUpdate;
            m_UpdateAct = CleanUpdate;
            ZMWave_Init();
        }

        private void ZMWave_Init()
        {
            m_Datas = new List<TVal>();
            m_AddCache = new List<TVal>();
            m_RemoveCache = new List<TVal>();

            m_TraversalCount = 0;
            m_IsDirty = false;
        }

        #endregion

        #region 操作
        public List<TVal> GetAll()
        {
            return m_Datas;
        }

        public List<TVal> GetAllForDel()
        {
            // Pending additions are appended but m_AddCache is kept, and ClearCacheData later
            // skips them because it checks Contains first.
            if (m_AddCache.Count > 0)
            {
                foreach (var val in m_AddCache)
                {
                    m_Datas.Add(val);
                }
            }
            return m_Datas;
        }

        public TVal ZMWave_Get(int index)
        {
            // Returns default only for an empty list, and any other out-of-range index throws from
            // the List indexer.
            if (m_Datas.Count > 0)
            {
                return m_Datas[index];
            }
            return default;
        }

        public void ZMWave_Add(TVal val)
        {
            if (m_TraversalCount > 0)
            {
                m_AddCache.Add(val);
                // Adding cancels a pending removal of the same item, and removing below cancels a
                // pending add, so the last call made during a walk decides the outcome.
                m_RemoveCache.Remove(val);
                m_IsDirty = true;
                // Switches a running DUpdate to DirtyUpdate from the next item on, so pending
                // removals are skipped.
                m_UpdateAct = m_DirtyUpdateAct;
                return;
            }
            m_Datas.Add(val);
        }

        public void SwitchData(int startIndex,int endIndex)
        {
            // Does nothing with fewer than two items or when either index is past the end.
            if (m_Datas.Count <= 1  || m_Datas.Count <= startIndex  || m_Datas.Count <= endIndex)
            {
                return;
            }
            var strartVal = m_Datas[startIndex];
            var endVal= m_Datas[endIndex];
            m_Datas[startIndex] = endVal;
            m_Datas[endIndex] = strartVal;
        }

        /// <summary>
        /// 不能在回调里增加和减少列表的数据
        /// </summary>
        public void Foreach(Action<TVal> callBack)
        {
            if (m_IsClearData)
            {
                ZMWave_Clear();
                m_IsClearData = false;
            }
            m_TraversalCount += 1;
            // Checks m_RemoveCache on every item regardless of m_IsDirty, unlike DUpdate.
            foreach (var val in m_Datas)
            {
                if (!m_RemoveCache.Contains(val))
                {
                    callBack(val);
                }
            }
            // Must follow every traversal increment, because it undoes the count and may flush the
            // caches.
            ClearCacheData();
        }

        public bool Contains(TVal val)
        {
           return m_Datas.Contains(val);
        }

        public void ZMWave_Remove(TVal val)
        {
            if (m_TraversalCount > 0)
            {
                m_RemoveCache.Add(val);
                m_AddCache.Remove(val);
                m_IsDirty = true;
                m_UpdateAct = m_DirtyUpdateAct;
                return;
            }
            m_Datas.Remove(val);
        }



       
        #region 生命周期


        public void DUpdate(float dt)
        {
            if (m_IsClearData)
            {
                ZMWave_Clear();
                m_IsClearData = false;
            }
            m_IsDirty = false;
            // Each pass starts with the cheaper CleanUpdate and pays for the m_RemoveCache lookup
            // only after a change is queued during the pass.
            m_UpdateAct = m_CleanUpdateAct;
            ++m_TraversalCount;
            foreach (var val in m_Datas)
            {
                // The delegate field is read for every item, so a switch made inside one item's
                // DUpdate applies to the items after it.
                m_UpdateAct(val, dt);
            }
            ClearCacheData();
        }

        private void DirtyUpdate(TVal val, float dt)
        {
            if (!m_RemoveCache.Contains(val))
            {
                val.DUpdate(dt);
            }
        }

        private void CleanUpdate(TVal val, float dt)
        {
            val.DUpdate(dt);
        }



        public void ClearCacheData()
        {
            --m_TraversalCount;
            // Flushing waits for the outermost traversal, then applies additions first, skipping
            // items already present, and removals after.
            if (m_IsDirty && m_TraversalCount == 0)
            {
                m_IsDirty = false;
                foreach (var val in m_AddCache)
                {
                    if (!m_Datas.Contains(val))
                    {
                        m_Datas.Add(val);
                    }
                }
                m_AddCache.Clear();
                foreach (var val in m_RemoveCache)
                {
                    m_Datas.Remove(val);
                }
                m_RemoveCache.Clear();
            }
        }

        public void ZMWave_OnDestroy()
        {
            if (m_TraversalCount == 0)
            {
                ZMWave_Clear();
                m_IsClearData = false;
                return;
            }
            m_IsClearData = true;
        }


        public void ZMWave_Clear()
        {
            if (m_TraversalCount == 0)
            {
                m_Datas.Clear();
                m_AddCache.Clear();
                m_RemoveCache.Clear();
                m_TraversalCount = 0;
                m_IsDirty = false;
                m_IsClearData = false;
                return;
            }
            // A clear requested mid-walk runs at the start of the next Foreach or DUpdate, not
            // when the current walk ends.
            m_IsClearData = true;
        }
        #endregion

        public static implicit operator DYSafeList<TVal>(List<TVal> payment)
        {
            // The given list becomes the backing store itself, so later changes to either one are
            // shared, while the array overload below copies into a new list.
            return new DYSafeList<TVal>() { m_Datas = payment };
        }

        public static implicit operator DYSafeList<TVal>( TVal[] payment)
        {
            return new DYSafeList<TVal>() { m_Datas = new List<TVal>(payment) };
        }

        public List<TVal> GetOriSafeData()
        {
            if (!m_IsDirty)
            {
                return m_Datas;
            }

            // Null signals that changes are queued and the backing list should not be read
            // directly.
            return null;
        }

        public List<TVal> GetSafeData()
        {
            List<TVal> ts = new List<TVal>();
            GetSafeData(ts);
            return ts;
        }

        public void GetSafeData(List<TVal> ts)
        {
            ts.Clear();
            if (!m_IsDirty)
            {
                ts.AddRange(m_Datas);
                return;
            }

            // While dirty, collects through Foreach, so pending removals are left out and pending
            // additions are not yet included.
            Foreach((player) =>
            {
                ts.Add(player);
            });
        }

        public int ZMWave_GetCount()
        {
            return m_Datas.Count;
        }



        public TVal this[int index]
        {
            get
            {
                return ZMWave_Get(index);
            }

        }
        #endregion
    }
}
