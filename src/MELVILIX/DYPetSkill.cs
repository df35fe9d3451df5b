/*
 * Asset table of pet skill rows. Get binary-searches _Items by id, so the rows must be sorted
 * ascending by id. An empty array returns null at once, because low already equals high.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYPetSkill : ScriptableObject
	{
		[SerializeField]
		[HideInInspector]
		private DYPetSkillItem[] _Items;

		public DYPetSkillItem[] items { get { return _Items; } }

		public DYPetSkillItem Get(int id)
		{
			int low = 0;
			int high = items.Length;
			while (low < high)
			{
				int mid = (low + high) >> 1;
				DYPetSkillItem item = _Items[mid];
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
