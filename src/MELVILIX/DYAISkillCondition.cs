/*
 * Stores condition rows in a Unity asset and finds one by id. The asset holds one serialized array
 * of DYAISkillConditionItem that Get searches by halving, so the rows must be saved in ascending
 * id order. Each item exposes its stored id, condition1 text and param1 numbers through getters,
 * and converts to bool so Get's result can be null-checked directly.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYAISkillCondition : ScriptableObject {
        [SerializeField, HideInInspector]
        DYAISkillConditionItem[] _Items;

        public DYAISkillConditionItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Searches the half-open range [low, high). For ids 3, 7, 9, 12, Get(8) tests index 2 (9)
        /// and sets high to 2, then tests index 1 (7) and sets low to 2, and returns null. An empty
        /// array returns null at once.
        /// </summary>
        public DYAISkillConditionItem Get(int id) {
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
    public class DYAISkillConditionItem {
        [SerializeField, HideInInspector]
        int _Id;

        [SerializeField, HideInInspector]
        string _Condition1;

        [SerializeField, HideInInspector]
        float[] _Param1;

        public int id {
            get {
                return _Id;
            }
        }

        public string condition1 {
            get {
                return _Condition1;
            }
        }

        public float[] param1 {
            get {
                return _Param1;
            }
        }

        public override string ToString() {
            return string.Format(
        "[DYAISkillConditionItem]{{id:{0}, condition1:{1}, param1:{2}}}", id, condition1, array2string(param1));
        }

        string array2string(System.Array array) {
            int n = array.Length;
            string[] slist = new string[n];
            for (int i=0; i<n; ++i)
                slist[i] = string.Format("{0}", array.GetValue(i));
            return "[" + String.Join(", ", slist) + "]";
        }

        public static implicit operator bool(DYAISkillConditionItem item) {
            return item != null;
        }
    }
}
