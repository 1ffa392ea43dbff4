// Stand-in for the Unity engine: UnityEngine.AudioSource. There is no sound device: playing
// prints a line naming the source's object and the clip, the stand-in speaker.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public AudioMixerGroup outputAudioMixerGroup;
        public float spatialBlend;
        public float panStereo;
        public float reverbZoneMix = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public bool bypassEffects;
        public bool bypassListenerEffects;
        public bool bypassReverbZones;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Speak(clip, loop ? " (loop)" : "");
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Speak(oneShot, "");
        }

        void Speak(AudioClip sound, string how)
        {
            Console.WriteLine("[speaker] " + gameObject.name + (panStereo < 0 ? " (left ear)" : "") + ": " + sound.name + how);
        }
    }
}
