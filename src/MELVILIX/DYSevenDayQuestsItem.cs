/*
 * One serialized quest row: an id key, a float condition array, an int rewards array and four int
 * fields, read through getters, with ToString flattening both arrays and an implicit bool for null
 * tests.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYSevenDayQuestsItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		/// <summary>
		/// Stored as float while rewards is int; array2string prints both through the same
		/// System.Array path.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private float[] _Condition;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Rewards;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Active;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Desc;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _OpenDay;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _JumpPageID;
		
		public int id { get { return _Id; } }
		public float[] condition { get { return _Condition; } }
		public int[] rewards { get { return _Rewards; } }
		public int active { get { return _Active; } }
		public int desc { get { return _Desc; } }
		public int openDay { get { return _OpenDay; } }
		public int jumpPageID { get { return _JumpPageID; } }
		
		public override string ToString()
		{
			// Both condition and rewards must be non-null, since array2string reads Length
			// directly.
			return string.Format("[DYSevenDayQuestsItem]{{id:{0}, condition:{1}, rewards:{2}, active:{3}, desc:{4}, openDay:{5}, jumpPageID:{6}}}",id, array2string(condition), array2string(rewards), active, desc, openDay, jumpPageID);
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
		
		public static implicit operator bool(DYSevenDayQuestsItem item)
		{
			// Reference comparison only; the class defines no == overload, so the operator does
			// not call itself.
			return item != null;
		}
	}
	
}
