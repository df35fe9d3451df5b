/*
 * One serialized room-group row: an ID key and three arrays behind read-only getters, plus a
 * ToString that flattens each array and a null test usable as bool.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYRoomGroupItem
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _ID;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _Group;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private float[] _HpParam;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int[] _NumTimesFactor;
		
		public int ID { get { return _ID; } }
		/// <summary>
		/// The getters hand back the stored arrays themselves, so a caller that writes into one
		/// changes this row's data.
		/// </summary>
		public int[] Group { get { return _Group; } }
		public float[] HpParam { get { return _HpParam; } }
		public int[] NumTimesFactor { get { return _NumTimesFactor; } }
		
		public override string ToString()
		{
			return string.Format("[DYRoomGroupItem]{{ID:{0}, Group:{1}, HpParam:{2}, NumTimesFactor:{3}}}",ID, array2string(Group), array2string(HpParam), array2string(NumTimesFactor));
		}
		
		/// <summary>
		/// Takes System.Array so int[] and float[] share one formatter; an empty array prints as
		/// [].
		/// </summary>
		private string array2string(System.Array array)
		{
			int num = array.Length;
			string[] strs = new string[num];
			for (int i = 0; i < num; i++)
			{
				strs[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", strs) + "]";
		}
		
		public static implicit operator bool(DYRoomGroupItem item)
		{
			return item != null;
		}
	}
	
}
