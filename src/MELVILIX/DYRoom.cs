/*
 * Unity asset holding room rows that Get searches by ID.
 */
namespace MELVILIX
{

	/// <summary>
	/// 关卡
	/// </summary>
	public class DYRoom : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYRoomItem[] _Items;
		
		public DYRoomItem[] items { get { return _Items; } }
		
		/// <summary>
		/// For IDs [3, 7, 9] and iD 8: 7 moves left to 2, then 9 moves right to 2, so null is
		/// returned.
		/// </summary>
		public DYRoomItem Get(int iD)
		{
			int left = 0;
			int right = items.Length;

			while (left < right)
			{
				int index = (left + right) >> 1;
				DYRoomItem item = _Items[index];

				if (item.ID == iD) { return item; }

				if (iD < item.ID) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
