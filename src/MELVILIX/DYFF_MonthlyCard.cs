/*
 * Keeps DYFF_MonthlyCardItem rows in a ScriptableObject asset and finds a row by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYFF_MonthlyCard : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYFF_MonthlyCardItem[] _Items = default(DYFF_MonthlyCardItem[]);
		public DYFF_MonthlyCardItem[] items
		{
			get { return _Items; }
		}
	    /// <summary>
	    /// Halves [l, r) on each pass, so items must be sorted ascending by id. An empty table or
	    /// an absent id returns null, and with duplicate ids it returns whichever copy it probes
	    /// first.
	    /// </summary>
	    public DYFF_MonthlyCardItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYFF_MonthlyCardItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
