/*
 * A dictionary of updatable values that can be changed while DUpdate or Foreach walks it. While a
 * walk counter is raised, Add and ZMWave_Remove write to an add or remove cache and mark the map
 * dirty. Outside a walk, they write the dictionary directly. When the outermost walk ends,
 * ClearCacheData merges the add cache and then the remove cache into the dictionary. TryGetValue
 * overlays both caches, so lookups see pending changes at once.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX
{
    /// <summary>
    /// A map that can be changed while it is being walked: adds and removes made during
    /// DUpdate or Foreach are kept in caches and applied when the walk ends. Entries
    /// removed during a walk are skipped by it.
    /// </summary>
    public class DYSafeMap<Tkey, TVal> : IDYUpdate where TVal : IDYUpdate
    {
        /// <summary>
        /// Entries in effect before the current walk. Pending adds and removes are merged into it
        /// only when no walk is running.
        /// </summary>
        protected Dictionary<Tkey, TVal> m_Datas;
        protected Dictionary<Tkey, TVal> m_AddCache;
        protected Dictionary<Tkey, TVal> m_RemoveCache;

        /// <summary>
        /// 遍历引用计数
        /// </summary>
        protected int m_TraversalCount;

        /// <summary>
        /// 有数据写，如果在遍历时
        /// </summary>
        protected bool m_IsDirty;
        /// <summary>
        /// Set by a clear requested during a walk. Foreach and DUpdate act on it at their start,
        /// before raising the counter.
        /// </summary>
        protected bool m_IsClearData;

        public DYSafeMap()
        {
            m_Datas = new Dictionary<Tkey, TVal>();
            m_AddCache = new Dictionary<Tkey, TVal>();
            m_RemoveCache = new Dictionary<Tkey, TVal>();
            m_TraversalCount = 0;
            m_IsDirty = false;
        }

        /// <summary>
        /// Returns the live dictionary. During a walk it still holds entries pending removal and
        /// lacks pending adds.
        /// </summary>
        public Dictionary<Tkey, TVal> GetAll()
        {
            return m_Datas;
        }

        /// <summary>
        /// An entry removed during the current walk is not found; one added during it is.
        /// </summary>
        public bool TryGetValue(Tkey key, out TVal val)
        {
            if (m_RemoveCache.ContainsKey(key))
            {
                val = default(TVal);
                return false;
            }
            if (m_Datas.TryGetValue(key, out val))
            {
                return true;
            }
            return m_AddCache.TryGetValue(key, out val);
        }

        public TVal this[Tkey key]
        {
            get
            {
                TVal val;
                TryGetValue(key, out val);
                return val;
            }
        }

        public bool ZMWave_ContainsKey(Tkey key)
        {
            TVal val;
            return TryGetValue(key, out val);
        }

        /// <summary>
        /// Adding a key that is there replaces its value.
        /// </summary>
        public void Add(Tkey key, TVal val)
        {
            if (m_TraversalCount > 0)
            {
                m_AddCache[key] = val;
                // A key is never in both caches, so the last add or remove made during a walk
                // wins.
                m_RemoveCache.Remove(key);
                m_IsDirty = true;
                return;
            }
            m_Datas[key] = val;
        }

        public void ZMWave_Remove(Tkey key)
        {
            if (m_TraversalCount > 0)
            {
                TVal val;
                // A removal is recorded only for a key that exists somewhere. For example, Add(5,
                // a) then ZMWave_Remove(5) in one walk leaves key 5 in neither cache, so it never
                // reaches m_Datas.
                if (m_Datas.TryGetValue(key, out val) || m_AddCache.TryGetValue(key, out val))
                {
                    m_RemoveCache[key] = val;
                }
                m_AddCache.Remove(key);
                m_IsDirty = true;
                return;
            }
            m_Datas.Remove(key);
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
            // Raising the counter before the loop routes any Add or ZMWave_Remove made by the
            // callback to the caches, so the dictionary is not changed while it is enumerated.
            m_TraversalCount += 1;
            foreach (var val in m_Datas)
            {
                if (!m_RemoveCache.ContainsKey(val.Key))
                {
                    callBack(val.Value);
                }
            }
            ClearCacheData();
        }

        public void DUpdate(float dt)
        {
            if (m_IsClearData)
            {
                ZMWave_Clear();
                m_IsClearData = false;
            }
            ++m_TraversalCount;
            foreach (var val in m_Datas)
            {
                if (!m_RemoveCache.ContainsKey(val.Key))
                {
                    val.Value.DUpdate(dt);
                }
            }
            ClearCacheData();
        }

        public void ClearCacheData()
        {
            // Every walk ends here. With nested walks, the caches are merged only when the count
            // returns to 0.
            --m_TraversalCount;
            if (m_IsDirty && m_TraversalCount == 0)
            {
                m_IsDirty = false;
                foreach (var val in m_AddCache)
                {
                    m_Datas[val.Key] = val.Value;
                }
                m_AddCache.Clear();
                foreach (var val in m_RemoveCache)
                {
                    m_Datas.Remove(val.Key);
                }
                m_RemoveCache.Clear();
            }
        }

        /// <summary>
        /// During a walk the map is emptied when the walk ends.
        /// </summary>
        public void ZMWave_Clear()
        {
            if (m_TraversalCount == 0)
            {
                m_Datas.Clear();
                m_AddCache.Clear();
                m_RemoveCache.Clear();
                m_IsDirty = false;
                m_IsClearData = false;
                return;
            }
            // The flag is checked when the next Foreach or DUpdate starts, and the map is emptied
            // there before that walk begins.
            m_IsClearData = true;
        }

        public void Clear()
        {
            ZMWave_Clear();
        }
    }
}
