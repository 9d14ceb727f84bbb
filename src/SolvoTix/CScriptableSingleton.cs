using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Singleton pro ScriptableObject: nacte se z Resources (soubor pojmenovany podle tridy),
    /// a pokud tam neni, vytvori se s vychozimi hodnotami.
    /// </summary>
    public class CScriptableSingleton<T> : ScriptableObject where T : CScriptableSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<T>(typeof(T).Name);
                    if (instance == null)
                        instance = CreateInstance<T>();
                }
                return instance;
            }
        }
    }
}
