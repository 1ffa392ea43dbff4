// Stand-in for the Unity engine: UnityEngine.AssetBundle, which loads nothing here.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
