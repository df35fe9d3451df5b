/*
 * Unity asset of daily-shop rows, found by id through Get.
 */
namespace MELVILIX
{

	/// <summary>
	/// 商店/每日特惠礼包
	/// </summary>
	public class DYShop_Dailyshop : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYShop_DailyshopItem[] _Items;
		
		public DYShop_DailyshopItem[] items { get { return _Items; } }
		
		/// <summary>
		/// items must be sorted ascending by id; an unsorted array can send the search to the wrong
		/// half and return null for an id that exists.
		/// </summary>
		public DYShop_DailyshopItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYShop_DailyshopItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
