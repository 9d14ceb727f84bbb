/*
 * Holds one JSON settings document as a singleton, restored from PlayerPrefs on Init. Every update
 * goes through SaveSettings, which keeps the raw text, parses it with Json.Deserialize into a
 * dictionary of top-level values, and writes the text back to PlayerPrefs. Settings<T> maps the
 * whole raw text onto a type with Unity's JsonUtility. The typed getters read single top-level
 * keys from the parsed dictionary through StringSetting, and each returns false with a default
 * when the key is missing or its text does not parse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
    [CSingletonAttribute(createOnAwake: true)]
    public class COnlineSettings : CSingleton<COnlineSettings>
    {
        private const string prefsSettingsJson = "onlineSettingsJson";

        [SerializeField]
        private string settingsJson;
        private Dictionary<string, object> settings;

        protected override void Init()
        {
            // With no saved copy the default is an empty string, so first-run state is cleared
            // rather than parsed.
            SaveSettings(PlayerPrefs.GetString(prefsSettingsJson, string.Empty));
        }

        /// <summary>
        /// Zaslání obsahu online nastavení.
        /// </summary>
        /// <param name="settingsJson">Online nastavení ve tvaru Json.</param>
        public void SaveSettings(string settingsJson)
        {
            // Null or empty input clears both the raw text and the parsed dictionary and stores an
            // empty string, so every later lookup returns false.
            if (string.IsNullOrEmpty(settingsJson))
            {
                this.settingsJson = string.Empty;
                if (settings != null)
                    settings.Clear();
                PlayerPrefs.SetString(prefsSettingsJson, this.settingsJson);
                return;
            }

            this.settingsJson = settingsJson;
            // If the parse result is not a Dictionary<string, object>, for example a JSON array,
            // the as cast gives null. The keyed getters then fail, while the raw text is still
            // stored and still used by Settings<T>.
            settings = Json.Deserialize(this.settingsJson) as Dictionary<string, object>;
            PlayerPrefs.SetString(prefsSettingsJson, this.settingsJson);
        }

        /// <summary>
        /// kompletni Online nastaveni ve tvaru Json
        /// <example>
        /// online_settings_example =
        /// {
        ///     "product_prices":[
        ///         {"product":"1","price":"100","coins":"5000"},
        ///         {"product":"2","price":"200","coins":"7000"},
        ///         {"product":"3","price":"300","coins":"18000"},
        ///         {"product":"4","price":"400","coins":"25000"},
        ///         {"product":"5","price":"500","coins":"50000"}],
        ///     "ad_intervals":{
        ///         "level":3,
        ///         "iap_level":5,
        ///         "claim":8},
        ///     "inter_as_banner":{
        ///         "map":1,
        ///         "claim":2,
        ///         "gacha":3},
        ///     "prolite_level":8,
        ///     "default_prace_empire":{
        ///         "empire_id":115,
        ///         "level":-1}
        /// }
        /// </example> 
        /// </summary>
        public TClass Settings<TClass>() where TClass : class
        {
            if (string.IsNullOrEmpty(settingsJson))
                return null;

            // JsonUtility fills the serializable fields of TClass whose names match keys and
            // ignores other keys. The text is parsed again on every call.
            return JsonUtility.FromJson<TClass>(settingsJson);
        }

        /// <summary>
        /// Only top-level keys are looked up. A number or bool is given as its invariant text.
        /// </summary>
        public bool StringSetting(string key, out string value)
        {
            if (settings == null)
            {
                value = string.Empty;
                return false;
            }

            object temp;
            bool success = settings.TryGetValue(key, out temp);
            if (success)
            {
                // Example: a stored 8 gives "8" and true gives "True". A JSON null gives an empty
                // string but still returns true. A nested object or list gives its type name, not
                // JSON.
                value = System.Convert.ToString(temp, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }

            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Example: a value whose text is "3.5" fails int parsing, so the method returns false with
        /// value 0.
        /// </summary>
        public bool IntSetting(string key, out int value)
        {
            string temp;
            bool success = StringSetting(key, out temp);
            if (success)
            {
                // Parsed with the invariant culture, as StringSetting gives invariant text.
                return int.TryParse(temp, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value);
            }

            value = 0;
            return false;
        }

        public bool FloatSetting(string key, out float value)
        {
            string temp;
            bool success = StringSetting(key, out temp);
            if (success)
            {
                // AllowThousands lets "1,000.5" parse to 1000.5. Values are read at single
                // precision, so digits beyond that are rounded.
                return float.TryParse(temp, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
            }

            value = 0;
            return false;
        }

        public bool BoolSetting(string key, out bool value)
        {
            string temp;
            bool success = StringSetting(key, out temp);
            if (success)
            {
                // bool.TryParse ignores case, so a JSON true, given here as "True", parses, while
                // 1 or "yes" returns false.
                return bool.TryParse(temp, out value);
            }

            value = false;
            return false;
        }
    }
}
