/*
 * Holds weapon rows in a Unity ScriptableObject asset and looks one up by id with a binary search
 * over _Items, which therefore has to be sorted by ascending id. DYWeaponCfgItem is the widest row
 * in this set: scalar ints, floats and strings plus float, double and int arrays. All of its
 * fields are private, written only by Unity serialization and read back through getter-only
 * properties. ToString builds a one-line dump of all fields for logs, and the implicit bool
 * conversion turns a Get result into a found-or-not test.
 */
namespace MELVILIX {
    using System;
    using UnityEngine;
    
    
    public class DYWeaponCfg : ScriptableObject {
        
        /// <summary>
        /// Stored in the asset but hidden from the Inspector. No code in this class adds, removes
        /// or sorts entries, so the ascending-id order Get relies on must already hold in the saved
        /// data.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private DYWeaponCfgItem[] _Items;
        
        /// <summary>
        /// The getter hands out the live array, so element writes or sorting through it change
        /// every later Get result.
        /// </summary>
        public DYWeaponCfgItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Binary search where num is the first index still in play and num2 is one past the last.
        /// For ids {101, 102, 201, 202, 301} and id 202, mid 2 holds 201, so num becomes 3. Then
        /// mid 4 holds 301, so num2 becomes 4. Finally mid 3 matches 202.
        /// </summary>
        public DYWeaponCfgItem Get(int id) {
            int num = 0;
            // An empty array leaves num equal to num2, so the loop never runs and null comes back;
            // an unassigned array throws here.
            int num2 = this.items.Length;
            while ((num < num2)) {
                int num3 = ((num + num2) 
                            >> 1);
                DYWeaponCfgItem dYWeaponCfgItem = this._Items[num3];
                if ((dYWeaponCfgItem.id == id)) {
                    return dYWeaponCfgItem;
                }
                // Ordering matters here: if the array is not sorted, this branch can discard the
                // half that holds id, and the call returns null even though the row exists.
                if ((id < dYWeaponCfgItem.id)) {
                    num2 = num3;
                    continue;
                }
                // Past the equality and less-than checks, id must be greater, so the middle and
                // everything left of it are excluded.
                num = (num3 + 1);
            }
            // Reached once the window is empty, meaning no row has this id.
            return null;
        }
    }
    
    /// <summary>
    /// A plain serializable class rather than a UnityEngine.Object, so its int name property is its
    /// own member and does not clash with Object.name.
    /// </summary>
    [Serializable()]
    public class DYWeaponCfgItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Id;
        
        [SerializeField()]
        [HideInInspector()]
        private int _SameItem;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Name;
        
        /// <summary>
        /// weaponLevel is stored as a string, unlike the numeric fields around it.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private string _WeaponLevel;
        
        [SerializeField()]
        [HideInInspector()]
        private float _FireRange;
        
        [SerializeField()]
        [HideInInspector()]
        private float _FireDT;
        
        [SerializeField()]
        [HideInInspector()]
        private int _BulletID;
        
        [SerializeField()]
        [HideInInspector()]
        private float _BulletDam;
        
        [SerializeField()]
        [HideInInspector()]
        private int _ClipSize;
        
        [SerializeField()]
        [HideInInspector()]
        private int _BulletNum;
        
        [SerializeField()]
        [HideInInspector()]
        private float _PosOffset;
        
        [SerializeField()]
        [HideInInspector()]
        private int _BulletCurve;
        
        [SerializeField()]
        [HideInInspector()]
        private float _AngleOffset;
        
        [SerializeField()]
        [HideInInspector()]
        private float _FireMoveSpeed;
        
        [SerializeField()]
        [HideInInspector()]
        private int _FireEffect;
        
        [SerializeField()]
        [HideInInspector()]
        private string _FireSound;
        
        [SerializeField()]
        [HideInInspector()]
        private float _ReloadTime;
        
        [SerializeField()]
        [HideInInspector()]
        private float _WaitReloadTime;
        
        /// <summary>
        /// Array fields such as unlock, skillqua3 to skillqua6, lattice and coreCiTiaoGroup are
        /// returned by reference through their properties.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private float[] _Unlock;
        
        [SerializeField()]
        [HideInInspector()]
        private int _UnlockTips;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Price;
        
        [SerializeField()]
        [HideInInspector()]
        private float[] _Skillqua3;
        
        [SerializeField()]
        [HideInInspector()]
        private float[] _Skillqua4;
        
        [SerializeField()]
        [HideInInspector()]
        private float[] _Skillqua5;
        
        [SerializeField()]
        [HideInInspector()]
        private float[] _Skillqua6;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Sort;
        
        [SerializeField()]
        [HideInInspector()]
        private double[] _Lattice;
        
        [SerializeField()]
        [HideInInspector()]
        private int[] _CoreCiTiaoGroup;
        
        [SerializeField()]
        [HideInInspector()]
        private string _ResPath;
        
        [SerializeField()]
        [HideInInspector()]
        private string _WeaponPrefabUI;
        
        [SerializeField()]
        [HideInInspector()]
        private string _Icon;
        
        [SerializeField()]
        [HideInInspector()]
        private string _Firstgeticon;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Difference;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Desc;
        
        public int id {
            get {
                return this._Id;
            }
        }
        
        public int sameItem {
            get {
                return this._SameItem;
            }
        }
        
        /// <summary>
        /// Returns the stored int, not a string.
        /// </summary>
        public int name {
            get {
                return this._Name;
            }
        }
        
        public string weaponLevel {
            get {
                return this._WeaponLevel;
            }
        }
        
