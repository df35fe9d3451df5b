/*
 * ScriptableObject table of weapon rank rows, serialized by Unity and looked up by Get with a
 * binary search on tag, so rows must be stored sorted by ascending tag. Each row exposes read-only
 * values and converts implicitly to bool as a null check.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYWeaponRank : ScriptableObject
    {
        /// <summary>
        /// 原始数据
        /// </summary>
        [SerializeField, HideInInspector]
        private DYWeaponRankItem[] _Items;

        public DYWeaponRankItem[] items { get { return _Items; } }

        /// <summary>
        /// 二分法查询数据
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        public DYWeaponRankItem Get(int tag)
        {
            // Half-open range search: each comparison keeps the half that can still hold tag. With
            // tags [2,4,6], Get(6) checks index 1 (tag 4), sets start to 2, then matches at index
            // 2.
            int startIndex = 0;
            int endIndex = items.Length;
            while (startIndex < endIndex)
            {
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
            // Null means no row has this tag.
            return null;
        }
    }

    [Serializable]
    public class DYWeaponRankItem
    {
        /// <summary>
        /// Filled only through Unity serialization and read through the properties below.
        /// </summary>
        [SerializeField, HideInInspector] private int _Tag;
        [SerializeField, HideInInspector] private int _LvLimit;
        [SerializeField, HideInInspector] private double[] _ItemCost;
        [SerializeField, HideInInspector] private double[] _SQuaItemCost;
        [SerializeField, HideInInspector] private double[] _Weapon;
        [SerializeField, HideInInspector] private double[] _SQuaWeapon;

        public int tag { get { return _Tag; } }
        public int LvLimit { get { return _LvLimit; } }
        public double[] itemCost { get { return _ItemCost; } }
        public double[] sQuaItemCost { get { return _SQuaItemCost; } }
        public double[] weapon { get { return _Weapon; } }
        public double[] sQuaWeapon { get { return _SQuaWeapon; } }

        public override string ToString()
        {
            return string.Format("[DYWeaponRankItem]{{tag:{0}, LvLimit:{1}, itemCost:{2}, sQuaItemCost:{3}, weapon:{4}, sQuaWeapon:{5}}}", tag, LvLimit, itemCost, sQuaItemCost, weapon, sQuaWeapon);
        }

        /// <summary>
        /// 判断是否是空指针
        /// </summary>
        /// <param name="item"></param>
        public static implicit operator bool(DYWeaponRankItem item)
        {
            // Makes if (rankItem) equivalent to a null check.
            return item != null;
        }
    }
}
