/*
 * Unity asset of group rows searched by id.
 */
namespace MELVILIX
{

	/// <summary>
	/// 商店/每日特惠礼包分组权重表
	/// </summary>
	public class DYShop_DailyShopGroup : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYShop_DailyShopGroupItem[] _Items;
		
		public DYShop_DailyShopGroupItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Each pass halves [left, right): for ids [1, 2, 5] and id 1, index 1 holds 2, so right
		/// becomes 1, then index 0 returns the match.
		/// </summary>
		public DYShop_DailyShopGroupItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYShop_DailyShopGroupItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
