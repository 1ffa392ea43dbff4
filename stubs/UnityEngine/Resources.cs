// Stand-in for the Unity engine: UnityEngine.Resources. Nothing is loaded, so nothing to unload.
namespace UnityEngine
{
    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
