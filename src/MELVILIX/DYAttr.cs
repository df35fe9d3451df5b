/*
 * Stores attribute rows of three integers in a Unity asset and finds one by id. The lookup is a
 * binary search over the serialized array, which must be sorted by ascending id. An item converts
 * to bool, so a missed lookup can be tested directly.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYAttr : ScriptableObject {
        [SerializeField, HideInInspector]
        DYAttrItem[] _Items;

        public DYAttrItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Narrows [low, high) around the id. For ids 1, 2, 5, Get(4) tests 2, then 5, and returns
        /// null once low meets high.
        /// </summary>
        public DYAttrItem Get(int id) {
            int low = 0;
            int high = items.Length;
            while (low < high) {
                var mid = (low + high) >> 1;
                var item = _Items[mid];
                if (item.id == id)
                    return item;
                if (id < item.id)
                    high = mid;
                else
                    low = mid + 1;
            }
            return null;
        }
    }

    [Serializable]
    public class DYAttrItem {
        [SerializeField, HideInInspector]
        int _Id;

        [SerializeField, HideInInspector]
        int _Type;

        [SerializeField, HideInInspector]
        int _Des;

        public int id {
            get {
                return _Id;
            }
        }

        public int type {
            get {
                return _Type;
            }
        }

        public int des {
            get {
                return _Des;
            }
        }

        public override string ToString() {
            return string.Format(
        "[DYAttrItem]{{id:{0}, type:{1}, des:{2}}}", id, type, des);
        }

        public static implicit operator bool(DYAttrItem item) {
            return item != null;
        }
    }
}
