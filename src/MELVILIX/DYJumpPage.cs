/*
 * Keeps the jump page table as a ScriptableObject: an id-sorted array of DYJumpPageItem rows, each
 * holding only integer fields. Get does a binary search on id and returns null on a miss. Because
 * no row field is an array, ToString formats the six values directly, with no array helper.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYJumpPage : ScriptableObject
    {
        /// <summary>
        /// Needs ascending id order; if the array is unsorted, Get can miss rows that exist.
        /// </summary>
        [SerializeField, HideInInspector]
        DYJumpPageItem[] _Items = null;
        public DYJumpPageItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// Each step compares id with the middle row and discards the half that cannot hold it. For
        /// n rows this takes at most about log2(n)+1 probes.
        /// </summary>
        public DYJumpPageItem Get(int id)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                int mid = (low + high) >> 1;
                DYJumpPageItem item = _Items[mid];
                if(item.id == id) return item;

                if(id < item.id) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }

    [Serializable]
    public class DYJumpPageItem
    {
        [SerializeField, HideInInspector] int _Id;
        [SerializeField, HideInInspector] int _Sysid;
        [SerializeField, HideInInspector] int _EventType;
        [SerializeField, HideInInspector] int _Page;
        [SerializeField, HideInInspector] int _Des;
        [SerializeField, HideInInspector] int _Isjump;

        public int id {
            get{ return _Id; }
        }
        public int sysid {
            get{ return _Sysid; }
        }
        public int EventType {
            get{ return _EventType; }
        }
        public int page {
            get{ return _Page; }
        }
        public int des {
            get{ return _Des; }
        }
        public int Isjump {
            get{ return _Isjump; }
        }

        public override string ToString()
        {
            return string.Format("[DYJumpPageItem]{{id:{0}, sysid:{1}, EventType:{2}, page:{3}, des:{4}, Isjump:{5}}}", id, sysid, EventType, page, des, Isjump);
        }

        /// <summary>
        /// Makes a null lookup result read as false in conditions.
        /// </summary>
        public static implicit operator bool(DYJumpPageItem item)
        {
            return item != null;
        }
    }
} // namespace MELVILIX
