using UnityEngine;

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
            return "https://play.google.com/store/apps/details?id=" + Application.identifier;
        }
    }
}
