using System;

/// <summary>
/// Value by improvement: CreatingCapsuleTime the capsule interval in seconds, AutoCollectCoins the hours of absence
/// paid, StartCatLevel the id of a new cat, MergeScale the merges that fill the scale, Magnet and AutoBurstBubble the
/// seconds between uses.
/// </summary>
[Serializable]
public class ImprovementLevelInfo
{
    public float Value;
}
