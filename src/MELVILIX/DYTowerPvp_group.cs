/*
 * Unity asset of rows found by id via Get.
 */
namespace MELVILIX
{

	/// <summary>
	/// 塔防PVP赛季表
	/// </summary>
	public class DYTowerPvp_group : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYTowerPvp_groupItem[] _Items;
		
		public DYTowerPvp_groupItem[] items { get { return _Items; } }
		
		/// <summary>
		/// For ids [1, 2, 3] and id 3: index 1 holds 2, left becomes 2, index 2 holds 3 and is
		/// returned.
		/// </summary>
		public DYTowerPvp_groupItem Get(int id)
		{
			int left = 0;
			int right = items.Length;

			while (left < right)
			{
				int index = (left + right) >> 1;
				DYTowerPvp_groupItem item = _Items[index];

				if (item.id == id) { return item; }

				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
