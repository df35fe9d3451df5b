/*
 * Serialized turntable cycle row: an id, reward and cost int arrays, an int SkipAm and two string
 * arrays, all read-only. ToString dumps them on one line and routes the four arrays through
 * array2string. The bool conversion is a null test.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYEvent_TurntableCycleItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int[] _TurntableReward;
		[SerializeField] [HideInInspector]
		private int[] _Consumeitme;
		[SerializeField] [HideInInspector]
		private int _SkipAm;
		[SerializeField] [HideInInspector]
		private string[] _UIBg;
		[SerializeField] [HideInInspector]
		private string[] _TurntableBg;

		/// <summary type="int">活动编号</summary>
		public int id { get { return _Id; } }
		/// <summary type="int[]">轮盘内容</summary>
		public int[] TurntableReward { get { return _TurntableReward; } }
		/// <summary type="int[]">消耗物品</summary>
		public int[] Consumeitme { get { return _Consumeitme; } }
		/// <summary>
		/// SkipAm passes through from the asset unchanged.
		/// </summary>
		public int SkipAm { get { return _SkipAm; } }
		/// <summary type="string[]">UI背景</summary>
		public string[] UIBg { get { return _UIBg; } }
		/// <summary type="string[]">转盘背景</summary>
		public string[] TurntableBg { get { return _TurntableBg; } }

		public override string ToString()
		{
			// There are four array arguments, so TurntableReward, Consumeitme, UIBg and
			// TurntableBg must each be non-null; an empty one prints as "[]".
			return string.Format(
				"[DYEvent_TurntableCycleItem]{{" +
				"id:{0}, " +
				"TurntableReward:{1}, " +
				"Consumeitme:{2}, " +
				"SkipAm:{3}, " +
				"UIBg:{4}, " +
				"TurntableBg:{5}" +
				"}}",
				id,
				array2string(TurntableReward),
				array2string(Consumeitme),
				SkipAm,
				array2string(UIBg),
				array2string(TurntableBg)
			);
		}
		
		/// <summary>
		/// string.Format("{0}", ...) turns each boxed element into text, with ints in plain digits.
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
		
		public static implicit operator bool(DYEvent_TurntableCycleItem item)
		{
			return item != null;
		}
	}
}
