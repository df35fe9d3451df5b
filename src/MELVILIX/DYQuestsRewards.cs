/*
 * Asset table of quest reward rows. Get binary-searches _Items by id, so the rows must be in
 * ascending id order. Get reads items.Length first, so a null _Items throws
 * NullReferenceException.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYQuestsRewards : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYQuestsRewardsItem[] _Items;

		public DYQuestsRewardsItem[] items { get { return _Items; } }

		public DYQuestsRewardsItem Get(int id)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYQuestsRewardsItem item = _Items[mid];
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
