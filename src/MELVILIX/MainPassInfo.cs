/*
 * Wraps one pass table row and reports whether any of its timed rewards is still unclaimed.
 */
using UnityEngine;
namespace MELVILIX
{
	public class MainPassInfo : IVirtualElementData
	{
		public DYPassItem mTabPass;
		public MainPassInfo(DYPassItem tab)
		{
			mTabPass = tab;
		}
		
		public bool HasReward()
		{
			// timeRewards is read as pairs, and the second value of each pair is passed as the
			// reward key. A length of 6 checks indices 1, 3 and 5, and a trailing odd value is
			// ignored.
			for (int i = 0; i < mTabPass.timeRewards.Length / 2; ++i)
			{
				if (Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(mTabPass.id,
					mTabPass.timeRewards[i * 2 + 1]).state == (int)DYPassRewardsState.UnClaim)
				{
					return true;
				}
			}

			return false;
		}
	} 
}
