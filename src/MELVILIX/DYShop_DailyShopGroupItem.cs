/*
 * One serialized row pairing an id key with an int group array, with a ToString that prints the
 * array and an implicit null test.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYShop_DailyShopGroupItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Group;
		
		public int id { get { return _Id; } }
		/// <summary>
		/// Returns the stored array itself, not a copy.
		/// </summary>
		public int[] group { get { return _Group; } }
		
		public override string ToString()
		{
			return string.Format("[DYShop_DailyShopGroupItem]{{id:{0}, group:{1}}}",id, array2string(group));
		}
		
		private string array2string(System.Array array)
		{
			int num = array.Length;
			string[] strs = new string[num];
			for (int i = 0; i < num; i++)
			{
				strs[i] = string.Format("{0}", array.GetValue(i));
			}
			// An empty group prints as [].
			return "[" + string.Join(", ", strs) + "]";
		}
		
		public static implicit operator bool(DYShop_DailyShopGroupItem item)
		{
			return item != null;
		}
	}
	
}
