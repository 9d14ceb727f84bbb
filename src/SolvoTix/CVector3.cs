using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Ulozene konstanty a vzdalenosti pro Vector3.
    /// </summary>
    public static class CVector3
    {
        public static readonly Vector3 zero = Vector3.zero;
        public static readonly Vector3 one = Vector3.one;
        public static readonly Vector3 up = Vector3.up;
        public static readonly Vector3 forward = Vector3.forward;

        public static float Distance3D(Vector3 pA, Vector3 pB)
        {
            return Vector3.Distance(pA, pB);
        }

        /// <summary>
        /// Vzdalenost ve vodorovne rovine (x, z), vyska se nepocita.
        /// </summary>
        public static float Distance2D(Vector3 pA, Vector3 pB)
        {
            float x = pA.x - pB.x;
            float z = pA.z - pB.z;
            return Mathf.Sqrt(x * x + z * z);
        }
    }
}
