/*
 * Computes 3D gradient noise from a permutation table built once when the class loads, so equal
 * coordinates give equal values between 0 and 1 on every run. GetNoise splits each coordinate into
 * a lattice cell and a fraction, then hashes the cell's eight corners through the table. Grad
 * takes a gradient dot product at each corner, and Lerp blends the eight results with weights
 * shaped by Fade.
 */
using System;

namespace SolvoTix
{
    /// <summary>
    /// Deterministicky 3D Perlinuv sum: stejne souradnice daji vzdy stejnou hodnotu, v rozsahu 0..1.
    /// </summary>
    public static class CNoiseUtil
    {
        #region Private variables
        private static readonly int[] permutation = CreatePermutation();
        #endregion

        #region Public methods
        public static double GetNoise(double x, double y, double z)
        {
            // The & 255 wraps the cell index into 0..255 for negative coordinates too; for
            // example, x = -0.5 floors to -1, and -1 & 255 = 255.
            int xi = (int)Math.Floor(x) & 255;
            int yi = (int)Math.Floor(y) & 255;
            int zi = (int)Math.Floor(z) & 255;
            // The fraction within the cell, in [0, 1), is what Fade, Lerp and Grad work on.
            x -= Math.Floor(x);
            y -= Math.Floor(y);
            z -= Math.Floor(z);
            double u = Fade(x), v = Fade(y), w = Fade(z);

            // permutation[xi] and yi are each at most 255, so a + 1 is at most 511 and so is aa +
            // 1. The 512-entry table keeps every index here in range.
            int a = permutation[xi] + yi, aa = permutation[a] + zi, ab = permutation[a + 1] + zi;
            int b = permutation[xi + 1] + yi, ba = permutation[b] + zi, bb = permutation[b + 1] + zi;

            double result = Lerp(w,
                Lerp(v, Lerp(u, Grad(permutation[aa], x, y, z), Grad(permutation[ba], x - 1, y, z)),
                        Lerp(u, Grad(permutation[ab], x, y - 1, z), Grad(permutation[bb], x - 1, y - 1, z))),
                Lerp(v, Lerp(u, Grad(permutation[aa + 1], x, y, z - 1), Grad(permutation[ba + 1], x - 1, y, z - 1)),
                        Lerp(u, Grad(permutation[ab + 1], x, y - 1, z - 1), Grad(permutation[bb + 1], x - 1, y - 1, z - 1))));

            // sum je v -1..1, volajici ocekavaji 0..1
            return Math.Max(0.0, Math.Min(1.0, (result + 1.0) * 0.5));
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Zamichana cisla 0..255 (pevne semeno, jednoduchy LCG), zdvojena, aby se nemuselo pretecet.
        /// </summary>
        private static int[] CreatePermutation()
        {
            int[] p = new int[256];
            for (int i = 0; i < 256; i++)
                p[i] = i;
            // The state starts from a fixed value, so the shuffle and every noise value come out
            // the same on each run.
            uint state = 1013904223u;
            for (int i = 255; i > 0; i--)
            {
                state = state * 1664525u + 1013904223u;
                // A Fisher–Yates step: j is drawn from 0..i and swapped with i. The >> 8 drops the
                // low bits of the LCG state before the modulo.
                int j = (int)((state >> 8) % (uint)(i + 1));
                int tmp = p[i];
                p[i] = p[j];
                p[j] = tmp;
            }
            // The second copy lets indices 256..511 wrap back to the first 256 entries without a
            // modulo.
            int[] result = new int[512];
            for (int i = 0; i < 512; i++)
                result[i] = p[i & 255];
            return result;
        }

        private static double Fade(double t)
        {
            // 6t^5 - 15t^4 + 10t^3 maps 0 to 0, 0.5 to 0.5 and 1 to 1, with zero slope at both
            // ends, so blends meet smoothly at cell borders.
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        private static double Lerp(double t, double a, double b)
        {
            return a + t * (b - a);
        }

        private static double Grad(int hash, double x, double y, double z)
        {
            // The low 4 bits choose the gradient. For example, h = 5 gives u = y and v = z; bit 0
            // is set and bit 1 is clear, so the result is -y + z.
            int h = hash & 15;
            double u = h < 8 ? x : y;
            double v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }
        #endregion
    }
}
