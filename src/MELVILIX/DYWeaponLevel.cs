/*
 * ScriptableObject table of weapon level rows, filled through Unity serialization and hidden in
 * the inspector. Get looks rows up by binary search on tag, so the stored array must be sorted by
 * tag in ascending order. Each row exposes its values only through read-only properties and
 * converts implicitly to bool as a null check.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYWeaponLevel : ScriptableObject
    {
        /// <summary>
        /// 原始数据
        /// </summary>
        [SerializeField, HideInInspector]
        private DYWeaponLevelItem[] _Items;

        public DYWeaponLevelItem[] items { get { return _Items; } }

        /// <summary>
        /// 二分法查询数据
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public DYWeaponLevelItem Get(int tag)
        {
            // The search range is half-open, [startIndex, endIndex). With tags [1,3,5,7], Get(4)
            // checks index 2 (tag 5) and sets end to 2, then checks index 1 (tag 3) and sets start
            // to 2, and the loop ends with null.
            int startIndex = 0;
            int endIndex = items.Length;
            while (startIndex < endIndex)
            {
                // The shift halves the sum, which is never negative here.
                int index = (startIndex + endIndex) >> 1;
                var item = _Items[index];
                if (item.tag == tag)
                    return item;
                if (tag < item.tag)
                {
                    endIndex = index;
                }
                else
                {
                    startIndex = index + 1;
                }
            }
            // A missing tag gives null, and callers can test that with the implicit bool operator.
            return null;
        }
    }

    [Serializable]
    public class DYWeaponLevelItem
    {
        /// <summary>
        /// Set only by Unity deserialization; no setters exist.
        /// </summary>
        [SerializeField, HideInInspector] private int _Tag;
        [SerializeField, HideInInspector] private double _GoldCost;
        [SerializeField, HideInInspector] private double[] _ItemCost;
        [SerializeField, HideInInspector] private double _Weapon1;
        [SerializeField, HideInInspector] private double _Weapon2;
        [SerializeField, HideInInspector] private double _Weapon3;
        [SerializeField, HideInInspector] private double _Weapon4;
        [SerializeField, HideInInspector] private double _Weapon5;
        [SerializeField, HideInInspector] private double _Weapon6;
        [SerializeField, HideInInspector] private double _Weapon7;
        [SerializeField, HideInInspector] private double _Weapon8;
        [SerializeField, HideInInspector] private double _Weapon9;
        [SerializeField, HideInInspector] private double _Weapon10;


        public int tag { get { return _Tag; } }
        public double goldCost { get { return _GoldCost; } }
        public double[] itemCost { get { return _ItemCost; } }
        public double weapon1 { get { return _Weapon1; } }
        public double weapon2 { get { return _Weapon2; } }
        public double weapon3 { get { return _Weapon3; } }
        public double weapon4 { get { return _Weapon4; } }
        public double weapon5 { get { return _Weapon5; } }
        public double weapon6 { get { return _Weapon6; } }
        public double weapon7 { get { return _Weapon7; } }
        public double weapon8 { get { return _Weapon8; } }
        public double weapon9 { get { return _Weapon9; } }
        public double weapon10 { get { return _Weapon10; } }

        public override string ToString()
        {
            return string.Format("[DYWeaponLevelItem]{{tag:{0}, goldCost:{1}, itemCost:{2}, weapon1:{3}, weapon2:{4}, weapon3:{5}, weapon4:{6}, weapon5:{7}, weapon6:{8}, weapon7:{9}, weapon8:{10}, weapon9:{11}, weapon10:{12}}}", tag, goldCost, itemCost, weapon1, weapon2, weapon3, weapon4, weapon5, weapon6, weapon7, weapon8, weapon9, weapon10);
        }

        /// <summary>
        /// 判断是否是空指针
        /// </summary>
        /// <param name="item"></param>
        public static implicit operator bool(DYWeaponLevelItem item)
        {
            // Lets callers write if (item) in place of a null comparison.
            return item != null;
        }
    }
}
