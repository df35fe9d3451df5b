/*
 * Holds one serialized pet level row keyed by tag: a gold cost, an item cost array and four
 * per-level double arrays, read through getter-only properties. The implicit bool conversion is a
 * reference null check.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYPetLevelItem
	{
		[SerializeField]
		[HideInInspector]
		private int _Tag;
		[SerializeField]
		[HideInInspector]
		private double _GoldCost;
		[SerializeField]
		[HideInInspector]
		private double[] _ItemCost;
		[SerializeField]
		[HideInInspector]
		private double[] _PetLevel1;
		[SerializeField]
		[HideInInspector]
		private double[] _PetLevel2;
		[SerializeField]
		[HideInInspector]
		private double[] _PetLevel3;
		[SerializeField]
		[HideInInspector]
		private double[] _PetLevel4;

		public int tag { get { return _Tag; } }
		public double goldCost { get { return _GoldCost; } }
		public double[] itemCost { get { return _ItemCost; } }
		public double[] petLevel1 { get { return _PetLevel1; } }
		public double[] petLevel2 { get { return _PetLevel2; } }
		public double[] petLevel3 { get { return _PetLevel3; } }
		public double[] petLevel4 { get { return _PetLevel4; } }

		/// <summary>
		/// The arrays are passed straight to string.Format, because this class has no array2string
		/// helper, so a null array does not throw here.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[DYPetLevelItem]{{tag:{0}, goldCost:{1}, itemCost:{2}, petLevel1:{3}, petLevel2:{4}, petLevel3:{5}, petLevel4:{6}}}",
				tag, goldCost, itemCost, petLevel1, petLevel2, petLevel3, petLevel4);
		}

		public static implicit operator bool(DYPetLevelItem item)
		{
			return item != null;
		}
	}
}
