/*
 * Registers map elements under increasing integer guids and forwards ticks to them through a
 * DYSafeMap. Removing an element calls its DDestroy before dropping it, and unknown guids are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYElementMgr : IDYUpdate
    {
        private DYSafeMap<int, DYElementObj> m_Elements = new DYSafeMap<int, DYElementObj>();

        // key为地图上物体的guid值
        // 其他元素物体从1000开始
        private int m_ElementGuid = 1000;

        public void Init()
        {
        }

        public int AddElement(DYElementObj element)
        {
            var guid = ApplyGuid();
            // The guid is written into the element before it joins the map.
            element.SetGuid(guid);
            m_Elements.Add(guid, element);
            return guid;
        }

        public void DestoryElement(int guid)
        {
            DYElementObj element;
            if (!m_Elements.TryGetValue(guid, out element))
            {
                return;
            }

            element.DDestroy();
            m_Elements.ZMWave_Remove(guid);
        }

        public void DestoryElements(List<int> guids)
        {
            foreach (var guid in guids)
            {
                DestoryElement(guid);
            }
        }

        public void DUpdate(float dt)
        {
            m_Elements.DUpdate(dt);
        }

        private int ApplyGuid()
        {
            // Pre-increment means the first element gets 1001.
            m_ElementGuid++;
            return m_ElementGuid;
        }
    }
}
