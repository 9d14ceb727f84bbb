// Stand-in for Unity's UnityEngine.Random: the members the game calls, seedable and deterministic (not Unity's generator).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 0;

        private static System.Random s_Rng = new System.Random(DefaultSeed);

        /// <summary>Restarts the sequence from the given seed.</summary>
        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        /// <summary>Reseeds with the default seed, so every run draws the same numbers (called by the host between runs).</summary>
        internal static void Reset()
        {
            InitState(DefaultSeed);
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
