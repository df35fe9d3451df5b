/*
 * Keeps reward rows in a Unity ScriptableObject asset and looks one up by id with a binary search,
 * which needs _Items sorted ascending by id. Each DYTowerPvp_rewardsItem carries a note string,
 * group, type and rank integers, an int range array and a double rewards array. All of these are
 * filled by Unity serialization and read through getter-only properties.
 */
namespace MELVILIX {
    using System;
    using System.Runtime.InteropServices;
    using UnityEngine;
    
    
    public class DYTowerPvp_rewards : ScriptableObject {
        
        [SerializeField()]
        [HideInInspector()]
        private DYTowerPvp_rewardsItem[] _Items;
        
        public DYTowerPvp_rewardsItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Halves the search window [num, num2) each pass. With ids {10, 20, 30, 40, 50} and id 45,
        /// mid 2 (30) moves num to 3, then mid 4 (50) sets num2 to 4, then mid 3 (40) moves num to
        /// 4. The window is now empty, so null is returned.
        /// </summary>
        public DYTowerPvp_rewardsItem Get(int id) {
            int num = 0;
            int num2 = this.items.Length;
            while ((num < num2)) {
                int num3 = ((num + num2) 
                            >> 1);
                DYTowerPvp_rewardsItem dYTowerPvp_rewardsItem = this._Items[num3];
                if ((dYTowerPvp_rewardsItem.id == id)) {
                    return dYTowerPvp_rewardsItem;
                }
                if ((id < dYTowerPvp_rewardsItem.id)) {
                    num2 = num3;
                    continue;
                }
                num = (num3 + 1);
            }
            return null;
        }
    }
    
    [Serializable()]
    public class DYTowerPvp_rewardsItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Id;
        
        [SerializeField()]
        [HideInInspector()]
        private string _Note;
        
        [SerializeField()]
        [HideInInspector()]
        private int _GroupId;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Type;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Rank;
        
        [SerializeField()]
        [HideInInspector()]
        private int[] _Range;
        
        [SerializeField()]
        [HideInInspector()]
        private double[] _Rewards;
        
        public int id {
            get {
                return this._Id;
            }
        }
        
        public string note {
            get {
                return this._Note;
            }
        }
        
        public int groupId {
            get {
                return this._GroupId;
            }
        }
        
        public int type {
            get {
                return this._Type;
            }
        }
        
        public int rank {
            get {
                return this._Rank;
            }
        }
        
        /// <summary>
        /// Returned by reference, so callers see and can change the stored array.
        /// </summary>
        public int[] range {
            get {
                return this._Range;
            }
        }
        
        public double[] rewards {
            get {
                return this._Rewards;
            }
        }
        
        public override string ToString() {
            // Only range is expanded through array2string, which throws if range is null. A null
            // note prints as nothing, since string.Format treats a null argument as an empty
            // string.
            return string.Format("[DYTowerPvp_rewardsItem]{{id:{0}, note:{1}, groupId:{2}, type:{3}, rank:{4}, range:{5}, rewards:{6}}}", this.id, this.note, this.groupId, this.type, this.rank, this.array2string(this.range), this.rewards);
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
        /// True for any non-null row, so a failed Get reads as false.
        /// </summary>
        public static implicit operator bool(DYTowerPvp_rewardsItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
