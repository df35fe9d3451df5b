/*
 * At Start, offsets the sorting order of every active child Renderer by OrderInLayer while keeping
 * their relative order; for example, orders 0 and 2 with OrderInLayer 10 become 10 and 12. A zero
 * or negative OrderInLayer, or AdapterOrder set to false, leaves them unchanged.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// UI特效排序适配
    /// </summary>
    public class UIParticleOrderAdapter : MonoBehaviour
    {
        /// <summary>
        /// 在UI层级里的顺序
        /// </summary>
        public int OrderInLayer = 0;

        /// <summary>
        /// 是否启用此组件
        /// </summary>
        [HideInInspector]
        public bool AdapterOrder = true;

        void Start()
        {
            if (OrderInLayer > 0 && AdapterOrder)
            {
                Renderer[] ParticleObj = this.gameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer item in ParticleObj)
                {
                    item.sortingOrder += OrderInLayer;
                }
            }
        }
    }
}
