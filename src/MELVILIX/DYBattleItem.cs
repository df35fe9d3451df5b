/*
 * Stores battle item rows in a Unity asset and finds one by id. DYBattleItem keeps the rows in a
 * serialized array that Get searches by halving, so they must be sorted by ascending id.
 * DYBattleItemItem exposes each row's strings, its param numbers and gainEffect through getters,
 * and formats them for logging.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYBattleItem : ScriptableObject {
        [SerializeField, HideInInspector]
        DYBattleItemItem[] _Items;

        public DYBattleItemItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// When the id is absent or the array is empty, this returns null instead of throwing, so
        /// callers must check the result before use. A null _Items array throws when Length is
        /// read.
        /// </summary>
        public DYBattleItemItem Get(int id) {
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
    public class DYBattleItemItem {
        [SerializeField, HideInInspector]
        int _Id;
        [SerializeField, HideInInspector]
        string _Name;
        [SerializeField, HideInInspector]
        string _Prefab;
        [SerializeField, HideInInspector]
        string _Icon;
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

        public string prefab {
            get {
                return _Prefab;
            }
        }

        public string icon {
            get {
                return _Icon;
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
        "[DYBattleItemItem]{{id:{0}, name:{1}, prefab:{2}, icon:{3}, param:{4}, gainEffect:{5}, audio:{6}}}", id, name, prefab, icon, array2string(param), gainEffect, audio);
        }

        /// <summary>
        /// Formats each element through string.Format and wraps the joined list in brackets. param
        /// must be non-null when ToString runs, since Length is read without a check.
        /// </summary>
        string array2string(System.Array array) {
            int n = array.Length;
            string[] slist = new string[n];
            for (int i=0; i<n; ++i)
                slist[i] = string.Format("{0}", array.GetValue(i));
            return "[" + String.Join(", ", slist) + "]";
        }
    }
}
