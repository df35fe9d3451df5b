/*
 * Read-only record for one challenge group, filled by Unity serialization from the asset, with a
 * log string and a bool conversion that tests for null.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYChallenge_GroupItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private int _Name;

		[SerializeField, HideInInspector]
		private int _Pass;

		/// <summary>
		/// challengeGroup is printed element by element through array2string, and its getter
		/// returns it without copying.
		/// </summary>
		[SerializeField, HideInInspector]
		private int[] _ChallengeGroup;

		public int id { get { return _Id; } }

		public int name { get { return _Name; } }

		public int pass { get { return _Pass; } }

		public int[] challengeGroup { get { return _ChallengeGroup; } }

		public override string ToString()
		{
			return string.Format("[DYChallenge_GroupItem]{{id:{0}, name:{1}, pass:{2}, challengeGroup:{3}}}", id, name, pass, array2string(challengeGroup));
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

		/// <summary>
		/// Compares by reference only, since the class defines no equality operator.
		/// </summary>
		public static implicit operator bool(DYChallenge_GroupItem item)
		{
			return (item != null);
		}
	}
}
