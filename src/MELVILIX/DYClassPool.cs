/*
 * Reuses objects of type TC. Spawn hands out a returned object or builds one through the caller's
 * factory, DeSpawn takes it back, and Destroy lets the caller tear down every object ever built,
 * including ones still in use. Init must run first because it creates both collections.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX
{
    public class DYClassPool<TC> where TC : IDYClassPool
    {
        List<TC> m_AllPools;
        Stack<TC> m_UsablePool;

        public void Init()
        {
            m_AllPools = new List<TC>();
            m_UsablePool = new Stack<TC>();
        }

        public void Destroy(Action<TC> destroyAction = null)
        {
            if (destroyAction != null)
            {
                for (int i = m_AllPools.Count - 1; i >= 0; i--)
                {
                    destroyAction.Invoke(m_AllPools[i]);
                }
            }
            m_UsablePool.Clear();
            m_AllPools.Clear();
        }

        /// <summary>
        /// className reaches initAction only when a new object is built; a reused object is
        /// returned whatever name is passed.
        /// </summary>
        public TC Spawn(Func<string, TC> initAction, string className)
        {
            TC node;
            if (m_UsablePool.Count <= 0)
            {
                node = initAction.Invoke(className);
                m_AllPools.Add(node);
            }
            else
            {
                node = m_UsablePool.Pop();
            }
            node.Spawn();
            return node;
        }

        public void DeSpawn(TC prop)
        {
            if (prop == null)
                return;
            // Objects this pool never built, or ones already returned, are ignored, so a double
            // DeSpawn does not push the same object twice.
            if (!m_AllPools.Contains(prop) || m_UsablePool.Contains(prop))
                return;
            prop.DeSpawn();
            m_UsablePool.Push(prop);
        }
    }
}
