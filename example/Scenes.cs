using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Builds each scene's objects and inspector fields, as the scene files would in the editor.
/// </summary>
public static class Scenes
{
    public static BenchMarkOne Benchmark()
    {
        Engine.Reset();
        BenchMarkOne benchmark = new GameObject("BenchMarkOne").AddComponent<BenchMarkOne>();
        benchmark.audioClips = new[] { Clip("drums", 8), Clip("voice", 5), Clip("wind", 12) };
        benchmark.mainMixer = new AudioMixer { name = "Main" };
        benchmark.audioMixerGroup = new AudioMixerGroup { name = "Sources" };
        return benchmark;
    }

    /// <summary>
    /// A blank placeholder clip of the given length.
    /// </summary>
    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
