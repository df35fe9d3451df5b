/*
 * Table asset of battle pass task rows; Get locates a row by id with a binary search over
 * ascending ids.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYFF_BattlePass : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYFF_BattlePassItem[] _Items;
		/// <summary type="DYFF_BattlePassItem[]">战令任务</summary>
		public DYFF_BattlePassItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYFF_BattlePassItem item.</returns>
		public DYFF_BattlePassItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYFF_BattlePassItem item = _Items[iter];
				// If ids are duplicated, whichever copy a probe hits first is returned.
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
			// A miss yields null.
			return default(DYFF_BattlePassItem);
		}
	}
}
