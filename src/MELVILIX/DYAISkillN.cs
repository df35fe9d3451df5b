/*
 * Stores skill rows in a Unity asset and returns one by id. DYAISkillN keeps one serialized array
 * that Get searches by halving the range, so rows must be stored in ascending id order.
 * DYAISkillNItem carries each row's values, read only through getters, formats them for logging,
 * and converts to bool so a lookup result can be tested directly.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYAISkillN : ScriptableObject {
        [SerializeField, HideInInspector]
        DYAISkillNItem[] _Items;

        public DYAISkillNItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Binary search that needs _Items to be non-null and sorted by id. With ids 10, 20, 30,
        /// Get(30) tests index 1 (20), moves low to 2, then tests index 2 and returns it. A missing
        /// id ends with low equal to high and returns null. If two rows share an id, the one the
        /// halving reaches first is returned.
        /// </summary>
        public DYAISkillNItem Get(int id) {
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
    public class DYAISkillNItem {
        /// <summary>
        /// Only Unity serialization writes these fields, and they are hidden from the default
        /// Inspector. Code reads them through the getters, and the array getters hand back the
        /// stored arrays themselves.
        /// </summary>
        [SerializeField, HideInInspector]
        int _Id;
        [SerializeField, HideInInspector]
        string _Name;
        [SerializeField, HideInInspector]
        string _SkillType;
        [SerializeField, HideInInspector]
        float[] _TotalTime;
        [SerializeField, HideInInspector]
        float _SkillCd;
        [SerializeField, HideInInspector]
        int _Condition;
        [SerializeField, HideInInspector]
        string[] _AnimParam;
        [SerializeField, HideInInspector]
        string _FirePoint;
        [SerializeField, HideInInspector]
        double[] _SkillParam;
        [SerializeField, HideInInspector]
        int _SkillIdle;
        [SerializeField, HideInInspector]
        float _DamageParam;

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

        public string skillType {
            get {
                return _SkillType;
            }
        }

        public float[] totalTime {
            get {
                return _TotalTime;
            }
        }

        public float skillCd {
            get {
                return _SkillCd;
            }
        }

        public int condition {
            get {
                return _Condition;
            }
        }

        public string[] animParam {
            get {
                return _AnimParam;
            }
        }

        public string firePoint {
            get {
                return _FirePoint;
            }
        }

        public double[] skillParam {
            get {
                return _SkillParam;
            }
        }

        public int skillIdle {
            get {
                return _SkillIdle;
            }
        }

        public float DamageParam {
            get {
                return _DamageParam;
            }
        }

        public override string ToString() {
            return string.Format(
        "[DYAISkillNItem]{{id:{0}, name:{1}, skillType:{2}, totalTime:{3}, skillCd:{4}, condition:{5}, animParam:{6}, firePoint:{7}, skillParam:{8}, skillIdle:{9}, DamageParam:{10}}}", id, name, skillType, array2string(totalTime), skillCd, condition, array2string(animParam), firePoint, skillParam, skillIdle, DamageParam);
        }

        /// <summary>
        /// Formats each element with string.Format and joins them with commas, so {1, 2} gives "[1,
        /// 2]". The array must not be null, because Length is read first.
        /// </summary>
        string array2string(System.Array array) {
            int n = array.Length;
            string[] slist = new string[n];
            for (int i=0; i<n; ++i)
                slist[i] = string.Format("{0}", array.GetValue(i));
            return "[" + String.Join(", ", slist) + "]";
        }

        /// <summary>
        /// Lets callers write if (item) after Get; a null reference gives false.
        /// </summary>
        public static implicit operator bool(DYAISkillNItem item) {
            return item != null;
        }
    }
}
