// Stand-in for the Anti-Cheat Toolkit plug-in's ObscuredString: here a plain holder of the string (the real one keeps it XOR-ed in memory).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString : IComparable<ObscuredString>, IComparable<string>, IComparable
    {
        [SerializeField] private string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return ReferenceEquals(value, null) ? null : value.value; }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return string.Equals(a.value, b.value, StringComparison.Ordinal);
        }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }

        public override bool Equals(object obj)
        {
            var other = obj as ObscuredString;
            if (!ReferenceEquals(other, null)) return this == other;
            var text = obj as string;
            return text != null && string.Equals(value, text, StringComparison.Ordinal);
        }

        public bool Equals(ObscuredString other) { return this == other; }
        public override int GetHashCode() { return value == null ? 0 : value.GetHashCode(); }
        public override string ToString() { return value; }

        public int CompareTo(ObscuredString other) { return string.CompareOrdinal(value, ReferenceEquals(other, null) ? null : other.value); }
        public int CompareTo(string other) { return string.CompareOrdinal(value, other); }
        public int CompareTo(object obj) { return obj is ObscuredString ? CompareTo((ObscuredString)obj) : CompareTo(obj as string); }
    }
}
