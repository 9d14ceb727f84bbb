// Stand-in for Unity's EventSystems.BaseEventData: what an event handler is told.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem system;

        public bool used { get; private set; }
        public void Reset() { used = false; }
    }
}
