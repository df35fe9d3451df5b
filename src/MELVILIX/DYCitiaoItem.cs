/*
 * Holds one citiao row from the serialized asset: ints for the id and keys, strings for the note
 * and icon, and one int array plus four double arrays, all read through getters. ToString is for
 * logging, and the implicit bool turns a null lookup result into false.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYCitiaoItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private string _Note;

		[SerializeField, HideInInspector]
		private int _CitiaoTips;

		[SerializeField, HideInInspector]
		private int _CitiaoDesc;

		[SerializeField, HideInInspector]
		private string _CitiaoIcon;

		[SerializeField, HideInInspector]
		private int _HandleType;

		[SerializeField, HideInInspector]
		private int _Logo;

		[SerializeField, HideInInspector]
		private int[] _CitiaoBuff;

		/// <summary>
		/// The getters return the four double arrays as stored; nothing in this class copies or
		/// checks them.
		/// </summary>
		[SerializeField, HideInInspector]
		private double[] _TriggerParam;

		[SerializeField, HideInInspector]
		private double[] _CitiaoParam;

		[SerializeField, HideInInspector]
		private double[] _CitiaoParam2;

		[SerializeField, HideInInspector]
		private double[] _SpecialtriggerParam;

		public int id { get { return _Id; } }

		public string note { get { return _Note; } }

		public int citiaoTips { get { return _CitiaoTips; } }

		public int citiaoDesc { get { return _CitiaoDesc; } }

		public string citiaoIcon { get { return _CitiaoIcon; } }

		public int handleType { get { return _HandleType; } }

		public int logo { get { return _Logo; } }

		public int[] citiaoBuff { get { return _CitiaoBuff; } }

		public double[] triggerParam { get { return _TriggerParam; } }

		public double[] citiaoParam { get { return _CitiaoParam; } }

		public double[] citiaoParam2 { get { return _CitiaoParam2; } }

		public double[] specialtriggerParam { get { return _SpecialtriggerParam; } }

		public override string ToString()
		{
			// Only citiaoBuff goes through array2string. The four double arrays are handed to
			// Format as objects, which writes each one as its type name.
			return string.Format("[DYCitiaoItem]{{id:{0}, note:{1}, citiaoTips:{2}, citiaoDesc:{3}, citiaoIcon:{4}, handleType:{5}, logo:{6}, citiaoBuff:{7}, triggerParam:{8}, citiaoParam:{9}, citiaoParam2:{10}, specialtriggerParam:{11}}}", id, note, citiaoTips, citiaoDesc, citiaoIcon, handleType, logo, array2string(citiaoBuff), triggerParam, citiaoParam, citiaoParam2, specialtriggerParam);
		}

		/// <summary>
		/// Formats each element with the current culture and joins the results. For example, {5, 6}
		/// becomes "[5, 6]".
		/// </summary>
		private string array2string(Array array)
		{
			int length = array.Length;
			string[] ss = new string[length];
			for (int i = 0; i < length; i++)
			{
				ss[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + String.Join(", ", ss) + "]";
		}

		/// <summary>
		/// Because Get returns null on a miss, if (row) works directly on its result.
		/// </summary>
		public static implicit operator bool(DYCitiaoItem item)
		{
			return (item != null);
		}
	}
}
