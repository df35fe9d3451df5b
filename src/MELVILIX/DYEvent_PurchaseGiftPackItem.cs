/*
 * Holds one deserialized row of gift-pack purchase data. Unity fills the private fields from the
 * asset, and the properties hand them out read-only with no checks on range or null. ToString
 * builds a one-line debug dump and routes the reward array through array2string. The implicit bool
 * conversion lets a lookup result be tested with if (item).
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYEvent_PurchaseGiftPackItem
	{
		/// <summary>
		/// Every field is serialized but hidden from the Inspector, and nothing in this class
		/// writes to them after deserialization.
		/// </summary>
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private string _Note;
		[SerializeField] [HideInInspector]
		private int[] _Reward;
		[SerializeField] [HideInInspector]
		private int _Order;
		[SerializeField] [HideInInspector]
		private int _Discount;
		[SerializeField] [HideInInspector]
		private int _Type;
		[SerializeField] [HideInInspector]
		private int _PayId;
		[SerializeField] [HideInInspector]
		private int _Count;
		[SerializeField] [HideInInspector]
		private int _Daily;

		/// <summary type="int">编号</summary>
		public int id { get { return _Id; } }
		/// <summary type="string">注释</summary>
		public string note { get { return _Note; } }
		/// <summary type="int[]">奖励</summary>
		public int[] reward { get { return _Reward; } }
		/// <summary type="int">排序</summary>
		public int order { get { return _Order; } }
		/// <summary type="int">优惠</summary>
		public int discount { get { return _Discount; } }
		public int type { get { return _Type; } }
		/// <summary type="int">支付</summary>
		public int payId { get { return _PayId; } }
		public int count { get { return _Count; } }
		/// <summary type="int">每日次数</summary>
		public int daily { get { return _Daily; } }

		public override string ToString()
		{
			// Doubled braces print literal braces, so id 7 with reward {101, 2} starts
			// "[DYEvent_PurchaseGiftPackItem]{id:7" and shows "reward:[101, 2]".
			return string.Format(
				"[DYEvent_PurchaseGiftPackItem]{{" +
				"id:{0}, " +
				"note:{1}, " +
				"reward:{2}, " +
				"order:{3}, " +
				"discount:{4}, " +
				"type:{5}, " +
				"payId:{6}, " +
				"count:{7}, " +
				"daily:{8}" +
				"}}",
				id,
				note,
				array2string(reward),
				order,
				discount,
				type,
				payId,
				count,
				daily
			);
		}
		
		/// <summary>
		/// Joins the boxed elements as "[a, b]" and gives "[]" for an empty array; reward must be
		/// non-null, or array.Length throws.
		/// </summary>
		private string array2string(System.Array array)
		{
			int size = array.Length;
			string[] arrayStr = new string[size];
			for(int i = 0; i < size; ++i)
			{
				arrayStr[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", arrayStr) + "]";
		}
		
		/// <summary>
		/// Tests only whether the reference is null.
		/// </summary>
		public static implicit operator bool(DYEvent_PurchaseGiftPackItem item)
		{
			return item != null;
		}
	}
}
