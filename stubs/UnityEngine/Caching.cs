// Stand-in for the Unity engine: UnityEngine.Caching. There is no bundle cache here.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool CleanCache()
        {
            return true;
        }
    }
}
