/*
 * One serialized diamond-sale row: id key, content array, int payId and name, and icon and effect
 * strings, exposed through getters, printable through ToString and testable as bool.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYShop_DiamondsSaleItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Content;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _PayId;
		/// <summary>
		/// name is stored as an int, not text.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Name;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Icon;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Effect;
		
		public int id { get { return _Id; } }
		public int[] content { get { return _Content; } }
		public int payId { get { return _PayId; } }
		public int name { get { return _Name; } }
		public string icon { get { return _Icon; } }
		public string effect { get { return _Effect; } }
		
		public override string ToString()
		{
			// Only content goes through array2string, so it must be non-null; null icon or effect
			// strings print as empty.
			return string.Format("[DYShop_DiamondsSaleItem]{{id:{0}, content:{1}, payId:{2}, name:{3}, icon:{4}, effect:{5}}}",id, array2string(content), payId, name, icon, effect);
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
		
		public static implicit operator bool(DYShop_DiamondsSaleItem item)
		{
			// Lets code write if (row) after Get; false only for null.
			return item != null;
		}
	}
	
}
