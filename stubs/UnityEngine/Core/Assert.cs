// Stand-in for Unity's UnityEngine.Assertions namespace: three game files import it and call nothing in it.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
