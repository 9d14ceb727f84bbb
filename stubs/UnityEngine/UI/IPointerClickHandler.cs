// Stand-in for Unity's EventSystems.IPointerClickHandler.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
    }
}
