/*
 * One serialized gold-sale row: id key, content and price arrays, an int tips value, and icon and
 * effect strings, all read-only, with ToString and an implicit null test.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYShop_GoldsSaleItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Content;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Price;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Tips;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Icon;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Effect;
		
		public int id { get { return _Id; } }
		public int[] content { get { return _Content; } }
		/// <summary>
		/// Like content, the stored array is returned directly, so edits by a caller persist in
		/// this row.
		/// </summary>
		public int[] price { get { return _Price; } }
		public int tips { get { return _Tips; } }
		public string icon { get { return _Icon; } }
		public string effect { get { return _Effect; } }
		
		public override string ToString()
		{
			// Both arrays must be non-null here; null strings print as empty.
			return string.Format("[DYShop_GoldsSaleItem]{{id:{0}, content:{1}, price:{2}, tips:{3}, icon:{4}, effect:{5}}}",id, array2string(content), array2string(price), tips, icon, effect);
		}
		
		private string array2string(System.Array array)
		{
			int num = array.Length;
			string[] strs = new string[num];
			for (int i = 0; i < num; i++)
			{
				strs[i] = string.Format("{0}", array.GetValue(i));
			}
			// For price {100, 200} the result is [100, 200].
			return "[" + string.Join(", ", strs) + "]";
		}
		
		public static implicit operator bool(DYShop_GoldsSaleItem item)
		{
			return item != null;
		}
	}
	
}
