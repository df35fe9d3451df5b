/*
 * Serialized quest row with scalar ids, a float condition array and an int reward array, all
 * exposed read-only. ToString flattens every field into one debug line and uses array2string for
 * the two arrays. The bool conversion reports whether the row reference is non-null.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYEvent_QuestListItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private string _Note;
		[SerializeField] [HideInInspector]
		private int _Order;
		/// <summary>
		/// This is the only float array here, and ToString formats it with the current culture, so
		/// 1.5 can print as "1,5".
		/// </summary>
		[SerializeField] [HideInInspector]
		private float[] _Condition;
		[SerializeField] [HideInInspector]
		private int[] _Rewards;
		[SerializeField] [HideInInspector]
		private int _PostID;
		[SerializeField] [HideInInspector]
		private int _Param;
		[SerializeField] [HideInInspector]
		private int _Desc;
		[SerializeField] [HideInInspector]
		private int _JumpPageID;

		/// <summary type="int">ID</summary>
		public int id { get { return _Id; } }
		/// <summary type="string">注释</summary>
		public string note { get { return _Note; } }
		/// <summary type="int">排序</summary>
		public int order { get { return _Order; } }
		/// <summary type="float[]">完成条件</summary>
		public float[] condition { get { return _Condition; } }
		/// <summary type="int[]">奖励</summary>
		public int[] rewards { get { return _Rewards; } }
		/// <summary type="int">岗位ID</summary>
		public int postID { get { return _PostID; } }
		/// <summary>
		/// param and desc return their serialized ints untouched; nothing here gives them a range.
		/// </summary>
		public int param { get { return _Param; } }
		public int desc { get { return _Desc; } }
		/// <summary type="int">跳转ID</summary>
		public int jumpPageID { get { return _JumpPageID; } }

		public override string ToString()
		{
			// condition {1, 0.5} and rewards {3} show as "condition:[1, 0.5], rewards:[3]" where
			// the decimal separator is a dot.
			return string.Format(
				"[DYEvent_QuestListItem]{{" +
				"id:{0}, " +
				"note:{1}, " +
				"order:{2}, " +
				"condition:{3}, " +
				"rewards:{4}, " +
				"postID:{5}, " +
				"param:{6}, " +
				"desc:{7}, " +
				"jumpPageID:{8}" +
				"}}",
				id,
				note,
				order,
				array2string(condition),
				array2string(rewards),
				postID,
				param,
				desc,
				jumpPageID
			);
		}
		
		/// <summary>
		/// Both condition and rewards must be non-null, or array.Length throws; an empty array
		/// prints as "[]".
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
		/// A null check on the reference, which lets if (quests.Get(id)) work as a found test.
		/// </summary>
		public static implicit operator bool(DYEvent_QuestListItem item)
		{
			return item != null;
		}
	}
}
