// Stand-in for the Unity engine: UnityEngine.WaitForSeconds, on Time.time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.time + seconds;
        }
    }
}
