// Stand-in for the Unity engine: UnityEngine.Input. The host sets the mouse, which stands for
// the touch screen.
namespace UnityEngine
{
    public static class Input
    {
        public static bool mouseButton;
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button)
        {
            return mouseButton;
        }
    }
}
