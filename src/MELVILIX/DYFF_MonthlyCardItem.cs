/*
 * Defines one DYFF_MonthlyCardItem row read from serialized asset data through getter-only
 * properties; DYFF_MonthlyCard.Get looks it up by id. ToString prints all six fields and routes
 * only the privilege int array through array2string. The implicit bool conversion reports whether
 * a row reference is non-null.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYFF_MonthlyCardItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		/// <summary> 支付ID：[p]月卡（周卡）的ID, </summary>
		[SerializeField, HideInInspector] private int _PayId = default(int);
		/// <summary> 直接奖励：[p]购买立刻发放 </summary>
		[SerializeField, HideInInspector] private int _Reward = default(int);
		/// <summary> 每日奖励：[p]每日可以领取的钻石数量 </summary>
		[SerializeField, HideInInspector] private int _Dailyreward = default(int);
		/// <summary>
		/// Like every field here, it has no setter and is written only by Unity's deserialization.
		/// </summary>
		[SerializeField, HideInInspector] private int _Multiple = default(int);
		/// <summary> 特权：[p]一般为月卡拥有的特权ID，读取多语言</summary>
		[SerializeField, HideInInspector] private int[] _Privilege = default(int[]);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		/// <summary> 支付ID：[p]月卡（周卡）的ID, </summary>
		public int payId
		{
			get { return _PayId; }
		}
		/// <summary> 直接奖励：[p]购买立刻发放 </summary>
		public int reward
		{
			get { return _Reward; }
		}
		/// <summary> 每日奖励：[p]每日可以领取的钻石数量 </summary>
		public int dailyreward
		{
			get { return _Dailyreward; }
		}
		public int multiple
		{
			get { return _Multiple; }
		}
		/// <summary> 特权：[p]一般为月卡拥有的特权ID，读取多语言</summary>
		public int[] privilege
		{
			get { return _Privilege; }
		}
		public override string ToString()
		{
            // reward and dailyreward are single ints and print as they are. privilege is the one
            // array, so it alone needs array2string.
            return string.Format("[DYFF_MonthlyCardItem]{{id:{0}, payId:{1}, reward:{2}, dailyreward:{3}, multiple:{4}, privilege:{5}}}", id, payId, reward, dailyreward, multiple, array2string(privilege));
		}

        /// <summary>
        /// For example, privilege {3, 7} becomes "[3, 7]" and an empty array becomes "[]".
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
        /// Returns false only for null, so if (card) can guard a Get result.
        /// </summary>
        public static implicit operator bool(DYFF_MonthlyCardItem item)
        {
            return item != null;
        }
	}
}
