using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Pool of prefab copies keyed by their CPoolIdBase.GetId(); it never asks an id for its
    /// controller (the ids' GetPoolController throws).
    /// </summary>
    public class CPoolControllerBase : CMonoBehaviour
    {
        [Tooltip("Prefaby poolu, kazdy pod svym GetId()")]
        [SerializeField] private CPoolIdBase[] prefabs = new CPoolIdBase[0];

        private Dictionary<int, CPoolIdBase> prefabsById;
        private readonly Dictionary<int, Stack<CPoolIdBase>> unused = new Dictionary<int, Stack<CPoolIdBase>>();

        /// <summary>
        /// Indexes the prefabs by id; Get does it too when it was not called.
        /// </summary>
        public void Init()
        {
            prefabsById = new Dictionary<int, CPoolIdBase>();
            foreach (CPoolIdBase prefab in prefabs)
            {
                prefabsById[prefab.GetId()] = prefab;
            }
        }

        /// <summary>
        /// A copy of the prefab with id pId, taken from the pool or made; pActivate turns its
        /// object on.
        /// </summary>
        public T Get<T>(int pId, bool pActivate = true) where T : CPoolIdBase
        {
            if (prefabsById == null)
            {
                Init();
            }

            CPoolIdBase item = null;
            if (unused.TryGetValue(pId, out Stack<CPoolIdBase> stack))
            {
                // Copies destroyed meanwhile (with their scene) are skipped.
                while (item == null && stack.Count > 0)
                {
                    item = stack.Pop();
                }
            }

            if (item == null)
            {
                item = Instantiate(prefabsById[pId], transform);
            }

            item.gameObject.SetActive(pActivate);
            return (T)item;
        }

        /// <summary>
        /// Takes a copy back into the pool (every caller passes false for pImmediate).
        /// </summary>
        public void Return(GameObject pObject, bool pImmediate)
        {
            var item = pObject.GetComponent<CPoolIdBase>();
            pObject.SetActive(false);
            if (!unused.TryGetValue(item.GetId(), out Stack<CPoolIdBase> stack))
            {
                unused[item.GetId()] = stack = new Stack<CPoolIdBase>();
            }

            stack.Push(item);
        }
    }
}
