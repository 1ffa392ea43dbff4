/*
 * A named clip; getAudioClip returns the stored clip unchanged.
 */
using UnityEngine;

[System.Serializable]
public class EmbedAudioClip
{
    public string name;
    public AudioClip clip;

    public AudioClip getAudioClip()
    {
        return clip;
    }
}
