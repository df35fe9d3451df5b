/*
 * Stores quest rows in a Unity ScriptableObject asset and finds one by id through a binary search,
 * so _Items must be sorted by ascending id. Each DYTowerPvp_questItem exposes its serialized id,
 * title, float condition array and int reward array through getter-only properties.
 */
namespace MELVILIX {
    using System;
    using UnityEngine;
    
    
    public class DYTowerPvp_quest : ScriptableObject {
        
        [SerializeField()]
        [HideInInspector()]
        private DYTowerPvp_questItem[] _Items;
        
        public DYTowerPvp_questItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Returns null when id is absent or the array is empty, and throws on the Length read if
        /// the array is null. Example: with ids {1, 4, 8} and id 8, index 1 holds 4, so num moves
        /// to 2; the next probe finds 8 at index 2.
        /// </summary>
        public DYTowerPvp_questItem Get(int id) {
            int num = 0;
            int num2 = this.items.Length;
            while ((num < num2)) {
                int num3 = ((num + num2) 
                            >> 1);
                DYTowerPvp_questItem dYTowerPvp_questItem = this._Items[num3];
                if ((dYTowerPvp_questItem.id == id)) {
                    return dYTowerPvp_questItem;
                }
                if ((id < dYTowerPvp_questItem.id)) {
                    num2 = num3;
                    continue;
                }
                num = (num3 + 1);
            }
            return null;
        }
    }
    
    [Serializable()]
    public class DYTowerPvp_questItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Id;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Title;
        
        [SerializeField()]
        [HideInInspector()]
        private float[] _Condition;
        
        [SerializeField()]
        [HideInInspector()]
        private int[] _Rewards;
        
        public int id {
            get {
                return this._Id;
            }
        }
        
        public int title {
            get {
                return this._Title;
            }
        }
        
        public float[] condition {
            get {
                return this._Condition;
            }
        }
        
        public int[] rewards {
            get {
                return this._Rewards;
            }
        }
        
        public override string ToString() {
            // Both arrays go through array2string, so a null condition or rewards array makes
            // ToString throw. Float elements are formatted with the current culture.
            return string.Format("[DYTowerPvp_questItem]{{id:{0}, title:{1}, condition:{2}, rewards:{3}}}", this.id, this.title, this.array2string(this.condition), this.array2string(this.rewards));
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
        /// Makes a Get result usable directly as an if condition meaning found.
        /// </summary>
        public static implicit operator bool(DYTowerPvp_questItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
