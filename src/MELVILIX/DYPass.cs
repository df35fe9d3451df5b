/*
 * Holds the pass table as a ScriptableObject: a serialized array of DYPassItem rows that Get
 * searches by id with a binary search. Get returns null when no row matches, so the array must
 * stay in ascending id order.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPass : ScriptableObject
    {
        [SerializeField, HideInInspector]
        DYPassItem[] _Items = null;
        public DYPassItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// An empty array returns null at once; a missing id ends once low meets high.
        /// </summary>
        public DYPassItem Get(int id)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                int mid = (low + high) >> 1;
                DYPassItem item = _Items[mid];
                if(item.id == id) return item;

                if(id < item.id) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }
} // namespace MELVILIX
