/*
 * Holds one serialized pet configuration row: text ids, sort and item links, attribute strings,
 * per-quality skill number arrays, skill descriptions and icons, follow and steering settings,
 * path strings, and a display scale and position. Unity fills the hidden private fields, and
 * getter-only properties expose them. ToString gives a one-line dump and passes some arrays
 * through array2string. The implicit bool conversion serves as a null check.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYPetCfgItem
	{
		[SerializeField]
		[HideInInspector]
		private int _Id;
		[SerializeField]
		[HideInInspector]
		private string _Note;
		[SerializeField]
		[HideInInspector]
		private int _Name;
		[SerializeField]
		[HideInInspector]
		private int _Desc;
		[SerializeField]
		[HideInInspector]
		private int _Type;
		[SerializeField]
		[HideInInspector]
		private int _IsShow;
		[SerializeField]
		[HideInInspector]
		private int _Sort;
		[SerializeField]
		[HideInInspector]
		private int _SameItem;
		[SerializeField]
		[HideInInspector]
		private int _ShredItem;
		[SerializeField]
		[HideInInspector]
		private float _PetAtt;
		[SerializeField]
		[HideInInspector]
		private string _LevelAtt;
		[SerializeField]
		[HideInInspector]
		private string _RankAtt;
		/// <summary>
		/// Four separate double arrays, one for each suffix from 3 to 6. Each has its own field and
		/// property, and nothing here ties their lengths together.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private double[] _Skillqua3;
		[SerializeField]
		[HideInInspector]
		private double[] _Skillqua4;
		[SerializeField]
		[HideInInspector]
		private double[] _Skillqua5;
		[SerializeField]
		[HideInInspector]
		private double[] _Skillqua6;
		[SerializeField]
		[HideInInspector]
		private int[] _SkillDec;
		/// <summary>
		/// skillIcon is a string array, so array2string prints its elements through "{0}", and any
		/// null entry shows as empty.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private string[] _SkillIcon;
		[SerializeField]
		[HideInInspector]
		private int _FollowMode;
		[SerializeField]
		[HideInInspector]
		private float _FollowRadius;
		[SerializeField]
		[HideInInspector]
		private int _SteerMode;
		[SerializeField]
		[HideInInspector]
		private float _Speed;
		[SerializeField]
		[HideInInspector]
		private string _Path;
		[SerializeField]
		[HideInInspector]
		private string _Uipath;
		[SerializeField]
		[HideInInspector]
		private string _UiPathRT;
		[SerializeField]
		[HideInInspector]
		private float _Getnewscale;
		/// <summary>
		/// No length is enforced for _Getnewposition, so a reader that indexes it must check Length
		/// itself.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private float[] _Getnewposition;

		public int id { get { return _Id; } }
		public string note { get { return _Note; } }
		public int name { get { return _Name; } }
		public int desc { get { return _Desc; } }
		public int type { get { return _Type; } }
		public int isShow { get { return _IsShow; } }
		public int sort { get { return _Sort; } }
		public int sameItem { get { return _SameItem; } }
		public int shredItem { get { return _ShredItem; } }
		public float petAtt { get { return _PetAtt; } }
		public string levelAtt { get { return _LevelAtt; } }
		public string rankAtt { get { return _RankAtt; } }
		public double[] skillqua3 { get { return _Skillqua3; } }
		public double[] skillqua4 { get { return _Skillqua4; } }
		public double[] skillqua5 { get { return _Skillqua5; } }
		public double[] skillqua6 { get { return _Skillqua6; } }
		public int[] skillDec { get { return _SkillDec; } }
		public string[] skillIcon { get { return _SkillIcon; } }
		public int followMode { get { return _FollowMode; } }
		public float followRadius { get { return _FollowRadius; } }
		public int steerMode { get { return _SteerMode; } }
		public float speed { get { return _Speed; } }
		public string path { get { return _Path; } }
		public string uipath { get { return _Uipath; } }
		public string uiPathRT { get { return _UiPathRT; } }
		public float getnewscale { get { return _Getnewscale; } }
		/// <summary>
		/// Array getters return the stored array, so callers share it and can alter it.
		/// </summary>
		public float[] getnewposition { get { return _Getnewposition; } }

		public override string ToString()
		{
			// Only skillDec, skillIcon and getnewposition go through array2string, so those three
			// must be non-null for ToString to succeed.
			return string.Format("[DYPetCfgItem]{{id:{0}, note:{1}, name:{2}, desc:{3}, type:{4}, isShow:{5}, sort:{6}, sameItem:{7}, shredItem:{8}, petAtt:{9}, levelAtt:{10}, rankAtt:{11}, skillqua3:{12}, skillqua4:{13}, skillqua5:{14}, skillqua6:{15}, skillDec:{16}, skillIcon:{17}, followMode:{18}, followRadius:{19}, steerMode:{20}, speed:{21}, path:{22}, uipath:{23}, uiPathRT:{24}, getnewscale:{25}, getnewposition:{26}}}",
				id, note, name, desc, type, isShow, sort, sameItem, shredItem, petAtt, levelAtt, rankAtt,
				skillqua3, skillqua4, skillqua5, skillqua6, array2string(skillDec), array2string(skillIcon),
				followMode, followRadius, steerMode, speed, path, uipath, uiPathRT, getnewscale, array2string(getnewposition));
		}

		/// <summary>
		/// Uses Array.GetValue, so one helper formats int, float and string arrays. Formatting uses
		/// the current culture, so {1.5f, 2f} may print as [1.5, 2] or [1,5, 2].
		/// </summary>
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

		/// <summary>
		/// Checks the reference only; a row whose fields are all zero still converts to true.
		/// </summary>
		public static implicit operator bool(DYPetCfgItem item)
		{
			return item != null;
		}
	}
}
