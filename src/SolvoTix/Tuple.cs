using System.Collections.Generic;

namespace SolvoTix
{
    /// <summary>
    /// Dvojice hodnot. Equals a GetHashCode porovnavaji hodnoty, takze HashSet bez comparatoru
    /// drzi kazdou dvojici jen jednou; == zustava porovnani odkazu (kvuli testu na null).
    /// </summary>
    public class Tuple<T1, T2>
    {
        public readonly T1 Item1;
        public readonly T2 Item2;

        public Tuple(T1 pItem1, T2 pItem2)
        {
            Item1 = pItem1;
            Item2 = pItem2;
        }

        public override bool Equals(object pOther)
        {
            Tuple<T1, T2> other = pOther as Tuple<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(Item1, other.Item1)
                && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T1>.Default.GetHashCode(Item1) * 31 + EqualityComparer<T2>.Default.GetHashCode(Item2);
        }
    }
}
