/*
 * Stores the hero draw quest table as a ScriptableObject: an id-sorted array of
 * DYHeroDrawQuestsItem rows, each with a day, a description number and float arrays for condition
 * and award. Get finds a row by binary search on id and returns null when it is absent. ToString
 * and the bool conversion serve logging and found checks.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYHeroDrawQuests : ScriptableObject
    {
        /// <summary>
        /// Must be sorted by ascending id, because Get discards half of the search range after each
        /// comparison.
        /// </summary>
        [SerializeField, HideInInspector]
        DYHeroDrawQuestsItem[] _Items = null;
        public DYHeroDrawQuestsItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// Half-open binary search: a missing id ends with low equal to high and returns null, and
        /// an empty array returns null without probing.
        /// </summary>
        public DYHeroDrawQuestsItem Get(int id)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                int mid = (low + high) >> 1;
                DYHeroDrawQuestsItem item = _Items[mid];
                if(item.id == id) return item;

                if(id < item.id) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }

    [Serializable]
    public class DYHeroDrawQuestsItem
    {
        [SerializeField, HideInInspector] int _Id;
        [SerializeField, HideInInspector] int _Day;
        [SerializeField, HideInInspector] float[] _Condition;
        [SerializeField, HideInInspector] int _Desc;
        [SerializeField, HideInInspector] float[] _Award;

        public int id {
            get{ return _Id; }
        }
        public int day {
            get{ return _Day; }
        }
        public float[] condition {
            get{ return _Condition; }
        }
        public int desc {
            get{ return _Desc; }
        }
        public float[] award {
            get{ return _Award; }
        }

        public override string ToString()
        {
            return string.Format("[DYHeroDrawQuestsItem]{{id:{0}, day:{1}, condition:{2}, desc:{3}, award:{4}}}", id, day, array2string(condition), desc, array2string(award));
        }

        /// <summary>
        /// Prints an array as [a, b, ...]; an empty array gives [].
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

        /// <summary>
        /// Makes a null lookup result read as false in conditions, through a reference comparison.
        /// </summary>
        public static implicit operator bool(DYHeroDrawQuestsItem item)
        {
            return item != null;
        }
    }
} // namespace MELVILIX
