// Stand-in for the Unity engine: UnityEngine.HideInInspector, which only the editor reads.
namespace UnityEngine
{
    public class HideInInspector : System.Attribute
    {
    }
}
