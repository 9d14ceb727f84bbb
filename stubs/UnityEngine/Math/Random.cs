// Stand-in for Unity's UnityEngine.Random: the members the game calls, seedable (not Unity's generator); as Unity's, it starts from a new seed at each start of the app.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();

        /// <summary>Restarts the sequence from the given seed.</summary>
        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        /// <summary>Reseeds with a new seed, as a new start of the app does (called by the host between runs).</summary>
        internal static void Reset()
        {
            s_Rng = new System.Random();
        }

        /// <summary>Uniform in 0..1, both ends included (24-bit resolution).</summary>
        public static float value
        {
            get { return s_Rng.Next(0, 16777217) / 16777216f; }
        }

        /// <summary>Uniform between min and max, both included; min may be greater than max.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float result = minInclusive + (maxInclusive - minInclusive) * value;
            float lo = Math.Min(minInclusive, maxInclusive);
            float hi = Math.Max(minInclusive, maxInclusive);
            return result < lo ? lo : (result > hi ? hi : result);
        }

        /// <summary>
        /// Integer in [min, max) when min &lt; max; min when they are equal; and, as Unity, in (max, min] when min &gt; max.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return (int)(minInclusive + s_Rng.NextInt64(0, (long)maxExclusive - minInclusive));
            }
            if (minInclusive > maxExclusive)
            {
                return (int)(minInclusive - s_Rng.NextInt64(0, (long)minInclusive - maxExclusive));
            }
            return minInclusive;
        }
    }
}
