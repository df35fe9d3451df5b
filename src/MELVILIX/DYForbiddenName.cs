/*
 * Keeps DYForbiddenNameItem rows in a ScriptableObject asset and finds a row by its tag.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYForbiddenName : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYForbiddenNameItem[] _Items = default(DYForbiddenNameItem[]);
        public DYForbiddenNameItem[] items
        {
            get { return _Items; }
        }

	    /// <summary>
	    /// Searches by tag, not id, so items must be sorted ascending by tag. An absent tag or an
	    /// empty array returns null.
	    /// </summary>
	    public DYForbiddenNameItem Get(int tag)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYForbiddenNameItem item = _Items[m];
	            if (item.tag == tag) return item;
	            if (tag < item.tag) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
