namespace CraftingDead
{
    /// <summary>
    /// Cached strings, so the clock does not build new ones every minute.
    /// </summary>
    public static class CString
    {
        /// <summary>
        /// Two-digit numbers "00" to "59", indexed by the number.
        /// </summary>
        public static readonly string[] NUMBER = CreateNumbers(60);

        private static string[] CreateNumbers(int pCount)
        {
            string[] numbers = new string[pCount];
            for (int i = 0; i < pCount; i++)
                numbers[i] = i.ToString("00");
            return numbers;
        }
    }
}
