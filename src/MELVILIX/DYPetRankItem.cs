/*
 * Holds one serialized pet rank row keyed by tag: a note, a level limit, integer cost and
 * costAddUp values, and two double attribute arrays, all exposed read-only.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYPetRankItem
	{
		[SerializeField]
		[HideInInspector]
		private int _Tag;
		[SerializeField]
		[HideInInspector]
		private string _Note;
		[SerializeField]
		[HideInInspector]
		private int _LvLimit;
		[SerializeField]
		[HideInInspector]
		private int _Cost;
		[SerializeField]
		[HideInInspector]
		private int _CostAddUp;
		[SerializeField]
		[HideInInspector]
		private double[] _RankAtt1;
		[SerializeField]
		[HideInInspector]
		private double[] _RankAtt2;

		public int tag { get { return _Tag; } }
		public string note { get { return _Note; } }
		public int LvLimit { get { return _LvLimit; } }
		public int cost { get { return _Cost; } }
		public int costAddUp { get { return _CostAddUp; } }
		public double[] rankAtt1 { get { return _RankAtt1; } }
		public double[] rankAtt2 { get { return _RankAtt2; } }

		/// <summary>
		/// A null note formats as empty text, and the array fields go to string.Format directly, so
		/// ToString never dereferences them.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[DYPetRankItem]{{tag:{0}, note:{1}, LvLimit:{2}, cost:{3}, costAddUp:{4}, rankAtt1:{5}, rankAtt2:{6}}}",
				tag, note, LvLimit, cost, costAddUp, rankAtt1, rankAtt2);
		}

		public static implicit operator bool(DYPetRankItem item)
		{
			return item != null;
		}
	}
}
