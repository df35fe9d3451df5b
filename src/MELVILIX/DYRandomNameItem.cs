/*
 * One serialized row of the random-name table: an int id plus one string per column (en, zh,
 * zh_tw, ja, ko, de, fr, ru), each read through a getter, with a ToString that prints all of them
 * and an implicit bool that tests for null.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYRandomNameItem
	{
		/// <summary>
		/// Key that DYRandomName.Get searches on, so rows must be stored in ascending order of this
		/// value.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Id;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _En;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Zh;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Zh_tw;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Ja;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Ko;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _De;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Fr;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Ru;
		
		public int id { get { return _Id; } }
		public string en { get { return _En; } }
		public string zh { get { return _Zh; } }
		public string zh_tw { get { return _Zh_tw; } }
		public string ja { get { return _Ja; } }
		public string ko { get { return _Ko; } }
		public string de { get { return _De; } }
		public string fr { get { return _Fr; } }
		public string ru { get { return _Ru; } }
		
		public override string ToString()
		{
			return string.Format("[DYRandomNameItem]{{id:{0}, en:{1}, zh:{2}, zh_tw:{3}, ja:{4}, ko:{5}, de:{6}, fr:{7}, ru:{8}}}",id, en, zh, zh_tw, ja, ko, de, fr, ru);
		}
		
		/// <summary>
		/// Lets callers write if (item) after a lookup; false only for a null reference.
		/// </summary>
		public static implicit operator bool(DYRandomNameItem item)
		{
			return item != null;
		}
	}
	
}
