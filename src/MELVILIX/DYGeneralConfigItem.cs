/*
 * Defines one DYGeneralConfigItem row: an id plus a single string and a string array, all
 * read-only outside deserialization. DYGeneralConfig.Get finds it by id. ToString prints all three
 * values and passes contents through array2string. The implicit bool conversion checks for a
 * non-null row.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYGeneralConfigItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		/// <summary> 参数：[p]中转配置参数 </summary>
		[SerializeField, HideInInspector] private string _Content = default(string);
		[SerializeField, HideInInspector] private string[] _Contents = default(string[]);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		/// <summary> 参数：[p]中转配置参数 </summary>
		public string content
		{
			get { return _Content; }
		}
		public string[] contents
		{
			get { return _Contents; }
		}

        public override string ToString()
        {
            // content prints as one string. contents is an array and prints as a bracketed list
            // such as [a, b].
            return string.Format("[DYGeneralConfigItem]{{id:{0}, content:{1}, contents:{2}}}", id, content, array2string(contents));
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

        /// <summary>
        /// Returns false only for null.
        /// </summary>
        public static implicit operator bool(DYGeneralConfigItem item)
        {
            return item != null;
        }
	}
}
