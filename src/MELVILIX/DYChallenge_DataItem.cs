/*
 * Holds one challenge data row from the asset through private serialized fields and read-only
 * getters. ToString renders the row for logs with each of its three int arrays expanded, and the
 * implicit bool makes a null row test false.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYChallenge_DataItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private int _Pass;

		[SerializeField, HideInInspector]
		private string _Image;

		/// <summary>
		/// The getters for all three int arrays return the stored instances, so writing to those
		/// arrays changes the row itself.
		/// </summary>
		[SerializeField, HideInInspector]
		private int[] _FirstWinReward;

		[SerializeField, HideInInspector]
		private int _VisibleRange;

		[SerializeField, HideInInspector]
		private int _EnhanceCiTiao;

		[SerializeField, HideInInspector]
		private int[] _ChallengeContent1;

		[SerializeField, HideInInspector]
		private int[] _ChallengeContent2;

		public int id { get { return _Id; } }

		public int pass { get { return _Pass; } }

		public string image { get { return _Image; } }

		public int[] firstWinReward { get { return _FirstWinReward; } }

		public int visibleRange { get { return _VisibleRange; } }

		public int enhanceCiTiao { get { return _EnhanceCiTiao; } }

		public int[] challengeContent1 { get { return _ChallengeContent1; } }

		public int[] challengeContent2 { get { return _ChallengeContent2; } }

		public override string ToString()
		{
			return string.Format("[DYChallenge_DataItem]{{id:{0}, pass:{1}, image:{2}, firstWinReward:{3}, visibleRange:{4}, enhanceCiTiao:{5}, challengeContent1:{6}, challengeContent2:{7}}}", id, pass, image, array2string(firstWinReward), visibleRange, enhanceCiTiao, array2string(challengeContent1), array2string(challengeContent2));
		}

		/// <summary>
		/// Builds a string array of the same length, formats each boxed element with "{0}", then
		/// joins them with ", ". For example, {10, 20, 30} gives "[10, 20, 30]".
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

		public static implicit operator bool(DYChallenge_DataItem item)
		{
			return (item != null);
		}
	}
}
