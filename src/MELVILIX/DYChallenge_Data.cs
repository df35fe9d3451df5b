/*
 * Serialized table of challenge data rows searched by binary search on id. Get returns the match
 * or null, and with duplicate ids it returns whichever one the search lands on first.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYChallenge_Data : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYChallenge_DataItem[] _Items;
		
		public DYChallenge_DataItem[] items { get { return _Items; } }
		
		public DYChallenge_DataItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYChallenge_DataItem item = _Items[m];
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
