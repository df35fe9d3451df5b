/*
 * Asset holding campsite talent rows. Get does a binary search on id, so rows must be stored in
 * ascending id order or matches can be missed.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYCampsiteTalentCfg : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYCampsiteTalentCfgItem[] _Items;
		
		public DYCampsiteTalentCfgItem[] items { get { return _Items; } }
		
		public DYCampsiteTalentCfgItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYCampsiteTalentCfgItem item = _Items[m];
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
