// Stand-in for the Unity engine: UnityEngine.Audio.AudioMixerGroup, which mixes nothing here.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
