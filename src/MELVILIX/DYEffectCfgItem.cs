/*
 * One effect row with an id, two strings and a float, exposed read-only. ToString prints all four,
 * and the bool conversion tests for null.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYEffectCfgItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private string _Path;

		[SerializeField, HideInInspector]
		private float _Livetime;

		[SerializeField, HideInInspector]
		private string _Sound;

		public int id { get { return _Id; } }

		public string path { get { return _Path; } }

		public float livetime { get { return _Livetime; } }

		/// <summary>
		/// Unlike the other getters this one is capitalised, and ToString labels it the same way.
		/// </summary>
		public string Sound { get { return _Sound; } }

		public override string ToString()
		{
			return string.Format("[DYEffectCfgItem]{{id:{0}, path:{1}, livetime:{2}, Sound:{3}}}", id, path, livetime, Sound);
		}

		public static implicit operator bool(DYEffectCfgItem item)
		{
			return (item != null);
		}
	}
}
