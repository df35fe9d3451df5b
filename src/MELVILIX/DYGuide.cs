/*
 * Keeps DYGuideItem rows in a ScriptableObject asset and finds a row by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYGuide : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYGuideItem[] _Items = default(DYGuideItem[]);
		public DYGuideItem[] items
		{
			get { return _Items; }
		}
	    /// <summary>
	    /// Needs items sorted ascending by id. A missing id or an empty array returns null once l
	    /// reaches r.
	    /// </summary>
	    public DYGuideItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYGuideItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
