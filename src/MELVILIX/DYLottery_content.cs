/*
 * Holds lottery content rows in a ScriptableObject: DYLottery_content stores them sorted by id,
 * and Get returns the matching row by binary search, or null. Each row has a pos, a level and an
 * int array named reward, all read through getters. ToString expands the array for logs, and the
 * bool operator supports found checks.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYLottery_content : ScriptableObject
    {
        /// <summary>
        /// Order matters: Get compares ids with &lt;, so rows must be in ascending id order.
        /// </summary>
        [SerializeField, HideInInspector]
        DYLottery_contentItem[] _Items = null;
        public DYLottery_contentItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// Example with ids 1, 2, 3, 4, 5: Get(4) probes index 2 (3) and sets low to 3, then probes
        /// index 4 (5) and sets high to 4, then finds the row at index 3.
        /// </summary>
        public DYLottery_contentItem Get(int id)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                int mid = (low + high) >> 1;
                DYLottery_contentItem item = _Items[mid];
                if(item.id == id) return item;

                if(id < item.id) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }

    [Serializable]
    public class DYLottery_contentItem
    {
        [SerializeField, HideInInspector] int _Id;
        [SerializeField, HideInInspector] int _Pos;
        [SerializeField, HideInInspector] int _Level;
        [SerializeField, HideInInspector] int[] _Reward;

        public int id {
            get{ return _Id; }
        }
        public int pos {
            get{ return _Pos; }
        }
        public int level {
            get{ return _Level; }
        }
        public int[] reward {
            get{ return _Reward; }
        }

        public override string ToString()
        {
            return string.Format("[DYLottery_contentItem]{{id:{0}, pos:{1}, level:{2}, reward:{3}}}", id, pos, level, array2string(reward));
        }

        /// <summary>
        /// Builds [a, b, ...] from the reward array, with one GetValue call per element.
        /// </summary>
        string array2string(Array array)
        {
            int n = array.Length;
            string[] ss = new string[n];
            for(int i=0; i<n; ++i)
            {
                ss[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", ss) + "]";
        }

        public static implicit operator bool(DYLottery_contentItem item)
        {
            return item != null;
        }
    }
} // namespace MELVILIX
