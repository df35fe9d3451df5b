/*
 * Holds wave rows in a Unity ScriptableObject asset and returns one by id using a binary search,
 * so _Items must be kept in ascending id order. Each DYWaveCfgItem bundles string, int and float
 * arrays with scalar int and float settings. Unity serialization fills the private fields, and the
 * class only reads them back through getter-only properties. ToString dumps every field, expanding
 * the string array and the four int arrays through array2string, and an implicit bool conversion
 * reports whether a Get call found a row.
 */
namespace MELVILIX {
    using System;
    using UnityEngine;
    
    
    public class DYWaveCfg : ScriptableObject {
        
        [SerializeField()]
        [HideInInspector()]
        private DYWaveCfgItem[] _Items;
        
        /// <summary>
        /// Exposes the stored array directly, not a copy.
        /// </summary>
        public DYWaveCfgItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Compares each probe's id with the requested one: an equal id returns the row, a smaller
        /// target keeps the left half, and a larger one keeps the right. With ids {1, 2, 3, 4} and
        /// id 4, the probes are index 2 and then 3, where it matches. With id 0 they are 2, 1 and
        /// 0, and the result is null.
        /// </summary>
        public DYWaveCfgItem Get(int id) {
            int num = 0;
            // Throws NullReferenceException when the asset has no array assigned.
            int num2 = this.items.Length;
            while ((num < num2)) {
                int num3 = ((num + num2) 
                            >> 1);
                DYWaveCfgItem dYWaveCfgItem = this._Items[num3];
                if ((dYWaveCfgItem.id == id)) {
                    return dYWaveCfgItem;
                }
                if ((id < dYWaveCfgItem.id)) {
                    num2 = num3;
                    continue;
                }
                num = (num3 + 1);
            }
            return null;
        }
    }
    
    [Serializable()]
    public class DYWaveCfgItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Id;
        
        [SerializeField()]
        [HideInInspector()]
        private string[] _NodeID;
        
        [SerializeField()]
        [HideInInspector()]
        private int[] _TrigMode;
        
        [SerializeField()]
        [HideInInspector()]
        private int _BornMode;
        
        [SerializeField()]
        [HideInInspector()]
        private int _BornDelay;
        
        [SerializeField()]
        [HideInInspector()]
        private int _EnemyDefState;
        
        /// <summary>
        /// enemyID and enemyNum are separate arrays; nothing in this class checks that their
        /// lengths match.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private int[] _EnemyID;
        
        [SerializeField()]
        [HideInInspector()]
        private int[] _EnemyNum;
        
        [SerializeField()]
        [HideInInspector()]
        private float _BornTime;
        
        [SerializeField()]
        [HideInInspector()]
        private float _DtTime;
        
        [SerializeField()]
        [HideInInspector()]
        private int _MaxNum;
        
        [SerializeField()]
        [HideInInspector()]
        private int[] _NumTime;
        
        [SerializeField()]
        [HideInInspector()]
        private int _StandardAtt;
        
        [SerializeField()]
        [HideInInspector()]
        private float _HpParam;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Warning;
        
        public int id {
            get {
                return this._Id;
            }
        }
        
        public string[] nodeID {
            get {
                return this._NodeID;
            }
        }
        
        public int[] trigMode {
            get {
                return this._TrigMode;
            }
        }
        
        /// <summary>
        /// Some properties start with a capital letter (BornMode, BornDelay, MaxNum, NumTime,
        /// Warning) and others do not, so callers must use the exact names.
        /// </summary>
        public int BornMode {
            get {
                return this._BornMode;
            }
        }
        
        public int BornDelay {
            get {
                return this._BornDelay;
            }
        }
        
        public int enemyDefState {
            get {
                return this._EnemyDefState;
            }
        }
        
        public int[] enemyID {
            get {
                return this._EnemyID;
            }
        }
        
        public int[] enemyNum {
            get {
                return this._EnemyNum;
            }
        }
        
        public float bornTime {
            get {
                return this._BornTime;
            }
        }
        
        public float dtTime {
            get {
                return this._DtTime;
            }
        }
        
        public int MaxNum {
            get {
                return this._MaxNum;
            }
        }
        
        public int[] NumTime {
            get {
                return this._NumTime;
            }
        }
        
        public int standardAtt {
            get {
                return this._StandardAtt;
            }
        }
        
        public float hpParam {
            get {
                return this._HpParam;
            }
        }
        
        public int Warning {
            get {
                return this._Warning;
            }
        }
        
        public override string ToString() {
            // A null element in nodeID prints as an empty entry, so {"a", null} gives "[a, ]",
            // because string.Format turns null into an empty string. A null array itself throws.
            // bornTime, dtTime and hpParam use the current culture's number format.
            return string.Format("[DYWaveCfgItem]{{id:{0}, nodeID:{1}, trigMode:{2}, BornMode:{3}, BornDelay:{4}, enemyDefState:{5}, enemyID:{6}, enemyNum:{7}, bornTime:{8}, dtTime:{9}, MaxNum:{10}, NumTime:{11}, standardAtt:{12}, hpParam:{13}, Warning:{14}}}", this.id, this.array2string(this.nodeID), this.array2string(this.trigMode), this.BornMode, this.BornDelay, this.enemyDefState, this.array2string(this.enemyID), this.array2string(this.enemyNum), this.bornTime, this.dtTime, this.MaxNum, this.array2string(this.NumTime), this.standardAtt, this.hpParam, this.Warning);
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
        /// Allows if (wave) as a null test on a Get result.
        /// </summary>
        public static implicit operator bool(DYWaveCfgItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
