// Stand-in for Unity's UnityEngine.Mathf: the members the game calls, with Unity's maths.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;

        /// <summary>The smallest positive float (denormal), as Unity reports on desktop.</summary>
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Atan(float f) { return (float)Math.Atan(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Exp(float power) { return (float)Math.Exp(power); }

        /// <summary>Rounds half to even (banker's rounding), as Unity does: Round(2.5f) == 2.</summary>
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        /// <summary>Rounds half to even (banker's rounding), as Unity does: RoundToInt(2.5f) == 2, RoundToInt(3.5f) == 4.</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f)
            {
                return 0f;
            }
            if (value > 1f)
            {
                return 1f;
            }
            return value;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>Lerp in degrees along the shortest way round (result is not wrapped to 0..360).</summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360f);
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return a + delta * Clamp01(t);
        }

        /// <summary>Shortest difference between two angles in degrees, in -180..180.</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return delta;
        }

        /// <summary>Like a modulo that is never negative: t wrapped into 0..length.</summary>
        public static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }

        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }

        // Classic (improved) Perlin gradient noise. The permutation table is shuffled once by a fixed-seed
        // xorshift generator written out here, so the values are the same on every run and machine.
        private static readonly int[] s_Perm = BuildPermutation();

        private static int[] BuildPermutation()
        {
            int[] p = new int[256];
            for (int i = 0; i < 256; i++)
            {
                p[i] = i;
            }
            uint state = 0x2545F491u;
            for (int i = 255; i > 0; i--)
            {
                state ^= state << 13;
                state ^= state >> 17;
                state ^= state << 5;
                int j = (int)(state % (uint)(i + 1));
                int tmp = p[i];
                p[i] = p[j];
                p[j] = tmp;
            }
            int[] perm = new int[512];
            for (int i = 0; i < 512; i++)
            {
                perm[i] = p[i & 255];
            }
            return perm;
        }

        private static float Fade(float t)
        {
            return t * t * t * (t * (t * 6f - 15f) + 10f);
        }

        private static float Grad(int hash, float x, float y)
        {
            switch (hash & 7)
            {
                case 0: return x + y;
                case 1: return -x + y;
                case 2: return x - y;
                case 3: return -x - y;
                case 4: return x;
                case 5: return -x;
                case 6: return y;
                default: return -y;
            }
        }

        /// <summary>
        /// Deterministic 2D Perlin noise in 0..1 (0.5 on integer lattice points). Its own permutation table,
        /// so the exact values differ from Unity's, but the character (smooth, period 256) is the same.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            double floorX = Math.Floor((double)x);
            double floorY = Math.Floor((double)y);
            int xi = (int)((long)floorX & 255);
            int yi = (int)((long)floorY & 255);
            float fx = (float)(x - floorX);
            float fy = (float)(y - floorY);
            float u = Fade(fx);
            float v = Fade(fy);

            int a = s_Perm[xi] + yi;
            int b = s_Perm[xi + 1] + yi;
            float n00 = Grad(s_Perm[a], fx, fy);
            float n10 = Grad(s_Perm[b], fx - 1f, fy);
            float n01 = Grad(s_Perm[a + 1], fx, fy - 1f);
            float n11 = Grad(s_Perm[b + 1], fx - 1f, fy - 1f);

            float nx0 = n00 + (n10 - n00) * u;
            float nx1 = n01 + (n11 - n01) * u;
            float n = nx0 + (nx1 - nx0) * v;
            return Clamp01((n + 1f) * 0.5f);
        }
    }
}
