/*
 * Stores campsite building rows as a serialized asset and returns the row with a given id by
 * binary search, or null when none matches.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYCampsiteBuildingCfg : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYCampsiteBuildingCfgItem[] _Items;
		
		public DYCampsiteBuildingCfgItem[] items { get { return _Items; } }
		
		public DYCampsiteBuildingCfgItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				// Ids must be sorted ascending. With ids 3, 7, 9, Get(5) checks 7 and then 3, and
				// returns null once l reaches r.
				int m = (l + r) >> 1;
				DYCampsiteBuildingCfgItem item = _Items[m];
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
