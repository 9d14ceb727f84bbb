/*
 * Small helpers for getting components and testing integer ranges. Both GetOrAddComponent
 * overloads return an existing component or add one, so they never return nothing.
 * TryGetObjectComponent accepts only components that are active and enabled.
 */
namespace SolvoTix
{
    using UnityEngine;

    /// <summary>
    /// Extension helpers shared by the other SolvoTix scripts.
    /// </summary>
    public static class CExtensionOther
    {
        public static T GetOrAddComponent<T>(this Component child) where T : Component
        {
            T component = child.GetComponent<T>();
            if (component == null)
            {
                component = child.gameObject.AddComponent<T>();
            }
            return component;
        }

        public static T GetOrAddComponent<T>(this GameObject pGo) where T : Component
        {
            T component = pGo.GetComponent<T>();
            if (component == null)
            {
                component = pGo.AddComponent<T>();
            }
            return component;
        }

        /// <summary>
        /// Returns false with a null component in three cases: a null object (after logging), no
        /// such component, or a component that is not active and enabled.
        /// </summary>
        public static bool TryGetObjectComponent<T>(GameObject pGo, out T pComponent) where T : MonoBehaviour
        {
            if (pGo == null)
            {
                CDebug.LogError("pGo is null");
                pComponent = null;
                return false;
            }
            T component = pGo.GetComponent<T>();
            if (component != null && component.isActiveAndEnabled)
            {
                pComponent = component;
                return true;
            }
            pComponent = null;
            return false;
        }

        /// <summary>
        /// Both bounds are inclusive: 5.IsWithin(1, 5) is true and 6 is false. A minimum above the
        /// maximum always gives false.
        /// </summary>
        public static bool IsWithin(this int pValue, int pMinimum, int pMaximum)
        {
            return pValue >= pMinimum && pValue <= pMaximum;
        }
    }
}
