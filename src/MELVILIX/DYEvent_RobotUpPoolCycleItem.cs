/*
 * Serialized row of a robot card-pool cycle: an id, pool and reward int arrays, two cost arrays, a
 * guarantee count and several display strings and string arrays, all read-only. ToString writes
 * all thirteen fields in declaration order and sends the six arrays through array2string. The bool
 * conversion tests the row reference for null.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYEvent_RobotUpPoolCycleItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int[] _CardPool;
		[SerializeField] [HideInInspector]
		private int _Guaranteed;
		[SerializeField] [HideInInspector]
		private int[] _NumberReward;
		/// <summary>
		/// Field names such as _ConsumeItme and _ExhibitItme are serialized keys. Renaming one
		/// would stop Unity from matching existing asset data unless a FormerlySerializedAs
		/// attribute is added.
		/// </summary>
		[SerializeField] [HideInInspector]
		private int[] _ConsumeItme;
		[SerializeField] [HideInInspector]
		private int[] _ConsumeResource;
		[SerializeField] [HideInInspector]
		private int _ExhibitItme;
		[SerializeField] [HideInInspector]
		private string _ShowBg;
		[SerializeField] [HideInInspector]
		private string _ShowIcon;
		[SerializeField] [HideInInspector]
		private string[] _ShowEffect;
		[SerializeField] [HideInInspector]
		private string[] _ActivityEffect;
		[SerializeField] [HideInInspector]
		private string _ActivityBg;
		[SerializeField] [HideInInspector]
		private int _ActivityTip;

		/// <summary>
		/// id is the key that the owning table's Get compares against.
		/// </summary>
		public int id { get { return _Id; } }
		/// <summary type="int[]">卡池1</summary>
		public int[] CardPool { get { return _CardPool; } }
		/// <summary type="int">保底次数</summary>
		public int Guaranteed { get { return _Guaranteed; } }
		/// <summary type="int[]">次数奖励</summary>
		public int[] NumberReward { get { return _NumberReward; } }
		/// <summary type="int[]">1次消耗</summary>
		public int[] ConsumeItme { get { return _ConsumeItme; } }
		/// <summary type="int[]">10次消耗</summary>
		public int[] ConsumeResource { get { return _ConsumeResource; } }
		/// <summary type="int">少于10抽弹出气泡</summary>
		public int ExhibitItme { get { return _ExhibitItme; } }
		/// <summary type="string">卡池底图</summary>
		public string ShowBg { get { return _ShowBg; } }
		/// <summary type="string">标题文字</summary>
		public string ShowIcon { get { return _ShowIcon; } }
		/// <summary type="string[]">特效</summary>
		public string[] ShowEffect { get { return _ShowEffect; } }
		/// <summary type="string[]">活动开始特效</summary>
		public string[] ActivityEffect { get { return _ActivityEffect; } }
		/// <summary type="string">活动开始底图</summary>
		public string ActivityBg { get { return _ActivityBg; } }
		/// <summary>
		/// ActivityTip returns its serialized int as it is.
		/// </summary>
		public int ActivityTip { get { return _ActivityTip; } }

		public override string ToString()
		{
			// The placeholders run from {0} to {12}. When adding a field, update the format string
			// and the argument list together, or string.Format throws FormatException once an
			// index goes past the arguments.
			return string.Format(
				"[DYEvent_RobotUpPoolCycleItem]{{" +
				"id:{0}, " +
				"CardPool:{1}, " +
				"Guaranteed:{2}, " +
				"NumberReward:{3}, " +
				"ConsumeItme:{4}, " +
				"ConsumeResource:{5}, " +
				"ExhibitItme:{6}, " +
				"ShowBg:{7}, " +
				"ShowIcon:{8}, " +
				"ShowEffect:{9}, " +
				"ActivityEffect:{10}, " +
				"ActivityBg:{11}, " +
				"ActivityTip:{12}" +
				"}}",
				id,
				array2string(CardPool),
				Guaranteed,
				array2string(NumberReward),
				array2string(ConsumeItme),
				array2string(ConsumeResource),
				ExhibitItme,
				ShowBg,
				ShowIcon,
				array2string(ShowEffect),
				array2string(ActivityEffect),
				ActivityBg,
				ActivityTip
			);
		}
		
		/// <summary>
		/// All six arrays must be non-null. Each element is boxed by GetValue and joined, so
		/// CardPool {5, 9} gives "[5, 9]".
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
		/// Compares the reference only.
		/// </summary>
		public static implicit operator bool(DYEvent_RobotUpPoolCycleItem item)
		{
			return item != null;
		}
	}
}
