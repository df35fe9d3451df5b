// Stand-in for the DOTween tweening plug-in (DG.Tweening.Plugins.Core, .Plugins.Options): how each
// value type is interpolated, and the options of rotation tweens.
using UnityEngine;

namespace DG.Tweening.Plugins.Core
{
    /// <summary>Unclamped interpolations of the tweened value types.</summary>
    internal static class Lerps
    {
        internal static float Float(float a, float b, float t) => a + (b - a) * t;

        internal static Vector2 Vector2(Vector2 a, Vector2 b, float t) =>
            new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);

        internal static Vector3 Vector3(Vector3 a, Vector3 b, float t) =>
            new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Where a rotation tween ends, for its <see cref="RotateMode"/>.</summary>
    internal static class RotationOptions
    {
        internal static Vector3 EndAngles(Vector3 start, Vector3 end, RotateMode mode)
        {
            switch (mode)
            {
                case RotateMode.FastBeyond360:
                    return end;
                default:
                    return new Vector3(start.x + DeltaAngle(start.x, end.x), start.y + DeltaAngle(start.y, end.y),
                        start.z + DeltaAngle(start.z, end.z));
            }
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }
}
