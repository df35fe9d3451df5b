/*
 * Defines the item table asset: DYItem holds an id-sorted array of DYItemItem rows and looks one
 * up with a binary search on id. Each row carries integer codes, strings, and int and float arrays
 * such as drop and jump id lists, all exposed through read-only properties. The three constants
 * tie showtype categories to DYItemTypeConstVal entries. ToString renders all nineteen fields for
 * logging, with the four arrays expanded.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYItem : ScriptableObject
    {
        /// <summary>
        /// Serialized but hidden from the inspector; Get assumes it is ordered by ascending id.
        /// </summary>
        [SerializeField, HideInInspector]
        DYItemItem[] _Items = null;
        public DYItemItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// Example with ids 10, 20, 30: Get(30) probes index 1 (20) and sets low to 2, then probes
        /// index 2 and returns it. Get(5) probes 20, then 10, narrows high to 0 and returns null.
        /// </summary>
        public DYItemItem Get(int id)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                int mid = (low + high) >> 1;
                DYItemItem item = _Items[mid];
                if(item.id == id) return item;

                if(id < item.id) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }

    [Serializable]
    public class DYItemItem
    {
        /// <summary>
        /// Showtypes that CommonGetItemAniUI sends to a menu button: boxes (packages) to the pack,
        /// general materials and equipment to the bag.
        /// </summary>
        public const int PACKAGETYPE = DYItemTypeConstVal.GoldBox;
        public const int MATTYPE = DYItemTypeConstVal.General;
        public const int EQUIPTYPE = DYItemTypeConstVal.Equipment;
        [SerializeField, HideInInspector] int _Id;
        [SerializeField, HideInInspector] string _Note;
        [SerializeField, HideInInspector] int _Sort;
        [SerializeField, HideInInspector] int _Name;
        [SerializeField, HideInInspector] int _Showtype;
        [SerializeField, HideInInspector] string _Image_grow;
        [SerializeField, HideInInspector] string _PropEffect;
        [SerializeField, HideInInspector] int[] _DropID;
        [SerializeField, HideInInspector] int _Qua;
        [SerializeField, HideInInspector] int _Rank;
        [SerializeField, HideInInspector] int _Diamond_exchange;
        [SerializeField, HideInInspector] int _Bagshow;
        [SerializeField, HideInInspector] int _Operate;
        [SerializeField, HideInInspector] int _Redpoint;
        [SerializeField, HideInInspector] int _ShowReward;
        [SerializeField, HideInInspector] float[] _Param;
        [SerializeField, HideInInspector] float[] _ExpireExchange;
        [SerializeField, HideInInspector] int _Des;
        [SerializeField, HideInInspector] int[] _JumpID;

        public int id {
            get{ return _Id; }
        }
        public string note {
            get{ return _Note; }
        }
        public int sort {
            get{ return _Sort; }
        }
        public int name {
            get{ return _Name; }
        }
        public int showtype {
            get{ return _Showtype; }
        }
        public string image_grow {
            get{ return _Image_grow; }
        }
        public string propEffect {
            get{ return _PropEffect; }
        }
        public int[] dropID {
            get{ return _DropID; }
        }
        public int qua {
            get{ return _Qua; }
        }
        public int rank {
            get{ return _Rank; }
        }
        public int diamond_exchange {
            get{ return _Diamond_exchange; }
        }
        public int bagshow {
            get{ return _Bagshow; }
        }
        public int operate {
            get{ return _Operate; }
        }
        public int redpoint {
            get{ return _Redpoint; }
        }
        /// <summary>
        /// Unlike the other properties this one starts with a capital letter, and ToString prints
        /// it under the same capitalized key.
        /// </summary>
        public int ShowReward {
            get{ return _ShowReward; }
        }
        public float[] param {
            get{ return _Param; }
        }
        public float[] expireExchange {
            get{ return _ExpireExchange; }
        }
        public int des {
            get{ return _Des; }
        }
        public int[] jumpID {
            get{ return _JumpID; }
        }

        public override string ToString()
        {
            return string.Format("[DYItemItem]{{id:{0}, note:{1}, sort:{2}, name:{3}, showtype:{4}, image_grow:{5}, propEffect:{6}, dropID:{7}, qua:{8}, rank:{9}, diamond_exchange:{10}, bagshow:{11}, operate:{12}, redpoint:{13}, ShowReward:{14}, param:{15}, expireExchange:{16}, des:{17}, jumpID:{18}}}", id, note, sort, name, showtype, image_grow, propEffect, array2string(dropID), qua, rank, diamond_exchange, bagshow, operate, redpoint, ShowReward, array2string(param), array2string(expireExchange), des, array2string(jumpID));
        }

        /// <summary>
        /// Turns any array into [a, b, ...] text through Array.GetValue, so the int and float
        /// arrays share one helper.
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
        /// Lets a lookup result be tested directly, e.g. if (items.Get(id)). The comparison inside
        /// is by reference, so it does not recurse.
        /// </summary>
        public static implicit operator bool(DYItemItem item)
        {
            return item != null;
        }
    }
} // namespace MELVILIX
