// Stand-in for Unity's AndroidJavaClass: there is no Android Java runtime here, so making one fails as it does off a device.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
