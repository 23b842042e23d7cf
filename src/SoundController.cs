using UnityEngine;

/// <summary>
/// Plays the game's short sounds from Resources/Sounds on one source that lives through every scene.
/// </summary>
public static class SoundController
{
    private static AudioSource source;
    private static float volume = Constants.SoundVolumeMax;

    public static void Init()
    {
        if (source != null)
        {
            return;
        }

        GameObject soundObject = new GameObject("SoundController");
        Object.DontDestroyOnLoad(soundObject);
        source = soundObject.AddComponent<AudioSource>();
        source.volume = volume;
    }

    public static float Volume
    {
        get { return volume; }
        set
        {
            volume = value;
            if (source != null)
            {
                source.volume = value;
            }
        }
    }

    public static void Play2D(string soundName)
    {
        if (string.IsNullOrEmpty(soundName) || source == null)
        {
            return;
        }

        source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + soundName));
    }
}
