// Stand-in for the Unity engine's AudioClip and AudioSource: a silent device (host for the game's scripts; not Unity's code).
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public void Play() { }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }
}
