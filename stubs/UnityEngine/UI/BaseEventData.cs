// Stand-in for Unity's EventSystems.BaseEventData: what an event handler is told.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem system;

        public BaseEventData(EventSystem eventSystem)
        {
            system = eventSystem;
        }

        public bool used { get; private set; }
        public GameObject selectedObject
        {
            get { return system != null ? system.currentSelectedGameObject : null; }
            set { if (system != null) system.SetSelectedGameObject(value); }
        }

        public void Use() { used = true; }
        public void Reset() { used = false; }
    }
}
