using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Preklady textu hry. Texty jsou v souboru Resources/Translations/[jazyk].txt, ktery se dodava
    /// se hrou, po radcich "klic=text"; kdyz jazyk chybi, pouzije se anglictina.
    /// </summary>
    [CSingleton(true)]
    public class CTranslation : CSingleton<CTranslation>
    {
        #region Private variables
        private const string translationsFolder = "Translations/";
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        #endregion

        #region Init
        protected override void Init()
        {
            TextAsset file = Resources.Load<TextAsset>(translationsFolder + Application.systemLanguage);
            if (file == null)
                file = Resources.Load<TextAsset>(translationsFolder + SystemLanguage.English);
            if (file == null)
            {
                CDebug.LogError("Chybi soubor s preklady " + translationsFolder + SystemLanguage.English);
                return;
            }

            foreach (string line in file.text.Split('\n'))
            {
                string row = line.TrimEnd('\r');
                int separator = row.IndexOf('=');
                if (row.Length == 0 || row[0] == '#' || separator <= 0)
                    continue;
                texts[row.Substring(0, separator).Trim()] = row.Substring(separator + 1).Replace("\\n", "\n");
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Text pro klic; klic bez prekladu se vrati tak, jak je.
        /// </summary>
        public string GetText(string pKey)
        {
            string text;
            if (pKey != null && texts.TryGetValue(pKey, out text))
                return text;
            return pKey;
        }
        #endregion
    }
}
