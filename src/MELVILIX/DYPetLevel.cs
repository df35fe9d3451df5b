/*
 * Asset table of pet level rows keyed by tag, not id. Get binary-searches _Items, so the tags must
 * be in ascending order; with duplicate tags it returns whichever row the search meets first.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYPetLevel : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYPetLevelItem[] _Items;

		public DYPetLevelItem[] items { get { return _Items; } }

		public DYPetLevelItem Get(int tag)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYPetLevelItem item = _Items[mid];
				if (item.tag == tag)
				{
					return item;
				}
				if (tag < item.tag)
				{
					high = mid;
				}
				else
				{
					low = mid + 1;
				}
			}
			return null;
		}
	}
}
