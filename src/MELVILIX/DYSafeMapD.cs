/*
 * Keyed counterpart of DYSafeListD: DDestroy destroys each value in m_Datas and m_AddCache whose
 * key is not queued in m_RemoveCache, then clears the map.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYSafeMapD<Tkey,TVal> : DYSafeMap<Tkey,TVal>, IDYDestroy where TVal : IDYDestroy
    {
        public void DDestroy()
        {
            // Logs and returns without destroying anything while queued changes are pending.
            if (m_IsDirty)
            {
                Debug.LogError(" DYSafeListD not Clean");
                return;
            }
            foreach (var val in m_Datas)
            {
                if (!m_RemoveCache.ContainsKey(val.Key))
                {
                    val.Value.DDestroy();
                }
            }
            foreach (var val in m_AddCache)
            {
                if (!m_RemoveCache.ContainsKey(val.Key))
                {
                    val.Value.DDestroy();
                }
            }
            ZMWave_Clear();
        }
    }
}
