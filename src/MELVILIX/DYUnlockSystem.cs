/*
 * Holds unlock rows in a Unity ScriptableObject asset keyed by an integer tag rather than an id.
 * Get binary-searches _Items on tag, so the asset must be ordered by ascending tag. Each
 * DYUnlockSystemItem exposes its tag, a float Unlock array and two tip integers through
 * getter-only properties.
 */
namespace MELVILIX {
    using System;
    using UnityEngine;
    
    
    public class DYUnlockSystem : ScriptableObject {
        
        [SerializeField()]
        [HideInInspector()]
        private DYUnlockSystemItem[] _Items;
        
        public DYUnlockSystemItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Same halving search as the id-keyed tables, but comparing tag. With tags {100, 200, 300}
        /// and tag 100, mid 1 (200) sets num2 to 1 and mid 0 matches. Returns null if no row has
        /// the tag.
        /// </summary>
        public DYUnlockSystemItem Get(int tag) {
            int num = 0;
            int num2 = this.items.Length;
            while ((num < num2)) {
                int num3 = ((num + num2) 
                            >> 1);
                DYUnlockSystemItem dYUnlockSystemItem = this._Items[num3];
                if ((dYUnlockSystemItem.tag == tag)) {
                    return dYUnlockSystemItem;
                }
                if ((tag < dYUnlockSystemItem.tag)) {
                    num2 = num3;
                    continue;
                }
                num = (num3 + 1);
            }
            return null;
        }
    }
    
    [Serializable()]
    public class DYUnlockSystemItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Tag;
        
        [SerializeField()]
        [HideInInspector()]
        private float[] _Unlock;
        
        [SerializeField()]
        [HideInInspector()]
        private int _UnlockTips;
        
        [SerializeField()]
        [HideInInspector()]
        private int _SourceUnlockTips;
        
        public int tag {
            get {
                return this._Tag;
            }
        }
        
        /// <summary>
        /// Property names keep the capitalisation of their fields, Unlock and SourceUnlockTips,
        /// unlike tag and unlockTips.
        /// </summary>
        public float[] Unlock {
            get {
                return this._Unlock;
            }
        }
        
        public int unlockTips {
            get {
                return this._UnlockTips;
            }
        }
        
        public int SourceUnlockTips {
            get {
                return this._SourceUnlockTips;
            }
        }
        
        public override string ToString() {
            // Unlock is expanded with array2string and throws if null; the integer fields print as
            // plain numbers.
            return string.Format("[DYUnlockSystemItem]{{tag:{0}, Unlock:{1}, unlockTips:{2}, SourceUnlockTips:{3}}}", this.tag, this.array2string(this.Unlock), this.unlockTips, this.SourceUnlockTips);
        }
        
        private string array2string(System.Array array) {
            int length = array.Length;
            string[] values = new string[length];
            for (int i = 0; (i < length); i = (i + 1)) {
                values[i] = string.Format("{0}", array.GetValue(i));
            }
            return ("[" + (string.Join(", ", values) + "]"));
        }
        
        /// <summary>
        /// Lets code write if (table.Get(tag)) to check whether a row exists.
        /// </summary>
        public static implicit operator bool(DYUnlockSystemItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
