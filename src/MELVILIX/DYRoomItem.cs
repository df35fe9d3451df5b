/*
 * One serialized room row: an ID key, RoomName and MapData strings, float Width and Length, an int
 * PlayType and a WaveID array, all read through getters, with a ToString for logging and a null
 * check usable as bool.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYRoomItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _ID;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _RoomName;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _MapData;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private float _Width;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private float _Length;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _PlayType;
		/// <summary>
		/// ToString passes this array to array2string, which throws if it is null.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _WaveID;
		
		public int ID { get { return _ID; } }
		public string RoomName { get { return _RoomName; } }
		public string MapData { get { return _MapData; } }
		public float Width { get { return _Width; } }
		public float Length { get { return _Length; } }
		public int PlayType { get { return _PlayType; } }
		public int[] WaveID { get { return _WaveID; } }
		
		public override string ToString()
		{
			return string.Format("[DYRoomItem]{{ID:{0}, RoomName:{1}, MapData:{2}, Width:{3}, Length:{4}, PlayType:{5}, WaveID:{6}}}",ID, RoomName, MapData, Width, Length, PlayType, array2string(WaveID));
		}
		
		private string array2string(System.Array array)
		{
			// Example: WaveID {4, 5} yields [4, 5]; each element goes through string.Format, so
			// float values follow the current culture.
			int num = array.Length;
			string[] strs = new string[num];
			for (int i = 0; i < num; i++)
			{
				strs[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", strs) + "]";
		}
		
		/// <summary>
		/// True for any non-null row, false for null.
		/// </summary>
		public static implicit operator bool(DYRoomItem item)
		{
			return item != null;
		}
	}
	
}
