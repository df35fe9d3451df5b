/*
 * Read-only view of one quest row whose fields are filled by Unity serialization, with a ToString
 * for logging and a bool conversion for null checks.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYCampsiteQuestsCfgItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		/// <summary>
		/// Holds floats, which array2string formats with the current culture, so the decimal
		/// separator can vary.
		/// </summary>
		[SerializeField, HideInInspector]
		private float[] _Condition;

		[SerializeField, HideInInspector]
		private int _Desc;

		[SerializeField, HideInInspector]
		private int _JumpPageID;

		public int id { get { return _Id; } }

		public float[] condition { get { return _Condition; } }

		public int desc { get { return _Desc; } }

		public int jumpPageID { get { return _JumpPageID; } }

		public override string ToString()
		{
			// condition is the only array field and is formatted element by element.
			return string.Format("[DYCampsiteQuestsCfgItem]{{id:{0}, condition:{1}, desc:{2}, jumpPageID:{3}}}", id, array2string(condition), desc, jumpPageID);
		}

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

		public static implicit operator bool(DYCampsiteQuestsCfgItem item)
		{
			return (item != null);
		}
	}
}
