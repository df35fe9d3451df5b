/*
 * Stores buff rows in a Unity asset and finds one by id. DYBuff keeps a serialized array that Get
 * searches by halving, which works only if the rows are sorted by ascending id. DYBuffItem holds
 * one row, mixing scalar settings with the param, effect and externBuffId arrays. It reads them
 * through getters, prints them all in ToString, and converts to bool for a null check.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYBuff : ScriptableObject {
        [SerializeField, HideInInspector]
        DYBuffItem[] _Items;

        public DYBuffItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Any matching row stays inside [low, high) at every step. For ids 5, 8, 13, Get(5) tests
        /// index 1 (8) and sets high to 1, then tests index 0 and returns it.
        /// </summary>
        public DYBuffItem Get(int id) {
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
    public class DYBuffItem {
        /// <summary>
        /// Only Unity serialization of the asset sets these fields; nothing in this class writes
        /// them. The array getters return the stored arrays, so edits made through them change the
        /// loaded data.
        /// </summary>
        [SerializeField, HideInInspector]
        int _Id;
        [SerializeField, HideInInspector]
        string _Name;
        [SerializeField, HideInInspector]
        string _Icon;
        [SerializeField, HideInInspector]
        int _Type;
        [SerializeField, HideInInspector]
        int _AddType;
        [SerializeField, HideInInspector]
        int _Limit;
        [SerializeField, HideInInspector]
        float _Time;
        [SerializeField, HideInInspector]
        float[] _Param;
        [SerializeField, HideInInspector]
        int[] _Effect;
        [SerializeField, HideInInspector]
        int _DamageType;
        [SerializeField, HideInInspector]
        int[] _ExternBuffId;
        [SerializeField, HideInInspector]
        int _TargetType;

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

        public string icon {
            get {
                return _Icon;
            }
        }

        public int type {
            get {
                return _Type;
            }
        }

        public int addType {
            get {
                return _AddType;
            }
        }

        public int limit {
            get {
                return _Limit;
            }
        }

        public float time {
            get {
                return _Time;
            }
        }

        public float[] param {
            get {
                return _Param;
            }
        }

        public int[] effect {
            get {
                return _Effect;
            }
        }

        public int damageType {
            get {
                return _DamageType;
            }
        }

        public int[] externBuffId {
            get {
                return _ExternBuffId;
            }
        }

        public int targetType {
            get {
                return _TargetType;
            }
        }

        public override string ToString() {
            return string.Format(
        "[DYBuffItem]{{id:{0}, name:{1}, icon:{2}, type:{3}, addType:{4}, limit:{5}, time:{6}, param:{7}, effect:{8}, damageType:{9}, externBuffId:{10}, targetType:{11}}}", id, name, icon, type, addType, limit, time, array2string(param), array2string(effect), damageType, array2string(externBuffId), targetType);
        }

        /// <summary>
        /// Turns param, effect and externBuffId into bracketed lists such as [1, 2, 3]. Each must
        /// be non-null, because Length is read first.
        /// </summary>
        string array2string(System.Array array) {
            int n = array.Length;
            string[] slist = new string[n];
            for (int i=0; i<n; ++i)
                slist[i] = string.Format("{0}", array.GetValue(i));
            return "[" + String.Join(", ", slist) + "]";
        }

        /// <summary>
        /// A null item converts to false, so if (buffs.Get(id)) guards a lookup.
        /// </summary>
        public static implicit operator bool(DYBuffItem item) {
            return item != null;
        }
    }
}
