/*
 * Holds robot rows in a Unity ScriptableObject asset and locates one by id through a binary search
 * that requires _Items in ascending id order. Each DYTowerPvp_robotItem stores a power group, a
 * score, two float parameters and a float array. Unity serialization writes these fields, and this
 * class only reads them.
 */
namespace MELVILIX {
    using System;
    using UnityEngine;
    
    
    public class DYTowerPvp_robot : ScriptableObject {
        
        [SerializeField()]
        [HideInInspector()]
        private DYTowerPvp_robotItem[] _Items;
        
        public DYTowerPvp_robotItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// A missing id, an empty array, or a probe path that misses because the array is unsorted
        /// all end with null. For ids {3, 6} and id 3, mid is (0 + 2) &gt;&gt; 1 = 1, which holds
        /// 6, so num2 becomes 1; then mid 0 matches.
        /// </summary>
        public DYTowerPvp_robotItem Get(int id) {
            int num = 0;
            int num2 = this.items.Length;
            while ((num < num2)) {
                int num3 = ((num + num2) 
                            >> 1);
                DYTowerPvp_robotItem dYTowerPvp_robotItem = this._Items[num3];
                if ((dYTowerPvp_robotItem.id == id)) {
                    return dYTowerPvp_robotItem;
                }
                if ((id < dYTowerPvp_robotItem.id)) {
                    num2 = num3;
                    continue;
                }
                num = (num3 + 1);
            }
            return null;
        }
    }
    
    [Serializable()]
    public class DYTowerPvp_robotItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Id;
        
        [SerializeField()]
        [HideInInspector()]
        private int _PowerGroup;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Score;
        
        [SerializeField()]
        [HideInInspector()]
        private float _Para1;
        
        [SerializeField()]
        [HideInInspector()]
        private float _Para2;
        
        [SerializeField()]
        [HideInInspector()]
        private float[] _Para3;
        
        public int id {
            get {
                return this._Id;
            }
        }
        
        public int powerGroup {
            get {
                return this._PowerGroup;
            }
        }
        
        public int score {
            get {
                return this._Score;
            }
        }
        
        public float para1 {
            get {
                return this._Para1;
            }
        }
        
        public float para2 {
            get {
                return this._Para2;
            }
        }
        
        public float[] para3 {
            get {
                return this._Para3;
            }
        }
        
        public override string ToString() {
            // para1 and para2 are boxed floats formatted with the current culture, so the decimal
            // separator may be a comma. para3 is listed element by element and must not be null.
            return string.Format("[DYTowerPvp_robotItem]{{id:{0}, powerGroup:{1}, score:{2}, para1:{3}, para2:{4}, para3:{5}}}", this.id, this.powerGroup, this.score, this.para1, this.para2, this.array2string(this.para3));
        }
        
        /// <summary>
        /// Uses Array.GetValue so one helper serves any element type, boxing each value before
        /// formatting.
        /// </summary>
        private string array2string(System.Array array) {
            int length = array.Length;
            string[] values = new string[length];
            for (int i = 0; (i < length); i = (i + 1)) {
                values[i] = string.Format("{0}", array.GetValue(i));
            }
            return ("[" + (string.Join(", ", values) + "]"));
        }
        
        /// <summary>
        /// Reference-only null test; the class defines no equality operators that it could recurse
        /// into.
        /// </summary>
        public static implicit operator bool(DYTowerPvp_robotItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
