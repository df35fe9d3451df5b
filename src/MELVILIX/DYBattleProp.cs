/*
 * Stores battle prop rows in a Unity asset and finds one by id. Get binary-searches the single
 * serialized array, so the rows must be sorted by ascending id. Each DYBattlePropItem exposes its
 * stored values through getters, prints them in ToString, and converts to bool so a lookup can be
 * null-checked.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYBattleProp : ScriptableObject {
        [SerializeField, HideInInspector]
        DYBattlePropItem[] _Items;

        public DYBattlePropItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// With ids 2, 4, 6, 8, 10, Get(10) tests index 2 (6) and moves low to 3, then tests index
        /// 4 (10) and returns it.
        /// </summary>
        public DYBattlePropItem Get(int id) {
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
    public class DYBattlePropItem {
        /// <summary>
        /// Unity serialization fills these fields from the asset, and they are hidden from the
        /// Inspector. The getters below are the only access, so other code cannot reassign them,
        /// but param returns the stored array itself.
        /// </summary>
        [SerializeField, HideInInspector]
        int _Id;
        [SerializeField, HideInInspector]
        string _Name;
        [SerializeField, HideInInspector]
        int _Rate;
        [SerializeField, HideInInspector]
        string _Prefab;
        [SerializeField, HideInInspector]
        float[] _Param;
        [SerializeField, HideInInspector]
        int _GainEffect;
        [SerializeField, HideInInspector]
        string _Audio;

        public int id {
            get {
                return _Id;
            }
        }

        public string name {
            get {
                return _Name;
            }
        }

        public int rate {
            get {
                return _Rate;
            }
        }

        public string prefab {
            get {
                return _Prefab;
            }
        }

        public float[] param {
            get {
                return _Param;
            }
        }

        public int gainEffect {
            get {
                return _GainEffect;
            }
        }

        public string audio {
            get {
                return _Audio;
            }
        }

        public override string ToString() {
            return string.Format(
        "[DYBattlePropItem]{{id:{0}, name:{1}, rate:{2}, prefab:{3}, param:{4}, gainEffect:{5}, audio:{6}}}", id, name, rate, prefab, array2string(param), gainEffect, audio);
        }

        string array2string(System.Array array) {
            int n = array.Length;
            string[] slist = new string[n];
            for (int i=0; i<n; ++i)
                slist[i] = string.Format("{0}", array.GetValue(i));
            return "[" + String.Join(", ", slist) + "]";
        }

        public static implicit operator bool(DYBattlePropItem item) {
            return item != null;
        }
    }
}
