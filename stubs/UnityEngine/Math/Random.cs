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

        /// <summary>Uniform point inside (or on) the unit circle.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = value * 2.0 * Math.PI;
                double radius = Math.Sqrt(value);
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        /// <summary>Uniform point on the surface of the unit sphere.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = value * 2.0 - 1.0;
                double phi = value * 2.0 * Math.PI;
                double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
                return new Vector3((float)(r * Math.Cos(phi)), (float)(r * Math.Sin(phi)), (float)z);
            }
        }

        /// <summary>Uniform point inside (or on) the unit sphere.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 direction = onUnitSphere;
                float radius = (float)Math.Cbrt(value);
                return direction * radius;
            }
        }

        /// <summary>Uniformly distributed random rotation.</summary>
        public static Quaternion rotation
        {
            get { return rotationUniform; }
        }

        public static Quaternion rotationUniform
        {
            get
            {
                double u1 = value;
                double u2 = value * 2.0 * Math.PI;
                double u3 = value * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1);
                double b = Math.Sqrt(u1);
                Quaternion q = new Quaternion(
                    (float)(a * Math.Sin(u2)),
                    (float)(a * Math.Cos(u2)),
                    (float)(b * Math.Sin(u3)),
                    (float)(b * Math.Cos(u3)));
                return q.normalized;
            }
        }

        public static Color ColorHSV()
        {
            return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax)
        {
            return ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color color = Color.HSVToRGB(h, s, v, true);
            color.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return color;
        }
    }
}
