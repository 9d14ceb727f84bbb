// Stand-in for Unity's Events.PersistentListenerMode: which argument a persistent listener is called with.
namespace UnityEngine.Events
{
    public enum PersistentListenerMode
    {
        EventDefined = 0,
        Void = 1,
        Object = 2,
        Int = 3,
        Float = 4,
        String = 5,
        Bool = 6
    }
}
