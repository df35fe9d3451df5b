/*
 * ScriptableObject table of weapon skill rows, serialized by Unity and looked up by Get with a
 * binary search on id, so rows must be stored sorted by ascending id. Each row exposes read-only
 * values, prints its skill type array in full and converts implicitly to bool as a null check.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYWeaponSkill : ScriptableObject
    {
        /// <summary>
        /// 原始数据
        /// </summary>
        [SerializeField, HideInInspector]
        private DYWeaponSkillItem[] _Items;

        public DYWeaponSkillItem[] items { get { return _Items; } }

        /// <summary>
        /// 二分法查询数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DYWeaponSkillItem Get(int id)
        {
            // Half-open range search over ids: with ids [10,20,30], Get(25) checks index 1 (id 20)
            // and sets start to 2, checks index 2 (id 30) and sets end to 2, then returns null.
            int startIndex = 0;
            int endIndex = items.Length;
            while (startIndex < endIndex)
            {
                int index = (startIndex + endIndex) >> 1;
                var item = _Items[index];
                if (item.id == id)
                    return item;
                if (id < item.id)
                {
                    endIndex = index;
                }
                else
                {
                    startIndex = index + 1;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class DYWeaponSkillItem
    {
        [SerializeField, HideInInspector] private int _Id;
        [SerializeField, HideInInspector] private int _Name;
        [SerializeField, HideInInspector] private int _Des;
        [SerializeField, HideInInspector] private int[] _SkillType;

        public int id { get { return _Id; } }

        public int name { get { return _Name; } }

        public int des { get { return _Des; } }

        public int[] skillType { get { return _SkillType; } }

        public override string ToString()
        {
            return string.Format("[DYWeaponSkillItem]{{id:{0}, name:{1}, des:{2}, skillType:{3}}}", id, name, des, array2string(skillType));
        }

        /// <summary>
        /// Formats each element with string.Format and joins them, so {1, 2} becomes "[1, 2]".
        /// </summary>
        private string array2string(Array array)
        {
            int length = array.Length;
            string[] arr = new string[length];
            for (int i = 0; i < length; i++)
            {
                arr[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", arr) + "]";
        }

        /// <summary>
        /// 判断是否是空指针
        /// </summary>
        /// <param name="item"></param>
        public static implicit operator bool(DYWeaponSkillItem item)
        {
            // Allows if (skillItem) as a null test.
            return item != null;
        }
    }
}
