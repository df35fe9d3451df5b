namespace MELVILIX
{

	/// <summary>
	/// Row of DYShop_DailyOld. content is "itemId|count" (what the offer gives), package is
	/// "itemId|price" (what it costs); name and tips are language tip ids.
	/// </summary>
	[System.Serializable]
	public class DYShopDailyOldItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Content;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Package;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Name;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Tips;
		
		public int id { get { return _Id; } }
		public string content { get { return _Content; } }
		public string package { get { return _Package; } }
		public int name { get { return _Name; } }
		public int tips { get { return _Tips; } }
		
		public override string ToString()
		{
			return string.Format("[DYShopDailyOldItem]{{id:{0}, content:{1}, package:{2}, name:{3}, tips:{4}}}", id, content, package, name, tips);
		}
		
		public static implicit operator bool(DYShopDailyOldItem item)
		{
			return item != null;
		}
	}
	
}
