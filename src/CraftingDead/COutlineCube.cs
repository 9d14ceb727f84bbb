/*
 * Marker object that Show moves to a world position and makes visible, and Hide deactivates.
 */
namespace CraftingDead {
    using UnityEngine;

    // ReSharper disable once CheckNamespace
    public class COutlineCube : CMonoBehaviour {
        public void Show(Vector3 pPosition) {
            transform.position = pPosition;
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
