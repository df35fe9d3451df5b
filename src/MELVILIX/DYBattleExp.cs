/*
 * Maps an id to an integer exp value stored in a Unity asset. Get binary-searches the serialized
 * rows, so they must be in ascending id order. It returns null when the id is absent, and the
 * item's bool conversion lets callers test for that.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYBattleExp : ScriptableObject {
        [SerializeField, HideInInspector]
        DYBattleExpItem[] _Items;

        public DYBattleExpItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Each step halves [low, high), so a table of 1000 rows needs at most 10 comparisons.
        /// </summary>
        public DYBattleExpItem Get(int id) {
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
    public class DYBattleExpItem {
        [SerializeField, HideInInspector]
        int _Id;

        [SerializeField, HideInInspector]
        int _Exp;

        public int id {
            get {
                return _Id;
            }
        }

        public int exp {
            get {
                return _Exp;
            }
        }

        public override string ToString() {
            return string.Format(
        "[DYBattleExpItem]{{id:{0}, exp:{1}}}", id, exp);
        }

        public static implicit operator bool(DYBattleExpItem item) {
            return item != null;
        }
    }
}
