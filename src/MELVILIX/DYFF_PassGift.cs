/*
 * Keeps DYFF_PassGiftItem rows in a ScriptableObject asset and finds one by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYFF_PassGift : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYFF_PassGiftItem[] _Items = default(DYFF_PassGiftItem[]);
		public DYFF_PassGiftItem[] items
		{
			get { return _Items; }
		}

	    /// <summary>
	    /// Requires items sorted ascending by id. With ids {1, 2, 3, 4}, Get(4) checks m = 2 and
	    /// then m = 3 and returns that row, while Get(9) returns null.
	    /// </summary>
	    public DYFF_PassGiftItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYFF_PassGiftItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
