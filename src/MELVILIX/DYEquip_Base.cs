/*
 * Serialized table of base equipment rows. Get binary-searches by id, so the array must stay in
 * ascending id order, and it returns null on a miss.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYEquip_Base : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYEquip_BaseItem[] _Items;
		
		public DYEquip_BaseItem[] items { get { return _Items; } }
		
		public DYEquip_BaseItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYEquip_BaseItem item = _Items[m];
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
