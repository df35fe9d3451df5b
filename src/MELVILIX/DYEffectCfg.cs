/*
 * Asset of effect rows searched by id. Get keeps l and r as a half-open range, moves to the half
 * that can hold the id, and returns null if the id is absent.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYEffectCfg : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYEffectCfgItem[] _Items;
		
		public DYEffectCfgItem[] items { get { return _Items; } }
		
		public DYEffectCfgItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYEffectCfgItem item = _Items[m];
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
