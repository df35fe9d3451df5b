/*
 * Angle helpers for turning about the Z axis in 2D. CalcAngle turns a direction into a target
 * angle, wraps the difference with GetDtAngle and steps the current angle toward it.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYMath
    {
        public static float SignedAngleBetween(Vector3 from_, Vector3 to_)
        {
            //  Angle between normalized vectors
            var crossDotZ = Vector3.Cross(from_, to_).z;
            // Vector3.Angle is unsigned (0 to 180), so the sign of the cross product's z picks the
            // side, giving (0,360]. With to_ = up, dstV (-1,0,0) gives 90, (1,0,0) gives 270, and
            // parallel vectors give 360.
            if (crossDotZ >= 0)
            {
                return 360 - Vector3.Angle(from_, to_);
            }
            return Vector3.Angle(from_, to_);
        }

        public static float CalcAngle(Vector3 dstV, float curAngleZ, float Speed, float dt, bool foceFace = false)
        {
            float toAnge = SignedAngleBetween(dstV, Vector3.up);//dst方向的角度
            return CalcAngle(toAnge, curAngleZ, Speed, dt, foceFace);
        }
        public static float CalcAngle(float angleZ, float curAngleZ, float Speed, float dt, bool foceFace = false)
        {
            float dtAngle = GetDtAngle(angleZ, curAngleZ);
            if (!foceFace)
            {
                // This is the fraction of the remaining turn taken this frame, capped at 1. The
                // result is not wrapped back into 0 to 360.
                float t = Mathf.Min(dt * Speed, 1.0f);
                angleZ = curAngleZ + dtAngle * t;
            }
            else
            {
                angleZ = curAngleZ + dtAngle;
            }

            return angleZ;
        }

        /// <summary>
        /// 0-360转换
        /// </summary>
        public static float GetDtAngle(float angleZ, float curAngleZ)
        {
            float dstAngle = angleZ - curAngleZ;
            // A single step of 360 wraps the difference into [-180,180] only when it lies within
            // ±540. Example: target 350 and current 10 give 340, which becomes -20.
            if (dstAngle > 180f)
            {
                dstAngle -= 360;
            }
            else if (dstAngle < -180f)
            {
                dstAngle += 360f;
            }

            return dstAngle;
        }

        public static double Max(double a, double b)
        {
            if (a > b)
            {
                return a;
            }
            return b;
        }
    }
}
