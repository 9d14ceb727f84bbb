// Stand-in for Unity's Cursor: whether the mouse cursor is locked and visible.
namespace UnityEngine
{
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;

        internal static void Reset()
        {
            lockState = CursorLockMode.None;
            visible = true;
        }
    }
}
