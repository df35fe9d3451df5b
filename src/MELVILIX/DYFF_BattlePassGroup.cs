/*
 * Table asset of battle pass group rows. Get binary-searches _Items by id, needs ascending order
 * and returns null for unknown ids.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYFF_BattlePassGroup : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYFF_BattlePassGroupItem[] _Items;
		/// <summary type="DYFF_BattlePassGroupItem[]">战令列表</summary>
		public DYFF_BattlePassGroupItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYFF_BattlePassGroupItem item.</returns>
		public DYFF_BattlePassGroupItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			// The loop runs while the half-open range [start, stop) still holds at least one row.
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYFF_BattlePassGroupItem item = _Items[iter];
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
			return default(DYFF_BattlePassGroupItem);
		}
	}
}
