/*
 * Keeps DYFF_PayItem rows in a ScriptableObject asset and finds one by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYFF_Pay : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYFF_PayItem[] _Items = default(DYFF_PayItem[]);
        public DYFF_PayItem[] items
        {
            get { return _Items; }
        }

	    /// <summary>
	    /// Binary search that assumes items are sorted ascending by id. When the id is absent, l
	    /// and r meet and the method returns null rather than throwing.
	    /// </summary>
	    public DYFF_PayItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYFF_PayItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
