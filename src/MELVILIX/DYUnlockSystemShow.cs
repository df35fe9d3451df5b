/*
 * Stores unlock-display rows in a Unity ScriptableObject asset and fetches one by id via a binary
 * search over _Items, which must be ascending by id. Each DYUnlockSystemShowItem holds integer
 * unlock, tips and mainId values, three strings for icon, button and effect, and an int guideID
 * array. All are set by Unity serialization and read through getter-only properties.
 */
namespace MELVILIX {
    using System;
    using UnityEngine;
    
    
    public class DYUnlockSystemShow : ScriptableObject {
        
        [SerializeField()]
        [HideInInspector()]
        private DYUnlockSystemShowItem[] _Items;
        
        /// <summary>
        /// Returns the serialized array instance, so edits made through it are seen by later Get
        /// calls.
        /// </summary>
        public DYUnlockSystemShowItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Keeps the candidate window [num, num2) shrinking until it is empty, so a lookup on n
        /// rows makes at most about log2(n) + 1 probes; for 8 rows that is four.
        /// </summary>
        public DYUnlockSystemShowItem Get(int id) {
            int num = 0;
            int num2 = this.items.Length;
            while ((num < num2)) {
                int num3 = ((num + num2) 
                            >> 1);
                DYUnlockSystemShowItem dYUnlockSystemShowItem = this._Items[num3];
                if ((dYUnlockSystemShowItem.id == id)) {
                    return dYUnlockSystemShowItem;
                }
                if ((id < dYUnlockSystemShowItem.id)) {
                    num2 = num3;
                    continue;
                }
                num = (num3 + 1);
            }
            return null;
        }
    }
    
    [Serializable()]
    public class DYUnlockSystemShowItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Id;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Unlock;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Tips;
        
        /// <summary>
        /// The three string fields are returned as stored; nothing here checks them for null or
        /// empty.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private string _Icon;
        
        [SerializeField()]
        [HideInInspector()]
        private string _Button;
        
        [SerializeField()]
        [HideInInspector()]
        private string _Effect;
        
        [SerializeField()]
        [HideInInspector()]
        private int _MainId;
        
        /// <summary>
        /// guideID is the only array in the row and the only one ToString expands.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private int[] _GuideID;
        
        public int id {
            get {
                return this._Id;
            }
        }
        
        public int unlock {
            get {
                return this._Unlock;
            }
        }
        
        public int tips {
            get {
                return this._Tips;
            }
        }
        
        public string icon {
            get {
                return this._Icon;
            }
        }
        
        public string button {
            get {
                return this._Button;
            }
        }
        
        public string effect {
            get {
                return this._Effect;
            }
        }
        
        public int mainId {
            get {
                return this._MainId;
            }
        }
        
        public int[] guideID {
            get {
                return this._GuideID;
            }
        }
        
        public override string ToString() {
            // Null icon, button or effect strings print as nothing because string.Format treats
            // null arguments as empty. A null guideID throws inside array2string.
            return string.Format("[DYUnlockSystemShowItem]{{id:{0}, unlock:{1}, tips:{2}, icon:{3}, button:{4}, effect:{5}, mainId:{6}, guideID:{7}}}", this.id, this.unlock, this.tips, this.icon, this.button, this.effect, this.mainId, this.array2string(this.guideID));
        }
        
        /// <summary>
        /// Example: guideID {12, 0, 5} becomes "[12, 0, 5]".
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
        /// True exactly when item is a non-null reference.
        /// </summary>
        public static implicit operator bool(DYUnlockSystemShowItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
