/*
 * Serialized quest cycle row that pairs an id with a quest id list and three string arrays, all
 * read-only. ToString prints the id and passes each array through array2string. The bool
 * conversion is a null check on the row.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYEvent_QuestListCycleItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int[] _QuestList;
		[SerializeField] [HideInInspector]
		private string[] _RewardBg;
		[SerializeField] [HideInInspector]
		private string[] _TabOff;
		[SerializeField] [HideInInspector]
		private string[] _TabOn;

		/// <summary type="int">编号</summary>
		public int id { get { return _Id; } }
		/// <summary type="int[]">任务列表</summary>
		public int[] QuestList { get { return _QuestList; } }
		/// <summary type="string[]">奖励图</summary>
		public string[] RewardBg { get { return _RewardBg; } }
		/// <summary type="string[]">标签页关闭状态</summary>
		public string[] TabOff { get { return _TabOff; } }
		/// <summary type="string[]">标签页打开状态</summary>
		public string[] TabOn { get { return _TabOn; } }

		public override string ToString()
		{
			// All four arrays must be non-null here; QuestList {10, 11} prints as "QuestList:[10,
			// 11]".
			return string.Format(
				"[DYEvent_QuestListCycleItem]{{" +
				"id:{0}, " +
				"QuestList:{1}, " +
				"RewardBg:{2}, " +
				"TabOff:{3}, " +
				"TabOn:{4}" +
				"}}",
				id,
				array2string(QuestList),
				array2string(RewardBg),
				array2string(TabOff),
				array2string(TabOn)
			);
		}
		
		/// <summary>
		/// Keeps element order, and a null string entry prints as empty text between commas.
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
		/// Compares the reference to null; the field contents play no part.
		/// </summary>
		public static implicit operator bool(DYEvent_QuestListCycleItem item)
		{
			return item != null;
		}
	}
}
