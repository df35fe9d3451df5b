namespace MELVILIX
{

	/// <summary>
	/// 商店/老玩家每日特惠: the one-time special offer of the daily shop.
	/// </summary>
	public class DYShop_DailyOld : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYShopDailyOldItem[] _Items;
		
		public DYShopDailyOldItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Binary search by id, so rows must stay sorted by id. Null when the id is absent.
		/// </summary>
		public DYShopDailyOldItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYShopDailyOldItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
