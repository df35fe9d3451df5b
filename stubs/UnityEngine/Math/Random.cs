// Stand-in for Unity's engine (UnityEngine): Random, a seeded generator (InitState seeds it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        /// <summary>
        /// This seeds System.Random, so a given seed gives a different run of numbers here than
        /// Unity's own generator gives for it.
        /// </summary>
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        /// <summary>Float range: min and max both inclusive.</summary>
        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);

        /// <summary>Int range: max exclusive (returns min when max &lt;= min).</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            return s_Rng.Next(minInclusive, maxExclusive);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Rng.NextDouble() * Math.PI * 2.0;
                double r = Math.Sqrt(s_Rng.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * r), (float)(Math.Sin(angle) * r));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = s_Rng.NextDouble() * 2.0 - 1.0;
                double angle = s_Rng.NextDouble() * Math.PI * 2.0;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(s_Rng.NextDouble(), 1.0 / 3.0);
    }
}
