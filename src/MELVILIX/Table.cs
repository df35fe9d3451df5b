/*
 * Stores read-only lookup tables as Unity assets. Each ScriptableObject table class wraps one
 * serialized array of rows. Each [Serializable] row class keeps its columns in private serialized
 * fields that are exposed only through getter properties. A caller loads a table asset, then
 * either reads its items array directly or calls Get, which binary-searches that array by the
 * row's integer key and returns the matching row or null. Rows convert implicitly to bool, so a
 * Get result can be tested with if (row), and each row's ToString prints array columns through its
 * own array2string helper.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Row type with int, string and int[] columns; [Serializable] lets Unity store instances
    /// inline as elements of an array field inside an asset.
    /// </summary>
    [Serializable]
    public class DYEquip_RankItem
    {
        /// <summary>
        /// SerializeField makes Unity persist this private field, and HideInInspector keeps it out
        /// of the Inspector. Values therefore come from the asset data, and the class offers no way
        /// to change a column after load. The same pair is on every field in this file.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private int _Tag;
        [SerializeField]
        [HideInInspector]
        private string _Color;
        /// <summary>
        /// Array columns hold whatever length the asset stored; nothing in this class checks the
        /// length or the contents.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private int[] _Cost;
        [SerializeField]
        [HideInInspector]
        private int _WeaponProperty;
        [SerializeField]
        [HideInInspector]
        private int _EnergyringProperty;
        [SerializeField]
        [HideInInspector]
        private int _ArmorProperty;
        [SerializeField]
        [HideInInspector]
        private int _LegplatesProperty;
        [SerializeField]
        [HideInInspector]
        private int _BootsProperty;
        [SerializeField]
        [HideInInspector]
        private int _WeaponPropertyS;
        [SerializeField]
        [HideInInspector]
        private int _EnergyringPropertyS;
        [SerializeField]
        [HideInInspector]
        private int _ArmorPropertyS;
        [SerializeField]
        [HideInInspector]
        private int _LegplatesPropertyS;
        [SerializeField]
        [HideInInspector]
        private int _BootsPropertyS;
        [SerializeField]
        [HideInInspector]
        private int[] _CostItem;

        /// <summary>
        /// Getters have no setters, so outside code can read each column but cannot reassign it.
        /// </summary>
        public int tag => _Tag;
        public string color => _Color;
        /// <summary>
        /// Returns the stored array reference itself rather than a copy, so a write to its elements
        /// changes this row for every later reader.
        /// </summary>
        public int[] Cost => _Cost;
        public int weaponProperty => _WeaponProperty;
        public int energyringProperty => _EnergyringProperty;
        public int armorProperty => _ArmorProperty;
        public int legplatesProperty => _LegplatesProperty;
        public int bootsProperty => _BootsProperty;
        public int weaponPropertyS => _WeaponPropertyS;
        public int energyringPropertyS => _EnergyringPropertyS;
        public int armorPropertyS => _ArmorPropertyS;
        public int legplatesPropertyS => _LegplatesPropertyS;
        public int bootsPropertyS => _BootsPropertyS;
        public int[] CostItem => _CostItem;

        /// <summary>
        /// Builds a one-line dump of all fourteen columns. The doubled braces in the format string
        /// emit a literal { and }.
        /// </summary>
        public override string ToString()
        {
            // Both int[] columns go through array2string; if either array is null, that call
            // throws and ToString fails.
            return string.Format("[DYEquip_RankItem]{{tag:{0}, color:{1}, Cost:{2}, weaponProperty:{3}, energyringProperty:{4}, armorProperty:{5}, legplatesProperty:{6}, bootsProperty:{7}, weaponPropertyS:{8}, energyringPropertyS:{9}, armorPropertyS:{10}, legplatesPropertyS:{11}, bootsPropertyS:{12}, CostItem:{13}}}", tag, color, array2string(Cost), weaponProperty, energyringProperty, armorProperty, legplatesProperty, bootsProperty, weaponPropertyS, energyringPropertyS, armorPropertyS, legplatesPropertyS, bootsPropertyS, array2string(CostItem));
        }

        /// <summary>
        /// Formats any array as "[e0, e1, ...]" using each element's default string form. For
        /// example, an int[] {3, 7} gives "[3, 7]" and an empty array gives "[]".
        /// </summary>
        private string array2string(Array array)
        {
            // A null array throws NullReferenceException here, because Length is read without a
            // check.
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                // GetValue boxes each element, so one helper serves int[], float[] and string[]
                // alike; a null element formats as an empty string.
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            // string.Join puts ", " only between elements, so a one-element array {4} becomes
            // "[4]" with no trailing separator.
            return "[" + string.Join(", ", s) + "]";
        }

        /// <summary>
        /// Lets a row stand in a condition such as if (row), and the result is true for any
        /// non-null reference.
        /// </summary>
        public static implicit operator bool(DYEquip_RankItem item)
        {
            // The class defines no == of its own, so this != is a plain reference comparison and
            // the operator does not call itself.
            return item != null;
        }
    }

    /// <summary>
    /// Table asset whose rows are found by lv rather than by an id column.
    /// </summary>
    public class DYEquip_Total : ScriptableObject
    {
        /// <summary>
        /// Get requires this array to be sorted ascending by lv. If the rows are out of order, Get
        /// can return null for a level that is present.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private DYEquip_TotalItem[] _Items;

        public DYEquip_TotalItem[] items => _Items;

        /// <summary>
        /// Binary search over the half-open range [min, max), where each probe halves the range.
        /// For example, with levels [1, 2, 5, 9] and lv 5, min is 0 and max is 4, so idx 2 hits 5
        /// and returns it. With lv 3, idx 2 gives 5 and max becomes 2; then idx 1 gives 2 and min
        /// becomes 2. Now min equals max, so the search ends with null.
        /// </summary>
        public DYEquip_TotalItem Get(int lv)
        {
            int min = 0;
            // An empty array gives max 0, which skips the loop and returns null. An unassigned
            // (null) array throws on Length instead.
            int max = items.Length;
            while (min < max)
            {
                // Shifting the sum right by one takes its floor half, so idx is always within
                // [min, max) and the range shrinks on every pass.
                int idx = (min + max) >> 1;
                DYEquip_TotalItem data = _Items[idx];
                // If several rows share a level, the search returns whichever one a probe lands on
                // first, not necessarily the earliest one in the array.
                if (data.lv == lv) return data;
                else if (lv < data.lv) max = idx;
                else min = idx + 1;
            }
            // Reached only when the range empties without a match; through the implicit bool
            // conversion, the result tests false.
            return null;
        }
    }

    /// <summary>
    /// Row of the level table. Its lv is the key that DYEquip_Total.Get compares against.
    /// </summary>
    [Serializable]
    public class DYEquip_TotalItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Lv;
        [SerializeField]
        [HideInInspector]
        private int _LvCondition;
        /// <summary>
        /// Float column; array2string prints each float in its default format, so 1.5f appears as
        /// 1.5.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float[] _Attr;
        [SerializeField]
        [HideInInspector]
        private string _Icon;

        public int lv => _Lv;
        public int lvCondition => _LvCondition;
        public float[] attr => _Attr;
        public string icon => _Icon;

        /// <summary>
        /// Only attr goes through array2string. A null _Icon prints as empty, because string.Format
        /// renders null arguments as "".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[DYEquip_TotalItem]{{lv:{0}, lvCondition:{1}, attr:{2}, icon:{3}}}", lv, lvCondition, array2string(attr), icon);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        /// <summary>
        /// Gives rows returned by DYEquip_Total.Get a direct truth test: found is true, null is
        /// false.
        /// </summary>
        public static implicit operator bool(DYEquip_TotalItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset of DYEquip_VerConvertItem rows keyed by id. The same binary search is used, so
    /// rows must be sorted ascending by id.
    /// </summary>
    public class DYEquip_VerConvert : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEquip_VerConvertItem[] _Items;

        public DYEquip_VerConvertItem[] items => _Items;

        /// <summary>
        /// For example, with ids [100, 200] and id 200, min is 0 and max is 2, so idx 1 hits 200 at
        /// once. With id 50, idx 1 gives 200 and max becomes 1; idx 0 gives 100 and max becomes 0,
        /// so the result is null.
        /// </summary>
        public DYEquip_VerConvertItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                int idx = (min + max) >> 1;
                DYEquip_VerConvertItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Row that pairs id with newid and carries an int[] rank. The pairing is data only, and
    /// nothing in this class looks up newid as a key.
    /// </summary>
    [Serializable]
    public class DYEquip_VerConvertItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private int _Newid;
        [SerializeField]
        [HideInInspector]
        private int[] _Rank;

        public int id => _Id;
        public int newid => _Newid;
        public int[] rank => _Rank;

        public override string ToString()
        {
            // A null rank array makes this call throw, because array2string reads Length first.
            return string.Format("[DYEquip_VerConvertItem]{{id:{0}, newid:{1}, rank:{2}}}", id, newid, array2string(rank));
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEquip_VerConvertItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset of daily recharge rows keyed by id. Get works only on an array sorted ascending
    /// by id.
    /// </summary>
    public class DYEvent_DailyRecharge : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_DailyRechargeItem[] _Items;

        public DYEvent_DailyRechargeItem[] items => _Items;

        /// <summary>
        /// A table with one row compares once: idx 0 either matches or empties the range, and the
        /// search returns null.
        /// </summary>
        public DYEvent_DailyRechargeItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                // idx can equal min but never max, so _Items[idx] always stays inside the array
                // while max ≤ Length.
                int idx = (min + max) >> 1;
                DYEvent_DailyRechargeItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Row with two int columns, Param and PayId, and one int[] Reward column.
    /// </summary>
    [Serializable]
    public class DYEvent_DailyRechargeItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private int _Param;
        [SerializeField]
        [HideInInspector]
        private int[] _Reward;
        [SerializeField]
        [HideInInspector]
        private int _PayId;

        public int id => _Id;
        public int Param => _Param;
        public int[] Reward => _Reward;
        public int PayId => _PayId;

        public override string ToString()
        {
            // Reward is the only array column and the only one that can make this call throw if it
            // is null.
            return string.Format("[DYEvent_DailyRechargeItem]{{id:{0}, Param:{1}, Reward:{2}, PayId:{3}}}", id, Param, array2string(Reward), PayId);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEvent_DailyRechargeItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset of event rows keyed by id. The rows must be sorted ascending by id for Get to
    /// find them.
    /// </summary>
    public class DYEvent_EventList : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_EventListItem[] _Items;

        public DYEvent_EventListItem[] items => _Items;

        public DYEvent_EventListItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                int idx = (min + max) >> 1;
                DYEvent_EventListItem data = _Items[idx];
                // Comparison is exact integer equality, so there is no nearest-match fallback; a
                // missing id returns null.
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Widest row in this file, holding eighteen columns of int, string, int[], float[] and
    /// string[].
    /// </summary>
    [Serializable]
    public class DYEvent_EventListItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private string _Note;
        [SerializeField]
        [HideInInspector]
        private int _Type;
        [SerializeField]
        [HideInInspector]
        private int[] _ParamID;
        /// <summary>
        /// Stored as float[], unlike the int[] columns around it, so its values print with float
        /// formatting in ToString.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float[] _Condition;
        [SerializeField]
        [HideInInspector]
        private int[] _OpenDay;
        [SerializeField]
        [HideInInspector]
        private int[] _ActiveDay;
        [SerializeField]
        [HideInInspector]
        private int[] _CloseDay;
        [SerializeField]
        [HideInInspector]
        private int _LocalTime;
        /// <summary>
        /// String-array columns such as this one print their elements unquoted, so an element
        /// containing ", " cannot be told apart from two elements in the dump.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private string[] _Country;
        [SerializeField]
        [HideInInspector]
        private int[] _ExpireExchange;
        [SerializeField]
        [HideInInspector]
        private int[] _Emailrejection;
        [SerializeField]
        [HideInInspector]
        private string[] _MainIcon;
        [SerializeField]
        [HideInInspector]
        private string[] _GuideUi;
        [SerializeField]
        [HideInInspector]
        private string[] _UIbg;
        [SerializeField]
        [HideInInspector]
        private string[] _Taskbg;
        [SerializeField]
        [HideInInspector]
        private string[] _UiEffect;
        [SerializeField]
        [HideInInspector]
        private int _TitleTips;

        public int id => _Id;
        public string note => _Note;
        public int type => _Type;
        public int[] paramID => _ParamID;
        public float[] condition => _Condition;
        public int[] openDay => _OpenDay;
        public int[] activeDay => _ActiveDay;
        public int[] closeDay => _CloseDay;
        public int localTime => _LocalTime;
        public string[] country => _Country;
        public int[] expireExchange => _ExpireExchange;
        public int[] emailrejection => _Emailrejection;
        public string[] mainIcon => _MainIcon;
        public string[] guideUi => _GuideUi;
        public string[] UIbg => _UIbg;
        public string[] taskbg => _Taskbg;
        public string[] UiEffect => _UiEffect;
        public int TitleTips => _TitleTips;

        public override string ToString()
        {
            // Thirteen of the eighteen columns go through array2string, and a null value in any of
            // them makes the whole ToString throw.
            return string.Format("[DYEvent_EventListItem]{{id:{0}, note:{1}, type:{2}, paramID:{3}, condition:{4}, openDay:{5}, activeDay:{6}, closeDay:{7}, localTime:{8}, country:{9}, expireExchange:{10}, emailrejection:{11}, mainIcon:{12}, guideUi:{13}, UIbg:{14}, taskbg:{15}, UiEffect:{16}, TitleTips:{17}}}", id, note, type, array2string(paramID), array2string(condition), array2string(openDay), array2string(activeDay), array2string(closeDay), localTime, array2string(country), array2string(expireExchange), array2string(emailrejection), array2string(mainIcon), array2string(guideUi), array2string(UIbg), array2string(taskbg), array2string(UiEffect), TitleTips);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEvent_EventListItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset whose row type is DYEvent_ExchangeItemItem, keyed by id; Get expects rows sorted
    /// ascending by id.
    /// </summary>
    public class DYEvent_ExchangeItem : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_ExchangeItemItem[] _Items;

        public DYEvent_ExchangeItemItem[] items => _Items;

        public DYEvent_ExchangeItemItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                // For example, with min 3 and max 6, the sum is 9 and 9 >> 1 is 4, so the probe
                // sits at the lower middle.
                int idx = (min + max) >> 1;
                DYEvent_ExchangeItemItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Row with two int[] columns, reward and cost, plus int columns order, count and daily.
    /// </summary>
    [Serializable]
    public class DYEvent_ExchangeItemItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private string _Note;
        [SerializeField]
        [HideInInspector]
        private int[] _Reward;
        [SerializeField]
        [HideInInspector]
        private int _Order;
        [SerializeField]
        [HideInInspector]
        private int[] _Cost;
        [SerializeField]
        [HideInInspector]
        private int _Count;
        [SerializeField]
        [HideInInspector]
        private int _Daily;

        public int id => _Id;
        public string note => _Note;
        public int[] reward => _Reward;
        public int order => _Order;
        public int[] cost => _Cost;
        public int count => _Count;
        public int daily => _Daily;

        public override string ToString()
        {
            // The order column is printed like any other column; Get ignores it and searches by id
            // alone.
            return string.Format("[DYEvent_ExchangeItemItem]{{id:{0}, note:{1}, reward:{2}, order:{3}, cost:{4}, count:{5}, daily:{6}}}", id, note, array2string(reward), order, array2string(cost), count, daily);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEvent_ExchangeItemItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset of FlyChessCycle rows keyed by id, searched with the same sorted-array lookup.
    /// </summary>
    public class DYEvent_FlyChessCycle : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_FlyChessCycleItem[] _Items;

        public DYEvent_FlyChessCycleItem[] items => _Items;

        public DYEvent_FlyChessCycleItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                int idx = (min + max) >> 1;
                DYEvent_FlyChessCycleItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Row with four int[] columns and one int column, SkipAm; the names are used as they stand.
    /// </summary>
    [Serializable]
    public class DYEvent_FlyChessCycleItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private int[] _GridReward;
        [SerializeField]
        [HideInInspector]
        private int[] _RoundReward;
        [SerializeField]
        [HideInInspector]
        private int[] _Consumeitme;
        [SerializeField]
        [HideInInspector]
        private int[] _Initialitme;
        [SerializeField]
        [HideInInspector]
        private int _SkipAm;

        public int id => _Id;
        public int[] GridReward => _GridReward;
        public int[] RoundReward => _RoundReward;
        public int[] Consumeitme => _Consumeitme;
        public int[] Initialitme => _Initialitme;
        public int SkipAm => _SkipAm;

        public override string ToString()
        {
            // Four array columns go through array2string in field order, and the first null among
            // them throws.
            return string.Format("[DYEvent_FlyChessCycleItem]{{id:{0}, GridReward:{1}, RoundReward:{2}, Consumeitme:{3}, Initialitme:{4}, SkipAm:{5}}}", id, array2string(GridReward), array2string(RoundReward), array2string(Consumeitme), array2string(Initialitme), SkipAm);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEvent_FlyChessCycleItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset of FlyChessItem rows keyed by id; Get assumes the array is in ascending id
    /// order.
    /// </summary>
    public class DYEvent_FlyChessItem : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_FlyChessItemItem[] _Items;

        public DYEvent_FlyChessItemItem[] items => _Items;

        public DYEvent_FlyChessItemItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                int idx = (min + max) >> 1;
                DYEvent_FlyChessItemItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Row with int columns lattice, start, type and weight, plus five float[] columns named per
    /// level from lv1 to lv5.
    /// </summary>
    [Serializable]
    public class DYEvent_FlyChessItemItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private int _Lattice;
        [SerializeField]
        [HideInInspector]
        private int _Start;
        [SerializeField]
        [HideInInspector]
        private int _Type;
        [SerializeField]
        [HideInInspector]
        private float[] _Lv1Reward;
        [SerializeField]
        [HideInInspector]
        private float[] _Lv2Reward;
        [SerializeField]
        [HideInInspector]
        private float[] _Lv3Reward;
        [SerializeField]
        [HideInInspector]
        private float[] _Lv4Reward;
        [SerializeField]
        [HideInInspector]
        private float[] _Lv5Reward;
        [SerializeField]
        [HideInInspector]
        private int _Weight;

        public int id => _Id;
        public int lattice => _Lattice;
        public int start => _Start;
        public int type => _Type;
        public float[] lv1Reward => _Lv1Reward;
        public float[] lv2Reward => _Lv2Reward;
        public float[] lv3Reward => _Lv3Reward;
        public float[] lv4Reward => _Lv4Reward;
        public float[] lv5Reward => _Lv5Reward;
        public int weight => _Weight;

        public override string ToString()
        {
            // Each of the five float arrays is printed separately, so a row with empty arrays
            // prints "[]" five times.
            return string.Format("[DYEvent_FlyChessItemItem]{{id:{0}, lattice:{1}, start:{2}, type:{3}, lv1Reward:{4}, lv2Reward:{5}, lv3Reward:{6}, lv4Reward:{7}, lv5Reward:{8}, weight:{9}}}", id, lattice, start, type, array2string(lv1Reward), array2string(lv2Reward), array2string(lv3Reward), array2string(lv4Reward), array2string(lv5Reward), weight);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEvent_FlyChessItemItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset of FlyChessRound rows keyed by id, using the same sorted binary search as the
    /// other tables.
    /// </summary>
    public class DYEvent_FlyChessRound : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_FlyChessRoundItem[] _Items;

        public DYEvent_FlyChessRoundItem[] items => _Items;

        public DYEvent_FlyChessRoundItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                int idx = (min + max) >> 1;
                DYEvent_FlyChessRoundItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Row whose tag, round, tableLv, NodeEffect and TurnDifference are plain ints and whose reward
    /// is a float[].
    /// </summary>
    [Serializable]
    public class DYEvent_FlyChessRoundItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private int _Tag;
        [SerializeField]
        [HideInInspector]
        private int _Round;
        [SerializeField]
        [HideInInspector]
        private int _TableLv;
        [SerializeField]
        [HideInInspector]
        private float[] _Reward;
        [SerializeField]
        [HideInInspector]
        private int _NodeEffect;
        [SerializeField]
        [HideInInspector]
        private int _TurnDifference;

        public int id => _Id;
        public int tag => _Tag;
        public int round => _Round;
        public int tableLv => _TableLv;
        public float[] reward => _Reward;
        public int NodeEffect => _NodeEffect;
        public int TurnDifference => _TurnDifference;

        public override string ToString()
        {
            // reward is the only column here that passes through array2string.
            return string.Format("[DYEvent_FlyChessRoundItem]{{id:{0}, tag:{1}, round:{2}, tableLv:{3}, reward:{4}, NodeEffect:{5}, TurnDifference:{6}}}", id, tag, round, tableLv, array2string(reward), NodeEffect, TurnDifference);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEvent_FlyChessRoundItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset of cumulative recharge rows keyed by id; lookups need the rows sorted ascending
    /// by id.
    /// </summary>
    public class DYEvent_GrandTotalRecharge : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_GrandTotalRechargeItem[] _Items;

        public DYEvent_GrandTotalRechargeItem[] items => _Items;

        public DYEvent_GrandTotalRechargeItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                int idx = (min + max) >> 1;
                DYEvent_GrandTotalRechargeItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            return null;
        }
    }

    /// <summary>
    /// Row with int columns PayId and PayMultiple, an int[] Reward column, and a string RewardBg
    /// column.
    /// </summary>
    [Serializable]
    public class DYEvent_GrandTotalRechargeItem
    {
        [SerializeField]
        [HideInInspector]
        private int _Id;
        [SerializeField]
        [HideInInspector]
        private int _PayId;
        [SerializeField]
        [HideInInspector]
        private int _PayMultiple;
        [SerializeField]
        [HideInInspector]
        private int[] _Reward;
        [SerializeField]
        [HideInInspector]
        private string _RewardBg;

        public int id => _Id;
        public int PayId => _PayId;
        public int PayMultiple => _PayMultiple;
        public int[] Reward => _Reward;
        public string RewardBg => _RewardBg;

        public override string ToString()
        {
            // A null RewardBg prints as empty, but a null Reward throws inside array2string.
            return string.Format("[DYEvent_GrandTotalRechargeItem]{{id:{0}, PayId:{1}, PayMultiple:{2}, Reward:{3}, RewardBg:{4}}}", id, PayId, PayMultiple, array2string(Reward), RewardBg);
        }

        private string array2string(Array array)
        {
            int n = array.Length;
            string[] s = new string[n];
            for (int i = 0; i < n; i++)
            {
                s[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", s) + "]";
        }

        public static implicit operator bool(DYEvent_GrandTotalRechargeItem item)
        {
            return item != null;
        }
    }

    /// <summary>
    /// Table asset keyed by id that follows the same pattern; its rows must be sorted ascending by
    /// id for Get.
    /// </summary>
    public class DYEvent_PurchaseGiftPack : ScriptableObject
    {
        [SerializeField]
        [HideInInspector]
        private DYEvent_PurchaseGiftPackItem[] _Items;

        public DYEvent_PurchaseGiftPackItem[] items => _Items;

        /// <summary>
        /// For example, with ids [1, 4, 8] and id 8, idx 1 gives 4 and min becomes 2; then idx 2
        /// hits 8 and returns it.
        /// </summary>
        public DYEvent_PurchaseGiftPackItem Get(int id)
        {
            int min = 0;
            int max = items.Length;
            while (min < max)
            {
                int idx = (min + max) >> 1;
                DYEvent_PurchaseGiftPackItem data = _Items[idx];
                if (data.id == id) return data;
                else if (id < data.id) max = idx;
                else min = idx + 1;
            }
            // Returns null when no row has this id, and null tests false through the row type's
            // bool conversion.
            return null;
        }
    }
}
