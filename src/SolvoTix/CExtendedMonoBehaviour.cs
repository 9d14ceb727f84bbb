/*
 * Base MonoBehaviour that hands out its Transform, RectTransform and GameObject through properties
 * that look each one up once and then return the stored reference. Only root is read anew on every
 * access.
 */
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// MonoBehaviour s ulozenymi odkazy na casto pouzivane komponenty.
    /// </summary>
    public class CExtendedMonoBehaviour : MonoBehaviour
    {
        #region Private variables
        private Transform cachedTransform;
        private RectTransform cachedRectTransform;
        private GameObject cachedGameObject;
        #endregion

        #region Public cached references
        public Transform trans
        {
            get
            {
                // Unity's == null is also true for a destroyed object, so a stored reference to a
                // destroyed component counts as missing and is looked up again.
                if (cachedTransform == null)
                    cachedTransform = transform;
                return cachedTransform;
            }
        }

        public RectTransform rectTrans
        {
            get
            {
                // On an object without a RectTransform the cast gives null, so this lookup repeats
                // on every read and rectTrans stays null.
                if (cachedRectTransform == null)
                    cachedRectTransform = transform as RectTransform;
                return cachedRectTransform;
            }
        }

        public GameObject gObject
        {
            get
            {
                if (cachedGameObject == null)
                    cachedGameObject = gameObject;
                return cachedGameObject;
            }
        }

        /// <summary>
        /// Koren hierarchie (transform.root); zjistuje se pokazde, protoze se rodic muze zmenit.
        /// </summary>
        public Transform root { get { return trans.root; } }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Empty and virtual so that subclasses can override it and still call base safely.
        /// </summary>
        protected virtual void OnApplicationQuit()
        {
        }
        #endregion
    }
}
