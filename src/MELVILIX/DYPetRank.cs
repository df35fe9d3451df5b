/*
 * Asset table of pet rank rows keyed by tag. Get binary-searches _Items, which must be in
 * ascending tag order, and returns null when no row matches; the row's bool conversion reads that
 * null as false.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYPetRank : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYPetRankItem[] _Items;

		public DYPetRankItem[] items { get { return _Items; } }

		public DYPetRankItem Get(int tag)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYPetRankItem item = _Items[mid];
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
