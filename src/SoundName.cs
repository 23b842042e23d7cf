using System;

/// <summary>
/// Name of a clip in Resources/Sounds. A sound left unset has no name and plays nothing.
/// </summary>
[Serializable]
public struct SoundName
{
    public string Name;

    public static implicit operator string(SoundName soundName)
    {
        return soundName.Name;
    }
}
