/*
 * Table asset of daily pack rows. Get binary-searches _Items by id, assumes ascending order and
 * returns null when nothing matches.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYFF_DailyPack : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYFF_DailyPackItem[] _Items;

		/// <summary>
		/// Returns the serialized array itself, not a copy, so edits by callers change what Get
		/// sees.
		/// </summary>
		public DYFF_DailyPackItem[] items { get { return _Items; } }

		///	<param name="id">query by id.</param>
		///	<returns>The DYFF_DailyPackItem item.</returns>
		public DYFF_DailyPackItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYFF_DailyPackItem item = _Items[iter];
				if (item.id == id)
				{
					return item;
				}
				else if (id < item.id)
				{
					stop = iter;
				}
				else
				{
					start = iter + 1;
				}
			}
			return default(DYFF_DailyPackItem);
		}
	}
}
