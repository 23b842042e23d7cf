using UnityEngine;

/// <summary>
/// Plays the game's short sounds from Resources/Sounds on one source that lives through every scene.
/// </summary>
public static class SoundController
{
    private static AudioSource source;

    public static void Init()
    {
        if (source != null)
        {
            return;
        }

        GameObject soundObject = new GameObject("SoundController");
        Object.DontDestroyOnLoad(soundObject);
        source = soundObject.AddComponent<AudioSource>();
    }

    public static float Volume
    {
        set { source.volume = value; }
    }

    public static void Play2D(string soundName)
    {
        if (string.IsNullOrEmpty(soundName))
        {
            return;
        }

        source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + soundName));
    }
}
