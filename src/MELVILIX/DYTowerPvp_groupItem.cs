/*
 * One serialized row with an id key, int seasonNum, name and duration, note, help and startTime
 * strings, and startDate, settlementPeriod and settlementType arrays, each exposed read-only, with
 * a ToString that flattens all three arrays and an implicit null test.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYTowerPvp_groupItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _SeasonNum;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Note;
		/// <summary>
		/// name is an int here, not text.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Name;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Help;
		/// <summary>
		/// startDate is an int array while startTime is a string, so the two are read and printed
		/// differently.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _StartDate;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _StartTime;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Duration;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _SettlementPeriod;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _SettlementType;
		
		public int id { get { return _Id; } }
		public int seasonNum { get { return _SeasonNum; } }
		public string note { get { return _Note; } }
		public int name { get { return _Name; } }
		public string help { get { return _Help; } }
		public int[] startDate { get { return _StartDate; } }
		public string startTime { get { return _StartTime; } }
		public int duration { get { return _Duration; } }
		public int[] settlementPeriod { get { return _SettlementPeriod; } }
		public int[] settlementType { get { return _SettlementType; } }
		
		public override string ToString()
		{
			// All ten fields appear in declaration order; startDate, settlementPeriod and
			// settlementType must all be non-null or array2string throws.
			return string.Format("[DYTowerPvp_groupItem]{{id:{0}, seasonNum:{1}, note:{2}, name:{3}, help:{4}, startDate:{5}, startTime:{6}, duration:{7}, settlementPeriod:{8}, settlementType:{9}}}",id, seasonNum, note, name, help, array2string(startDate), startTime, duration, array2string(settlementPeriod), array2string(settlementType));
		}
		
		private string array2string(System.Array array)
		{
			// Example: settlementPeriod {7, 14} becomes [7, 14].
			int num = array.Length;
			string[] strs = new string[num];
			for (int i = 0; i < num; i++)
			{
				strs[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", strs) + "]";
		}
		
		public static implicit operator bool(DYTowerPvp_groupItem item)
		{
			// False only for null.
			return item != null;
		}
	}
	
}
