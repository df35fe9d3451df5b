/*
 * Holds pet config rows as a ScriptableObject asset. Get requires _Items sorted ascending by id
 * and halves the range each step: for ids [3,7,9], Get(8) checks 7, then 9, and returns null.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYPetCfg : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYPetCfgItem[] _Items;

		public DYPetCfgItem[] items { get { return _Items; } }

		public DYPetCfgItem Get(int id)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYPetCfgItem item = _Items[mid];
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
