/*
 * Makes this object follow another transform's world position and rotation each LateUpdate,
 * starting only after the end of the first frame after Start; scale is not copied.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class DYSyncTsf : DYBaseResUI
	{
		public Transform SyncTsf;
		private bool StartSync;

		void Start()
		{
			StartCoroutine(StartSyncTsf());
		}

		private IEnumerator StartSyncTsf()
		{
			// Until this wait ends, LateUpdate copies nothing.
			yield return new WaitForEndOfFrame();
			StartSync = true;
		}

		void LateUpdate()
		{
			if (StartSync)
			{
				SyncTargetTsf();
			}
		}

		private void SyncTargetTsf()
		{
			if (SyncTsf != null)
			{
				transform.position = SyncTsf.position;
				transform.eulerAngles = SyncTsf.eulerAngles;
			}
		}

	}
    
}
