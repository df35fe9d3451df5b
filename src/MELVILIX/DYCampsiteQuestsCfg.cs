/*
 * Serialized asset of campsite quest rows. Get halves the search range l..r each step and returns
 * the row with the given id, or null when the id is absent or the array is empty.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYCampsiteQuestsCfg : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYCampsiteQuestsCfgItem[] _Items;
		
		public DYCampsiteQuestsCfgItem[] items { get { return _Items; } }
		
		public DYCampsiteQuestsCfgItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYCampsiteQuestsCfgItem item = _Items[m];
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
