// Stand-in for the Unity engine: Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        public static float value { get { return (float)s_Random.NextDouble(); } }

        // Int range: max exclusive (min when the range is empty).
        public static int Range(int minInclusive, int maxExclusive)
        {
            // When min is not below max, this stub returns min, while Unity swaps the ends when
            // min exceeds max.
            return minInclusive < maxExclusive ? s_Random.Next(minInclusive, maxExclusive) : minInclusive;
        }

        // Float range: both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Random.NextDouble() * Math.PI * 2;
                float r = (float)Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
