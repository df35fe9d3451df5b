/*
 * Stores bullet configuration rows in a Unity asset and finds one by id. DYBulletCfg keeps a
 * single serialized array that Get searches by halving, so the rows must be saved in ascending id
 * order. DYBulletCfgItem carries one row of scalars, strings, and int, float and double arrays. It
 * exposes each through a getter, builds a one-line dump in ToString, and converts to bool so a
 * failed lookup can be tested.
 */
using System;
using UnityEngine;

namespace MELVILIX {
    public class DYBulletCfg : ScriptableObject {
        [SerializeField, HideInInspector]
        DYBulletCfgItem[] _Items;

        public DYBulletCfgItem[] items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Returns the row whose id matches, or null. With ids 100 to 107, Get(106) tests index 4
        /// (104) and sets low to 5, then tests index 6 (106) and returns it. An empty array skips
        /// the loop and returns null, while a null _Items throws on Length.
        /// </summary>
        public DYBulletCfgItem Get(int id) {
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
    public class DYBulletCfgItem {
        /// <summary>
        /// Only Unity serialization sets these fields, and they are hidden from the Inspector.
        /// Other code reads them through the getters, and the array getters return the stored
        /// arrays rather than copies.
        /// </summary>
        [SerializeField, HideInInspector]
        int _Id;
        [SerializeField, HideInInspector]
        string _Path;
        [SerializeField, HideInInspector]
        float _DamageParam;
        [SerializeField, HideInInspector]
        int _DamageType;
        [SerializeField, HideInInspector]
        float _Speed;
        [SerializeField, HideInInspector]
        float _Livetime;
        [SerializeField, HideInInspector]
        int _PierceVal;
        [SerializeField, HideInInspector]
        int _BounceVal;
        [SerializeField, HideInInspector]
        float _HitbackVal;
        [SerializeField, HideInInspector]
        float _Scale;
        [SerializeField, HideInInspector]
        int _BulletEffect;
        /// <summary>
        /// Unity matches serialized data to fields by name, so renaming _EffectTYpe or any other
        /// field here would leave existing assets' values unloaded.
        /// </summary>
        [SerializeField, HideInInspector]
        int _EffectTYpe;
        [SerializeField, HideInInspector]
        int _HitEffect;
        [SerializeField, HideInInspector]
        int[] _ExternBullet;
        [SerializeField, HideInInspector]
        double[] _ExternTimeBullet;
        [SerializeField, HideInInspector]
        int[] _HitAIBullet;
        [SerializeField, HideInInspector]
        float[] _BeheadedKill;
        [SerializeField, HideInInspector]
        string _DYObject;
        [SerializeField, HideInInspector]
        string _DYTriggerType;
        [SerializeField, HideInInspector]
        string _MoveType;
        [SerializeField, HideInInspector]
        float[] _MoveParam;
        [SerializeField, HideInInspector]
        float[] _HitBuff;
        [SerializeField, HideInInspector]
        float[] _HitAddHp;

        public int id {
            get {
                return _Id;
            }
        }

        public string path {
            get {
                return _Path;
            }
        }

        public float damageParam {
            get {
                return _DamageParam;
            }
        }

        public int damageType {
            get {
                return _DamageType;
            }
        }

        public float speed {
            get {
                return _Speed;
            }
        }

        public float livetime {
            get {
                return _Livetime;
            }
        }

        public int pierceVal {
            get {
                return _PierceVal;
            }
        }

        public int bounceVal {
            get {
                return _BounceVal;
            }
        }

        public float hitbackVal {
            get {
                return _HitbackVal;
            }
        }

        public float scale {
            get {
                return _Scale;
            }
        }

        public int bulletEffect {
            get {
                return _BulletEffect;
            }
        }

        public int effectTYpe {
            get {
                return _EffectTYpe;
            }
        }

        public int hitEffect {
            get {
                return _HitEffect;
            }
        }

        public int[] externBullet {
            get {
                return _ExternBullet;
            }
        }

        public double[] externTimeBullet {
            get {
                return _ExternTimeBullet;
            }
        }

        public int[] hitAIBullet {
            get {
                return _HitAIBullet;
            }
        }

        public float[] beheadedKill {
            get {
                return _BeheadedKill;
            }
        }

        public string DYObject {
            get {
                return _DYObject;
            }
        }

        public string DYTriggerType {
            get {
                return _DYTriggerType;
            }
        }

        public string MoveType {
            get {
                return _MoveType;
            }
        }

        public float[] moveParam {
            get {
                return _MoveParam;
            }
        }

        public float[] HitBuff {
            get {
                return _HitBuff;
            }
        }

        public float[] HitAddHp {
            get {
                return _HitAddHp;
            }
        }

        /// <summary>
        /// Lists every field in declaration order. Each array passed through array2string must be
        /// non-null at this point, or formatting throws before any text is returned.
        /// </summary>
        public override string ToString() {
            return string.Format(
        "[DYBulletCfgItem]{{id:{0}, path:{1}, damageParam:{2}, damageType:{3}, speed:{4}, livetime:{5}, pierceVal:{6}, bounceVal:{7}, hitbackVal:{8}, scale:{9}, bulletEffect:{10}, effectTYpe:{11}, hitEffect:{12}, externBullet:{13}, externTimeBullet:{14}, hitAIBullet:{15}, beheadedKill:{16}, DYObject:{17}, DYTriggerType:{18}, MoveType:{19}, moveParam:{20}, HitBuff:{21}, HitAddHp:{22}}}", id, path, damageParam, damageType, speed, livetime, pierceVal, bounceVal, hitbackVal, scale, bulletEffect, effectTYpe, hitEffect, array2string(externBullet), externTimeBullet, array2string(hitAIBullet), array2string(beheadedKill), DYObject, DYTriggerType, MoveType, array2string(moveParam), array2string(HitBuff), array2string(HitAddHp));
        }

        /// <summary>
        /// Formats each element with string.Format and joins them with commas, so {3, 7} becomes
        /// "[3, 7]" and an empty array gives "[]".
        /// </summary>
        string array2string(System.Array array) {
            int n = array.Length;
            string[] slist = new string[n];
            for (int i=0; i<n; ++i)
                slist[i] = string.Format("{0}", array.GetValue(i));
            return "[" + String.Join(", ", slist) + "]";
        }

        /// <summary>
        /// Lets a Get result be used directly in a condition; false means no row had that id.
        /// </summary>
        public static implicit operator bool(DYBulletCfgItem item) {
            return item != null;
        }
    }
}
