/*
 * Holds one serialized row of a quest-reward table: four private fields that Unity fills from the
 * asset, read-only getters over them, a ToString that prints the row with its reward array
 * flattened by array2string, and a null check usable as a bool.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYQuestsRewardsItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Type;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Target;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private float[] _Rewards;
		
		public int id { get { return _Id; } }
		public int type { get { return _Type; } }
		public int target { get { return _Target; } }
		public float[] rewards { get { return _Rewards; } }
		
		public override string ToString()
		{
			// Doubled braces print literal braces; rewards must be non-null or array2string throws
			// when it reads Length.
			return string.Format("[DYQuestsRewardsItem]{{id:{0}, type:{1}, target:{2}, rewards:{3}}}",id, type, target, array2string(rewards));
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
		
		public static implicit operator bool(DYQuestsRewardsItem item)
		{
			return item != null;
		}
	}
	
}
