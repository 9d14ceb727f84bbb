using System.Text;

namespace SolvoTix
{
    /// <summary>
    /// Skladani retezcu jednim znovu pouzitym StringBuilderem, bez mezivysledku pri kazdem +.
    /// Jen pro hlavni vlakno.
    /// </summary>
    public class CStringBuilder
    {
        public static readonly CStringBuilder Instance = new CStringBuilder();

        private readonly StringBuilder builder = new StringBuilder(256);

        /// <summary>
        /// Spoji casti za sebou (null jako prazdny retezec).
        /// </summary>
        public string ToString(params object[] pParts)
        {
            builder.Length = 0;
            for (int i = 0; i < pParts.Length; i++)
                builder.Append(pParts[i]);
            return builder.ToString();
        }
    }
}
