/*
 * Keeps DYFF_FirstChargeItem rows in a ScriptableObject asset and looks one up by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYFF_FirstCharge : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYFF_FirstChargeItem[] _Items = default(DYFF_FirstChargeItem[]);
		public DYFF_FirstChargeItem[] items
		{
			get { return _Items; }
		}

	    /// <summary>
	    /// Binary search over [l, r) that needs items sorted ascending by id. With ids {10, 20,
	    /// 30}, Get(20) hits at m = 1, while Get(25) or an empty array returns null.
	    /// </summary>
	    public DYFF_FirstChargeItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYFF_FirstChargeItem item = _Items[m];
	            if (item.id == id) return item;
	           if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
