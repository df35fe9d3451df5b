/*
 * Table asset of battle pass cycle rows. Get halves the search range over ids sorted ascending and
 * returns null on a miss.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYFF_BattlePassCycle : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYFF_BattlePassCycleItem[] _Items;
		/// <summary type="DYFF_BattlePassCycleItem[]">战令昼夜</summary>
		public DYFF_BattlePassCycleItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYFF_BattlePassCycleItem item.</returns>
		public DYFF_BattlePassCycleItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYFF_BattlePassCycleItem item = _Items[iter];
				// 1000 rows need at most ten probes before the search returns or gives up.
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
			return default(DYFF_BattlePassCycleItem);
		}
	}
}
