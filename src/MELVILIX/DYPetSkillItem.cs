/*
 * Holds one serialized pet skill row: target and bullet settings, fire timing and offsets, a
 * condition array, a behavior string, a cooldown, a duration, parameters and buff ids. Unity
 * stores the hidden private fields, and the properties return them unchanged. ToString formats
 * every array field through array2string. The bool conversion lets callers write if (skill)
 * instead of comparing with null.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYPetSkillItem
	{
		[SerializeField]
		[HideInInspector]
		private int _Id;
		[SerializeField]
		[HideInInspector]
		private string _Note;
		[SerializeField]
		[HideInInspector]
		private int _Target;
		[SerializeField]
		[HideInInspector]
		private int _BulletId;
		[SerializeField]
		[HideInInspector]
		private float _FireDT;
		[SerializeField]
		[HideInInspector]
		private int _BulletNum;
		[SerializeField]
		[HideInInspector]
		private float _PosOffset;
		[SerializeField]
		[HideInInspector]
		private int _BulletCurve;
		[SerializeField]
		[HideInInspector]
		private float _AngleOffset;
		[SerializeField]
		[HideInInspector]
		private int _FireEffect;
		/// <summary>
		/// No length is enforced for _Condition or _Param, so any reader that indexes them has to
		/// check Length.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private float[] _Condition;
		[SerializeField]
		[HideInInspector]
		private string _SkillBehavior;
		[SerializeField]
		[HideInInspector]
		private float _SkillCD;
		[SerializeField]
		[HideInInspector]
		private float _Duration;
		[SerializeField]
		[HideInInspector]
		private float[] _Param;
		[SerializeField]
		[HideInInspector]
		private int[] _BuffID;

		public int id { get { return _Id; } }
		public string note { get { return _Note; } }
		public int target { get { return _Target; } }
		public int bulletId { get { return _BulletId; } }
		public float fireDT { get { return _FireDT; } }
		public int bulletNum { get { return _BulletNum; } }
		public float posOffset { get { return _PosOffset; } }
		public int bulletCurve { get { return _BulletCurve; } }
		public float angleOffset { get { return _AngleOffset; } }
		public int fireEffect { get { return _FireEffect; } }
		public float[] condition { get { return _Condition; } }
		public string skillBehavior { get { return _SkillBehavior; } }
		public float skillCD { get { return _SkillCD; } }
		public float duration { get { return _Duration; } }
		public float[] param { get { return _Param; } }
		public int[] buffID { get { return _BuffID; } }

		public override string ToString()
		{
			// condition, param and buffID all go through array2string, so each must be non-null;
			// an empty one prints [].
			return string.Format("[DYPetSkillItem]{{id:{0}, note:{1}, target:{2}, bulletId:{3}, fireDT:{4}, bulletNum:{5}, posOffset:{6}, bulletCurve:{7}, angleOffset:{8}, fireEffect:{9}, condition:{10}, skillBehavior:{11}, skillCD:{12}, duration:{13}, param:{14}, buffID:{15}}}",
				id, note, target, bulletId, fireDT, bulletNum, posOffset, bulletCurve, angleOffset, fireEffect,
				array2string(condition), skillBehavior, skillCD, duration, array2string(param), array2string(buffID));
		}

		private string array2string(Array array)
		{
			int length = array.Length;
			string[] parts = new string[length];
			for (int i = 0; i < length; i++)
			{
				// GetValue boxes each float or int. "{0}" formats with the current culture, so
				// 0.5f can print as 0,5 on some locales.
				parts[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", parts) + "]";
		}

		/// <summary>
		/// item != null compares references, because no equality operator is declared.
		/// </summary>
		public static implicit operator bool(DYPetSkillItem item)
		{
			return item != null;
		}
	}
}
