/*
 * Serialized battle pass cycle row: bpid and cycle ints beside the id, three int arrays and a top
 * image path, all read-only. ToString writes the seven fields in order and sends condition,
 * keyNode and RewardGroup through array2string. The bool conversion is a null check.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYFF_BattlePassCycleItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int _Bpid;
		[SerializeField] [HideInInspector]
		private int _Cycle;
		[SerializeField] [HideInInspector]
		private int[] _Condition;
		/// <summary>
		/// keyNode and RewardGroup are separate arrays, and no rule links their lengths or
		/// contents.
		/// </summary>
		[SerializeField] [HideInInspector]
		private int[] _KeyNode;
		[SerializeField] [HideInInspector]
		private int[] _RewardGroup;
		[SerializeField] [HideInInspector]
		private string _Image_top;

		/// <summary type="int">活动ID</summary>
		public int id { get { return _Id; } }
		/// <summary type="int">战令ID</summary>
		public int bpid { get { return _Bpid; } }
		/// <summary type="int">周期字段</summary>
		public int cycle { get { return _Cycle; } }
		/// <summary type="int[]">条件</summary>
		public int[] condition { get { return _Condition; } }
		/// <summary type="int[]">关键节点</summary>
		public int[] keyNode { get { return _KeyNode; } }
		/// <summary type="int[]">奖励id</summary>
		public int[] RewardGroup { get { return _RewardGroup; } }
		/// <summary type="string">顶部条</summary>
		public string image_top { get { return _Image_top; } }

		public override string ToString()
		{
			// id 1, bpid 2, cycle 3, condition {5}, keyNode {} and RewardGroup {8, 9} print
			// "...cycle:3, condition:[5], keyNode:[], RewardGroup:[8, 9], image_top:...".
			return string.Format(
				"[DYFF_BattlePassCycleItem]{{" +
				"id:{0}, " +
				"bpid:{1}, " +
				"cycle:{2}, " +
				"condition:{3}, " +
				"keyNode:{4}, " +
				"RewardGroup:{5}, " +
				"image_top:{6}" +
				"}}",
				id,
				bpid,
				cycle,
				array2string(condition),
				array2string(keyNode),
				array2string(RewardGroup),
				image_top
			);
		}
		
		/// <summary>
		/// condition, keyNode and RewardGroup must be non-null when ToString runs.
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
		public static implicit operator bool(DYFF_BattlePassCycleItem item)
		{
			return item != null;
		}
	}
}
