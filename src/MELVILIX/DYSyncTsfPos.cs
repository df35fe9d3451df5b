/*
 * Each LateUpdate, places this object at SyncTsf's world position plus Offset, and does nothing
 * while SyncTsf is null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class DYSyncTsfPos : DYBaseResUI
	{
		public Transform SyncTsf;
		/// <summary>
		/// Added in world space, not rotated with SyncTsf.
		/// </summary>
		public Vector3 Offset;

		void LateUpdate()
		{
			SyncTargetTsf();
		}

		private void SyncTargetTsf()
		{
			if (SyncTsf != null)
			{
				transform.position = SyncTsf.position + Offset;
			}
		}

	}
    
}
