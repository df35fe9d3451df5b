/*
 * Unity asset of gold-sale rows, looked up by id through Get.
 */
namespace MELVILIX
{

	/// <summary>
	/// 商店/金币特惠
	/// </summary>
	public class DYShop_GoldsSale : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYShop_GoldsSaleItem[] _Items;
		
		public DYShop_GoldsSaleItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Binary search over items sorted by id; an empty array skips the loop and yields null.
		/// </summary>
		public DYShop_GoldsSaleItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYShop_GoldsSaleItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
