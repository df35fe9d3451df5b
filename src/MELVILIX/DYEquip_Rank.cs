/*
 * Rank table keyed by tag rather than id. Get binary-searches on tag, so rows must be sorted
 * ascending by tag, and it returns null when no tag matches.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYEquip_Rank : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYEquip_RankItem[] _Items;
		
		public DYEquip_RankItem[] items { get { return _Items; } }
		
		public DYEquip_RankItem Get(int tag)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYEquip_RankItem item = _Items[m];
				if (item.tag == tag)
				{
					return item;
				}
				else if (tag < item.tag)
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
