// Stand-in for the Unity engine: UnityEngine.Time, advanced by the frame loop's step.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }
}
