/*
 * Holds the hero table as a Unity ScriptableObject asset: DYHero keeps the serialized DYHeroItem
 * array, and Get looks up one row by id with a binary search. Each DYHeroItem exposes its
 * serialized fields through read-only properties, but array-valued fields and the items array
 * itself are returned by reference rather than copied. ToString flattens a row, including its two
 * float arrays, into one line for logging. The implicit bool conversion lets callers test a lookup
 * result directly.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYHero : ScriptableObject
    {
        /// <summary>
        /// SerializeField lets Unity save this private array in the asset, and HideInInspector
        /// keeps it out of the inspector. The array must stay sorted by ascending id, or Get will
        /// miss rows.
        /// </summary>
        [SerializeField, HideInInspector]
        DYHeroItem[] _Items = null;
        /// <summary>
        /// Returns the stored array itself, not a copy, so reordering or replacing its elements
        /// breaks the ordering that Get relies on.
        /// </summary>
        public DYHeroItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// Binary search over the half-open range [low, high). Example with ids 3, 7, 9, 12: Get(8)
        /// probes index 2 (9) and sets high to 2, then probes index 1 (7) and sets low to 2. Now
        /// low equals high, so it returns null. Get(9) returns at the first probe. If ids repeat,
        /// whichever match is probed first is returned.
        /// </summary>
        public DYHeroItem Get(int id)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                // Shifting right by one halves the sum; for a range of even length this picks the
                // lower of the two middle rows.
                int mid = (low + high) >> 1;
                DYHeroItem item = _Items[mid];
                if(item.id == id) return item;

                // Both branches drop mid itself, so the range shrinks on every pass and the loop
                // ends even when id is absent.
                if(id < item.id) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Serializable lets Unity store each row inside the parent asset's array. The fields are
    /// hidden in the inspector and read only through the properties below.
    /// </summary>
    [Serializable]
    public class DYHeroItem
    {
        [SerializeField, HideInInspector] int _Id;
        [SerializeField, HideInInspector] string _Note;
        [SerializeField, HideInInspector] int _SameItem;
        [SerializeField, HideInInspector] int _Name;
        [SerializeField, HideInInspector] string _Path;
        [SerializeField, HideInInspector] string _PathUI;
        [SerializeField, HideInInspector] string _WeaponBone;
        [SerializeField, HideInInspector] string _IconB;
        [SerializeField, HideInInspector] string _Icon;
        [SerializeField, HideInInspector] float _Speed;
        [SerializeField, HideInInspector] float _PickupRange;
        [SerializeField, HideInInspector] float _Hp;
        [SerializeField, HideInInspector] int _Qua;
        [SerializeField, HideInInspector] int _Rank;
        /// <summary>
        /// Float arrays are kept whole; ToString prints them element by element through
        /// array2string.
        /// </summary>
        [SerializeField, HideInInspector] float[] _GetCondition;
        [SerializeField, HideInInspector] int _GetConditiontips;
        [SerializeField, HideInInspector] int _Price;
        [SerializeField, HideInInspector] int _PayId;
        [SerializeField, HideInInspector] float[] _GetAtk;
        [SerializeField, HideInInspector] int _FightCiTiaoGroup;
        [SerializeField, HideInInspector] int _InList;
        [SerializeField, HideInInspector] int _Order;
        [SerializeField, HideInInspector] int _Desc;

        public int id {
            get{ return _Id; }
        }
        public string note {
            get{ return _Note; }
        }
        public int sameItem {
            get{ return _SameItem; }
        }
        public int name {
            get{ return _Name; }
        }
        public string path {
            get{ return _Path; }
        }
        public string pathUI {
            get{ return _PathUI; }
        }
        public string weaponBone {
            get{ return _WeaponBone; }
        }
        public string iconB {
            get{ return _IconB; }
        }
        public string icon {
            get{ return _Icon; }
        }
        public float speed {
            get{ return _Speed; }
        }
        public float pickupRange {
            get{ return _PickupRange; }
        }
        public float hp {
            get{ return _Hp; }
        }
        public int qua {
            get{ return _Qua; }
        }
        public int rank {
            get{ return _Rank; }
        }
        public float[] getCondition {
            get{ return _GetCondition; }
        }
        public int getConditiontips {
            get{ return _GetConditiontips; }
        }
        public int price {
            get{ return _Price; }
        }
        public int payId {
            get{ return _PayId; }
        }
        public float[] getAtk {
            get{ return _GetAtk; }
        }
        public int fightCiTiaoGroup {
            get{ return _FightCiTiaoGroup; }
        }
        public int inList {
            get{ return _InList; }
        }
        public int order {
            get{ return _Order; }
        }
        public int desc {
            get{ return _Desc; }
        }

        /// <summary>
        /// The doubled braces emit literal { and } around the field list.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[DYHeroItem]{{id:{0}, note:{1}, sameItem:{2}, name:{3}, path:{4}, pathUI:{5}, weaponBone:{6}, iconB:{7}, icon:{8}, speed:{9}, pickupRange:{10}, hp:{11}, qua:{12}, rank:{13}, getCondition:{14}, getConditiontips:{15}, price:{16}, payId:{17}, getAtk:{18}, fightCiTiaoGroup:{19}, inList:{20}, order:{21}, desc:{22}}}", id, note, sameItem, name, path, pathUI, weaponBone, iconB, icon, speed, pickupRange, hp, qua, rank, array2string(getCondition), getConditiontips, price, payId, array2string(getAtk), fightCiTiaoGroup, inList, order, desc);
        }

        /// <summary>
        /// Formats each element with string.Format("{0}") through Array.GetValue, so one helper
        /// works for any element type. It wraps the comma-separated result in square brackets, e.g.
        /// elements 1 and 2.5 become [1, 2.5].
        /// </summary>
        string array2string(Array array)
        {
            int n = array.Length;
            string[] ss = new string[n];
            for(int i=0; i<n; ++i)
            {
                ss[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", ss) + "]";
        }

        /// <summary>
        /// Allows if (table.Get(id)) as a found check. The != inside compares references, since the
        /// class defines no equality operator, so the conversion does not call itself.
        /// </summary>
        public static implicit operator bool(DYHeroItem item)
        {
            return item != null;
        }
    }
} // namespace MELVILIX
