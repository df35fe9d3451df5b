/*
 * Serialized list of challenge groups. Get narrows a half-open range [l, r) around its middle
 * index until it finds the id, or returns null once the range is empty.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYChallenge_Group : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYChallenge_GroupItem[] _Items;
		
		public DYChallenge_GroupItem[] items { get { return _Items; } }
		
		public DYChallenge_GroupItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYChallenge_GroupItem item = _Items[m];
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
