/*
 * Asset storing citiao rows sorted by id. Get binary-searches them and returns null on no match;
 * for example, with ids 1, 4, 8, Get(8) checks 4 and then 8.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYCitiao : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYCitiaoItem[] _Items;
		
		public DYCitiaoItem[] items { get { return _Items; } }
		
		public DYCitiaoItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYCitiaoItem item = _Items[m];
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
