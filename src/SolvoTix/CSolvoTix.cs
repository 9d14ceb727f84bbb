using System;

namespace SolvoTix
{
    /// <summary>
    /// Udaje o vydavateli a aplikaci.
    /// </summary>
    public static class CSolvoTix
    {
        /// <summary>
        /// Adresa aplikace v obchode Google Play.
        /// </summary>
        public static string GetGooglePlayURL()
        {
            throw new NotImplementedException();
        }
    }
}
