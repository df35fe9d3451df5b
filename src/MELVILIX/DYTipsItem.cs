/*
 * One serialized tip row: an int tag key and eleven string columns (zh, txtcontent, zh_tw, ja, ko,
 * vi, th, de, fr, es, pt), each behind a read-only getter, with a ToString that prints all twelve
 * values and an implicit null test.
 */
namespace MELVILIX
{

	[System.Serializable]
	public class DYTipsItem
	{
		/// <summary>
		/// Key that DYTips.Get compares, so rows must be stored in ascending tag order.
		/// </summary>
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private int _Tag;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Zh;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Txtcontent;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Zh_tw;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Ja;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Ko;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Vi;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Th;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _De;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Fr;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Es;
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private string _Pt;
		
		public int tag { get { return _Tag; } }
		public string zh { get { return _Zh; } }
		public string txtcontent { get { return _Txtcontent; } }
		public string zh_tw { get { return _Zh_tw; } }
		public string ja { get { return _Ja; } }
		public string ko { get { return _Ko; } }
		public string vi { get { return _Vi; } }
		public string th { get { return _Th; } }
		public string de { get { return _De; } }
		public string fr { get { return _Fr; } }
		public string es { get { return _Es; } }
		public string pt { get { return _Pt; } }
		
		public override string ToString()
		{
			// There are no arrays here, so no array2string helper; null strings format as empty,
			// so ToString does not throw on missing text.
			return string.Format("[DYTipsItem]{{tag:{0}, zh:{1}, txtcontent:{2}, zh_tw:{3}, ja:{4}, ko:{5}, vi:{6}, th:{7}, de:{8}, fr:{9}, es:{10}, pt:{11}}}",tag, zh, txtcontent, zh_tw, ja, ko, vi, th, de, fr, es, pt);
		}
		
		public static implicit operator bool(DYTipsItem item)
		{
			// Tests the reference only; a row whose strings are all null still converts to true.
			return item != null;
		}
	}
	
}
