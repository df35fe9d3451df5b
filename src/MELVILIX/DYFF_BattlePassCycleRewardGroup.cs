/*
 * Table asset of battle pass reward group rows. Get looks up an id by halving the range over
 * _Items, which must be sorted ascending by id.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYFF_BattlePassCycleRewardGroup : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYFF_BattlePassCycleRewardGroupItem[] _Items;
		/// <summary type="DYFF_BattlePassCycleRewardGroupItem[]">战令奖励内容表</summary>
		public DYFF_BattlePassCycleRewardGroupItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYFF_BattlePassCycleRewardGroupItem item.</returns>
		public DYFF_BattlePassCycleRewardGroupItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYFF_BattlePassCycleRewardGroupItem item = _Items[iter];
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
					// A larger target skips the midpoint itself, so the range always shrinks and
					// the loop ends.
					start = iter + 1;
				}
			}
			return default(DYFF_BattlePassCycleRewardGroupItem);
		}
	}
}
