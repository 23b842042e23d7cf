using UnityEngine;

/// <summary>
/// Loops the main music on a source that lives through every scene.
/// </summary>
public static class MainMusicController
{
    private static AudioSource source;

    public static void Init()
    {
        if (source != null)
        {
            return;
        }

        GameObject musicObject = new GameObject("MainMusicController");
        Object.DontDestroyOnLoad(musicObject);
        source = musicObject.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sounds/MainMusic");
        source.loop = true;
        source.Play();
    }

    public static float Volume
    {
        set { source.volume = value; }
    }
}
