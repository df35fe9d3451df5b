/*
 * Serialized asset of drop rows. Get finds the row with a given id by binary search over the
 * id-sorted array and returns null if none matches.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYDrop : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYDropItem[] _Items;
		
		public DYDropItem[] items { get { return _Items; } }
		
		public DYDropItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYDropItem item = _Items[m];
				if (item.id == id)
				{
					return item;
				}
				else if (id < item.id)
				{
					r = m;
				}
				else
				{
					l = m + 1;
				}
			}
			return null;
		}
	}
}
