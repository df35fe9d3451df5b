/*
 * Asset table of quest rows. Get binary-searches _Items by id and returns null when absent, so the
 * serialized array must be sorted ascending by id.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYQuests : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYQuestsItem[] _Items;

		public DYQuestsItem[] items { get { return _Items; } }

		public DYQuestsItem Get(int id)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYQuestsItem item = _Items[mid];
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
