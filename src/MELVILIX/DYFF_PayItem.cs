/*
 * Defines one DYFF_PayItem row with read-only access to its serialized fields; DYFF_Pay.Get
 * returns it by id. ToString prints all eight fields and converts the reward int array with
 * array2string. The implicit bool conversion makes a non-null row test true.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYFF_PayItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		/// <summary>
		/// hasFirst is stored as an int, not a bool, so callers compare it against numbers
		/// themselves.
		/// </summary>
		[SerializeField, HideInInspector] private int _HasFirst = default(int);
		/// <summary> 描述：[p]描述ID或者对应的详细描述 ，多语言 </summary>
		[SerializeField, HideInInspector] private string _Content = default(string);
		[SerializeField, HideInInspector] private int _GetRewardType = default(int);
		/// <summary> 配置信息：[p]配置 信息 </summary>
		[SerializeField, HideInInspector] private int _Cfg = default(int);
		[SerializeField, HideInInspector] private int[] _Reward = default(int[]);
		/// <summary> 礼包文字描述：</summary>
		[SerializeField, HideInInspector] private int _Desc = default(int);
		/// <summary> 价格：[p]礼包价格 </summary>
		[SerializeField, HideInInspector] private float _Price = default(float);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		public int hasFirst
		{
			get { return _HasFirst; }
		}
		/// <summary> 描述：[p]描述ID或者对应的详细描述 ，多语言 </summary>
		public string content
		{
			get { return _Content; }
		}
		public int getRewardType
		{
			get { return _GetRewardType; }
		}
		/// <summary> 配置信息：[p]配置 信息 </summary>
		public int cfg
		{
			get { return _Cfg; }
		}
		public int[] reward
		{
			get { return _Reward; }
		}
		/// <summary> 礼包文字描述：</summary>
		public int desc
		{
			get { return _Desc; }
		}
		/// <summary> 价格：[p]礼包价格 </summary>
		public float price
		{
			get { return _Price; }
		}
		public override string ToString()
		{
            // price is a float, so {7} is formatted with the current culture and may print a comma
            // as the decimal separator. reward is the only array and goes through array2string.
            return string.Format("[DYFF_PayItem]{{id:{0}, hasFirst:{1}, content:{2}, getRewardType:{3}, cfg:{4}, reward:{5}, desc:{6}, price:{7}}}", id, hasFirst, content, getRewardType, cfg, array2string(reward), desc, price);
		}

        /// <summary>
        /// For example, reward {1, 2} prints "[1, 2]". GetValue reads each element as an object,
        /// whatever the array's element type.
        /// </summary>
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
        /// Returns false only for null. The class has no == overload, so the check is by reference.
        /// </summary>
        public static implicit operator bool(DYFF_PayItem item)
        {
            return item != null;
        }
	}
}
