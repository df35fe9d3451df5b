/*
 * Adds destruction to DYSafeList: DDestroy calls DDestroy on every stored and pending-add item not
 * queued for removal, then clears the list.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
    public class DYSafeListD<TVal> : DYSafeList<TVal>, IDYDestroy where TVal : IDYDestroy
    {
        public void DDestroy()
        {
            // Logs and refuses while changes are still queued mid-traversal.
            if (m_IsDirty)
            {
                Debug.LogError(" DYSafeListD not Clean");
                return;
            }
            foreach (var val in m_Datas)
            {
                if (!m_RemoveCache.Contains(val))
                {
                    val.DDestroy();
                }
            }
            foreach (var val in m_AddCache)
            {
                if (!m_RemoveCache.Contains(val))
                {
                    val.DDestroy();
                }
            }
            ZMWave_Clear();
        }
    }
}