        /// <summary>
        /// fireRange and the other float fields are returned as stored; no range checks are applied
        /// anywhere in the row.
        /// </summary>
        public float fireRange {
            get {
                return this._FireRange;
            }
        }
        
        public float fireDT {
            get {
                return this._FireDT;
            }
        }
        
        public int bulletID {
            get {
                return this._BulletID;
            }
        }
        
        public float bulletDam {
            get {
                return this._BulletDam;
            }
        }
        
        public int clipSize {
            get {
                return this._ClipSize;
            }
        }
        
        public int bulletNum {
            get {
                return this._BulletNum;
            }
        }
        
        public float posOffset {
            get {
                return this._PosOffset;
            }
        }
        
        public int bulletCurve {
            get {
                return this._BulletCurve;
            }
        }
        
        public float angleOffset {
            get {
                return this._AngleOffset;
            }
        }
        
        public float fireMoveSpeed {
            get {
                return this._FireMoveSpeed;
            }
        }
        
        public int fireEffect {
            get {
                return this._FireEffect;
            }
        }
        
        public string fireSound {
            get {
                return this._FireSound;
            }
        }
        
        public float reloadTime {
            get {
                return this._ReloadTime;
            }
        }
        
        public float waitReloadTime {
            get {
                return this._WaitReloadTime;
            }
        }
        
        public float[] unlock {
            get {
                return this._Unlock;
            }
        }
        
        public int unlockTips {
            get {
                return this._UnlockTips;
            }
        }
        
        public int price {
            get {
                return this._Price;
            }
        }
        
        public float[] skillqua3 {
            get {
                return this._Skillqua3;
            }
        }
        
        public float[] skillqua4 {
            get {
                return this._Skillqua4;
            }
        }
        
        public float[] skillqua5 {
            get {
                return this._Skillqua5;
            }
        }
        
        public float[] skillqua6 {
            get {
                return this._Skillqua6;
            }
        }
        
        public int sort {
            get {
                return this._Sort;
            }
        }
        
        public double[] lattice {
            get {
                return this._Lattice;
            }
        }
        
        public int[] coreCiTiaoGroup {
            get {
                return this._CoreCiTiaoGroup;
            }
        }
        
        public string resPath {
            get {
                return this._ResPath;
            }
        }
        
        public string weaponPrefabUI {
            get {
                return this._WeaponPrefabUI;
            }
        }
        
        public string icon {
            get {
                return this._Icon;
            }
        }
        
        public string firstgeticon {
            get {
                return this._Firstgeticon;
            }
        }
        
        public int difference {
            get {
                return this._Difference;
            }
        }
        
        public int desc {
            get {
                return this._Desc;
            }
        }
        
        public override string ToString() {
            // Thirty-four placeholders, {0} to {33}, map to the arguments in order. Adding or
            // removing a field means editing the format string and the argument list together, or
            // string.Format throws FormatException on an index with no argument. unlock, skillqua3
            // to skillqua6 and coreCiTiaoGroup are expanded by array2string and throw if null.
            return string.Format("[DYWeaponCfgItem]{{id:{0}, sameItem:{1}, name:{2}, weaponLevel:{3}, fireRange:{4}, fireDT:{5}, bulletID:{6}, bulletDam:{7}, clipSize:{8}, bulletNum:{9}, posOffset:{10}, bulletCurve:{11}, angleOffset:{12}, fireMoveSpeed:{13}, fireEffect:{14}, fireSound:{15}, reloadTime:{16}, waitReloadTime:{17}, unlock:{18}, unlockTips:{19}, price:{20}, skillqua3:{21}, skillqua4:{22}, skillqua5:{23}, skillqua6:{24}, sort:{25}, lattice:{26}, coreCiTiaoGroup:{27}, resPath:{28}, weaponPrefabUI:{29}, icon:{30}, firstgeticon:{31}, difference:{32}, desc:{33}}}", this.id, this.sameItem, this.name, this.weaponLevel, this.fireRange, this.fireDT, this.bulletID, this.bulletDam, this.clipSize, this.bulletNum, this.posOffset, this.bulletCurve, this.angleOffset, this.fireMoveSpeed, this.fireEffect, this.fireSound, this.reloadTime, this.waitReloadTime, this.array2string(this.unlock), this.unlockTips, this.price, this.array2string(this.skillqua3), this.array2string(this.skillqua4), this.array2string(this.skillqua5), this.array2string(this.skillqua6), this.sort, this.lattice, this.array2string(this.coreCiTiaoGroup), this.resPath, this.weaponPrefabUI, this.icon, this.firstgeticon, this.difference, this.desc);
        }
        
        /// <summary>
        /// Builds one string per element with "{0}", so a float array {0.5, 2} becomes "[0.5, 2]"
        /// under a culture that uses a dot as the decimal separator, and an empty array becomes
        /// "[]".
        /// </summary>
        private string array2string(System.Array array) {
            int length = array.Length;
            string[] values = new string[length];
            for (int i = 0; (i < length); i = (i + 1)) {
                values[i] = string.Format("{0}", array.GetValue(i));
            }
            // string.Join with ", " puts separators only between elements, so a single element
            // gives "[x]" with no trailing comma.
            return ("[" + (string.Join(", ", values) + "]"));
        }
        
        /// <summary>
        /// Implicit conversion so that if (weapons.Get(id)) is false for a missing row;
        /// ReferenceEquals compares references only.
        /// </summary>
        public static implicit operator bool(DYWeaponCfgItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
