/*
 * Reads the saved graphics choices and writes each one that is present into Unity's
 * QualitySettings. A choice that is absent keeps its current value. The result is then logged.
 */
using UnityEngine;

/// <summary>
/// Applies the quality settings stored in the player's data.
/// </summary>
public static class GraphicSettings
{
    /// <summary>
    /// Keys of the settings that the player data may hold.
    /// </summary>
    public enum GraphicSettingsType
    {
        PixelLightCount,
        AnisotropicFiltering
    }

    public static void HardCallRefreshGraphicSettingsEvent()
    {
        PlayerGraphicSettingsWrapper settings = PlayerData.PlayerGraphicSettings;
        if (settings.IsContainsSetting(GraphicSettingsType.PixelLightCount))
        {
            QualitySettings.pixelLightCount = settings.GetIdOfSetting(GraphicSettingsType.PixelLightCount);
        }
        if (settings.IsContainsSetting(GraphicSettingsType.AnisotropicFiltering))
        {
            // The stored id is cast to Unity's AnisotropicFiltering enum (0 Disable, 1 Enable, 2
            // ForceEnable).
            QualitySettings.anisotropicFiltering = (AnisotropicFiltering)settings.GetIdOfSetting(GraphicSettingsType.AnisotropicFiltering);
        }
        Debug.Log(string.Format("Graphic settings refreshed: pixel lights {0}, anisotropic filtering {1}", QualitySettings.pixelLightCount, QualitySettings.anisotropicFiltering));
    }
}
