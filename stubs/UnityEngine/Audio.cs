// Stand-in for the Unity engine's AudioClip and AudioSource: a silent device that records what it played (host for the game's scripts; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        // Host-facing (not Unity API): the names of the clips played, in order.
        [NonSerialized] public List<string> PlayedClips = new List<string>();

        public void Play()
        {
            if (clip == null) return;
            PlayedClips.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => PlayedClips.Add(clip.name);
    }
}
