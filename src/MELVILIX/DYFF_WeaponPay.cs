/*
 * Keeps DYFF_WeaponPayItem rows in a ScriptableObject asset and finds one by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYFF_WeaponPay : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYFF_WeaponPayItem[] _Items = default(DYFF_WeaponPayItem[]);
		public DYFF_WeaponPayItem[] items
		{
			get { return _Items; }
		}

	    /// <summary>
	    /// Assumes items are sorted ascending by id. With ids {2, 4, 6}, Get(2) probes m = 1 and
	    /// then m = 0 and returns that row, while Get(5) returns null.
	    /// </summary>
	    public DYFF_WeaponPayItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYFF_WeaponPayItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
