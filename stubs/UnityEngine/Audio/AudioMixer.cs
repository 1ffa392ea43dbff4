// Stand-in for the Unity engine: UnityEngine.Audio.AudioMixer, which mixes nothing here.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
