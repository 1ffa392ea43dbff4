using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named clips shipped with the app.
/// </summary>
public class EmbedAudioLibrary : MonoBehaviour
{
    public List<EmbedAudioClip> sounds = new List<EmbedAudioClip>();

    /// <summary>
    /// Null when the library has no sound of that name.
    /// </summary>
    public EmbedAudioClip getSoundByName(string soundName)
    {
        return sounds.Find(s => s.name == soundName);
    }
}
