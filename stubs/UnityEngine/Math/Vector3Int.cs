// Stand-in for Unity's UnityEngine.Vector3Int: the members the game calls, with Unity's maths.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3Int : IEquatable<Vector3Int>, IFormattable
    {
        private int m_X;
        private int m_Y;
        private int m_Z;

        public Vector3Int(int x, int y, int z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
        }

        public Vector3Int(int x, int y)
        {
            m_X = x;
            m_Y = y;
            m_Z = 0;
        }

        public int x { get { return m_X; } set { m_X = value; } }
        public int y { get { return m_Y; } set { m_Y = value; } }
        public int z { get { return m_Z; } set { m_Z = value; } }

        public int this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m_X;
                    case 1: return m_Y;
                    case 2: return m_Z;
                    default: throw new IndexOutOfRangeException("Invalid Vector3Int index addressed: " + index + "!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m_X = value; break;
                    case 1: m_Y = value; break;
                    case 2: m_Z = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector3Int index addressed: " + index + "!");
                }
            }
        }

        public static Vector3Int zero { get { return new Vector3Int(0, 0, 0); } }
        public static Vector3Int one { get { return new Vector3Int(1, 1, 1); } }
        public static Vector3Int up { get { return new Vector3Int(0, 1, 0); } }
        public static Vector3Int down { get { return new Vector3Int(0, -1, 0); } }
        public static Vector3Int left { get { return new Vector3Int(-1, 0, 0); } }
        public static Vector3Int right { get { return new Vector3Int(1, 0, 0); } }
        public static Vector3Int forward { get { return new Vector3Int(0, 0, 1); } }
        public static Vector3Int back { get { return new Vector3Int(0, 0, -1); } }

        public float magnitude { get { return (float)Math.Sqrt(m_X * m_X + m_Y * m_Y + m_Z * m_Z); } }
        public int sqrMagnitude { get { return m_X * m_X + m_Y * m_Y + m_Z * m_Z; } }

        public void Set(int x, int y, int z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
        }

        public void Scale(Vector3Int scale)
        {
            m_X *= scale.m_X;
            m_Y *= scale.m_Y;
            m_Z *= scale.m_Z;
        }

        public void Clamp(Vector3Int min, Vector3Int max)
        {
            m_X = Math.Min(max.m_X, Math.Max(min.m_X, m_X));
            m_Y = Math.Min(max.m_Y, Math.Max(min.m_Y, m_Y));
            m_Z = Math.Min(max.m_Z, Math.Max(min.m_Z, m_Z));
        }

        public static float Distance(Vector3Int a, Vector3Int b)
        {
            return (a - b).magnitude;
        }

        public static Vector3Int Min(Vector3Int lhs, Vector3Int rhs)
        {
            return new Vector3Int(Math.Min(lhs.m_X, rhs.m_X), Math.Min(lhs.m_Y, rhs.m_Y), Math.Min(lhs.m_Z, rhs.m_Z));
        }

        public static Vector3Int Max(Vector3Int lhs, Vector3Int rhs)
        {
            return new Vector3Int(Math.Max(lhs.m_X, rhs.m_X), Math.Max(lhs.m_Y, rhs.m_Y), Math.Max(lhs.m_Z, rhs.m_Z));
        }

        public static Vector3Int Scale(Vector3Int a, Vector3Int b)
        {
            return new Vector3Int(a.m_X * b.m_X, a.m_Y * b.m_Y, a.m_Z * b.m_Z);
        }

        public static Vector3Int FloorToInt(Vector3 v)
        {
            return new Vector3Int(Mathf.FloorToInt(v.x), Mathf.FloorToInt(v.y), Mathf.FloorToInt(v.z));
        }

        public static Vector3Int CeilToInt(Vector3 v)
        {
            return new Vector3Int(Mathf.CeilToInt(v.x), Mathf.CeilToInt(v.y), Mathf.CeilToInt(v.z));
        }

        public static Vector3Int RoundToInt(Vector3 v)
        {
            return new Vector3Int(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z));
        }

        public static implicit operator Vector3(Vector3Int v)
        {
            return new Vector3(v.m_X, v.m_Y, v.m_Z);
        }

        public static explicit operator Vector2Int(Vector3Int v)
        {
            return new Vector2Int(v.m_X, v.m_Y);
        }

        public static Vector3Int operator -(Vector3Int v) { return new Vector3Int(-v.m_X, -v.m_Y, -v.m_Z); }
        public static Vector3Int operator +(Vector3Int a, Vector3Int b) { return new Vector3Int(a.m_X + b.m_X, a.m_Y + b.m_Y, a.m_Z + b.m_Z); }
        public static Vector3Int operator -(Vector3Int a, Vector3Int b) { return new Vector3Int(a.m_X - b.m_X, a.m_Y - b.m_Y, a.m_Z - b.m_Z); }
        public static Vector3Int operator *(Vector3Int a, Vector3Int b) { return new Vector3Int(a.m_X * b.m_X, a.m_Y * b.m_Y, a.m_Z * b.m_Z); }
        public static Vector3Int operator *(int a, Vector3Int b) { return new Vector3Int(a * b.m_X, a * b.m_Y, a * b.m_Z); }
        public static Vector3Int operator *(Vector3Int a, int b) { return new Vector3Int(a.m_X * b, a.m_Y * b, a.m_Z * b); }
        public static Vector3Int operator /(Vector3Int a, int b) { return new Vector3Int(a.m_X / b, a.m_Y / b, a.m_Z / b); }
        public static bool operator ==(Vector3Int lhs, Vector3Int rhs) { return lhs.m_X == rhs.m_X && lhs.m_Y == rhs.m_Y && lhs.m_Z == rhs.m_Z; }
        public static bool operator !=(Vector3Int lhs, Vector3Int rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            return other is Vector3Int v && Equals(v);
        }

        public bool Equals(Vector3Int other)
        {
            return this == other;
        }

        public override int GetHashCode()
        {
            int yHash = m_Y.GetHashCode();
            int zHash = m_Z.GetHashCode();
            return m_X.GetHashCode() ^ (yHash << 4) ^ (yHash >> 28) ^ (zHash >> 4) ^ (zHash << 28);
        }

        public override string ToString()
        {
            return ToString(null, null);
        }

        public string ToString(string format)
        {
            return ToString(format, null);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (formatProvider == null)
            {
                formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            }
            return "(" + m_X.ToString(format, formatProvider) + ", " + m_Y.ToString(format, formatProvider) + ", " + m_Z.ToString(format, formatProvider) + ")";
        }
    }
}
