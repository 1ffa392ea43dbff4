// Stand-in for the Unity engine: UnityEngine.AsyncOperation.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; } = true;
    }
}
