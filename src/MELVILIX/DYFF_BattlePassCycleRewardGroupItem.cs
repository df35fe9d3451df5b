/*
 * Serialized reward group row: an id, an icon path and separate free and paid reward arrays, all
 * read-only. ToString prints all four fields and routes both reward arrays through array2string.
 * The bool conversion lets if (row) test a lookup result.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYFF_BattlePassCycleRewardGroupItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private string _Icon;
		[SerializeField] [HideInInspector]
		private int[] _FreeReward;
		[SerializeField] [HideInInspector]
		private int[] _PaidReward;

		/// <summary type="int">编号</summary>
		public int id { get { return _Id; } }
		/// <summary type="string">显示图标</summary>
		public string icon { get { return _Icon; } }
		/// <summary type="int[]">免费奖励</summary>
		public int[] freeReward { get { return _FreeReward; } }
		/// <summary type="int[]">会员奖励</summary>
		public int[] paidReward { get { return _PaidReward; } }

		public override string ToString()
		{
			// freeReward {1, 10} and paidReward {} print as "freeReward:[1, 10], paidReward:[]".
			return string.Format(
				"[DYFF_BattlePassCycleRewardGroupItem]{{" +
				"id:{0}, " +
				"icon:{1}, " +
				"freeReward:{2}, " +
				"paidReward:{3}" +
				"}}",
				id,
				icon,
				array2string(freeReward),
				array2string(paidReward)
			);
		}
		
		/// <summary>
		/// Both reward arrays must be non-null, though an empty array is fine and prints as "[]".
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
		/// A null check on the reference.
		/// </summary>
		public static implicit operator bool(DYFF_BattlePassCycleRewardGroupItem item)
		{
			return item != null;
		}
	}
}
