/*
 * Serialized turntable entry: type, reward array, amounts, rate, shield and guarantee counts, plus
 * icon and effect paths, each read-only. ToString lists all nine fields, and only Reward passes
 * through array2string. The bool conversion lets a failed table lookup read as false.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYEvent_TurntableItemItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int _Type;
		[SerializeField] [HideInInspector]
		private int[] _Reward;
		[SerializeField] [HideInInspector]
		private int _RewardNum;
		/// <summary>
		/// Rate is kept as a raw int; nothing in this class normalises it or checks it against
		/// other rows.
		/// </summary>
		[SerializeField] [HideInInspector]
		private int _Rate;
		[SerializeField] [HideInInspector]
		private int _ShieldNum;
		[SerializeField] [HideInInspector]
		private int _GuaranteedNum;
		[SerializeField] [HideInInspector]
		private string _RewardIcon;
		[SerializeField] [HideInInspector]
		private string _RewardEffect;

		/// <summary type="int">ID</summary>
		public int id { get { return _Id; } }
		/// <summary type="int">奖品类型</summary>
		public int Type { get { return _Type; } }
		/// <summary type="int[]">奖品</summary>
		public int[] Reward { get { return _Reward; } }
		/// <summary type="int">奖品数量</summary>
		public int RewardNum { get { return _RewardNum; } }
		/// <summary type="int">概率</summary>
		public int Rate { get { return _Rate; } }
		/// <summary type="int">护盾消耗</summary>
		public int ShieldNum { get { return _ShieldNum; } }
		/// <summary type="int">保底次数</summary>
		public int GuaranteedNum { get { return _GuaranteedNum; } }
		/// <summary type="string">图标</summary>
		public string RewardIcon { get { return _RewardIcon; } }
		/// <summary type="string">特效</summary>
		public string RewardEffect { get { return _RewardEffect; } }

		public override string ToString()
		{
			// id 4, Type 1 and Reward {200, 1} yield "[DYEvent_TurntableItemItem]{id:4, Type:1,
			// Reward:[200, 1], ...}". Null icon or effect strings print as empty.
			return string.Format(
				"[DYEvent_TurntableItemItem]{{" +
				"id:{0}, " +
				"Type:{1}, " +
				"Reward:{2}, " +
				"RewardNum:{3}, " +
				"Rate:{4}, " +
				"ShieldNum:{5}, " +
				"GuaranteedNum:{6}, " +
				"RewardIcon:{7}, " +
				"RewardEffect:{8}" +
				"}}",
				id,
				Type,
				array2string(Reward),
				RewardNum,
				Rate,
				ShieldNum,
				GuaranteedNum,
				RewardIcon,
				RewardEffect
			);
		}
		
		/// <summary>
		/// Reward must be non-null for ToString; the other fields are scalars or strings, which
		/// string.Format accepts even when null.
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
		public static implicit operator bool(DYEvent_TurntableItemItem item)
		{
			return item != null;
		}
	}
}
