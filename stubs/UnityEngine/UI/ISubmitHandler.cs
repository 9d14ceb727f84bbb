// Stand-in for Unity's EventSystems.ISubmitHandler.
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler : IEventSystemHandler
    {
    }
}
