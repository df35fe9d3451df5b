/*
 * One serialized reward row with an id key, an int target and a float rewards array, exposed
 * read-only, printed by ToString and testable as bool.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYSevenDayQuestsRewardsItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Target;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private float[] _Rewards;
		
		public int id { get { return _Id; } }
		public int target { get { return _Target; } }
		public float[] rewards { get { return _Rewards; } }
		
		public override string ToString()
		{
			return string.Format("[DYSevenDayQuestsRewardsItem]{{id:{0}, target:{1}, rewards:{2}}}",id, target, array2string(rewards));
		}
		
		private string array2string(System.Array array)
		{
			int num = array.Length;
			string[] strs = new string[num];
			for (int i = 0; i < num; i++)
			{
				// Uses the current culture, so rewards {10, 0.5} prints as [10, 0.5] or, where
				// commas mark decimals, [10, 0,5].
				strs[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", strs) + "]";
		}
		
		public static implicit operator bool(DYSevenDayQuestsRewardsItem item)
		{
			return item != null;
		}
	}
	
}
