/*
 * Gives typed access to a PlayerGraphicSettings object: the original screen size as a Vector2, and
 * a map from each graphics setting type to a chosen id. All reads and writes go straight to the
 * wrapped object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGraphicSettingsWrapper {

    private readonly PlayerGraphicSettings playerGraphicSettings;

    public PlayerGraphicSettingsWrapper(PlayerGraphicSettings playerGraphicSettings) {
        this.playerGraphicSettings = playerGraphicSettings;
    }

    public Vector2 GetOriginalScreenResolution() {
        return new Vector2(playerGraphicSettings.OriginalScreenWidth, playerGraphicSettings.OriginalScreenHeight);
    }

    public Dictionary<GraphicSettings.GraphicSettingsType, int> GetQualitySettings {
        get { return playerGraphicSettings.GraphicQualitySettings; }
    }

    /// <summary>
    /// Write-only. It replaces the whole dictionary reference, so every later lookup reads the new
    /// map.
    /// </summary>
    public Dictionary<GraphicSettings.GraphicSettingsType, int> SetRecomendedSettings {
        set { playerGraphicSettings.GraphicQualitySettings = value; }
    }

    public Boolean IsContainsSetting(GraphicSettings.GraphicSettingsType type) {
        return playerGraphicSettings.GraphicQualitySettings.ContainsKey(type);
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an absent type, so check
    /// IsContainsSetting first.
    /// </summary>
    public Int32 GetIdOfSetting(GraphicSettings.GraphicSettingsType type) {
        return playerGraphicSettings.GraphicQualitySettings[type];
    }

    /// <summary>
    /// Indexer assignment adds the type when it is missing and overwrites it otherwise.
    /// </summary>
    public void SetIdOfSetting(GraphicSettings.GraphicSettingsType type, Int32 id) {
        playerGraphicSettings.GraphicQualitySettings[type] = id;
    }
}
