using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Whole-number position of a block or a chunk. A mutable struct: copies taken from a
    /// dictionary key or a chunk can be changed without touching the original. Equal when x, y
    /// and z are equal.
    /// </summary>
    [Serializable]
    public struct CPosition3 : IEquatable<CPosition3>
    {
        #region fields

        public int x;
        public int y;
        public int z;

        public static readonly CPosition3 zero = new CPosition3(0, 0, 0);
        public static readonly CPosition3 up = new CPosition3(0, 1, 0);
        public static readonly CPosition3 down = new CPosition3(0, -1, 0);
        public static readonly CPosition3 left = new CPosition3(-1, 0, 0);
        public static readonly CPosition3 right = new CPosition3(1, 0, 0);
        public static readonly CPosition3 forward = new CPosition3(0, 0, 1);
        public static readonly CPosition3 back = new CPosition3(0, 0, -1);
        #endregion

        #region constructors

        public CPosition3(int pX, int pY, int pZ)
        {
            x = pX;
            y = pY;
            z = pZ;
        }

        /// <summary>
        /// Floors each component: the block at a world position is the one whose cell [x, x + 1)
        /// holds it, the same rule as CWorld.GetClosestChunkPosition(Vector3), so (CPosition3)v
        /// always lies in the chunk of v. For example (-0.5, 2.9, 3) gives (-1, 2, 3).
        /// </summary>
        public CPosition3(Vector3 pPosition)
        {
            x = Mathf.FloorToInt(pPosition.x);
            y = Mathf.FloorToInt(pPosition.y);
            z = Mathf.FloorToInt(pPosition.z);
        }
        #endregion

        #region conversions

        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Drops the height: (x, z).
        /// </summary>
        public CPosition2 ToPosition2()
        {
            return new CPosition2(x, z);
        }

        public static explicit operator CPosition3(Vector3 pPosition)
        {
            return new CPosition3(pPosition);
        }
        #endregion

        #region operators

        public static CPosition3 operator +(CPosition3 pA, CPosition3 pB)
        {
            return new CPosition3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z);
        }

        public static CPosition3 operator -(CPosition3 pA, CPosition3 pB)
        {
            return new CPosition3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z);
        }

        public static CPosition3 operator *(CPosition3 pA, int pScale)
        {
            return new CPosition3(pA.x * pScale, pA.y * pScale, pA.z * pScale);
        }

        /// <summary>
        /// Integer division, which rounds toward zero: (-15, 15, 5) / 10 is (-1, 1, 0).
        /// </summary>
        public static CPosition3 operator /(CPosition3 pA, int pDivisor)
        {
            return new CPosition3(pA.x / pDivisor, pA.y / pDivisor, pA.z / pDivisor);
        }

        public static bool operator ==(CPosition3 pA, CPosition3 pB)
        {
            return pA.x == pB.x && pA.y == pB.y && pA.z == pB.z;
        }

        public static bool operator !=(CPosition3 pA, CPosition3 pB)
        {
            return !(pA == pB);
        }
        #endregion

        #region equality

        public bool Equals(CPosition3 pOther)
        {
            return this == pOther;
        }

        public override bool Equals(object pOther)
        {
            return pOther is CPosition3 && this == (CPosition3)pOther;
        }

        public override int GetHashCode()
        {
            return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
        }
        #endregion

        public override string ToString()
        {
            return SolvoTix.CStringBuilder.Instance.ToString("(", x, ", ", y, ", ", z, ")");
        }
    }
}
