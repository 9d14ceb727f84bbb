/*
 * Static wrappers over Unity's PlayerPrefs that read and write strings and ints by key, passing
 * the default through when the key is absent.
 */
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Ukladani hodnot mezi spustenimi hry (nad PlayerPrefs).
    /// </summary>
    public static class CPlayerPrefsX
    {
        public static string GetString(string pKey, string pDefault)
        {
            return PlayerPrefs.GetString(pKey, pDefault);
        }

        public static void SetString(string pKey, string pValue)
        {
            // No Save call follows, so the value reaches disk whenever PlayerPrefs itself writes,
            // such as on quit.
            PlayerPrefs.SetString(pKey, pValue);
        }

        public static int GetInt(string pKey, int pDefault)
        {
            return PlayerPrefs.GetInt(pKey, pDefault);
        }

        public static void SetInt(string pKey, int pValue)
        {
            PlayerPrefs.SetInt(pKey, pValue);
        }
    }
}
