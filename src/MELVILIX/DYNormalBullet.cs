/*
 * A tracking bullet that, after base initialization, switches to the movement mode set in its
 * BulletItem's MoveType.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYNormalBullet : DYTrackBullet
    {

        public override void Init(Transform firePoint, float dtAngleZ = 0, float offset = 0)
        {
            base.Init(firePoint, dtAngleZ, offset);
            SetMoveMode(BulletItem.MoveType);
        }

    }
}
