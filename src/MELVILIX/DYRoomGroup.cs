/*
 * Unity asset holding room-group rows and a Get that binary-searches them by ID.
 */
namespace MELVILIX
{

	/// <summary>
	/// 关卡组
	/// </summary>
	public class DYRoomGroup : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYRoomGroupItem[] _Items;
		
		public DYRoomGroupItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Searches the half-open range [left, right); items must ascend by ID, and among duplicate
		/// IDs the first one probed is returned.
		/// </summary>
		public DYRoomGroupItem Get(int iD)
		{
			int left = 0;
			int right = items.Length;

			while (left < right)
			{
				int index = (left + right) >> 1;
				DYRoomGroupItem item = _Items[index];

				if (item.ID == iD) { return item; }

				if (iD < item.ID) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
