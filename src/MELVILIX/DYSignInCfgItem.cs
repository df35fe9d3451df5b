/*
 * One serialized sign-in row: id key, a Day number, a Rewards array, int doubleType, special and
 * titleTips, and BG, itemIcon and entrance strings, each behind a getter, with a ToString that
 * prints every field and an implicit null test.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYSignInCfgItem
	{
		/// <summary>
		/// id, not Day, is the key DYSignInCfg.Get searches on.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Day;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Rewards;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _DoubleType;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Special;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _BG;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _TitleTips;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _ItemIcon;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Entrance;
		
		public int id { get { return _Id; } }
		/// <summary>
		/// Getter casing is mixed (Day, Rewards, BG beside id and doubleType), so callers must use
		/// these exact names.
		/// </summary>
		public int Day { get { return _Day; } }
		public int[] Rewards { get { return _Rewards; } }
		public int doubleType { get { return _DoubleType; } }
		public int special { get { return _Special; } }
		public string BG { get { return _BG; } }
		public int titleTips { get { return _TitleTips; } }
		public string itemIcon { get { return _ItemIcon; } }
		public string entrance { get { return _Entrance; } }
		
		public override string ToString()
		{
			// Rewards is the only array and so the only field that must be non-null for this to
			// succeed.
			return string.Format("[DYSignInCfgItem]{{id:{0}, Day:{1}, Rewards:{2}, doubleType:{3}, special:{4}, BG:{5}, titleTips:{6}, itemIcon:{7}, entrance:{8}}}",id, Day, array2string(Rewards), doubleType, special, BG, titleTips, itemIcon, entrance);
		}
		
		private string array2string(System.Array array)
		{
			int num = array.Length;
			string[] strs = new string[num];
			for (int i = 0; i < num; i++)
			{
				strs[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", strs) + "]";
		}
		
		public static implicit operator bool(DYSignInCfgItem item)
		{
			// False only for a null reference.
			return item != null;
		}
	}
	
}
