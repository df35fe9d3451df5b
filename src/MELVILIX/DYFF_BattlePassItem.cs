/*
 * Serialized battle pass task row: type, condition and keyNode ints beside the id, plus
 * freeReward, paidReward and ToppaidReward arrays, all read-only. ToString prints the seven fields
 * and routes the three arrays through array2string. The bool conversion is a null check.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYFF_BattlePassItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int _Type;
		/// <summary>
		/// condition here is a single int, unlike the int[] condition on DYFF_BattlePassCycleItem.
		/// </summary>
		[SerializeField] [HideInInspector]
		private int _Condition;
		[SerializeField] [HideInInspector]
		private int[] _FreeReward;
		[SerializeField] [HideInInspector]
		private int[] _PaidReward;
		[SerializeField] [HideInInspector]
		private int[] _ToppaidReward;
		[SerializeField] [HideInInspector]
		private int _KeyNode;

		/// <summary type="int">任务ID</summary>
		public int id { get { return _Id; } }
		/// <summary type="int">任务类型</summary>
		public int type { get { return _Type; } }
		/// <summary type="int">条件ID</summary>
		public int condition { get { return _Condition; } }
		/// <summary type="int[]">获得免费奖励</summary>
		public int[] freeReward { get { return _FreeReward; } }
		/// <summary type="int[]">获得付费奖励</summary>
		public int[] paidReward { get { return _PaidReward; } }
		/// <summary type="int[]">获得至尊活动币</summary>
		public int[] ToppaidReward { get { return _ToppaidReward; } }
		/// <summary type="int">关键节点</summary>
		public int keyNode { get { return _KeyNode; } }

		public override string ToString()
		{
			// type 2, condition 40, freeReward {7}, paidReward {} and ToppaidReward {9, 1} show
			// "...freeReward:[7], paidReward:[], ToppaidReward:[9, 1]...".
			return string.Format(
				"[DYFF_BattlePassItem]{{" +
				"id:{0}, " +
				"type:{1}, " +
				"condition:{2}, " +
				"freeReward:{3}, " +
				"paidReward:{4}, " +
				"ToppaidReward:{5}, " +
				"keyNode:{6}" +
				"}}",
				id,
				type,
				condition,
				array2string(freeReward),
				array2string(paidReward),
				array2string(ToppaidReward),
				keyNode
			);
		}
		
		/// <summary>
		/// All three reward arrays must be non-null for ToString.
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
		/// A reference null test, which lets if (row) follow a Get call.
		/// </summary>
		public static implicit operator bool(DYFF_BattlePassItem item)
		{
			return item != null;
		}
	}
}
