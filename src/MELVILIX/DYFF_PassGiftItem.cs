/*
 * Defines one DYFF_PassGiftItem row that Unity deserializes into hidden private fields and that
 * code reads only through getters; DYFF_PassGift.Get finds it by id. ToString prints the eight
 * fields on one line and uses array2string for the reward int array. The implicit bool conversion
 * lets a row reference be tested directly.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYFF_PassGiftItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		/// <summary> 解锁条件：[p]当触发条件时解锁所有的passgift </summary>
		[SerializeField, HideInInspector] private int _Condition = default(int);
		/// <summary>
		/// bg and effects are strings kept exactly as the asset stores them.
		/// </summary>
		[SerializeField, HideInInspector] private string _Bg = default(string);
		/// <summary> 特效：[p]解锁时显示的特效 </summary>
		[SerializeField, HideInInspector] private string _Effects = default(string);
		/// <summary> 礼包名：[p]根据语言包填ID对应真实物品的名字 </summary>
		[SerializeField, HideInInspector] private int _Name = default(int);
		/// <summary> 奖励部分：[p]发放的物品 </summary>
		[SerializeField, HideInInspector] private int[] _Reward = default(int[]);
		[SerializeField, HideInInspector] private int _PayId = default(int);
		/// <summary>
		/// discount has only a getter like the other fields, so each value here is read-only
		/// outside deserialization.
		/// </summary>
		[SerializeField, HideInInspector] private int _Discount = default(int);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		/// <summary> 解锁条件：[p]当触发条件时解锁所有的passgift </summary>
		public int condition
		{
			get { return _Condition; }
		}
		public string bg
		{
			get { return _Bg; }
		}
		/// <summary> 特效：[p]解锁时显示的特效 </summary>
		public string effects
		{
			get { return _Effects; }
		}
		/// <summary> 礼包名：[p]根据语言包填ID对应真实物品的名字 </summary>
		public int name
		{
			get { return _Name; }
		}
		/// <summary> 奖励部分：[p]发放的物品 </summary>
		public int[] reward
		{
			get { return _Reward; }
		}
		public int payId
		{
			get { return _PayId; }
		}
		public int discount
		{
			get { return _Discount; }
		}
		public override string ToString()
		{
            // Only reward is an array, so it alone goes through array2string.
            return string.Format("[DYFF_PassGiftItem]{{id:{0}, condition:{1}, bg:{2}, effects:{3}, name:{4}, reward:{5}, payId:{6}, discount:{7}}}", id, condition, bg, effects, name, array2string(reward), payId, discount);
		}

        /// <summary>
        /// Joins each element's "{0}" text with ", " inside brackets. For example, {5, 10, 15}
        /// gives "[5, 10, 15]".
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
        /// Returns false only for a null reference.
        /// </summary>
        public static implicit operator bool(DYFF_PassGiftItem item)
        {
            return item != null;
        }
	}
}
