/*
 * Serialized table of citiao group rows. Get compares the middle row's id, keeps the left or right
 * half, and returns null once l reaches r.
 */
namespace MELVILIX
{
	using UnityEngine;
	
	
	public class DYCitiaoGroup : ScriptableObject
	{
		
		[SerializeField, HideInInspector]
		private DYCitiaoGroupItem[] _Items;
		
		public DYCitiaoGroupItem[] items { get { return _Items; } }
		
		public DYCitiaoGroupItem Get(int id)
		{
			int l = 0;
			int r = items.Length;
			while (l < r)
			{
				int m = (l + r) >> 1;
				DYCitiaoGroupItem item = _Items[m];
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
