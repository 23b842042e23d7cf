/*
 * Shared tuning values, limits, store product names and storage keys used across the game.
 */
using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Duration in seconds: 2 * 60 * 60 = 7200.
    /// </summary>
    public static long DoubleCoinsTime { get { return 2 * 60 * 60; } }//2 часа

    public const int MaxNumberOfObjectsInRegion = 16;
    /// <summary>
    /// CatController divides this by BaseScaleFactor and multiplies by a cat's scale to get a
    /// squared-distance limit; at the base scale that limit is 4.
    /// </summary>
    public const float RadiusOfMergeCats = 4;
    public const int CatsInEachRegion = 6;
    public const float BaseScaleFactor = 0.276f;
    public const int MaxNumberOfRegion = 5;

    public const float TimeOfChangingBackgrounds = 0.5f;
    public const float ChanceOfStartCatLevel = 0.2f;
    public const string OfferPurchaseName = "offernoads";
    public const string NoAdsPurchaseName = "noads";

    public const int VersionSaveData = 2;

    public const string AmplitudeIdSaveKey = "amplitudeId";
    public const string AmplitudePossibilitySendIdSaveKey = "AmplitudePossibilitySend";

    public const string PrefsSaveKey = "Data";
    public const string PrefsDoubtfulSaveKey = "DoubtfulData";

    public const string IosPrefixKey = "DORDEVEL_CLOUD_";

    public const float SoundVolumeMax = 1f;
    /// <summary>
    /// Music tops out at 0.3 while sound effects can reach full volume.
    /// </summary>
    public const float MusicVolumeMax = 0.3f;
}
