// Stand-in for Unity's EventSystems.EventSystem: the current UI event system and its selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Enabling only adds the system to a static list; unlike Unity, this stub reads no input and
    /// sends no events.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        [SerializeField] private GameObject m_FirstSelected;
        [SerializeField] private bool m_sendNavigationEvents = true;
        [SerializeField] private int m_DragThreshold = 10;
        private GameObject m_CurrentSelected;

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }
    }
}
