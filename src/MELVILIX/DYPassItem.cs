/*
 * Holds one row of serialized pass configuration: scene, collider, camera and UI asset strings,
 * wave, reward and drop id arrays, and numeric scaling values. Unity serializes the private fields
 * and hides them in the Inspector. The read-only properties return those fields unchanged.
 * ToString builds a one-line dump and turns each array field into a bracketed list through
 * array2string. The implicit bool conversion lets callers write if (item) as a null check.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	/// <summary>
	/// Serializable lets Unity store instances of this plain class inside another serialized
	/// object's array; without it Unity would not save the row data.
	/// </summary>
	[Serializable]
	public class DYPassItem
	{
		/// <summary>
		/// Each field pairs SerializeField, which makes Unity store a private field, with
		/// HideInInspector, which keeps it out of the Inspector, so these values cannot be edited
		/// there.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private int _Id;
		[SerializeField]
		[HideInInspector]
		private string _Scene;
		[SerializeField]
		[HideInInspector]
		private string _Collider;
		[SerializeField]
		[HideInInspector]
		private string _Camera;
		[SerializeField]
		[HideInInspector]
		private int _Angle;
		[SerializeField]
		[HideInInspector]
		private string _Bgmusic;
		[SerializeField]
		[HideInInspector]
		private string _MainUIbg;
		[SerializeField]
		[HideInInspector]
		private string _MainUIeffect;
		/// <summary>
		/// _MainUIEffect is a separate serialized field from _MainUIeffect above; the names differ
		/// only by letter case, and each has its own property.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private string _MainUIEffect;
		[SerializeField]
		[HideInInspector]
		private string _RewardsPage;
		[SerializeField]
		[HideInInspector]
		private string _ChapterIcon;
		[SerializeField]
		[HideInInspector]
		private int _MainUIname;
		[SerializeField]
		[HideInInspector]
		private int[] _WaveID;
		[SerializeField]
		[HideInInspector]
		private int _TimeLmt;
		[SerializeField]
		[HideInInspector]
		private int[] _TimeRewards;
		[SerializeField]
		[HideInInspector]
		private int[] _CiTiaoRange;
		[SerializeField]
		[HideInInspector]
		private int[] _CiTiaoShow;
		[SerializeField]
		[HideInInspector]
		private int[] _MonsterDrop;
		[SerializeField]
		[HideInInspector]
		private int[] _BossDrop;
		[SerializeField]
		[HideInInspector]
		private int[] _PassDrop;
		[SerializeField]
		[HideInInspector]
		private int[] _OfflineDrop;
		[SerializeField]
		[HideInInspector]
		private double _HpParam;
		[SerializeField]
		[HideInInspector]
		private float _SpeedParam;
		[SerializeField]
		[HideInInspector]
		private double _TotalGold;
		[SerializeField]
		[HideInInspector]
		private int _NextID;
		[SerializeField]
		[HideInInspector]
		private int _PassType;
		[SerializeField]
		[HideInInspector]
		private int _BuffNum;
		[SerializeField]
		[HideInInspector]
		private int[] _LoseTimes;
		[SerializeField]
		[HideInInspector]
		private int _IsHard;
		[SerializeField]
		[HideInInspector]
		private int[] _PowerUp;
		[SerializeField]
		[HideInInspector]
		private int _StandardAtt;
		[SerializeField]
		[HideInInspector]
		private int[] _LoadingTips;
		[SerializeField]
		[HideInInspector]
		private int[] _RoomGroup;

		/// <summary>
		/// The properties are getter-only, but the array properties return the stored array itself,
		/// so writing to an element changes the shared row for every reader.
		/// </summary>
		public int id { get { return _Id; } }
		public string scene { get { return _Scene; } }
		public string collider { get { return _Collider; } }
		public string camera { get { return _Camera; } }
		public int angle { get { return _Angle; } }
		public string bgmusic { get { return _Bgmusic; } }
		public string mainUIbg { get { return _MainUIbg; } }
		public string mainUIeffect { get { return _MainUIeffect; } }
		public string mainUIEffect { get { return _MainUIEffect; } }
		public string rewardsPage { get { return _RewardsPage; } }
		public string chapterIcon { get { return _ChapterIcon; } }
		public int mainUIname { get { return _MainUIname; } }
		public int[] waveID { get { return _WaveID; } }
		public int timeLmt { get { return _TimeLmt; } }
		public int[] timeRewards { get { return _TimeRewards; } }
		public int[] ciTiaoRange { get { return _CiTiaoRange; } }
		public int[] ciTiaoShow { get { return _CiTiaoShow; } }
		public int[] monsterDrop { get { return _MonsterDrop; } }
		public int[] bossDrop { get { return _BossDrop; } }
		public int[] passDrop { get { return _PassDrop; } }
		public int[] offlineDrop { get { return _OfflineDrop; } }
		public double hpParam { get { return _HpParam; } }
		public float speedParam { get { return _SpeedParam; } }
		public double totalGold { get { return _TotalGold; } }
		public int nextID { get { return _NextID; } }
		public int passType { get { return _PassType; } }
		public int buffNum { get { return _BuffNum; } }
		public int[] loseTimes { get { return _LoseTimes; } }
		public int IsHard { get { return _IsHard; } }
		public int[] PowerUp { get { return _PowerUp; } }
		public int StandardAtt { get { return _StandardAtt; } }
		public int[] loadingTips { get { return _LoadingTips; } }
		public int[] RoomGroup { get { return _RoomGroup; } }

		/// <summary>
		/// Doubled braces are literal { and } in string.Format. Every array field goes through
		/// array2string, so each must be non-null for ToString to succeed; an empty array prints
		/// [].
		/// </summary>
		public override string ToString()
		{
			return string.Format("[DYPassItem]{{id:{0}, scene:{1}, collider:{2}, camera:{3}, angle:{4}, bgmusic:{5}, mainUIbg:{6}, mainUIeffect:{7}, mainUIEffect:{8}, rewardsPage:{9}, chapterIcon:{10}, mainUIname:{11}, waveID:{12}, timeLmt:{13}, timeRewards:{14}, ciTiaoRange:{15}, ciTiaoShow:{16}, monsterDrop:{17}, bossDrop:{18}, passDrop:{19}, offlineDrop:{20}, hpParam:{21}, speedParam:{22}, totalGold:{23}, nextID:{24}, passType:{25}, buffNum:{26}, loseTimes:{27}, IsHard:{28}, PowerUp:{29}, StandardAtt:{30}, loadingTips:{31}, RoomGroup:{32}}}",
				id, scene, collider, camera, angle, bgmusic, mainUIbg, mainUIeffect, mainUIEffect, rewardsPage, chapterIcon, mainUIname,
				array2string(waveID), timeLmt, array2string(timeRewards), array2string(ciTiaoRange), array2string(ciTiaoShow),
				array2string(monsterDrop), array2string(bossDrop), array2string(passDrop), array2string(offlineDrop),
				hpParam, speedParam, totalGold, nextID, passType, buffNum, array2string(loseTimes), IsHard,
				array2string(PowerUp), StandardAtt, array2string(loadingTips), array2string(RoomGroup));
		}

		/// <summary>
		/// Works on any System.Array through GetValue, so int, float and string arrays share one
		/// helper at the cost of boxing each element. Example: {4, 0, 7} gives "[4, 0, 7]".
		/// </summary>
		private string array2string(Array array)
		{
			int length = array.Length;
			string[] parts = new string[length];
			for (int i = 0; i < length; i++)
			{
				// Formatting through "{0}" turns a null element into an empty string instead of
				// throwing.
				parts[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", parts) + "]";
		}

		/// <summary>
		/// Compares by reference because no equality operator is declared, so a row converts to
		/// true whenever it exists, whatever its field values.
		/// </summary>
		public static implicit operator bool(DYPassItem item)
		{
			return item != null;
		}
	}
}
