/*
 * ScriptableObject table of DYPassRewardsItem rows whose Get binary-searches _Items by id and
 * returns null when absent; the serialized array must be sorted ascending by id, or matches can be
 * missed.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYPassRewards : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYPassRewardsItem[] _Items;

		public DYPassRewardsItem[] items { get { return _Items; } }

		public DYPassRewardsItem Get(int id)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYPassRewardsItem item = _Items[mid];
				if (item.id == id)
				{
					return item;
				}
				if (id < item.id)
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
