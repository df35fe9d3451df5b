/*
 * Defines one DYForbiddenNameItem row, made of a tag plus an array of strings, that is read-only
 * after Unity deserializes it; DYForbiddenName.Get finds it by tag. ToString prints the tag and
 * the bracketed string list. The implicit bool conversion tests for a non-null row.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYForbiddenNameItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Tag = default(int);
		/// <summary> 屏蔽词数组：[p]屏蔽词数组 </summary>
		[SerializeField, HideInInspector] private string[] _Name = default(string[]);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int tag
		{
			get { return _Tag; }
		}
		/// <summary> 屏蔽词数组：[p]屏蔽词数组 </summary>
		public string[] name
		{
			get { return _Name; }
		}
		public override string ToString()
		{
            // The strings are joined as stored, without quotes, so {"ab", "cd"} prints as [ab,
            // cd].
            return string.Format("[DYForbiddenNameItem]{{tag:{0}, name:{1}}}", tag, array2string(name));
		}

        private string array2string(System.Array array)
        {
            int length = array.Length;
            string[] temp = new string[length];

            for (int index = 0; index < length; index++)
            {
                temp[index] = string.Format("{0}", array.GetValue(index));
            }

            return "[" + string.Join(", ", temp) + "]";
        }

        public static implicit operator bool(DYForbiddenNameItem item)
        {
            return item != null;
        }
	}
}
