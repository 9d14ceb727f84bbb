using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Whole-number 2-D position: a column of chunks (x, z in chunks) or a tile of the texture
    /// atlas. Equal when x and y are equal.
    /// </summary>
    [Serializable]
    public struct CPosition2 : IEquatable<CPosition2>
    {
        public int x;
        public int y;

        public static readonly CPosition2 zero = new CPosition2(0, 0);

        public CPosition2(int pX, int pY)
        {
            x = pX;
            y = pY;
        }

        public Vector2 ToVector2()
        {
            return new Vector2(x, y);
        }

        #region equality

        public static bool operator ==(CPosition2 pA, CPosition2 pB)
        {
            return pA.x == pB.x && pA.y == pB.y;
        }

        public static bool operator !=(CPosition2 pA, CPosition2 pB)
        {
            return !(pA == pB);
        }

        public bool Equals(CPosition2 pOther)
        {
            return this == pOther;
        }

        public override bool Equals(object pOther)
        {
            return pOther is CPosition2 && this == (CPosition2)pOther;
        }

        public override int GetHashCode()
        {
            return (x * 73856093) ^ (y * 83492791);
        }
        #endregion

        public override string ToString()
        {
            return SolvoTix.CStringBuilder.Instance.ToString("(", x, ", ", y, ")");
        }
    }
}
