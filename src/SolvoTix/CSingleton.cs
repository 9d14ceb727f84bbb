using System;
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Zaklad singletonu ve scene. Instance je platna i v Awake jinych objektu, protoze ji pri
    /// prvnim pristupu najde ve scene (nebo vytvori, pokud ma trida [CSingleton(true)]).
    /// </summary>
    public class CSingleton<T> : MonoBehaviour where T : CSingleton<T>
    {
        #region Private variables
        private static T instance;
        private bool singletonInited;
        #endregion

        #region Public static
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null && CreateOnAwake())
                    {
                        // Awake noveho objektu si instanci zaregistruje a zavola Init.
                        GameObject singletonObject = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(singletonObject);
                        instance = singletonObject.AddComponent<T>();
                    }
                    if (instance != null)
                        instance.InitOnce();
                }
                return instance;
            }
        }

        /// <summary>
        /// Neexistuje nebo uz byl zniceny; nic nevytvari, proto je bezpecny pri ukoncovani sceny.
        /// </summary>
        public static bool IsNull { get { return instance == null; } }
        #endregion

        #region MonoBehaviour
        protected virtual void Awake()
        {
            if (instance == null)
                instance = (T)this;
            if (instance == this)
                InitOnce();
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Inicializace, zavola se jednou: v Awake, nebo drive pri prvnim pristupu k Instance.
        /// </summary>
        protected virtual void Init()
        {
        }
        #endregion

        #region Private methods
        private void InitOnce()
        {
            if (singletonInited)
                return;
            singletonInited = true;
            Init();
        }

        private static bool CreateOnAwake()
        {
            object[] attributes = typeof(T).GetCustomAttributes(typeof(CSingletonAttribute), true);
            return attributes.Length > 0 && ((CSingletonAttribute)attributes[0]).createOnAwake;
        }
        #endregion
    }
}
