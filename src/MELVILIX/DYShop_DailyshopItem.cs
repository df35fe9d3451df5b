/*
 * One serialized daily-shop row: id key, content and price arrays, and int discount and
 * unlockPassID, each read-only, with ToString for logging and an implicit bool for null tests.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYShop_DailyshopItem
	{
		/// <summary>
		/// Key for DYShop_Dailyshop.Get, which assumes rows ascend by it.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Content;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Price;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Discount;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _UnlockPassID;
		
		public int id { get { return _Id; } }
		public int[] content { get { return _Content; } }
		public int[] price { get { return _Price; } }
		public int discount { get { return _Discount; } }
		public int unlockPassID { get { return _UnlockPassID; } }
		
		public override string ToString()
		{
			// Content and price are flattened by array2string; the two ints are printed directly.
			return string.Format("[DYShop_DailyshopItem]{{id:{0}, content:{1}, price:{2}, discount:{3}, unlockPassID:{4}}}",id, array2string(content), array2string(price), discount, unlockPassID);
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
		
		public static implicit operator bool(DYShop_DailyshopItem item)
		{
			// Compares references, since the class has no == overload, so the operator does not
			// recurse.
			return item != null;
		}
	}
	
}
