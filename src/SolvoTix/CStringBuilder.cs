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
        private bool building;

        /// <summary>
        /// Spoji casti za sebou (null jako prazdny retezec). Volani z ToString nektere casti
        /// sdileny builder nepouzije, aby nesmazalo rozpracovany retezec.
        /// </summary>
        public string ToString(params object[] pParts)
        {
            if (building)
                return string.Concat(pParts);

            building = true;
            try
            {
                builder.Length = 0;
                for (int i = 0; i < pParts.Length; i++)
                    builder.Append(pParts[i]);
                return builder.ToString();
            }
            finally
            {
                building = false;
            }
        }
    }
}
