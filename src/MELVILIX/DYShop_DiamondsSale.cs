/*
 * Unity asset of diamond-sale rows with a Get that binary-searches them by id.
 */
namespace MELVILIX
{

	/// <summary>
	/// 商店/钻石特惠
	/// </summary>
	public class DYShop_DiamondsSale : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYShop_DiamondsSaleItem[] _Items;
		
		public DYShop_DiamondsSaleItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Returns the first row probed whose id matches, or null once left meets right with no
		/// match.
		/// </summary>
		public DYShop_DiamondsSaleItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYShop_DiamondsSaleItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
