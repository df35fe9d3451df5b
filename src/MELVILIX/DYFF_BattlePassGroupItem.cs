/*
 * Serialized battle pass group row: an id, three int arrays and six display strings, each
 * read-only. ToString writes the ten fields on one line and routes PayId, multiple and gain
 * through array2string. The bool conversion tests the reference for null.
 */
using System;
using System.Linq;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYFF_BattlePassGroupItem
	{
		[SerializeField] [HideInInspector]
		private int _Id;
		[SerializeField] [HideInInspector]
		private int[] _PayId;
		[SerializeField] [HideInInspector]
		private string _Image_top;
		/// <summary>
		/// multiple and gain are independent arrays, and nothing here ties their lengths to PayId.
		/// </summary>
		[SerializeField] [HideInInspector]
		private int[] _Multiple;
		[SerializeField] [HideInInspector]
		private string _Gearbg;
		[SerializeField] [HideInInspector]
		private string _Tapicon;
		[SerializeField] [HideInInspector]
		private string _Paybg;
		[SerializeField] [HideInInspector]
		private int[] _Gain;
		/// <summary>
		/// _Bgcolor is a plain string, and this class does no parsing of it into a colour.
		/// </summary>
		[SerializeField] [HideInInspector]
		private string _Bgcolor;
		[SerializeField] [HideInInspector]
		private string _Effect;

		/// <summary type="int">编号</summary>
		public int id { get { return _Id; } }
		/// <summary type="int[]">付费项目</summary>
		public int[] PayId { get { return _PayId; } }
		/// <summary type="string">顶部图片</summary>
		public string image_top { get { return _Image_top; } }
		/// <summary type="int[]">倍率区间</summary>
		public int[] multiple { get { return _Multiple; } }
		/// <summary type="string">档位图片</summary>
		public string gearbg { get { return _Gearbg; } }
		/// <summary type="string">标签图</summary>
		public string tapicon { get { return _Tapicon; } }
		/// <summary type="string">支付界面</summary>
		public string paybg { get { return _Paybg; } }
		/// <summary type="int[]">获得币数量</summary>
		public int[] gain { get { return _Gain; } }
		/// <summary type="string">背景</summary>
		public string bgcolor { get { return _Bgcolor; } }
		/// <summary type="string">特效</summary>
		public string effect { get { return _Effect; } }

		public override string ToString()
		{
			// Ten placeholders, {0} to {9}, match ten arguments. Keep them aligned when adding a
			// field, since an index past the last argument throws FormatException.
			return string.Format(
				"[DYFF_BattlePassGroupItem]{{" +
				"id:{0}, " +
				"PayId:{1}, " +
				"image_top:{2}, " +
				"multiple:{3}, " +
				"gearbg:{4}, " +
				"tapicon:{5}, " +
				"paybg:{6}, " +
				"gain:{7}, " +
				"bgcolor:{8}, " +
				"effect:{9}" +
				"}}",
				id,
				array2string(PayId),
				image_top,
				array2string(multiple),
				gearbg,
				tapicon,
				paybg,
				array2string(gain),
				bgcolor,
				effect
			);
		}
		
		/// <summary>
		/// PayId, multiple and gain must be non-null; gain {60, 120}, for example, shows as "[60,
		/// 120]".
		/// </summary>
		private string array2string(System.Array array)
		{
			int size = array.Length;
			string[] arrayStr = new string[size];
			for(int i = 0; i < size; ++i)
			{
				arrayStr[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", arrayStr) + "]";
		}
		
		/// <summary>
		/// Compares only the reference.
		/// </summary>
		public static implicit operator bool(DYFF_BattlePassGroupItem item)
		{
			return item != null;
		}
	}
}
