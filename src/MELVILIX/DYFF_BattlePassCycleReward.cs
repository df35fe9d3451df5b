/*
 * Table asset of battle pass cycle reward rows. Get binary-searches ids in ascending order and
 * returns null when the id is absent.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYFF_BattlePassCycleReward : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYFF_BattlePassCycleRewardItem[] _Items;
		/// <summary type="DYFF_BattlePassCycleRewardItem[]">奖励昼夜</summary>
		public DYFF_BattlePassCycleRewardItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYFF_BattlePassCycleRewardItem item.</returns>
		public DYFF_BattlePassCycleRewardItem Get(int id)
		{
			int start = 0;
			// items returns the live serialized array, so a caller that reorders it breaks this
			// search.
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYFF_BattlePassCycleRewardItem item = _Items[iter];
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
			return default(DYFF_BattlePassCycleRewardItem);
		}
	}
}
