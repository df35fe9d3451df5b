/*
 * Each frame, moves this object to the target's world position plus posOff; with no target it
 * stays where it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class ModelFollowScrollItem : DYBaseResUI
	{
		public Transform target;
        public Vector3 posOff = Vector3.zero;

        private void Update()
        {
            if (target != null)
            {
                transform.position = target.position + posOff;
            }
        }
    }
}
