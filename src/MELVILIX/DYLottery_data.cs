/*
 * Stores lottery data rows in a ScriptableObject, kept in ascending id order so Get can find a row
 * by binary search and return null when none matches. Each DYLottery_dataItem exposes rounds, a
 * purchase id and an int array named rate through read-only properties. The rate property returns
 * the stored array rather than a copy. ToString prints all four fields with the array expanded.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYLottery_data : ScriptableObject
    {
        /// <summary>
        /// Hidden from the inspector but saved with the asset, and filled in when Unity
        /// deserializes it.
        /// </summary>
        [SerializeField, HideInInspector]
        DYLottery_dataItem[] _Items = null;
        public DYLottery_dataItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// For an empty array the loop is skipped, because low and high both start at 0, so the
        /// result is null.
        /// </summary>
        public DYLottery_dataItem Get(int id)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                int mid = (low + high) >> 1;
                DYLottery_dataItem item = _Items[mid];
                if(item.id == id) return item;

                if(id < item.id) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }

    [Serializable]
    public class DYLottery_dataItem
    {
        [SerializeField, HideInInspector] int _Id;
        [SerializeField, HideInInspector] int _Rounds;
        [SerializeField, HideInInspector] int _PurchaseID;
        [SerializeField, HideInInspector] int[] _Rate;

        public int id {
            get{ return _Id; }
        }
        public int rounds {
            get{ return _Rounds; }
        }
        public int purchaseID {
            get{ return _PurchaseID; }
        }
        public int[] rate {
            get{ return _Rate; }
        }

        public override string ToString()
        {
            return string.Format("[DYLottery_dataItem]{{id:{0}, rounds:{1}, purchaseID:{2}, rate:{3}}}", id, rounds, purchaseID, array2string(rate));
        }

        /// <summary>
        /// Formats rate as [a, b, ...] through the general Array API.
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

        public static implicit operator bool(DYLottery_dataItem item)
        {
            return item != null;
        }
    }
} // namespace MELVILIX
