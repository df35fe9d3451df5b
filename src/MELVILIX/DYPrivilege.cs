/*
 * Asset table of privilege rows keyed by tag. Get narrows the range [low, high) by halves and
 * returns null on a miss, so the serialized rows must be stored in ascending tag order.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYPrivilege : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYPrivilegeItem[] _Items;

		public DYPrivilegeItem[] items { get { return _Items; } }

		public DYPrivilegeItem Get(int tag)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYPrivilegeItem item = _Items[mid];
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
