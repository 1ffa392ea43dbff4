// Stand-in for the Unity engine: UnityEngine.Transform, without world space.
namespace UnityEngine
{
    public class Transform : Component
    {
        public Transform parent { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
    }
}
