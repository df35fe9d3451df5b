/*
 * Holds one serialized quest row: id, title and desc ints, a float condition array, an int rewards
 * array, an active int, a float openCondition array and a jump page id. The properties return the
 * stored fields, and the bool conversion is a reference null check.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYQuestsItem
	{
		[SerializeField]
		[HideInInspector]
		private int _Id;
		[SerializeField]
		[HideInInspector]
		private int _Title;
		[SerializeField]
		[HideInInspector]
		private float[] _Condition;
		[SerializeField]
		[HideInInspector]
		private int[] _Rewards;
		[SerializeField]
		[HideInInspector]
		private int _Active;
		[SerializeField]
		[HideInInspector]
		private int _Desc;
		[SerializeField]
		[HideInInspector]
		private float[] _OpenCondition;
		[SerializeField]
		[HideInInspector]
		private int _JumpPageID;

		public int id { get { return _Id; } }
		public int title { get { return _Title; } }
		public float[] condition { get { return _Condition; } }
		public int[] rewards { get { return _Rewards; } }
		public int active { get { return _Active; } }
		public int desc { get { return _Desc; } }
		public float[] openCondition { get { return _OpenCondition; } }
		public int jumpPageID { get { return _JumpPageID; } }

		public override string ToString()
		{
			// All three arrays go through array2string, so condition, rewards and openCondition
			// must be non-null for ToString to succeed.
			return string.Format("[DYQuestsItem]{{id:{0}, title:{1}, condition:{2}, rewards:{3}, active:{4}, desc:{5}, openCondition:{6}, jumpPageID:{7}}}",
				id, title, array2string(condition), array2string(rewards), active, desc, array2string(openCondition), jumpPageID);
		}

		private string array2string(Array array)
		{
			int length = array.Length;
			string[] parts = new string[length];
			for (int i = 0; i < length; i++)
			{
				parts[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", parts) + "]";
		}

		public static implicit operator bool(DYQuestsItem item)
		{
			return item != null;
		}
	}
}
