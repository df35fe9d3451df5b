/*
 * Serialized battle pass reward row holding only an id and a reward int array, exposed read-only.
 * ToString dumps both, and the bool conversion checks for null.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYFF_BattlePassCycleRewardItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int[] _Reward;

		/// <summary type="int">奖励ID</summary>
		public int id { get { return _Id; } }
		/// <summary type="int[]">奖励物品</summary>
		public int[] Reward { get { return _Reward; } }

		public override string ToString()
		{
			// id 12 with Reward {3, 4} gives "[DYFF_BattlePassCycleRewardItem]{id:12, Reward:[3,
			// 4]}".
			return string.Format(
				"[DYFF_BattlePassCycleRewardItem]{{" +
				"id:{0}, " +
				"Reward:{1}" +
				"}}",
				id,
				array2string(Reward)
			);
		}
		
		/// <summary>
		/// Reward must be non-null here.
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
		public static implicit operator bool(DYFF_BattlePassCycleRewardItem item)
		{
			return item != null;
		}
	}
}
